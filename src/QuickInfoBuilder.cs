/*
 * Builds on-screen info boxes for tasks and heroes and animates the requirements box open.
 * CreateRequirementsBox spawns the box at the lower left with zero height, fills its title and
 * turn count, and chooses the stage where the opening should stop. Update then steps a small state
 * machine: the box first grows vertically, then the requirements panel slides out, then the
 * rewards panel. CreateInfoBox spawns a hero box at the upper left. Each new box replaces the
 * previous one of its kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickInfoBuilder : MonoBehaviour {

	/// <summary>
	/// Height gained per second. Full height is AspectScale.x.
	/// </summary>
	private const float SCALE_ANIM_SPEED = 12f;
	/// <summary>
	/// Slide speed, in local units per second, for the two panels, which stop at x = 308.
	/// </summary>
	private const float ANIM_SPEED = 2000f;

	/// <summary>
	/// Opening stages in the order they play. A target stage names the last one to play, and
	/// ALL_CLOSED as the target halts updates.
	/// </summary>
	enum ReqAnimState { ALL_CLOSED = 0, NAME_OPENING = 1, REQ_OPENING = 2, REW_OPENING = 3 };
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. A later instance overwrites an earlier one, and
	/// destroying either one clears it.
	/// </summary>
	private static QuickInfoBuilder s_instance = null;

	// used for the requirements box
	private GameObject m_reqBoxPrefab = null;

	private Transform m_reqBoxReq = null;

	private Transform m_reqBoxRew = null;
	
	private ReqAnimState m_reqcurrentAnimState;

	/// <summary>
	/// Stage at which the animation stops. _CreateRequirementsBox sets it, and it becomes
	/// ALL_CLOSED when that stage finishes.
	/// </summary>
	private ReqAnimState m_targetAnimState = ReqAnimState.NAME_OPENING;

	// task is the cached variable used to determine if an update should happen every frame
	private NewTask m_reqBoxTask = null;

	// used for the hero box
	private GameObject m_heroBoxPrefab = null;	

	// dictionary containing a <Unit, GameObject> pair
	private Dictionary<Unit, GameObject> m_statBoxDict = new Dictionary<Unit, GameObject>();

	[SerializeField]
	private List<GameObject> m_objList = new List<GameObject>();

	public static QuickInfoBuilder Instance {
		get {
			return s_instance;
		}
	}
	
	/// <summary>
	/// Rebuilds the serialized list from the stat box dictionary values, replacing the old list
	/// rather than appending to it.
	/// </summary>
	private void updateMe() {
		m_objList = new List<GameObject>();
		foreach(KeyValuePair<Unit, GameObject> kvp in m_statBoxDict) {
			m_objList.Add(kvp.Value);
		}
	}

	#region LifeCycle Methods
	private void Awake() {
		s_instance = this;
	}

	private void Start() {

	}

	private void Update() {
		_UpdateQuickInfo(Time.deltaTime);
		_UpdateReqBox(Time.deltaTime);
	}

	private void OnDestroy() {
		s_instance = null;
	}
	#endregion

	#region Public Methods

	// stat box methods
	public bool DoesStatBoxExist(Unit unit) {
		return _DoesStatBoxExist(unit);
	}

	// requirementsBox methods
	public void CreateRequirementsBox(NewTravel travel) {
		// The travel's ToString text becomes the box title.
		_CreateRequirementsBox(travel.ToString(), travel);
	}
	
	public bool DoesReqBoxExist(NewTask assigned) {
		// Tasks are matched by Name, so a different task object with the same name counts as
		// already shown.
		if(m_reqBoxPrefab != null && m_reqBoxTask != null && assigned.Name == m_reqBoxTask.Name) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Clearing the task is already enough to make DoesReqBoxExist report false.
	/// </summary>
	public void DestroyRequirementsBox() {
		m_reqBoxTask = null;

		ResourceLib.SafeDestroy(m_reqBoxPrefab);
	}

	// hero box methods
	public void CreateInfoBox(NewHero hero) {
		_CreateInfoBox(hero);
	}

	public void DestroyStatBox(Unit unit) {
		_DestroyStatBox(unit);
	}

	public void DestroyAllStatBoxes() {
		_DestroyAllStatBoxes();
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Empty hook that Update calls every frame.
	/// </summary>
	private void _UpdateQuickInfo(float dt) {
	}

	// stat box methods
	private bool _DoesStatBoxExist(Unit unit) {
		return m_statBoxDict.ContainsKey(unit);
	}

	// requirements box methods
	private void _CreateRequirementsBox(string structName, NewTask assigned) {

		if(assigned == null) {
			return;
		}

		// The task is stored before the prefab checks, so it stays set even if the prefab fails to
		// load. DoesReqBoxExist still reports false in that case, because it also needs the
		// prefab.
		m_reqBoxTask = assigned;

		// if this already exists, clean it up
		if(m_reqBoxPrefab != null) {
			Destroy(m_reqBoxPrefab);
		}

		// create the menu and attach it to ui-canvas
		m_reqBoxPrefab = ResourceLoader.GetResource(PrefabID.ReqBox);
		if(m_reqBoxPrefab == null) {
			return;
		}

		// The rewards panel is a child of the requirements panel, so it moves with that panel and
		// adds its own slide on top. If either panel is missing, the new box is destroyed.
		m_reqBoxReq = m_reqBoxPrefab.transform.FindChild("name/req");
		m_reqBoxRew = m_reqBoxReq.FindChild("rew");
		if(m_reqBoxReq == null || m_reqBoxRew == null) {
			Destroy(m_reqBoxPrefab);
			return;
		}

		m_reqcurrentAnimState = ReqAnimState.NAME_OPENING;
		// Starts with zero height. Full height, like the x and z scale, equals AspectScale.x.
		m_reqBoxPrefab.transform.localScale = new Vector3(1f, 0f, 1f) * Main.Instance.AspectScale.x;
		
		UIManager.PositionOnScreen(m_reqBoxPrefab.transform, UIManager.ScreenPosition.LOWER_LEFT);

		_InitializeClippingMask(m_reqBoxPrefab.transform);
		_InitializeTexts(m_reqBoxPrefab.transform);

		Transform name = m_reqBoxPrefab.transform.FindChild("name/bg/text");
		ResourceLib.ChangeText(name, structName);

		Transform days = m_reqBoxPrefab.transform.FindChild("name/sub/text");
		ResourceLib.ChangeText(days, assigned.DaysRemaining.ToString() + " TURNS");

		// requirements display
		Transform reqRoot = m_reqBoxReq.FindChild("items");
		if(reqRoot != null) {
			// With requirements, only item1 is switched on and the box opens through the rewards
			// stage. With none, the items are hidden and the animation stops after the
			// requirements stage.
			if(!assigned.Requirements.IsNone) {
				Transform item1 = reqRoot.FindChild("item1");
				if(item1 != null) {
					item1.gameObject.SetActive(true);
				}
			} else {
				reqRoot.gameObject.SetActive(false);
				m_targetAnimState = ReqAnimState.REQ_OPENING;
				return;
			}
		}

		// This is also reached when the box has no items node.
		m_targetAnimState = ReqAnimState.REW_OPENING;
	}
	
	private void _InitializeTexts(Transform root) {
		if(root == null) { return; }
		
		TextMesh[] objArr = root.GetComponentsInChildren<TextMesh>();
		for(int i = 0; i < objArr.Length; ++i) {
			if(objArr[i] != null) {
				var meshRenderer = objArr[i].GetComponent<MeshRenderer>();
				if(meshRenderer != null) {
					// Every TextMesh under the root gets the Test/MaskedText shader, loaded from
					// Resources once for each renderer.
					meshRenderer.material.shader = Resources.Load<Shader>("Test/MaskedText");
				}
			}
		}
	}
	
	private void _UpdateReqBox(float dt) {
		// Runs only for a complete box with an unfinished target. Once the target becomes
		// ALL_CLOSED, nothing moves until a new box is created.
		if(m_reqBoxPrefab != null && m_targetAnimState != ReqAnimState.ALL_CLOSED && m_reqBoxReq != null && m_reqBoxRew != null) {

			switch(m_reqcurrentAnimState) {
			case ReqAnimState.ALL_CLOSED:
				break;
			case ReqAnimState.NAME_OPENING:
				Vector3 scale = m_reqBoxPrefab.transform.localScale;
				// Example: with AspectScale.x of 1 and dt of 1/60, the height grows by 0.2 per
				// frame and is full after five frames.
				scale.y += SCALE_ANIM_SPEED * dt;
				if(scale.y > 1.0f * Main.Instance.AspectScale.x) {
					scale.y = 1.0f * Main.Instance.AspectScale.x;
				}
				m_reqBoxPrefab.transform.localScale = scale;
				
				// The clamp assigns this same product, so the exact comparison succeeds on the
				// frame the box reaches full height.
				if(scale.y == 1.0f * Main.Instance.AspectScale.x) {
					// Stops here only if this stage was the target; otherwise it moves on to the
					// next stage.
					if(m_targetAnimState == m_reqcurrentAnimState) {
						m_targetAnimState = ReqAnimState.ALL_CLOSED;
					}
					m_reqcurrentAnimState = ReqAnimState.REQ_OPENING;
				}
				break;
			case ReqAnimState.REQ_OPENING:
				Vector3 pos = m_reqBoxReq.localPosition;
				// At dt of 1/60 the panel moves about 33 units per frame until it is clamped at
				// 308.
				pos.x += ANIM_SPEED * dt;
				if(pos.x > 308) {
					pos.x = 308;
				}
				m_reqBoxReq.localPosition = pos;
				
				// Same stop-or-advance rule as the name stage.
				if(pos.x == 308) {
					if(m_targetAnimState == m_reqcurrentAnimState) {
						m_targetAnimState = ReqAnimState.ALL_CLOSED;
					}
					m_reqcurrentAnimState = ReqAnimState.REW_OPENING;
				}
				break;
			case ReqAnimState.REW_OPENING:
				Vector3 pos2 = m_reqBoxRew.localPosition;
				pos2.x += ANIM_SPEED * dt;
				if(pos2.x > 308) {
					pos2.x = 308;
				}
				m_reqBoxRew.localPosition = pos2;
				
				if(pos2.x == 308) {
					// Last stage: the animation ends here whatever the target was.
					m_targetAnimState = ReqAnimState.ALL_CLOSED;
				}
				break;
			}
		}
	}


	// hero box methods
	private void _CreateInfoBox(NewHero hero) {
		if(hero == null) {
			return;
		}
		
		// if this already exists, clean it up
		if(m_heroBoxPrefab != null) {
			// Only one hero box exists at a time; the previous one is destroyed before the new one
			// is spawned.
			Destroy(m_heroBoxPrefab);
		}
		
		// create the menu and attach it to ui-canvas
		m_heroBoxPrefab = ResourceLoader.GetResource(PrefabID.HeroBox);
		if(m_heroBoxPrefab == null) {
			return;
		}
		
		UIManager.PositionOnScreen(m_heroBoxPrefab.transform, UIManager.ScreenPosition.UPPER_LEFT);
		
		_InitializeClippingMask(m_heroBoxPrefab.transform);
		_InitializeTexts(m_heroBoxPrefab.transform);
	}

	private void _DestroyStatBox(Unit unit) {
		if(!m_statBoxDict.ContainsKey(unit)) {
			return;
		}
		
		Destroy(m_statBoxDict[unit]);
		m_statBoxDict.Remove(unit);
	}
	
	private void _DestroyAllStatBoxes() {
		if(m_statBoxDict.Count <= 0) {
			return;
		}
		
		// Destroys each box without removing entries during the loop, since removing while
		// enumerating a Dictionary throws. It then swaps in a fresh dictionary.
		foreach(KeyValuePair<Unit, GameObject> kvp in m_statBoxDict) {
			Destroy(m_statBoxDict[kvp.Key]);
		}
		
		m_statBoxDict = new Dictionary<Unit, GameObject>();
	}

	// misc methods
	private void _InitializeClippingMask(Transform trans) {
		_InitializeClippingMask(trans, "3-GUI", 5);
	}
	
	/// <summary>
	/// Only children that carry SetRenderQueue and also have a MeshRenderer are changed. The
	/// one-argument overload uses 3-GUI at order 5.
	/// </summary>
	private void _InitializeClippingMask(Transform trans, string layerName, int sortingOrder) {
		if(trans == null) { return; }
		
		SetRenderQueue[] mask = trans.GetComponentsInChildren<SetRenderQueue>();
		
		for(int i = 0; i < mask.Length; ++i) {
			var mesh = mask[i].gameObject.GetComponent<MeshRenderer>();
			if(mesh != null) {
				mesh.sortingLayerName = layerName;
				mesh.sortingOrder = sortingOrder;
			}
		}
	}

	#endregion
}
