/*
 * Builds and animates one shared unit info panel: an icon, a name bar, a stats bar, an equip label
 * and an equip item bar, all built under one root GameObject. The static entry points create the
 * shared instance lazily. _Create fills the parts from a UnitInfoParam and matches their widths,
 * then _CalculatePositions places each part to the left of the anchor, working in the UI camera's
 * screen space. PlayAnimation starts a timer that Update advances, sliding the parts right in two
 * phases and firing the tutorial delegate when the slide ends. The last parameter is kept so a
 * hidden panel can be rebuilt on the next PlayAnimation.
 */
namespace EvsaRo {
	
	using System;
	using UnityEngine;

	public class UnitInfoUI {

		/// <summary>
		/// UnitInfoUI Constructor and Initializer
		/// </summary>

		private UnitInfoUI () {}

		/// <summary>
		/// Builds a fresh part tree on the shared instance and hides it, so the panel exists but
		/// stays invisible until _Create fills it.
		/// </summary>
		public static void Initialize () {
			if (s_instance == null) {
				s_instance = new UnitInfoUI ();
			}
			s_instance._CreateNewInstance ();
			s_instance._SetActive (false);
		}

		/// <summary>
		/// Unit Info Param Parameter
		/// </summary>
		public class UnitInfoParam {
			/// <summary>
			/// World-space anchor: _Create moves the root here, and every part's start position is
			/// measured from it.
			/// </summary>
			public Vector3 WorldPosition = Vector3.zero;

			public string UnitText = string.Empty;

			public Sprite UnitIcon;
			public Sprite WeaponIcon;
			public Sprite ArmorIcon;

			public string WeaponText = string.Empty;
			public string ArmorText = string.Empty;

			public string EquipText = string.Empty;

			/// <summary>
			/// Paired by index with StatIconArray; if the two lengths differ, _Create adds no stat
			/// items at all.
			/// </summary>
			public string[] StatTextArray = new string[0];

			public Sprite[] StatIconArray = new Sprite[0];
		}

		public enum Parts {
			ICON,
			NAME,
			STATS,
			EQUIP_LABEL,
			EQUIP_ITEMS
		}

		/// <summary>
		/// Unit Info Instance
		/// </summary>

		private const int DEFAULT_SORTING_ORDER = -8;
		private const int DEFAULT_SORTING_LAYER = 4;

		/// <summary>
		/// Extra width added to a neighbour's width when setting a buffer width, so the name and
		/// stats bars clear the icon and the equip bars clear the name and stats tips.
		/// </summary>
		private const float BUFFER_SIZE = 5f;
		/// <summary>
		/// Vertical gap between the upper and lower bar in each column, in the screen-space units
		/// used by _CalculatePositions.
		/// </summary>
		private const float GAP_SIZE = 1f;

		/// <summary>
		/// Total slide time; the second phase starts after ANIM_DURATION_PART1 and lasts
		/// ANIM_DURATION_PART2, which together equal this value.
		/// </summary>
		private const float ANIM_DURATION = 0.5f;

		private const float ANIM_DURATION_PART1 = 0.25f;
		private const float ANIM_DURATION_PART2 = 0.25f;

		private static UnitInfoUI s_instance;
		/// <summary>
		/// Parameter of the last successful _Create, which PlayAnimation reuses to rebuild a hidden
		/// panel.
		/// </summary>
		private static UnitInfoParam s_lastParamUsed;
		
		private GameObject m_gameObj;
		
		private UnitIconUI m_unitIcon;
		private UnitNameUI m_unitName;
		private UnitStatsUI m_unitStat;
		private UnitEquipUI m_unitEquip;
		private UnitEquipItemUI m_unitEquipItem;
		
		/// <summary>
		/// Start positions in world space, set by _CalculatePositions; the animation adds x offsets
		/// to copies of these, so each frame's result depends only on the timer.
		/// </summary>
		private Vector3 m_initPosIcon = Vector3.zero;
		private Vector3 m_initPosName = Vector3.zero;
		private Vector3 m_initPosStat = Vector3.zero;
		private Vector3 m_initPosEquip = Vector3.zero;
		private Vector3 m_initPosEquipItem = Vector3.zero;
		
		/// <summary>
		/// Slide distances: the first moves every part by the name bar width, and the second moves
		/// the equip parts further by the equip label width less the name bar tip width.
		/// </summary>
		private float m_animDeltaPos1;
		private float m_animDeltaPos2;

		/// <summary>
		/// A negative value means no animation is running; PlayAnimation sets it to zero and the
		/// end of the slide sets it back to -1.
		/// </summary>
		private float m_animTimer = -1f;
		
		/// <summary>
		/// Gates Update; it is set by _SetActive and by a completed _Create.
		/// </summary>
		private bool m_isActive;
		
		/// <summary>
		/// Returns a unit info instance
		/// </summary>
		public static UnitInfoUI CreateUnitInfo (UnitInfoParam param) {
			if (s_instance == null) {
				s_instance = new UnitInfoUI ();
			}
			s_instance._Create (param);
			return s_instance;
		}

		public static void SetParent (Transform parent) {
			if (s_instance != null) {
				s_instance._SetParent (parent);
			}
		}

		/// <summary>
		/// Plays the initial part of unit info animation
		/// </summary>
		public void PlayAnimation () {
			// A hidden panel has its parts deactivated, so it is rebuilt from the stored parameter
			// first. _Create resets the timer to -1, which is why the timer is set to zero only
			// afterwards.
			if (s_lastParamUsed != null && !m_isActive) {
				_Create (s_lastParamUsed);
			}
			m_animTimer = 0f;
		}

		/// <summary>
		/// Updates instance
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void Update (float deltaTime) {
			// While the panel is hidden the timer is frozen, not reset.
			if (m_isActive) {
				_UpdateAnimation (deltaTime);
			}
		}

		/// <summary>
		/// Updates the unit info position.
		/// </summary>
		/// <param name="locPos">Local Position.</param>
		public void SetLocalPosition (Vector3 locPos) {
			if (m_gameObj != null) {
				m_gameObj.transform.localPosition = locPos;
			}
		}

		/// <summary>
		/// Updates the unit info position.
		/// </summary>
		/// <param name="pos">World Position.</param>
		public void SetWorldPosition (Vector3 pos) {
			if (m_gameObj != null) {
				m_gameObj.transform.position = pos;
			}
		}
		
		/// <summary>
		/// Gets the unit info position.
		/// </summary>
		/// <returns>The world position.</returns>
		public Vector3 GetWorldPosition () {
			if (m_gameObj != null) {
				return m_gameObj.transform.position;
			}
			return Vector3.zero;
		}

		/// <summary>
		/// Attaches the unit info to a parent transform
		/// </summary>
		/// <param name="parent">Parent.</param>
		private void _SetParent (Transform parent) {
			if (m_gameObj != null && parent != null) {
				m_gameObj.transform.parent = parent;
			}
		}
		
		/// <summary>
		/// Hide the unit info
		/// </summary>
		public void Hide () {
			if (m_isActive) {
				_SetActive (false);
			}
		}

		/// <summary>
		/// Destroy this unit info instance
		/// </summary>
		public void Destroy () {
			if (m_gameObj != null) {
				UnityEngine.Object.Destroy (m_gameObj);
			}
			m_unitIcon = null;
			m_unitName = null;
			m_unitStat = null;
			m_unitEquip = null;
			m_unitEquipItem = null;
		}

		/// <summary>
		/// Returns the game object of a unit info part if it is active
		/// </summary>
		/// <returns>The game object.</returns>
		/// <param name="part">Part.</param>
		public GameObject GetGameObject (Parts part) {
			// Returns null both for a missing part and for a part whose own GameObject is
			// inactive, so callers never get a hidden part.
			switch (part) {
			case Parts.ICON:
				return m_unitIcon != null ? _GetIfActive (m_unitIcon.GetGameObject ()) : null;
			case Parts.NAME:
				return m_unitName != null ? _GetIfActive (m_unitName.GetGameObject ()) : null;
			case Parts.STATS:
				return m_unitStat != null ? _GetIfActive (m_unitStat.GetGameObject ()) : null;
			case Parts.EQUIP_LABEL:
				return m_unitEquip != null ? _GetIfActive (m_unitEquip.GetGameObject ()) : null;
			case Parts.EQUIP_ITEMS:
				return m_unitEquipItem != null ? _GetIfActive (m_unitEquipItem.GetGameObject ()) : null;
			default:
				return null;
			}
		}

		private static GameObject _GetIfActive (GameObject obj) {
			if (obj != null && obj.activeSelf) {
				return obj;
			}
			return null;
		}

		/// <summary>
		/// Create an instance of unit info
		/// </summary>
		private void _Create (UnitInfoParam param) {
			// Cleared first so that a null parameter or a missing root leaves nothing for
			// PlayAnimation to rebuild.
			s_lastParamUsed = null;
			if (param == null) {
				return;
			}
			
			if (m_gameObj == null) {
				_CreateNewInstance ();
			}
			// Hiding and resetting before filling means parts not reached below stay hidden, and
			// the previous unit's items, offsets and start positions are gone.
			_SetActive (false);
			_Reset ();
			
			if (m_gameObj != null) {
				m_gameObj.transform.position = param.WorldPosition;
				if (m_unitIcon != null) {
					m_unitIcon.SetActive (true);
					m_unitIcon.SetIconSprite (param.UnitIcon);
					if (m_unitName != null && m_unitStat != null) {
						m_unitName.SetActive (true);
						m_unitStat.SetActive (true);

						// Both bars start right of the icon by its width plus BUFFER_SIZE; for
						// example, an icon 40 wide gives a buffer width of 45.
						m_unitName.SetBufferWidth (m_unitIcon.GetWidth () + BUFFER_SIZE, false);
						m_unitStat.SetBufferWidth (m_unitIcon.GetWidth () + BUFFER_SIZE, false);
						
						m_unitName.SetText (param.UnitText);

						if (param.StatTextArray.Length == param.StatIconArray.Length) {
							for (int loop = 0; loop < param.StatTextArray.Length; loop++) {
								m_unitStat.AddItem (param.StatTextArray[loop], param.StatIconArray[loop]);
							}
						}
						
						// The narrower body is stretched to the wider one, so the name and stats
						// bars match; equal widths change nothing.
						if (m_unitName.GetBodyWidth () > m_unitStat.GetBodyWidth ()) {
							m_unitStat.SetBodyWidth (m_unitName.GetBodyWidth (), false);
						} else if (m_unitStat.GetBodyWidth () > m_unitName.GetBodyWidth ()) {
							m_unitName.SetBodyWidth (m_unitStat.GetBodyWidth (), false);
						}

						if (m_unitEquip != null && m_unitEquipItem != null) {
							m_unitEquip.SetActive (true);
							m_unitEquipItem.SetActive (true);
							
							// Each equip bar starts past the tip of the bar beside it in the same
							// row: the label after the name bar, the items after the stats bar.
							m_unitEquip.SetBufferWidth (m_unitName.GetTipWidth () + BUFFER_SIZE, false);
							m_unitEquipItem.SetBufferWidth (m_unitStat.GetTipWidth () + BUFFER_SIZE, false);
							
							m_unitEquip.SetText (param.EquipText);
							
							m_unitEquipItem.SetWeapon (param.WeaponIcon, param.WeaponText);
							m_unitEquipItem.SetArmor (param.ArmorIcon, param.ArmorText);

							// Widths without tips are compared, and the narrower bar's body is set
							// to the wider width less its own buffer width. For example, a label
							// of 120 against items of 100, with an item buffer of 30, gives the
							// items a body of 90.
							float equipWidth = m_unitEquip.GetWidth () - m_unitEquip.GetTipWidth ();
							float itemEquipWidth = m_unitEquipItem.GetWidth () - m_unitEquipItem.GetTipWidth ();
							
							if (equipWidth > itemEquipWidth) {
								float adjustedWidth = equipWidth - m_unitEquipItem.GetBufferWidth ();
								m_unitEquipItem.SetBodyWidth (adjustedWidth, false);
							} else if (itemEquipWidth > equipWidth) {
								float adjustedWidth = itemEquipWidth - m_unitEquip.GetBufferWidth ();
								m_unitEquip.SetBodyWidth (adjustedWidth, false);
							}
						}
					}
				}

				s_lastParamUsed = param;

				// Positions need the final widths, so they are computed only after every
				// SetBodyWidth call above.
				_CalculatePositions ();
				m_isActive = true;
			}
		}
		
		/// <summary>
		/// Creates an instance of unit info
		/// </summary>
		private void _CreateNewInstance () {
			m_gameObj = new GameObject ("Unit Info");
			if (m_gameObj != null) {
				// The icon draws at order -2, above the name bar at -4, the stats bar and equip
				// label at -6, and the equip items at -8.
				m_unitIcon = new UnitIconUI (m_gameObj.transform, UIResourceManager.GetUnitInfoIconPrefab (), DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER + 6);
				m_unitName = new UnitNameUI (m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER + 4);
				m_unitStat = new UnitStatsUI (m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER + 2);
				m_unitEquip = new UnitEquipUI (m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER + 2);
				m_unitEquipItem = new UnitEquipItemUI (m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER + 0);
			}
		}
		
		/// <summary>
		/// Calculates the unit info positions
		/// </summary>
		private void _CalculatePositions () {
			// Offsets are applied in the UI camera's screen space and converted back to world
			// space, so the layout follows the camera's projection of the anchor.
			if (m_gameObj != null && m_unitIcon != null && m_unitName != null && m_unitStat != null) {
				Vector3 gameObjWorldPos = m_gameObj.transform.position;
				Vector3 gameObjScreenPos = UIManager.Instance.UICamera.WorldToScreenPoint (gameObjWorldPos);
				
				// Name Initial Positions
				float nameWidth = m_unitName.GetWidth ();
				// The name bar sits half its height below the anchor and one name width to its
				// left, exactly m_animDeltaPos1 short of its final spot.
				Vector3 nameScreenPos = gameObjScreenPos;
				nameScreenPos.y -= m_unitName.GetHeight () * 0.5f;
				nameScreenPos.x -= nameWidth;
				m_initPosName = UIManager.Instance.UICamera.ScreenToWorldPoint (nameScreenPos);
				
				// Stat Initial Positions
				Vector3 statScreenPos = gameObjScreenPos;
				// The stats bar sits under the name bar: its centre is half its own height, plus
				// the name height, plus GAP_SIZE below the anchor.
				statScreenPos.y -= (m_unitStat.GetHeight () * 0.5f + m_unitName.GetHeight () + GAP_SIZE);
				statScreenPos.x -= nameWidth;
				m_initPosStat = UIManager.Instance.UICamera.ScreenToWorldPoint (statScreenPos);
				
				// Icon Initial Positions
				Vector3 iconScreenPos = gameObjScreenPos;
				iconScreenPos.x -= nameWidth;
				m_initPosIcon = UIManager.Instance.UICamera.ScreenToWorldPoint (iconScreenPos);
				// For example, a name width of 100 gives the icon, name and stats a slide of 100
				// to the right in phase one.
				m_animDeltaPos1 = m_unitName.GetWidth ();

				if (m_unitEquip != null && m_unitEquipItem != null) {
					// Equip Initial Positions
					float equipWidth = m_unitEquip.GetWidth ();
					Vector3 equipScreenPos = gameObjScreenPos;
					equipScreenPos.y -= m_unitEquip.GetHeight () * 0.5f;
					// The equip bars start one equip label width left of the anchor and later
					// slide by m_animDeltaPos1 plus m_animDeltaPos2. With a name width of 100, a
					// label width of 80 and a name tip width of 10, that is 100 plus 70, or 170 in
					// all.
					equipScreenPos.x -= equipWidth;
					m_initPosEquip = UIManager.Instance.UICamera.ScreenToWorldPoint (equipScreenPos);
					
					// Equip Item Initial Positions
					Vector3 equipItemScreenPos = gameObjScreenPos;
					equipItemScreenPos.y -= (m_unitEquipItem.GetHeight () * 0.5f + m_unitEquip.GetHeight () + GAP_SIZE);
					equipItemScreenPos.x -= equipWidth;
					m_initPosEquipItem = UIManager.Instance.UICamera.ScreenToWorldPoint (equipItemScreenPos);
					
					m_animDeltaPos2 = m_unitEquip.GetWidth () - m_unitName.GetTipWidth ();
					
					m_unitEquip.SetWorldPosition (m_initPosEquip);
					m_unitEquipItem.SetWorldPosition (m_initPosEquipItem);
				}
				
				// Parts are placed at their start positions at once, so the panel shows its
				// first-frame layout before any Update.
				m_unitIcon.SetWorldPosition (m_initPosIcon);
				m_unitName.SetWorldPosition (m_initPosName);
				m_unitStat.SetWorldPosition (m_initPosStat);
			}
		}
		
		/// <summary>
		/// Animates display by changing its position
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		private void _UpdateAnimation (float deltaTime) {
			// Phase one: animDelta1 reaches 1 at 0.25 s and would reach 2 at 0.5 s, but Mathf.Lerp
			// clamps t to 0..1, so the icon, name and stats stop after a quarter second.
			if (m_animTimer >= 0f) {
				m_animTimer += deltaTime;
				if (m_animTimer <= ANIM_DURATION) {
					float animDelta1 = m_animTimer / ANIM_DURATION_PART1;
					
					if (m_unitIcon != null) {
						Vector3 unitIconAnimPos = m_initPosIcon;
						unitIconAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos1, animDelta1);
						m_unitIcon.SetWorldPosition (unitIconAnimPos);
					}
					
					if (m_unitName != null) {
						Vector3 unitNameAnimPos = m_initPosName;
						unitNameAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos1, animDelta1);
						m_unitName.SetWorldPosition (unitNameAnimPos);
					}

					if (m_unitStat != null) {
						Vector3 unitStatAnimPos = m_initPosStat;
						unitStatAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos1, animDelta1);
						m_unitStat.SetWorldPosition (unitStatAnimPos);
					}

					if (m_unitEquip != null) {
						Vector3 unitEquipAnimPos = m_initPosEquip;
						unitEquipAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos1, animDelta1);

						// Phase two moves only the equip parts. For example, at 0.375 s animDelta2
						// is 0.5, so the label sits m_animDeltaPos1 plus half of m_animDeltaPos2
						// from its start.
						if (m_animTimer > ANIM_DURATION_PART1) {
							float animDelta2 = (m_animTimer - ANIM_DURATION_PART1) / ANIM_DURATION_PART2;
							unitEquipAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos2, animDelta2);
						}

						m_unitEquip.SetWorldPosition (unitEquipAnimPos);
					}

					if (m_unitEquipItem != null) {
						Vector3 unitEquipItemAnimPos = m_initPosEquipItem;
						unitEquipItemAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos1, animDelta1);
						
						if (m_animTimer > ANIM_DURATION_PART1) {
							float animDelta2 = (m_animTimer - ANIM_DURATION_PART1) / ANIM_DURATION_PART2;
							unitEquipItemAnimPos.x += Mathf.Lerp (0f, m_animDeltaPos2, animDelta2);
						}
						
						m_unitEquipItem.SetWorldPosition (unitEquipItemAnimPos);
					}
					
				} else {
					// Past ANIM_DURATION every part snaps to its end position, so a long frame
					// can't leave it short. The timer then goes back to -1, so this branch runs
					// once and the delegate fires once per animation.
					if (m_unitIcon != null) {
						Vector3 unitIconAnimPos = m_initPosIcon;
						unitIconAnimPos.x += m_animDeltaPos1;
						m_unitIcon.SetWorldPosition (unitIconAnimPos);
					}
					
					if (m_unitName != null) {
						Vector3 unitNameAnimPos = m_initPosName;
						unitNameAnimPos.x += m_animDeltaPos1;
						m_unitName.SetWorldPosition (unitNameAnimPos);
					}
					
					if (m_unitStat != null) {
						Vector3 unitStatAnimPos = m_initPosStat;
						unitStatAnimPos.x += m_animDeltaPos1;
						m_unitStat.SetWorldPosition (unitStatAnimPos);
					}
					
					if (m_unitEquip != null) {
						Vector3 unitEquipAnimPos = m_initPosEquip;
						unitEquipAnimPos.x += (m_animDeltaPos1 + m_animDeltaPos2);
						m_unitEquip.SetWorldPosition (unitEquipAnimPos);
					}
					
					if (m_unitEquipItem != null) {
						Vector3 unitEquipItemAnimPos = m_initPosEquipItem;
						unitEquipItemAnimPos.x += (m_animDeltaPos1 + m_animDeltaPos2);
						m_unitEquipItem.SetWorldPosition (unitEquipItemAnimPos);
					}
					
					m_animTimer = -1f;
					
					if (m_tutorialDelegate != null) {
						m_tutorialDelegate ();
					}
				}
			}
		}

		/// <summary>
		/// Tutorial Manager
		/// </summary>

		private TutorialManager.TutorialDelegate m_tutorialDelegate;

		/// <summary>
		/// Stored until replaced or cleared; it is invoked at the end of each finished slide and by
		/// RunTutorialDelegate.
		/// </summary>
		public void SetTutorialDelegate (TutorialManager.TutorialDelegate tutorialDelegate) {
			m_tutorialDelegate = tutorialDelegate;
		}

		public void ClearTutorialDelegate () {
			m_tutorialDelegate = null;
		}

		public void RunTutorialDelegate () {
			if (m_tutorialDelegate != null) {
				m_tutorialDelegate ();
			}
		}

		public void SkipAnimation ()
		{
			// Acts only during an animation. The next Update with a positive deltaTime pushes the
			// timer past ANIM_DURATION and takes the snap-and-notify branch, while a zero
			// deltaTime lands on the final positions without ending.
			if (m_animTimer >= 0f) {
				m_animTimer = ANIM_DURATION;
			}
		}

		/// <summary>
		/// Resets unit information transform
		/// </summary>
		private void _Reset () {
			// Returns the root to unit scale and clears every part, offset and start position, so
			// nothing from the previous unit carries over; it also stops any running animation.
			if (m_gameObj != null) {
				m_gameObj.transform.localScale = Vector3.one;
			}
			
			if (m_unitIcon != null) {
				m_unitIcon.Reset ();
			}
			
			if (m_unitName != null) {
				m_unitName.Reset ();
			}
			
			if (m_unitStat != null) {
				m_unitStat.Reset ();
			}
			
			if (m_unitEquip != null) {
				m_unitEquip.Reset ();
			}
			
			if (m_unitEquipItem != null) {
				m_unitEquipItem.Reset ();
			}
			
			m_animDeltaPos1 = 0f;
			m_animDeltaPos2 = 0f;
			
			m_animTimer = -1f;
			
			m_initPosIcon = Vector3.zero;
			m_initPosName = Vector3.zero;
			m_initPosStat = Vector3.zero;
			m_initPosEquip = Vector3.zero;
			m_initPosEquipItem = Vector3.zero;
		}
		
		/// <summary>
		/// Sets the state.
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		private void _SetActive (bool state) {
			// All parts share one visibility with m_isActive, so Update stops animating whenever
			// the panel is hidden.
			m_isActive = state;
			
			if (m_unitIcon != null) {
				m_unitIcon.SetActive (m_isActive);
			}
			
			if (m_unitName != null) {
				m_unitName.SetActive (m_isActive);
			}
			
			if (m_unitStat != null) {
				m_unitStat.SetActive (m_isActive);
			}
			
			if (m_unitEquip != null) {
				m_unitEquip.SetActive (m_isActive);
			}
			
			if (m_unitEquipItem != null) {
				m_unitEquipItem.SetActive (m_isActive);
			}
		}
	}
	
}
