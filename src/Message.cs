/// <summary>
/// One line of dialogue. A struct, so DatabaseManager can fill a message field by field and the
/// dialogue events can change a line in place in their arrays.
/// </summary>
public struct Message
{
	public int		dialogID;	// the database's dialogue id, 0 for lines made in code
	public int		sector;		// the sector the line belongs to
	public Unit		speaker;	// null shows the line without a speaker
	public string	text;
	public NewTask	task;		// the task whose dialogue this is, set on the first line

	public Message(Unit speaker, string text)
	{
		this.dialogID = 0;
		this.sector = 0;
		this.speaker = speaker;
		this.text = text;
		this.task = null;
	}
}
