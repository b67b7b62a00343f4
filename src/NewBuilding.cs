/// <summary>
/// Keeps a fixed-capacity pool of tasks for a structure and links each task back to this building.
/// AddTask and RemoveTask do nothing until the inherited m_location is set. They change the pool
/// first, then set or clear the task's building through NewTask's non-public _SetBuilding method,
/// which is found by reflection.
/// </summary>
public class NewBuilding : NewStructure {
	
	
	protected NewTaskPool m_tasks;
	
	
	
	
	public NewBuilding() : base(string.Empty, 1) { /* no init */ }
	
	public NewBuilding(string name) : base(name, 1) {
		m_tasks = new NewTaskPool(1);
	}
	
	
	public NewBuilding(string name, int heroCapacity, int taskCapacity) : base(name, heroCapacity) {
		m_tasks = new NewTaskPool(taskCapacity);
	}
	
	
	
	
	
	
	
	public NewTask[] Tasks { 
		
		get { return m_tasks.All; } 
		
	} // TaskPool
	
	
	
	public int TotalTaskSlots { get { return m_tasks.Capacity; } } // property
	
	public int OccupiedTaskSlots { get { return m_tasks.OccupiedSlots; } } // property
	
	public int RemainingTaskSlots { get { return m_tasks.RemainingSlots; } } // property
	
	
	
	
	
	
	
	public bool AddTask(NewTask task) {
		if(m_location == null || task == null)
			return false;
		
		if(!m_tasks.Add(task))
			return false;
		
		// _SetBuilding is looked up by name at run time, so renaming it makes GetMethod return
		// null and this Invoke throw.
		typeof(NewTask).GetMethod("_SetBuilding", 
			System.Reflection.BindingFlags.NonPublic | 
			System.Reflection.BindingFlags.Instance
		).Invoke(task, new object[] { this });
		
		return true;
	} // Add
	
	public bool RemoveTask(NewTask task) {
		if(m_location == null)
			return false;
		
		if(!m_tasks.Remove(task))
			return false;
		
		// The task goes back into the pool when unassigning fails, so it stays with this building.
		if(!task.UnassignHero()) {
			m_tasks.Add(task);
			return false;
		}
		
		typeof(NewTask).GetMethod("_SetBuilding", 
			System.Reflection.BindingFlags.NonPublic | 
			System.Reflection.BindingFlags.Instance
		).Invoke(task, new object[] { null });
		
		return true;
	} // RemoveTask
	
	public void RemoveAllTasks() {
		// Walks every slot up to Capacity, not just the occupied count, and calls RemoveTask for
		// each filled slot. A task whose hero cannot be unassigned stays in the pool.
		for(int count = 0; count < m_tasks.Capacity; count++) {
			if(m_tasks.Get(count) != null) {
				this.RemoveTask(m_tasks.Get(count));
			}
		} // for
	} // RemoveAllTasks
	
	
	
} // NewBuilding
