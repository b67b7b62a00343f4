/*
 * Static registry that hands out item instances by ID. Weapons and armor are first registered as
 * templates through AddWeapon and AddArmor. CreateInstance for those kinds then returns a copy of
 * the stored template with its Amount set, or null if the ID was never registered, so registration
 * has to run before any such request. Resources, tools and specials need no registration: their
 * CreateInstance overloads construct a new object directly from the ID and amount.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemBuilder
{
	private static Dictionary<WeaponID, Weapon>	s_weaponDict;
	private static Dictionary<ArmorID, Armor>	s_armorDict;

	static ItemBuilder()
	{
	}

	public static void AddArmor(ArmorID aID, string name, float staminaBonus, float knowledgeBonus, float abilityBonus, Stats required, Sprite icon, int defValue, Affinity defElements, float dodgeMod)
	{
		if (s_armorDict == null)
			s_armorDict = new Dictionary<ArmorID, Armor>();

		// The first registration of an ID wins; later calls with the same ID are ignored.
		if (!s_armorDict.ContainsKey(aID)) {
			Armor armor = new Armor(aID, name, staminaBonus, knowledgeBonus, abilityBonus, required, icon, defValue, defElements, dodgeMod);
			s_armorDict.Add(aID, armor);
		}
	}

	public static void AddWeapon(WeaponID wID, string name, float staminaBonus, float knowledgeBonus, float abilityBonus, Stats required, Sprite icon, int attack, Affinity attackElement, RaceTable strongAgainst, float speedMod)
	{
		if (s_weaponDict == null)
			s_weaponDict = new Dictionary<WeaponID, Weapon>();

		if (!s_weaponDict.ContainsKey(wID)) {
			Weapon weapon = new Weapon(wID, name, staminaBonus, knowledgeBonus, abilityBonus, required, icon, attack, attackElement, strongAgainst, speedMod);
			s_weaponDict.Add(wID, weapon);
		}
	}

	public static Resource[] GetInventoryResources()
	{
		return null;
	}

	public static Resource CreateInstance(ResourceID rID, int amount)
	{
		if (rID == ResourceID.None || rID == ResourceID.Size) return null;

		return new Resource(rID, amount);
	}

	public static Tool CreateInstance(ToolID tID, int amount)
	{
		if (tID == ToolID.Size) return null;

		return new Tool(tID, amount);
	}

	public static Special CreateInstance(SpecialID sID, int amount)
	{
		if (sID == SpecialID.Size) return null;

		return new Special(sID, amount);
	}

	public static Weapon CreateInstance(WeaponID wID, int amount)
	{
		if (wID == WeaponID.Size) return null;

		Weapon weapon = null;
		if (s_weaponDict != null && s_weaponDict.ContainsKey(wID))
			weapon = s_weaponDict[wID];

		if (weapon != null) {
			// Amount is set on the object CreateCopy returns, not on the dictionary entry, which
			// keeps serving later requests.
			weapon = weapon.CreateCopy();
			weapon.Amount = amount;
		}

		return weapon;
	}

	public static Armor CreateInstance(ArmorID aID, int amount)
	{
		if (aID == ArmorID.Size) return null;

		Armor armor = null;
		if (s_armorDict != null && s_armorDict.ContainsKey(aID))
			armor = s_armorDict[aID];

		if (armor != null) {
			armor = armor.CreateCopy();
			armor.Amount = amount;
		}

		return armor;
	}
}
