/// <summary>
/// A fixed-size table of values, one row per id. The subclass maps its ids to rows; base is the
/// id that row 0 stands for.
/// </summary>
public class Table<T>
{
	protected T[]	m_contents;
	protected int	m_base;

	public Table(int size, int @base)
	{
		m_contents = new T[size];
		m_base = @base;
	}
}
