/// <summary>
/// A trade task with a fixed effort of 100 whose reward and requirement amounts scale with a trade
/// count. A tech reward fixes the count at 1 and makes the task non-repeatable.
/// </summary>
public class NewTrade : NewTask {
	
	protected int m_amount, m_rewCount, m_reqCount;
	protected TechID m_techID = TechID.Size;
	
	public NewTrade(int amount, TechID techID, StatModifiers modifiers, Rewards rewards, Requirements requirements, int taskID) 
		: base(
			100, modifiers, "Trade - " + taskID, SpriteID.icon_trade, rewards, requirements, taskID
		) { // constructor
		m_amount = amount;
		
		if(rewards.techs != null && rewards.techs.Length > 0 && rewards.techs[0] != TechID.Size) {
			m_amount = 1;
			m_techID = rewards.techs[0];
		}
		
		// The amounts of the first reward item and first requirement item are kept as per-trade
		// counts for SetAmount.
		if(rewards.items != null && rewards.items.Length > 0) {
			m_rewCount = rewards.items[0].Amount;
		}
		
		if(requirements.items != null && requirements.items.Length > 0) {
			m_reqCount = requirements.items[0].Amount;
		} 
	} // constructor
	
	protected override bool _IsRepeatable() {
		if(m_techID != TechID.Size)
			return false;
		
		return true;
	}
	
	public TechID ContainedTech {
		get { return m_techID; }
	} // ContainedTech

	public int Amount { 
		get { return m_amount; } 
	}
	
	public void SetAmount(int amount) {
		if(amount > 999999) {
			UnityEngine.Debug.Log("amount too many");
			return;
		}
		
		if(amount < 1) {
			return;
		}
		
		// Only item trades scale: with 5 items rewarded per trade, amount 3 sets the reward to 15.
		// Values above 999999 or below 1 are ignored.
		if(m_techID == TechID.Size) {
			if(m_rewards.items != null && m_rewards.items.Length > 0) {
				m_rewards.items[0].Amount = (amount * m_rewCount);
			}
			
			if(m_requirements.items != null && m_requirements.items.Length > 0) {
				m_requirements.items[0].Amount = (amount * m_reqCount);
			}
		}
		m_amount = amount;
	}
	
} // NewTrade
