/// <summary>
/// Holds three float modifiers for stamina, knowledge and ability, with value equality that
/// compares all three fields exactly and a hash built from the same fields, so equal values hash
/// equally.
/// </summary>
public struct StatModifiers {

	public StatModifiers(float STA, float KNW, float ABL) {
		stamina = STA;
		knowledge = KNW;
		ability = ABL;
	}

	public float stamina;
	public float knowledge;
	public float ability;

	public static StatModifiers zero {
		get {
			return new StatModifiers(0f,0f,0f);
		}
	}

	public override bool Equals(object obj) {
		// If parameter is null return false.
		if (obj == null)
			return false;
		
		StatModifiers p = (StatModifiers)obj;
		if ((object)p == null)
			return false;
		return ((ability == p.ability) && (knowledge == p.knowledge) && (stamina == p.stamina));
	}
	public override int GetHashCode() {
		unchecked {
			int hash = 17;
			// Folds each field into a running hash with the 17 and 23 multipliers; unchecked lets
			// the multiplication wrap instead of throwing on overflow.
			hash = hash * 23 + ability.GetHashCode();
			hash = hash * 23 + knowledge.GetHashCode();
			hash = hash * 23 + stamina.GetHashCode();
			return hash;
		}
	}
	public static bool operator ==(StatModifiers s1, StatModifiers s2) {
		return (s1.ability == s2.ability && s1.knowledge == s2.knowledge && s1.stamina == s2.stamina);
	}
	public static bool operator !=(StatModifiers s1, StatModifiers s2) {
		return !(s1.ability == s2.ability && s1.knowledge == s2.knowledge && s1.stamina == s2.stamina);
	}
}
