/// <summary>
/// Engine-side numbers the game gives its objects.
/// </summary>
public static class ObjectLib
{
	/// <summary>
	/// Render layers (GameObject.layer).
	/// </summary>
	public enum eObjLayer
	{
		SS_UI = 8,	// screen-space UI, the first user layer
	}
}
