/// <summary>
/// Collects status checks; AllOkay is true only with race compatibility, an unlock, no stat field
/// above zero and no item deficit above zero, while days and the error code are not checked.
/// </summary>
public struct StatusData {
	public bool raceCompatible;
	public bool isUnlocked;
	public int daysToFinish;
	public Stats statDeficit;
	public int[] itemDeficit;
	public StatusErrorCode errCode;

	public bool AllOkay {
		get {
			if(!raceCompatible)
			   return false;
			if(!isUnlocked)
				return false;
			if(statDeficit > Stats.zero)
				return false;
			if(itemDeficit != null) {
				foreach(int item in itemDeficit) {
					if(item > 0)
						return false;
				}
			}
			return true;
		}
	}
}
