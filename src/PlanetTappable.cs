/*
 * Ties one NewPlanet to its galaxy-map object. Initialize spawns the shroud and label prefabs
 * under this transform and fills the name, task icons, New marker and hero-slot text;
 * UpdateDisplayInfo refreshes the same parts later. Initialize must run first, because the display
 * helpers and most properties read the planet and the label children it stores. Taps go through
 * GameManager: outside the galaxy view they show planet info, and inside it a first tap selects
 * the planet while a tap or double tap on the selected planet switches to planet view when
 * allowed.
 */
using UnityEngine;

public class PlanetTappable : Tappable {

	private const string ICON_ROOT_PATH = "Label/IconRoot";

	private const string PLANET_NAME_PATH = "Label/Name";

	private const string HERO_CAPACITY_PATH = "Label/Slots/Capacity";

	private const string HERO_LABEL_PATH = "Label/Slots/Label";

	protected NewPlanet m_planet;

	protected GameObject m_planetLabel;

	protected GameObject m_planetShroud;	// shroud image over the planet

	// these variables are used on DescriptionMenu | Galaxy View
	protected SpriteRenderer[] m_taskIcons;

	/// <summary>
	/// Text showing occupied/total hero slots, rewritten by _SetHeroCapacityInfo.
	/// </summary>
	protected TextMesh m_heroCapacity;

	// new text on galaxy view 
	protected Transform m_newText;

	public void Initialize(NewPlanet planet) {
		m_planet = planet;
		
		// The ship gets no shroud and is forced to be travellable and unshrouded. Every other
		// planet gets a shroud object whose visibility follows IsShrouded.
		if(m_planet.ID != PlanetID.Ship) {
			m_planetShroud = ResourceLoader.GetResource(PrefabID.PlanetShrouded);
			m_planetShroud.transform.parent = transform;
			m_planetShroud.transform.localPosition = Vector3.zero;
			
			_SetShroudActive();
		} else {
			planet.IsTravellable = true;
			planet.IsShrouded = false;
		}

		// Planet name and task icons
		m_planetLabel = ResourceLoader.GetResource(PrefabID.PlanetLabel);
		m_planetLabel.transform.parent = transform;
		m_planetLabel.transform.localPosition = Vector3.zero;
		
		// The New marker may be missing; _SetTaskIconsInfo checks it for null before toggling it.
		m_newText = m_planetLabel.transform.FindChild("Label/New");

		Transform temp = m_planetLabel.transform.FindChild(PLANET_NAME_PATH);
		MeshRenderer tempMesh = temp.GetComponent<MeshRenderer>();
		// The name, slot label and capacity text all get the 3-GUI sorting layer at order 2.
		tempMesh.sortingLayerName = "3-GUI";
		tempMesh.sortingOrder = 2;
		
		TextMesh tempText = temp.GetComponent<TextMesh>();
		tempText.text = m_planet.Name;

		Transform temp2 = m_planetLabel.transform.FindChild(ICON_ROOT_PATH);
		// Each SpriteRenderer found under the icon root becomes one icon slot, in hierarchy order.
		// The slot count limits how many buildings can show an icon.
		m_taskIcons = temp2.GetComponentsInChildren<SpriteRenderer>();
		_SetTaskIconsInfo();

		// Planet hero capacity slots
		Transform temp3 = m_planetLabel.transform.FindChild(HERO_LABEL_PATH);
		MeshRenderer tempMesh2 = temp3.GetComponent<MeshRenderer>();
		tempMesh2.sortingLayerName = "3-GUI";
		tempMesh2.sortingOrder = 2;

		Transform temp4 = m_planetLabel.transform.FindChild(HERO_CAPACITY_PATH);
		MeshRenderer tempMesh3 = temp4.GetComponent<MeshRenderer>();
		tempMesh3.sortingLayerName = "3-GUI";
		tempMesh3.sortingOrder = 2;

		m_heroCapacity = temp4.GetComponent<TextMesh>();
		_SetHeroCapacityInfo();

		// Pan ranges are recomputed after each planet has set up its objects, but only when a
		// camera manager exists.
		if(CameraManager.Instance != null) {
			CameraManager.Instance.ComputeCameraPanRanges();
		}
	}

	// called by GameManager to update the description and task display from tasklist
	public void UpdateDisplayInfo() {
		_SetTaskIconsInfo();
		_SetHeroCapacityInfo();
		_SetShroudActive();
	}

	protected override void _OnTapUp(float dt) {
		if(GameManager.Instance == null) {
			return;
		}
		
		if(GameUIManager.Instance == null) {
			return;
		}
		
		// Uses the position where the touch went down, so a touch that started on UI never taps
		// the planet.
		if(UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos)) {
			return;
		}
		
		if(m_planet == null || gameObject == null) {
			return;
		}
		
		if(!(SceneManager.Instance.CurrentScene is GameScene)) {
			return;
		}

		if(InputManager.Instance != null) {
			// Uses the last cursor position, so the release must also land on this object. This
			// check runs only when InputManager exists.
			if(!InputManager.Instance.WillCastRayHitTappable(InputManager.Instance.CursorLastPos, gameObject)) {
				return;
			}
		}
	
		// Outside the galaxy view a tap only shows info. In the galaxy view the first tap selects
		// the planet and a second tap on the selected planet enters it.
		if(GameManager.Instance.CurrentGameView != GameManager.GameView.Galaxy) {
			if(HUDManager.Instance != null) {
				HUDManager.Instance.ShowPlanetInfoUI(this);		
			}
		} else {
			// SelectedPlanet is compared by reference to this tappable. Selecting a planet also
			// shows its info.
			if(GameManager.Instance.SelectedPlanet != this) {
				if(HUDManager.Instance != null) {
					HUDManager.Instance.ShowPlanetInfoUI(this);		
				}
				
				GameManager.Instance.SelectPlanet(this);
				
			} else {
				// The view switch happens only when GameManager allows it; otherwise the second
				// tap does nothing.
				if(GameManager.Instance.IsSwitchViewAllowed() ) {
					GameManager.Instance.GoToPlanetView(this);
				}
			}
		}
	}
	
	/// <summary>
	/// Skips selection: it only enters planet view for the planet already selected in galaxy view.
	/// Unlike tap-up, it checks UI overlap with the no-argument overload.
	/// </summary>
	protected override void _OnDoubleTap(float dt) {
		if(GameUIManager.Instance == null) {
			return;
		}
	
		if(CameraManager.Instance == null) {
			return;
		}

		if(!(SceneManager.Instance.CurrentScene is GameScene)) {
			return;
		}
		
		if(GameManager.Instance.CurrentGameView != GameManager.GameView.Galaxy) {
			return;
		}

		if(UIManager.Instance.WillHitUIElement()) {
			return;
		}
		
		if(GameManager.Instance.SelectedPlanet != this) {
			return;
		}
	
		if(GameManager.Instance.IsSwitchViewAllowed() ) {
			GameManager.Instance.GoToPlanetView(this);	
		}
	}
	
	public string DisplayName {
		get {
			return m_planet.Name;
		}
	}	
	
	public NewPlanet Planet {
		get {
			return m_planet;
		}
	}

	public int OccupiedHeroSlots {
		get {
			return m_planet.OccupiedHeroSlots;
		}
	}

	public int TotalHeroSlots {
		get {
			return m_planet.TotalHeroSlots;
		}
	}
	
	/// <summary>
	/// Hides or shows the whole label, including the name, icons, New marker and slot text.
	/// </summary>
	public void ShowLabel(bool isActive) {
		m_planetLabel.SetActive(isActive);
	}
	
	public bool IsShrouded {
		get {
			return m_planet.IsShrouded;
		}
	}

	/// <summary>
	/// Clears every icon slot, then gives each building, in slot order, the icon of its first
	/// non-travel task. It shows the New marker if any building has a non-travel task the database
	/// has not recorded as done. Example: with three slots and buildings whose first non-travel
	/// tasks are combat, none, gather, the slots get combat and gather and the third stays empty.
	/// </summary>
	private void _SetTaskIconsInfo() {
		
		// turn off all icons
		int i;
		for(i=0; i<m_taskIcons.Length; ++i) {
			_SetTaskIcon(null, i);
		}

		// With no buildings the icons stay cleared and the New marker keeps its previous state.
		if(m_planet.Buildings == null) {
			return;
		}
		
		// find all the tasks on different buildings
		int iconIndex = 0;
		bool isNewAvailable = false;
		
		foreach(NewBuilding building in m_planet.Buildings) {
			if(building == null || building.Tasks == null) {
				continue;
			}
			
			// get the first task to display on the planet
			foreach(NewTask task in building.Tasks) {
				if(task == null) {
					continue;
				}
				
				if(task is NewTravel) {
					continue;
				}
	
				// iconIndex grows by at most one per building; buildings beyond the icon slots
				// get no icon.
				if(iconIndex < m_taskIcons.Length) {
					_SetTaskIcon(_GetTaskIcon(task), iconIndex++);
				}
				// Stops after the first displayable task, whether or not a slot was left for it.
				break;
			}
			
			// check if there are new things available from the planet
			foreach(NewTask task in building.Tasks) {
				if(task is NewTravel) {
					continue;
				}
				
				if(task == null || DatabaseManager.Instance == null) {
					continue;
				}

				// One unfinished task is enough. This building's loop ends here, but later
				// buildings are still scanned for icons.
				if(!DatabaseManager.Instance.HasDoneTask(task.TaskID)) {
					isNewAvailable = true;
					break;
				}
			}
		}
			
		if(m_newText != null && m_newText.gameObject != null) {
			m_newText.gameObject.SetActive(isNewAvailable);
		}
	}

	/// <summary>
	/// Shows occupied/total, e.g. 2/4. For the ship the total comes from the database ShipSlots,
	/// and the text is left as it was when no database manager exists.
	/// </summary>
	private void _SetHeroCapacityInfo() {
		if(m_planet.ID != PlanetID.Ship) {
			m_heroCapacity.text = m_planet.OccupiedHeroSlots + "/" + m_planet.TotalHeroSlots;
		} else {
			if(DatabaseManager.Instance != null) {
				m_heroCapacity.text = m_planet.OccupiedHeroSlots + "/" + DatabaseManager.Instance.ShipSlots;
			}
		}
	}

	/// <summary>
	/// For the ship this returns at once, since its shroud is never created.
	/// </summary>
	private void _SetShroudActive() {
		if(m_planetShroud == null || m_planet == null) { return; }
		
		m_planetShroud.SetActive(m_planet.IsShrouded);
	}

	private void _SetTaskIcon(Sprite sprite, int iconIndex) {
		if(m_taskIcons == null) {
			return;
		}
			
		// Callers pass only indices below the array length.
		m_taskIcons[iconIndex].sprite = sprite;
	}

	/// <summary>
	/// Maps the task's class to a shared sprite. Research, manufacture and any other type get null,
	/// which leaves the slot empty.
	/// </summary>
	private Sprite _GetTaskIcon(NewTask task) {
		if(task is NewSpecial) {
			return ResourceLoader.GetResource(SpriteID.special);
		} else if(task is NewCombat) {
			return ResourceLoader.GetResource(SpriteID.combat);
		} else if(task is NewGather) {
			return ResourceLoader.GetResource(SpriteID.gather);
		} else if(task is NewTrade) {
			return ResourceLoader.GetResource(SpriteID.trade);
		} else if(task is NewRecruit) {
			return ResourceLoader.GetResource(SpriteID.recruit);
		} else if(task is NewResearch) {
			return null;
		} else if(task is NewManufacture) {
			return null;
		}
		
		return null;
	}

}
