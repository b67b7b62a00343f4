/// <summary>
/// Base of everything in the game that carries a name (Unit: heroes and enemies).
/// </summary>
public class Base
{
	protected string m_name = string.Empty;

	public Base(string name)
	{
		m_name = name;
	}

	public string Name { get { return m_name; } }
}
