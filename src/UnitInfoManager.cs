using EvsaRo;
using System;
using UnityEngine;

public class UnitInfoManager {
	
	/// <summary>
	/// Public UnitInfoManager methods
	/// </summary>
	
	private static UnitInfoUI s_instance = null;
	private static Vector3 s_defaultPos = Vector3.zero;
	
	private static bool s_initialized = false;
	/// <summary>
	/// Tracks show/hide requests made through this manager; it is not read back from the UI
	/// instance.
	/// </summary>
	private static bool s_isActive = false;
	
	public static void Update (float deltaTime) {
		if (s_instance != null) {
			s_instance.Update (deltaTime);
		}
	}
	
	public static void Hide () {
		if (s_instance != null) {
			s_instance.Hide ();
			s_isActive = false;
		}
	}
	
	public static void PlayAnimation () {
		if (s_instance != null) {
			s_instance.PlayAnimation ();
			s_isActive = true;
		}
	}

	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public static void Initialize () {
		UnitInfoUI.Initialize ();
	}
	
	/// <summary>
	/// Destroys the instance.
	/// </summary>
	public static void Destroy () {
		if (s_instance != null) {
			s_instance.Destroy ();
			s_instance = null;
			s_isActive = false;
		}
	}

	/// <summary>
	/// Maps this manager's Parts onto UnitInfoUI.Parts by name; returns null when no instance
	/// exists or the part is inactive.
	/// </summary>
	public static GameObject GetGameObject (Parts part) {
		if (s_instance != null) {
			switch (part) {
			case Parts.ICON:
				return s_instance.GetGameObject (UnitInfoUI.Parts.ICON);
			case Parts.NAME:
				return s_instance.GetGameObject (UnitInfoUI.Parts.NAME);
			case Parts.STATS:
				return s_instance.GetGameObject (UnitInfoUI.Parts.STATS);
			case Parts.EQUIP_LABEL:
				return s_instance.GetGameObject (UnitInfoUI.Parts.EQUIP_LABEL);
			case Parts.EQUIP_ITEMS:
				return s_instance.GetGameObject (UnitInfoUI.Parts.EQUIP_ITEMS);
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the parent.
	/// Call this method after instantiating UnitInfoManager from a canvas
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static void SetParent (Transform parent) {
		UnitInfoUI.SetParent (parent);
	}
	
	/// <summary>
	/// Determines if unit info is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
	public static bool IsActive () {
		return s_isActive;
	}
	
	/// <summary>
	/// Creates the instance with position.
	/// </summary>
	/// <param name="hero">Hero.</param>
	/// <param name="topRightPos">Top Right Position.</param>
	public static void CreateInstance (NewHero hero, Vector3 topRightPos) {
		_CreateInstance (hero, topRightPos);
	}
	
	/// <summary>
	/// Creates the instance with default position.
	/// </summary>
	/// <param name="hero">Hero.</param>
	public static void CreateInstance (NewHero hero) {
		Vector3 defaultPos = _GetDefaultPosition ();
		_CreateInstance (hero, defaultPos);
	}

	public static void SetTutorialDelegate (TutorialManager.TutorialDelegate tutorialDelegate) {
		if (s_instance == null) {
			return;
		}
		s_instance.SetTutorialDelegate (tutorialDelegate);
	}

	public static void ClearTutorialDelegate () {
		if (s_instance == null) {
			return;
		}
		s_instance.ClearTutorialDelegate ();
	}

	public static void RunTutorialDelegate () {
		if (s_instance == null) {
			return;
		}
		s_instance.RunTutorialDelegate ();
	}

	public static void SkipAnimation () {
		if (s_instance == null) {
			return;
		}
		s_instance.SkipAnimation ();
	}
	
	/// <summary>
	/// Creates the unit info.
	/// </summary>
	/// <param name="param">Parameter.</param>
	private static void _CreateUnitInfo (UnitInfoUI.UnitInfoParam param) {
		if (param == null) {
			return;
		}
		
		// The instance is the shared UnitInfoUI singleton; the animation starts as soon as the
		// panel is built.
		s_instance = UnitInfoUI.CreateUnitInfo (param);
		PlayAnimation ();
	}
	
	/// <summary>
	/// Creates the instance.
	/// </summary>
	/// <param name="hero">Hero.</param>
	/// <param name="topRightPos">Top right position.</param>
	private static void _CreateInstance (NewHero hero, Vector3 topRightPos) {
		if (hero == null) {
			return;
		}
	
		UnitInfoUI.UnitInfoParam param = new UnitInfoUI.UnitInfoParam ();
		param.WorldPosition = topRightPos;
	
		param.UnitIcon = ResourceLoader.GetResource (hero.Icon);
	
		string heroStateString = _GetHeroState (hero.CurrentState);
		string heroName = hero.Name + " (" + heroStateString + ")";
		param.UnitText = heroName;
	
		Sprite abilitySprite = UIResourceManager.GetStatIconAbilitySprite ();
		Sprite staminaSprite = UIResourceManager.GetStatIconStaminaSprite ();
		Sprite knowledgeSprite = UIResourceManager.GetStatIconKnowledgeSprite ();
		// Icon order here must match the text order below (ability, stamina, knowledge), since
		// each pair is shown by index.
		param.StatIconArray = new Sprite[] { abilitySprite, staminaSprite, knowledgeSprite };

		string abilityString = hero.ABILITY.ToString ();
		string staminaString = hero.STAMINA.ToString ();
		string knowledgeString = hero.KNOWLEDGE.ToString ();
		param.StatTextArray = new string[] { abilityString, staminaString, knowledgeString };
	
		param.EquipText = "EQUIPS:";
	
		param.ArmorIcon = UIResourceManager.GetEquipIconArmorSprite ();
		Armor armor = hero.EquippedArmor;
		if (armor != null) {
			param.ArmorText = _GetEquipName (armor.Name);
		}
		else {
			param.ArmorText = "None";
		}
		
		param.WeaponIcon = UIResourceManager.GetEquipIconWeaponSprite ();
		Weapon weapon = hero.EquippedWeapon;
		if (weapon != null) {
			param.WeaponText = _GetEquipName (weapon.Name);	
		}
		else {
			param.WeaponText = "None";
		}
		
		_CreateUnitInfo (param);
	}
	
	/// <summary>
	/// Returns simple text for hero state
	/// </summary>
	/// <returns>The hero state.</returns>
	/// <param name="heroState">Hero state.</param>
	private static string _GetHeroState (NewHero.HeroState heroState) {
		switch (heroState) {
		case NewHero.HeroState.BUSY:
			return "BUSY";
		case NewHero.HeroState.TRAVELLING:
			return "TRAVEL";
		case NewHero.HeroState.READY:
			return "READY";
		case NewHero.HeroState.PENDING:
			return "PENDING";
		default:
			// Any state not listed here, including ones added later, is shown as IDLE.
			return "IDLE";
		}
	}
	
	/// <summary>
	/// Returns a simple equipment name
	/// </summary>
	/// <returns>The equip name.</returns>
	/// <param name="equip">Equip.</param>
	private static string _GetEquipName (string equip) {
		// Double underscores are replaced first so "A__B" becomes "A B" and not "A  B".
		string adjustedName = equip.Replace ("__", " ");
		return adjustedName.Replace ("_", " ");
	}
	
	/// <summary>
	/// Returns the default position..
	/// </summary>
	/// <returns>The default position.</returns>
	private static Vector3 _GetDefaultPosition () {
		// The screen's top-left corner is converted once and cached; later screen or camera
		// changes are not picked up.
		if (!s_initialized) {
			// Update defaultPos:
			Vector3 screenPos = new Vector3 (0f, Screen.height, 0f);
			screenPos = UIManager.Instance.UICamera.ScreenToWorldPoint (screenPos);
			// Z is zeroed so the panel sits on the UI plane, not at the camera's depth.
			screenPos.z = 0f;
			s_defaultPos = screenPos;
			s_initialized = true;
		}
		
		return s_defaultPos;
	}
	
	public enum Parts {
		ICON,
		NAME,
		STATS,
		EQUIP_LABEL,
		EQUIP_ITEMS
	}
}
