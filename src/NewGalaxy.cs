/// <summary>
/// Declares a class with only an empty parameterless constructor.
/// </summary>
public class NewGalaxy {
	
	
	
	
	
	
	
	
	
	
	public NewGalaxy() { /* constructor */ }
	
	
	
	
}
