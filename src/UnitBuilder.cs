/*
 * Keeps heroes keyed by HeroID and enemy records in insertion order, where an enemy's EnemyID is
 * its index in that list. AddHero builds each hero once, equips it with a Bread_Knife and
 * Plain_Clothes from ItemBuilder, and puts unlocked heroes in the Ship's idle area. Those items
 * and the Ship planet must therefore be registered first. ResetHeroes drops every hero and has
 * DatabaseManager initialize them again.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UnitBuilder
{
	private static Dictionary<HeroID, NewHero>	s_heroes;
	private static List<DatabaseManager.EnemyDB>	s_enemies;

	static UnitBuilder()
	{
	}

	/// <summary>
	/// Each factor scales a hero's base stat, and the floored result goes to the matching Modify
	/// call: base 12 with factor 0.25 gives 3. Any negative factor cancels the whole call.
	/// </summary>
	public static void IncreaseUnlockedStats(float stamina, float knowledge, float ability)
	{
		if (s_heroes == null || stamina < 0 || knowledge < 0 || ability < 0) return;

		foreach (var hero in s_heroes.Values) {
			hero.ModifySTAMINA(Mathf.FloorToInt(hero.BASESTAMINA * stamina));
			hero.ModifyKNOWLEDGE(Mathf.FloorToInt(hero.BASEKNOWLEDGE * knowledge));
			hero.ModifyABILITY(Mathf.FloorToInt(hero.BASEABILITY * ability));
		}
	}

	public static void ResetHeroes()
	{
		if (DatabaseManager.Instance == null) return;

		s_heroes = null;

		DatabaseManager.Instance.InitializeHeroes();
	}

	public static void AddHero(HeroID hID, string name, RaceID race, int sta, int knw, int abl, bool isUnlocked)
	{
		if (s_heroes == null)
			s_heroes = new Dictionary<HeroID, NewHero>();

		if (GetHero(hID) == null) {
			NewHero hero = new NewHero(hID, name, race, sta, knw, abl, isUnlocked);

			hero.Equip(ItemBuilder.CreateInstance(WeaponID.Bread_Knife, 1));
			hero.Equip(ItemBuilder.CreateInstance(ArmorID.Plain_Clothes, 1));

			if (isUnlocked) {
				NewMediator.SetLocation(hero, PlanetBuilder.GetPlanet(PlanetID.Ship).IdleArea);
			}

			s_heroes.Add(hID, hero);
		}
	}

	public static NewHero GetHero(HeroID hID)
	{
		if (s_heroes == null) return null;
		if (!s_heroes.ContainsKey(hID)) return null;

		return s_heroes[hID];
	}

	public static NewHero[] GetUnlockedHeroList()
	{
		// Returns null when there are no heroes at all, but an empty array when none is unlocked.
		if (s_heroes == null || s_heroes.Count == 0) return null;

		var list = new List<NewHero>();

		foreach (HeroID hID in s_heroes.Keys) {
			if (s_heroes[hID].IsUnlocked) {
				list.Add(s_heroes[hID]);
			}
		}

		return list.ToArray();
	}

	public static void AddEnemy(DatabaseManager.EnemyDB enemyInfo)
	{
		if (s_enemies == null)
			s_enemies = new List<DatabaseManager.EnemyDB>();

		if (!s_enemies.Contains(enemyInfo)) {
			s_enemies.Add(enemyInfo);
		}
	}

	/// <summary>
	/// The EnemyID is the list index. IDs past the end give null, and each call builds a new
	/// NewEnemy.
	/// </summary>
	public static NewEnemy GetEnemy(EnemyID eID)
	{
		if (s_enemies == null) return null;

		for (int i = 0; i < s_enemies.Count; ++i) {
			if (i == (int)eID) {
				return new NewEnemy((EnemyID)i, s_enemies[i].name, s_enemies[i].race, s_enemies[i].attack,
					s_enemies[i].defense, s_enemies[i].weak, s_enemies[i].stamina,
					s_enemies[i].knowledge, s_enemies[i].ability, s_enemies[i].barDesign);
			}
		}

		return null;
	}

	public static NewEnemy[] GetEnemies(int taskID)
	{
		if (s_enemies == null) return null;

		var list = new List<NewEnemy>();

		int i;
		for (i = 0; i < s_enemies.Count; ++i) {
			if (taskID == s_enemies[i].taskID)
				list.Add(new NewEnemy((EnemyID)i, s_enemies[i].name, s_enemies[i].race, s_enemies[i].attack,
					s_enemies[i].defense, s_enemies[i].weak, s_enemies[i].stamina,
					s_enemies[i].knowledge, s_enemies[i].ability, s_enemies[i].barDesign));
		}

		if (list.Count == 0) return null;

		// Task 146 moves its first enemy to the end, turning A, B, C into B, C, A. Task 148 moves
		// the first two, turning A, B, C, D into C, D, A, B, and needs at least two matches.
		if (taskID == 146) {
			NewEnemy blank = list[0];
			list.RemoveAt(0);
			list.Add(blank);
		}
		if (taskID == 148) {
			NewEnemy blank = list[0];
			NewEnemy blank2 = list[1];
			list.RemoveAt(0);
			list.RemoveAt(0);
			list.Add(blank);
			list.Add(blank2);
		}

		return list.ToArray();
	}
}
