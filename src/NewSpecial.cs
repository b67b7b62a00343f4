/// <summary>
/// A non-repeatable task that passes all its settings, including its name and icon, straight to the
/// base task.
/// </summary>
public class NewSpecial : NewTask {
	
	public NewSpecial(int requiredEffort, StatModifiers modifiers, string name, SpriteID icon, Rewards rewards, Requirements requirements, int taskID) 
		: base(
			requiredEffort, modifiers, name, icon, rewards, requirements, taskID
		) { // constructor
	} // constructor
	
	protected override bool _IsRepeatable() {
		return false;
	}
	
} // NewSpecial
