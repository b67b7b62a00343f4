/// <summary>
/// Keeps the player's GP for the session. GameManager makes a fresh table for each new session
/// and reads CurrentGP from it; nothing in the game adds GP yet, so it stays at zero.
/// </summary>
public class GPTable
{
	private int m_currentGP = 0;

	public GPTable()
	{
	}

	public int CurrentGP { get { return m_currentGP; } }
}
