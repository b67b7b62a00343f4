/// <summary>
/// How ResourceLoader.GetResource scales a new prefab instance to the screen.
/// </summary>
public enum eScaleMode
{
	ASPECT,			// Main.AspectScale: fit the 1280x800 design to the screen height
	FILL_TO_WIDTH,	// Main.FillToWidth: fit the design to the screen width
}
