/// <summary>
/// Nine weapon kinds numbered from zero; the trailing Size therefore equals nine.
/// </summary>
public enum WeaponID {
	Bread_Knife,
	Sticks_For__Chopping,
	Bronze_Spork,
	Frying_Pan,
	Tooth_Pike,
	Mashing__Mallet,
	The__Caramelizer,
	Oven_Mitts,
	Scepter,

	Size
}
