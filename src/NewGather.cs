public class NewGather : NewTask {
	
	public struct Node {
		public ResourceID id;
		public int amountPerHit;
		public int[] multipliers;
		
		/// <summary>
		/// Same inclusive min-to-max multiplier table as the combat item node.
		/// </summary>
		public Node(int amountPerHit, ResourceID id, int minMultiplier, int maxMultiplier) : this() {
			this.id = id;
			this.amountPerHit = amountPerHit;
			int[] temp = null;
			int tempNum = maxMultiplier - minMultiplier;
			if(tempNum >= 0) {
				temp = new int[tempNum + 1];
				for(int count = 0; count < temp.Length; count++) {
					temp[count] = minMultiplier++;
				} // for
			} // if
			multipliers = temp;
		} // constructor
		
		public Resource Hit() {
			int index = UnityEngine.Random.Range(0, multipliers.Length);
			int taskBonus = 0;

			if(DatabaseManager.Instance != null) {
				// Each of these three completed tasks adds 20% of the base yield, rounded down.
				if(DatabaseManager.Instance.HasDoneTask(247)) {
					taskBonus++;
				} // if
				if(DatabaseManager.Instance.HasDoneTask(248)) {
					taskBonus++;
				} // if
				if(DatabaseManager.Instance.HasDoneTask(249)) {
					taskBonus++;
				} // if
			} // if
			
			// E.g. base 10 with two bonuses gives 10 + 2*2 = 14.
			return ItemBuilder.CreateInstance(id, (amountPerHit * multipliers[index]) + UnityEngine.Mathf.FloorToInt(amountPerHit * multipliers[index] * 0.2f) * taskBonus);
		} // hit
		
	} // Node
	
	
	
	protected const float MAX_CHANCE = 1f;
	protected const int MAX_NODES = 4;
	protected float m_currentChance = 0;
	
	protected System.Collections.Generic.Dictionary<Node, float> m_resourceNodes;
	
	
	public NewGather(int requiredEffort, string name, StatModifiers statMods, Rewards rewards, Requirements requirements, int taskID) 
		: base(
			requiredEffort, statMods, name, SpriteID.icon_gather, rewards, requirements, taskID
		) { // constructor
		m_resourceNodes = new System.Collections.Generic.Dictionary<Node, float>();
		m_currentChance = 0;
	} // constructor
	

	///Get the gatherables for this task
	public ResourceID[] GetGatherables() {
		if(m_resourceNodes == null || m_resourceNodes.Count == 0) {
			return null;
		}
		
		System.Collections.Generic.List<ResourceID> tempIDs = new System.Collections.Generic.List<ResourceID>();
		foreach(Node node in m_resourceNodes.Keys) {
			tempIDs.Add(node.id);
		} // foreach
		return tempIDs.ToArray();
	} // GetGatherables

	/// <summary>
	/// Adds a node with a an resource and the chance to hit it {between 0.0f to 1.0f}
	/// </summary>
	/// <returns><c>true</c>, if node was added, <c>false</c> otherwise.</returns>
	/// <param name="node">Node.</param>
	/// <param name="hitChance">Hit chance.</param>
	public bool AddNode(Node node, float hitChance) {
		if(m_resourceNodes.Count >= MAX_NODES) {
			return false;
		} // if
		
		if(hitChance <= 0)
			return false;
		
		// Any total above the maximum is refused; float rounding at exactly the maximum still passes.
		if(m_currentChance + hitChance > MAX_CHANCE && !UnityEngine.Mathf.Approximately(m_currentChance + hitChance, MAX_CHANCE)) {
			return false;
		} // if
		
		m_resourceNodes.Add(node, hitChance);
		m_currentChance += hitChance;
		return true;
	} // AddNode
	
	
	/// <summary>
	/// Hits the node.
	/// </summary>
	/// <returns>The resource from the task</returns>
	public Resource HitNode() {
		// Nodes share one roll: cumulative chances choose at most one node, and a roll past the
		// total gives an empty None resource.
		float hitter = UnityEngine.Random.value;
		float chance = 0;
		foreach(var KVP in m_resourceNodes) {
			chance += KVP.Value;
			if(hitter <= chance) {
				return KVP.Key.Hit();
			} // if
		} // foreach
		return ItemBuilder.CreateInstance(ResourceID.None, 0);
	}
	
	
	
	protected override bool _IsRepeatable() {
		return true;
	}

	
} // NewGather
