/// <summary>
/// Database task ids the code refers to by name.
/// </summary>
public enum TASKID
{
	RECRUIT_CAPTURE_TIDUS = 5,
}
