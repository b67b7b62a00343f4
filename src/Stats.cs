/// <summary>
/// Holds integer stamina, knowledge and ability, with field-by-field arithmetic, exact equality,
/// and comparisons that pass when any single field meets the test.
/// </summary>
public struct Stats {
	public Stats(int STA, int KNW, int ABL) {
		stamina = STA;
		knowledge = KNW;
		ability = ABL;
	}
	public int stamina;
	public int knowledge;
	public int ability;

	public static Stats zero {
		get {
			return new Stats(0,0,0);
		}
	}
	public override string ToString()
	{
		// Prints as "3 S, 1 K, 2 A" for stamina 3, knowledge 1 and ability 2.
		return stamina + " S, " + knowledge + " K, " + ability + " A";
	}
	public override bool Equals(object obj) {
		// If parameter is null return false.
		if (obj == null)
			return false;

		Stats p = (Stats)obj;
		if ((object)p == null)
			return false;
		return ((ability == p.ability) && (knowledge == p.knowledge) && (stamina == p.stamina));
	}
	public override int GetHashCode() {
		unchecked {
			int hash = 17;
			hash = hash * 23 + ability.GetHashCode();
			hash = hash * 23 + knowledge.GetHashCode();
			hash = hash * 23 + stamina.GetHashCode();
			return hash;
		}
	}
	public static Stats operator +(Stats s1, Stats s2) {
		// s1 is a copy, so changing and returning it leaves the caller's value untouched.
		s1.ability += s2.ability;
		s1.knowledge += s2.knowledge;
		s1.stamina += s2.stamina;
		return s1;
	}
	public static Stats operator -(Stats s1, Stats s2) {
		s1.ability -= s2.ability;
		s1.knowledge -= s2.knowledge;
		s1.stamina -= s2.stamina;
		return s1;
	}
	public static bool operator ==(Stats s1, Stats s2) {
		return (s1.ability == s2.ability && s1.knowledge == s2.knowledge && s1.stamina == s2.stamina);
	}
	public static bool operator !=(Stats s1, Stats s2) {
		return !(s1.ability == s2.ability && s1.knowledge == s2.knowledge && s1.stamina == s2.stamina);
	}
	public static bool operator >(Stats s1, Stats s2) {
		// True if any one field is greater: (1,0,0) > (0,5,5) holds, and so does (1,0,0) < (0,5,5)
		// under the operator below.
		return(s1.ability > s2.ability || s1.stamina > s2.stamina || s1.knowledge > s2.knowledge);
	}
	public static bool operator <(Stats s1, Stats s2) {
		return(s1.ability < s2.ability || s1.stamina < s2.stamina || s1.knowledge < s2.knowledge);
	}
	public static bool operator >=(Stats s1, Stats s2) {
		// Like > and <, the inclusive forms pass when any single field passes, not all three.
		return(s1.ability >= s2.ability || s1.stamina >= s2.stamina || s1.knowledge >= s2.knowledge);
	}
	public static bool operator <=(Stats s1, Stats s2) {
		return(s1.ability <= s2.ability || s1.stamina <= s2.stamina || s1.knowledge <= s2.knowledge);
	}
}
