/*
 * Builds and animates one floating info panel for a planet: a structure name row, an optional task
 * row above it, and optional requirement and reward blocks, each made of a label part and an item
 * part. Initialize or CreatePlanetInfo sets up the shared instance, and CreatePlanetInfo fills the
 * parts from a PlanetInfoParam, sizes them to line up, and computes start positions shifted left
 * in the UI camera's screen space. PlayAnimation then arms a timer that the owner's Update calls
 * advance, sliding the rows right in up to three 0.25-second phases. The last successful parameter
 * set is kept statically so a hidden panel can be rebuilt on replay.
 */
using UnityEngine;

namespace EvsaRo
{
	/// <summary>
	/// Used as a singleton: the constructor is private, the static methods create and reuse
	/// s_instance, and all parts hang under one GameObject created in _CreateNewInstance.
	/// </summary>
	public class PlanetInfoUI
	{
		/// <summary>
		/// Parts take orders offset from this base: structure -2, task and require items -4,
		/// requirements and reward items -6, rewards -8, so a part earlier in that list draws over
		/// later ones where they overlap.
		/// </summary>
		private const int DEFAULT_SORTING_ORDER = -8;
		/// <summary>
		/// Passed unchanged to the constructor of all six parts.
		/// </summary>
		private const int DEFAULT_SORTING_LAYER = 4;
		
		// pixel values
		private const float BUFFER_SIZE = 5f;
		/// <summary>
		/// Screen-space pixels between an item row and the label row stacked above it in
		/// _CalculatePositions; BUFFER_SIZE is instead added to tip widths to pad buffer widths in
		/// _Create.
		/// </summary>
		private const float GAP_SIZE = 1f;
		
		// animation
		private const float ANIM_DURATION = 0.75f;
		/// <summary>
		/// The phases run back to back (0 to 0.25, 0.25 to 0.5, 0.5 to 0.75 seconds) and sum to
		/// ANIM_DURATION; if they summed to more, the last phase would be cut short and snapped to
		/// its end by the finished branch.
		/// </summary>
		private const float ANIM_DURATION_PART1 = 0.25f;
		private const float ANIM_DURATION_PART2 = 0.25f;
		private const float ANIM_DURATION_PART3 = 0.25f;
		
		/// <summary>
		/// Selects which part GetGameObject returns.
		/// </summary>
		public enum Parts
		{
			STRUCTURE,
			TASK,
			REQUIRE_STATS,
			REQUIRE_ITEMS,
			REWARD_STATS,
			REWARD_ITEMS
		}
		
		/// <summary>
		/// Input to CreatePlanetInfo. Strings and arrays default to empty so the Length checks in
		/// _Create work without setup; a string or array set to null throws when its Length is
		/// read.
		/// </summary>
		public class PlanetInfoParam
		{
			// position
			public Vector3 WorldPosition = Vector3.zero;
			
			// task name
			public string TaskName = string.Empty;
			public string TurnText = string.Empty;
			// structure name
			public string StructureName = string.Empty;
			
			// requirement
			public string RequireLabel = string.Empty;
			/// <summary>
			/// Text and icon arrays are parallel by index and must have equal lengths, or the whole
			/// requirement block is skipped.
			/// </summary>
			public string[] RequireTextArray = new string[0];
			public Sprite[] RequireIconArray = new Sprite[0];
			/// <summary>
			/// Optional: used only when its length equals the text array's; otherwise items are
			/// added without a validity flag.
			/// </summary>
			public bool[] RequireValidityArray = new bool[0];
			// requirement items
			public string[] RequireItemTextArray = new string[0];
			public Sprite[] RequireItemIconArray = new Sprite[0];
			public bool[] RequireItemValidityArray = new bool[0];
			// requirement units
			public string[] RequireUnitTextArray = new string[0];
			/// <summary>
			/// Unit entries are added with the unit icon prefab from UIResourceManager together
			/// with this sprite.
			/// </summary>
			public Sprite[] RequireUnitIconArray = new Sprite[0];
			public bool[] RequireUnitValidityArray = new bool[0];
			
			// reward stats
			public string RewardLabel = string.Empty;
			/// <summary>
			/// Reward arrays follow the same text/icon pairing rule as requirements but have no
			/// validity arrays.
			/// </summary>
			public string[] RewardTextArray = new string[0];
			public Sprite[] RewardIconArray = new Sprite[0];
			// reward items
			public string[] RewardItemTextArray = new string[0];
			public Sprite[] RewardItemIconArray = new Sprite[0];
			// reward units
			public string[] RewardUnitTextArray = new string[0];
			public Sprite[] RewardUnitIconArray = new Sprite[0];
		}
		
		// Singleton
		private static PlanetInfoUI s_instance;
		/// <summary>
		/// Set only after a build that reached the structure part; PlayAnimation rebuilds from it
		/// when the panel is inactive. Being static, it survives Destroy.
		/// </summary>
		private static PlanetInfoParam s_lastParamUsed;
		
		/// <summary>
		/// An explicit static constructor keeps the type from being marked beforefieldinit, so
		/// static fields are initialized just before first access.
		/// </summary>
		static PlanetInfoUI() {}
		
		/// <summary>
		/// Private so instances come only from Initialize or CreatePlanetInfo.
		/// </summary>
		private PlanetInfoUI() {}
		
		/// <summary>
		/// Always creates a fresh GameObject hierarchy, even when s_instance already holds one,
		/// then hides every part without filling it.
		/// </summary>
		public static void Initialize()
		{
			if (s_instance == null) {
				s_instance = new PlanetInfoUI();
			}
			
			s_instance._CreateNewInstance();
			s_instance._SetActive(false);
		}
		
		/// <summary>
		/// Lazily creates the instance, then rebuilds its contents from param; the panel stays
		/// still until PlayAnimation, because _Create leaves the timer at -1. A null param only
		/// clears the replay parameter and leaves the current panel as it was.
		/// </summary>
		public static PlanetInfoUI CreatePlanetInfo(PlanetInfoParam param)
		{
			if (s_instance == null) {
				s_instance = new PlanetInfoUI();
			}
			
			if (s_instance != null) {
				s_instance._Create(param);
			}
			
			return s_instance;
		}
		
		/// <summary>
		/// Does nothing before an instance exists or when parent is null.
		/// </summary>
		public static void SetParent(Transform parent)
		{
			// guard
			if (s_instance != null) {
				s_instance._SetParent(parent);
			}
		}
		
		/// <summary>
		/// Restarts from the first frame by setting the timer to 0. A hidden panel is first rebuilt
		/// from the last successful parameter, which also resets rows to their start positions;
		/// with no stored parameter it stays hidden and the timer waits, since Update skips
		/// inactive panels.
		/// </summary>
		public void PlayAnimation()
		{
			// if not active, recreate
			if (s_lastParamUsed != null && !m_isActive) {
				_Create(s_lastParamUsed);
			}
			m_animTimer = 0;
		}
		
		/// <summary>
		/// Must be called each frame by the owner; the class derives from nothing, so Unity never
		/// calls this itself.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (m_isActive) {
				_UpdateAnimation(deltaTime);
			}
		}
		
		private void _SetParent(Transform parent)
		{
			// guard
			if (m_gameObj != null && parent != null) {
				// Assigning Transform.parent keeps the world position, so the panel stays where it
				// was rather than jumping to the parent's local origin.
				m_gameObj.transform.parent = parent;
			}
		}
		
		public void SetLocalPosition(Vector3 locPos)
		{
			// guard
			if (m_gameObj != null) {
				m_gameObj.transform.localPosition = locPos;
			}
		}
		
		public void SetWorldPosition(Vector3 pos)
		{
			// guard
			if (m_gameObj != null) {
				m_gameObj.transform.position = pos;
			}
		}
		
		/// <summary>
		/// Returns Vector3.zero when there is no GameObject, which cannot be told apart from a
		/// panel placed at the origin.
		/// </summary>
		public Vector3 GetWorldPosition()
		{
			if (m_gameObj != null) {
				return m_gameObj.transform.position;
			}
			return Vector3.zero;
		}
		
		/// <summary>
		/// Deactivates all parts without touching the timer; Update then skips animation, and
		/// PlayAnimation rebuilds and restarts.
		/// </summary>
		public void Hide()
		{
			if (m_isActive) {
				_SetActive(false);
			}
		}
		
		/// <summary>
		/// Destroys the hierarchy and drops the part references while keeping s_instance and
		/// s_lastParamUsed; a later create call reaches _CreateNewInstance only once Unity reports
		/// the destroyed GameObject as null.
		/// </summary>
		public void Destroy()
		{
			if (m_gameObj != null) {
				GameObject.Destroy(m_gameObj);
			}
			
			m_structure = null;
			m_taskName = null;
			
			m_requirements = null;
			m_requireItems = null;
			
			m_rewards = null;
			m_rewardItems = null;
		}
		
		/// <summary>
		/// Returns a part's GameObject only while that part is itself active, so parts hidden or
		/// skipped during _Create yield null, as do unknown enum values.
		/// </summary>
		public GameObject GetGameObject(Parts part)
		{
			switch (part) {
			case Parts.STRUCTURE:
				if (m_structure != null) {
					GameObject gameObj = m_structure.GetGameObject();
					if (gameObj != null && gameObj.activeSelf) {
						return gameObj;
					}
				}
				break;
			case Parts.TASK:
				if (m_taskName != null) {
					GameObject gameObj = m_taskName.GetGameObject();
					if (gameObj != null && gameObj.activeSelf) {
						return gameObj;
					}
				}
				break;
			case Parts.REQUIRE_STATS:
				if (m_requirements != null) {
					GameObject gameObj = m_requirements.GetGameObject();
					if (gameObj != null && gameObj.activeSelf) {
						return gameObj;
					}
				}
				break;
			case Parts.REQUIRE_ITEMS:
				if (m_requireItems != null) {
					GameObject gameObj = m_requireItems.GetGameObject();
					if (gameObj != null && gameObj.activeSelf) {
						return gameObj;
					}
				}
				break;
			case Parts.REWARD_STATS:
				if (m_rewards != null) {
					GameObject gameObj = m_rewards.GetGameObject();
					if (gameObj != null && gameObj.activeSelf) {
						return gameObj;
					}
				}
				break;
			case Parts.REWARD_ITEMS:
				if (m_rewardItems != null) {
					GameObject gameObj = m_rewardItems.GetGameObject();
					if (gameObj != null && gameObj.activeSelf) {
						return gameObj;
					}
				}
				break;
			}
			return null;
		}
		
		// APIs
		private void _Create(PlanetInfoParam param)
		{
			// Cleared first so a build that fails, or stops before the structure part, leaves
			// nothing for PlayAnimation to replay.
			s_lastParamUsed = null;
			
			// validate
			if (param == null) {
				return;
			}
			
			// Rebuilds the hierarchy after Destroy or when Initialize was never called.
			if (m_gameObj == null) {
				_CreateNewInstance();
			}
			// Hiding and resetting before reading param makes every build start from empty parts,
			// zero offsets and a stopped timer.
			_SetActive(false);
			_Reset();
			
			// check if we have any planet informations to show
			m_hasStructure = param.StructureName.Length > 0;
			// An empty string turns its row off, so a default PlanetInfoParam yields an empty,
			// inactive panel.
			m_hasTask = param.TaskName.Length > 0;
			
			// check if we have a valid set of requirements
			m_hasRequire = 
				param.RequireLabel.Length > 0 &&
				param.RequireTextArray.Length == param.RequireIconArray.Length &&
				param.RequireItemTextArray.Length == param.RequireItemIconArray.Length &&
				param.RequireUnitIconArray.Length == param.RequireUnitTextArray.Length;
			
			// check if we have a valid set of reward
			m_hasReward = 
				param.RewardLabel.Length > 0 &&
				param.RewardTextArray.Length == param.RewardIconArray.Length &&
				param.RewardItemTextArray.Length == param.RewardItemIconArray.Length &&
				param.RewardUnitIconArray.Length == param.RewardUnitTextArray.Length;
			
			// Nothing is shown and m_isActive stays false without a structure name. Requirements
			// need a non-empty label and matching text/icon lengths for all three array pairs,
			// rewards likewise, and both blocks are shown only when a task name is present too.
			if (m_hasStructure) {
				m_gameObj.transform.position = param.WorldPosition;
				
				// show structure
				if (m_structure != null) {
					m_structure.SetActive(true);
					m_structure.SetText(param.StructureName);
					
					// show task name
					if (m_hasTask && m_taskName != null) {
						m_taskName.SetActive(true);
						m_taskName.SetLabel(param.TaskName);
						m_taskName.SetText(param.TurnText);
						
						// adjust structure name width using task name width if greater
						if (m_structure.GetBodyWidth() > m_taskName.GetBodyWidth()) {
							// Both rows end up as wide as the wider one: with a structure body of
							// 120 and a task body of 90, the task is set to 120.
							m_taskName.SetBodyWidth(m_structure.GetBodyWidth());
						}
						else if (m_taskName.GetBodyWidth() > m_structure.GetBodyWidth()) {
							m_structure.SetBodyWidth(m_taskName.GetBodyWidth());
						}
						
						// show requirements
						if (m_hasRequire && m_requirements != null && m_requireItems != null) {
							// Both requirement parts must exist; unit entries are appended to
							// m_requireItems after the plain items.
							m_requirements.SetActive(true);
							m_requireItems.SetActive(true);
							
							// add items to UI
							int requireCount = param.RequireTextArray.Length;
							int validityCount = param.RequireValidityArray.Length;
							// A validity array of any other length is ignored as a whole, never
							// applied partially.
							if (validityCount == requireCount) {
								for (int i = 0; i < requireCount; ++i) {
									m_requirements.AddItem(
										param.RequireTextArray[i],
										param.RequireIconArray[i],
										param.RequireValidityArray[i]
									);
								}
							} else {
								for (int i = 0; i < requireCount; ++i) {
									m_requirements.AddItem(
										param.RequireTextArray[i],
										param.RequireIconArray[i]
									);
								}
							}
							
							// add items to UI
							int requireItemCount = param.RequireItemTextArray.Length;
							int requireItemValidityCount = param.RequireItemValidityArray.Length;
							if (requireItemValidityCount == requireItemCount) {
								for (int i = 0; i < requireItemCount; ++i) {
									m_requireItems.AddItem(
										param.RequireItemTextArray[i],
										param.RequireItemIconArray[i], 
										param.RequireItemValidityArray[i]
									);
								}
							} else {
								for (int i = 0; i < requireItemCount; ++i) {
									m_requireItems.AddItem(
										param.RequireItemTextArray[i],
										param.RequireItemIconArray[i]
									);
								}
							}
							
							// add items to UI
							int requireUnitCount = param.RequireUnitTextArray.Length;
							int requireUnitValidityCount = param.RequireUnitValidityArray.Length;
							if (requireUnitValidityCount == requireUnitCount) {
								for (int i = 0; i < requireUnitCount; ++i) {
									// Unit entries use the overload taking the unit icon prefab
									// alongside the per-unit sprite.
									m_requireItems.AddItem(
										param.RequireUnitTextArray[i],
										UIResourceManager.GetUnitIconPrefab(),
										param.RequireUnitIconArray[i],
										param.RequireUnitValidityArray[i]
									);
								}
							} else {
								for (int i = 0; i < requireUnitCount; ++i) {
									m_requireItems.AddItem(
										param.RequireUnitTextArray[i],
										UIResourceManager.GetUnitIconPrefab(),
										param.RequireUnitIconArray[i]
									);
								}
							}
							
							m_requirements.SetText(param.RequireLabel);
							
							// Each buffer is the tip width of the row it lines up with, plus
							// BUFFER_SIZE: the requirement label pairs with the task row, require
							// items with the structure row.
							m_requirements.SetBufferWidth(m_taskName.GetTipWidth() + BUFFER_SIZE);
							m_requireItems.SetBufferWidth(m_structure.GetTipWidth() + BUFFER_SIZE);
							
							float requirementActualWidth = m_requirements.GetWidth() - m_requirements.GetTipWidth();
							float requirementItemActualWidth = m_requireItems.GetWidth() - m_requireItems.GetTipWidth();
							// Widths without tips are compared, and the narrower part's body is
							// set to the wider width minus its own buffer: requirements at 200 and
							// items at 150 with an items buffer of 25 give an items body of 175.
							// Equal widths change nothing.
							if (requirementActualWidth > requirementItemActualWidth) {
								float width = requirementActualWidth - m_requireItems.GetBufferWidth();
								m_requireItems.SetBodyWidth(width);
							} else if (requirementItemActualWidth > requirementActualWidth) {
								float width = requirementItemActualWidth - m_requirements.GetBufferWidth();						
								m_requirements.SetBodyWidth(width);
							}
						}
						
						// show rewards
						if (m_hasReward && m_rewards != null && m_rewardItems != null) {
							m_rewards.SetActive(true);
							m_rewardItems.SetActive(true);
							
							// add items to UI
							int rewardCount = param.RewardTextArray.Length;
							// Reward rows have no validity input; true is passed for each one.
							for (int i = 0; i < rewardCount; ++i) {
								m_rewards.AddItem(
									param.RewardTextArray[i],
									param.RewardIconArray[i],
									true
								);
							}
							
							// add items to UI
							int rewardItemCount = param.RewardItemTextArray.Length;
							for (int i = 0; i < rewardItemCount; ++i) {
								
								m_rewardItems.AddItem(
									param.RewardItemTextArray[i],
									param.RewardItemIconArray[i],
									true
								);
							}
							
							// add items given the unit icon
							int rewardUnitCount = param.RewardUnitTextArray.Length;
							for (int i = 0; i < rewardUnitCount; ++i) {
								
								// Unit rewards go into m_rewardItems after the plain reward items,
								// with the unit icon prefab and the per-unit sprite.
								m_rewardItems.AddItem(
									UIResourceManager.GetUnitIconPrefab(),
									param.RewardUnitTextArray[i],
									param.RewardUnitIconArray[i],
									true
								);
							}
							
							m_rewards.SetText(param.RewardLabel);
							
							// with requirements
							if (m_hasRequire) {
								// Rewards chain off the rows they follow: the requirement parts
								// when those are shown, otherwise the task and structure rows
								// directly.
								m_rewards.SetBufferWidth(m_requirements.GetTipWidth() + BUFFER_SIZE);
								m_rewardItems.SetBufferWidth(m_requireItems.GetTipWidth() + BUFFER_SIZE);
							} else {
								m_rewards.SetBufferWidth(m_taskName.GetTipWidth() + BUFFER_SIZE);
								m_rewardItems.SetBufferWidth(m_structure.GetTipWidth() + BUFFER_SIZE);
							}
							
							float rewardActualWidth = m_rewards.GetWidth() - m_rewards.GetTipWidth();
							float rewardItemActualWidth = m_rewardItems.GetWidth() - m_rewardItems.GetTipWidth();
							// Same equalization as for requirements, using each reward part's own
							// buffer.
							if (rewardActualWidth > rewardItemActualWidth) {
								float adjustBodyWidth = rewardActualWidth - m_rewardItems.GetBufferWidth();
								m_rewardItems.SetBodyWidth(adjustBodyWidth);
							} else if (rewardItemActualWidth > rewardActualWidth) {
								float adjustBodyWidth = rewardItemActualWidth - m_rewards.GetBufferWidth();
								m_rewards.SetBodyWidth(adjustBodyWidth);
							}
						}
					}
					// handle successful creation of planet info
					s_lastParamUsed = param;
				}
				
				// Runs even when the structure part is missing, in which case it returns at its
				// guard. m_isActive is set directly rather than through _SetActive, so only the
				// parts enabled above become visible.
				_CalculatePositions();
				m_isActive = true;
			}
		}
		
		/// <summary>
		/// Every part is parented to the new GameObject's transform.
		/// </summary>
		private void _CreateNewInstance()
		{
			m_gameObj = new GameObject("Planet Info");
			if (m_gameObj != null) {
				m_structure = new StructureNameUI(m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER+6);
				m_taskName = new TaskNameUI(m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER+4);
				
				m_requireItems = new RequireItemUI(m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER+4);
				m_requirements = new RequireUI(m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER+2);
				
				m_rewardItems = new RewardItemUI(m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER+2);
				m_rewards = new RewardUI(m_gameObj.transform, DEFAULT_SORTING_LAYER, DEFAULT_SORTING_ORDER);
			}
		}
		
		/// <summary>
		/// Works in the UI camera's screen space from the panel's world position and converts back;
		/// each row starts left of its resting place, and each animation delta is the world-space X
		/// length of a screen-space shift. Rows without content keep the zero positions from
		/// _Reset.
		/// </summary>
		private void _CalculatePositions()
		{
			// guard
			if (m_gameObj == null || m_structure == null || !m_hasStructure) {
				return;
			}
			
			Vector3 position = m_gameObj.transform.position;
			Vector3 screenPos = UIManager.Instance.UICamera.WorldToScreenPoint(position);
			
			// we have task
			if (m_hasTask && m_taskName != null) {
				// calculate initial positions
				float nameWidth = m_structure.GetWidth();
				Vector3 taskScreenPos = screenPos;
				// The task row is stacked above the structure: its centre sits a full structure
				// height plus half a task height plus GAP_SIZE above the anchor, and both rows
				// start one structure width to the left.
				taskScreenPos.y += m_structure.GetHeight() + m_taskName.GetHeight()*0.5f + GAP_SIZE;
				taskScreenPos.x -= nameWidth;
				m_initPosTask = UIManager.Instance.UICamera.ScreenToWorldPoint(taskScreenPos);
				
				Vector3 structScreenPos = screenPos;
				structScreenPos.y += m_structure.GetHeight()*0.5f;
				structScreenPos.x -= nameWidth;
				m_initPosStruct = UIManager.Instance.UICamera.ScreenToWorldPoint(structScreenPos);
				
				Vector3 endPos = m_initPosStruct;
				Vector3 endScreenPos = structScreenPos;
				endScreenPos.x += nameWidth;
				Vector3 posEnd = UIManager.Instance.UICamera.ScreenToWorldPoint(endScreenPos);
				// Phase 1 moves structure and task right by the structure width, bringing their
				// positions back to the anchor's X.
				m_animDeltaPos1 = posEnd.x - endPos.x;
				
				// if we have requirements
				if (m_hasRequire && m_requirements != null && m_requireItems != null) {
					// calculate initial positions
					Vector3 initPosRequire = screenPos;
					Vector3 initPosRequireItem = screenPos;
					
					// Same vertical stacking as task over structure, using the require item and
					// requirement heights.
					initPosRequire.y += m_requireItems.GetHeight() + m_requirements.GetHeight()*0.5f + GAP_SIZE;
					initPosRequireItem.y += m_requireItems.GetHeight()*0.5f;
					
					// nameWidth is reused as a negative offset: both requirement rows start one
					// require-items width left of the anchor.
					nameWidth = -m_requireItems.GetWidth();
					initPosRequire.x += nameWidth;
					initPosRequireItem.x += nameWidth;
					m_initPosRequire = UIManager.Instance.UICamera.ScreenToWorldPoint(initPosRequire);
					
					m_initPosRequireItem = UIManager.Instance.UICamera.ScreenToWorldPoint(initPosRequireItem);
					
					endPos = m_initPosRequire;
					endScreenPos = initPosRequire;
					// Phase 2 spans the items width minus the structure tip. With phase 1 added,
					// the rows end at anchor + structure width - structure tip: structure width
					// 120, tip 20 and items 150 give a start at anchor-150 and an end at
					// anchor+100.
					endScreenPos.x -= nameWidth + m_structure.GetTipWidth();
					posEnd = UIManager.Instance.UICamera.ScreenToWorldPoint(endScreenPos);
					m_animDeltaPos2 = posEnd.x - endPos.x;
					
					// with rewards
					if (m_hasReward && m_rewards != null && m_rewardItems != null) {
						Vector3 initPosReward = screenPos;
						Vector3 initPosRewardItem = screenPos;
						
						initPosReward.y += m_rewardItems.GetHeight() + m_rewards.GetHeight()*0.5f + GAP_SIZE;
						initPosRewardItem.y += m_rewardItems.GetHeight()*0.5f;
						
						nameWidth = -m_rewardItems.GetWidth();
						initPosReward.x += nameWidth;
						initPosRewardItem.x += nameWidth;
						m_initPosReward = UIManager.Instance.UICamera.ScreenToWorldPoint(initPosReward);
						
						m_initPosRewardItem = UIManager.Instance.UICamera.ScreenToWorldPoint(initPosRewardItem);
						
						endPos = posEnd;
						// Measured on from the requirements' end point, m_animDeltaPos3 spans the
						// rewards width minus the requirements tip width; the reward rows also
						// take phases 1 and 2 before this.
						endScreenPos.x += m_rewards.GetWidth() - m_requirements.GetTipWidth();
						posEnd = UIManager.Instance.UICamera.ScreenToWorldPoint(endScreenPos);
						m_animDeltaPos3 = posEnd.x - endPos.x;
						
						m_rewards.SetWorldPosition(m_initPosReward);
						m_rewardItems.SetWorldPosition(m_initPosRewardItem);
					}
					m_requirements.SetWorldPosition(m_initPosRequire);
					m_requireItems.SetWorldPosition(m_initPosRequireItem);
				}
				// only with rewards
				else if (m_hasReward && m_rewards != null && m_rewardItems != null) {
					Vector3 initPosReward = screenPos;
					Vector3 initPosRewardItem = screenPos;
					
					// Without requirements the reward rows are laid out the same way, but phase 3
					// is measured from their own start minus the structure tip, as the
					// requirements would have been.
					initPosReward.y += m_rewardItems.GetHeight() + m_rewards.GetHeight()*0.5f + GAP_SIZE;
					initPosRewardItem.y += m_rewardItems.GetHeight()*0.5f;
					
					nameWidth = -m_rewardItems.GetWidth();
					initPosReward.x += nameWidth;
					initPosRewardItem.x += nameWidth;
					m_initPosReward = UIManager.Instance.UICamera.ScreenToWorldPoint(initPosReward);
					
					m_initPosRewardItem = UIManager.Instance.UICamera.ScreenToWorldPoint(initPosRewardItem);
					
					endPos = m_initPosReward;
					endScreenPos = initPosReward;
					endScreenPos.x -= (nameWidth + m_structure.GetTipWidth());
					posEnd = UIManager.Instance.UICamera.ScreenToWorldPoint(endScreenPos);
					// m_animDeltaPos2 keeps the zero from _Reset on this path, so after phase 1
					// the reward rows move by this offset alone.
					m_animDeltaPos3 = posEnd.x - endPos.x;
					
					m_rewards.SetWorldPosition(m_initPosReward);
					m_rewardItems.SetWorldPosition(m_initPosRewardItem);
				}
				
				// after calculating our values
				// create position
				m_taskName.SetWorldPosition(m_initPosTask);
			} else {				
				// calculate initial positions
				screenPos.x -= m_structure.GetWidth();
				// Without a task only the structure row is placed and animated; requirement and
				// reward parts are never shown on this path.
				screenPos.y += m_structure.GetHeight()*0.5f;
				m_initPosStruct = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPos);
				
				Vector3 endPos = m_initPosStruct;
				Vector3 endScreenPos = screenPos;
				endScreenPos.x += m_structure.GetWidth();
				Vector3 posEnd = UIManager.Instance.UICamera.ScreenToWorldPoint(endScreenPos);
				m_animDeltaPos1 = posEnd.x - endPos.x;
			}
			
			// after calculating our values
			// create position
			m_structure.SetWorldPosition(m_initPosStruct);
		}
		
		/// <summary>
		/// A negative m_animTimer means idle. Within ANIM_DURATION each row's X is its start plus
		/// the lerped offsets of the phases it takes part in; the first call past the limit snaps
		/// every row to its full offset, stops the timer and fires the tutorial delegate.
		/// </summary>
		private void _UpdateAnimation(float deltaTime)
		{
			if (m_animTimer >= 0) {
				m_animTimer += deltaTime;
				
				// we still animate
				if (m_animTimer <= ANIM_DURATION) {
					float timer1 = m_animTimer;
					// Mathf.Lerp clamps t to 0..1, so progress above 1 holds phase 1 at its full
					// offset: at 0.375 seconds progress is 1.5, giving all of m_animDeltaPos1.
					float progress = timer1 / ANIM_DURATION_PART1;
					
					// has structure
					if (m_hasStructure && m_structure != null) {
						Vector3 initPos = m_initPosStruct;
						initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos1, progress);
						m_structure.SetWorldPosition(initPos);
					}
					
					// has task
					if (m_hasTask && m_taskName != null) {
						Vector3 initPos = m_initPosTask;
						initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos1, progress);
						m_taskName.SetWorldPosition(initPos);
					}
					
					if (m_hasRequire && m_requirements != null) {
						Vector3 initPos = m_initPosRequire;
						initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos1, progress);
						
						// Phase 2 starts only after 0.25 seconds; at 0.375 seconds progress2 is
						// 0.5, so the rows have covered half of m_animDeltaPos2.
						if (m_animTimer > ANIM_DURATION_PART1) {
							float timer2 = m_animTimer - ANIM_DURATION_PART1;
							float progress2 = timer2 / ANIM_DURATION_PART2;
							initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos2, progress2);
						}
						m_requirements.SetWorldPosition(initPos);
					}
					
					if (m_hasRequire && m_requireItems != null) {
						Vector3 initPos = m_initPosRequireItem;
						initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos1, progress);
							
						if (m_animTimer > ANIM_DURATION_PART1) {
							float timer2 = m_animTimer - ANIM_DURATION_PART1;
							float progress2 = timer2 / ANIM_DURATION_PART2;
							initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos2, progress2);
						}
						m_requireItems.SetWorldPosition(initPos);
					}
					
					if (m_hasReward && m_rewards != null) {
						Vector3 initPos = m_initPosReward;
						initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos1, progress);
						
						if (m_animTimer > ANIM_DURATION_PART1) {
							float timer2 = m_animTimer - ANIM_DURATION_PART1;
							float progress2 = timer2 / ANIM_DURATION_PART2;
							initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos2, progress2);
							
							// With requirements the reward rows start their third move only after
							// 0.5 seconds, once the requirement rows have finished.
							if (m_hasRequire) {
								float relativeTimer2 = ANIM_DURATION_PART1 + ANIM_DURATION_PART2;
								if (m_animTimer > relativeTimer2) {
									float timer3 = m_animTimer - relativeTimer2;
									float progress3 = timer3 / ANIM_DURATION_PART3;
									initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos3, progress3);
								}
							} else {
								// Without requirements m_animDeltaPos2 is zero, so the reward
								// rows' second move is m_animDeltaPos3 spread over phase 2, and
								// nothing moves between 0.5 seconds and ANIM_DURATION.
								initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos3, progress2);
							}
						}
						m_rewards.SetWorldPosition(initPos);
					}
					
					if (m_hasReward && m_rewardItems != null) {
						Vector3 initPos = m_initPosRewardItem;
						initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos1, progress);
						
						if (m_animTimer > ANIM_DURATION_PART1) {
							float timer2 = m_animTimer - ANIM_DURATION_PART1;
							float progress2 = timer2 / ANIM_DURATION_PART2;
							initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos2, progress2);
							
							if (m_hasRequire) {
								float relativeTimer2 = ANIM_DURATION_PART1 + ANIM_DURATION_PART2;
								if (m_animTimer > relativeTimer2) {
									float timer3 = m_animTimer - relativeTimer2;
									float progress3 = timer3 / ANIM_DURATION_PART3;
									initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos3, progress3);
								}
							} else {
								initPos.x += Mathf.Lerp(0.0f, m_animDeltaPos3, progress2);
							}
						}
						m_rewardItems.SetWorldPosition(initPos);
					}
				}
				// we have finished animating
				else {
					// Snapping to the summed offsets gives exact resting places whatever the last
					// frame's deltaTime was.
					if (m_hasStructure && m_structure != null) {
						Vector3 initPos = m_initPosStruct;
						initPos.x += m_animDeltaPos1;
						m_structure.SetWorldPosition(initPos);
					}
					
					// has task
					if (m_hasTask && m_taskName != null) {
						Vector3 initPos = m_initPosTask;
						initPos.x += m_animDeltaPos1;
						m_taskName.SetWorldPosition(initPos);
					}
					
					if (m_hasRequire && m_requirements != null) {
						Vector3 initPos = m_initPosRequire;
						initPos.x += m_animDeltaPos1+m_animDeltaPos2;
						m_requirements.SetWorldPosition(initPos);
					}
					
					if (m_hasRequire && m_requireItems != null) {
						Vector3 initPos = m_initPosRequireItem;
						initPos.x += m_animDeltaPos1+m_animDeltaPos2;
						m_requireItems.SetWorldPosition(initPos);
					}
					
					if (m_hasReward && m_rewards != null) {
						Vector3 initPos = m_initPosReward;
						initPos.x += m_animDeltaPos1+m_animDeltaPos2+m_animDeltaPos3;
						m_rewards.SetWorldPosition(initPos);
					}
					
					if (m_hasReward && m_rewardItems != null) {
						Vector3 initPos = m_initPosRewardItem;
						initPos.x += m_animDeltaPos1+m_animDeltaPos2+m_animDeltaPos3;
						m_rewardItems.SetWorldPosition(initPos);
					}
					
					// Stops further updates until PlayAnimation sets the timer back to 0, so the
					// delegate runs once per completed animation.
					m_animTimer = -1.0f;
					
					// invoke delegate
					if (m_tutorialDelegate != null) {
						// SkipAnimation also ends here, so the delegate fires for skipped
						// animations too.
						m_tutorialDelegate();
					}
				}
			}
		}
		
		/// <summary>
		/// The delegate stays set across animations and rebuilds until ClearTutorialDelegate or
		/// another call replaces it.
		/// </summary>
		public void SetTutorialDelegate(TutorialManager.TutorialDelegate tutorialDelegate)
		{
			m_tutorialDelegate = tutorialDelegate;
		}
		
		public void ClearTutorialDelegate()
		{
			m_tutorialDelegate = null;
		}
		
		/// <summary>
		/// Setting the timer to ANIM_DURATION lands the next update on the final-frame branch,
		/// because any positive deltaTime pushes it past the limit. This only has an effect while
		/// the panel is active and an animation is running.
		/// </summary>
		public void SkipAnimation()
		{
			if (m_animTimer >= 0) {
				m_animTimer = ANIM_DURATION;
			}
		}
		
		/// <summary>
		/// Empties every part and returns all layout and animation state to defaults; _Create must
		/// call it before computing the new flags, because the flags are cleared here.
		/// </summary>
		private void _Reset()
		{
			// basic
			if (m_gameObj != null) {
				m_gameObj.transform.localScale = Vector3.one;
			}
			
			if (m_structure != null) {
				m_structure.Reset();
			}
			
			if (m_taskName != null) {
				m_taskName.Reset();
			}
			
			if (m_requirements != null) {
				m_requirements.Reset();
			}
			
			if (m_requireItems != null) {
				m_requireItems.Reset();
			}
			
			if (m_rewards != null) {
				m_rewards.Reset();
			}
			
			if (m_rewardItems != null) {
				m_rewardItems.Reset();
			}
			
			// reset animation variables
			m_animDeltaPos1 = 0.0f;
			m_animDeltaPos2 = 0.0f;
			m_animDeltaPos3 = 0.0f;
			// -1 marks the timer idle, so a fresh build stays at its start positions until
			// PlayAnimation.
			m_animTimer = -1f;
			
			// reset
			m_hasStructure = false;
			m_hasTask = false;
			m_hasRequire = false;
			m_hasReward = false;
			m_initPosTask = Vector3.zero;
			m_initPosStruct = Vector3.zero;
			m_initPosRequireItem = Vector3.zero;
			m_initPosRequire = Vector3.zero;
			m_initPosRewardItem = Vector3.zero;
			m_initPosReward = Vector3.zero;
		}
		
		/// <summary>
		/// Switches the flag and every existing part together; _Create uses it only to hide, then
		/// enables parts one by one.
		/// </summary>
		private void _SetActive(bool state)
		{
			m_isActive = state;
			if (m_structure != null) {
				m_structure.SetActive(m_isActive);
			}
			
			if (m_taskName != null) {
				m_taskName.SetActive(m_isActive);
			}
			
			if (m_requirements != null) {
				m_requirements.SetActive(m_isActive);
			}
			
			if (m_requireItems != null) {
				m_requireItems.SetActive(m_isActive);
			}
			
			if (m_rewards != null) {
				m_rewards.SetActive(m_isActive);
			}
			
			if (m_rewardItems != null) {
				m_rewardItems.SetActive(m_isActive);
			}
		}
		
		// members
		private GameObject m_gameObj;
		private StructureNameUI m_structure;
		private TaskNameUI m_taskName;
		private RequireUI m_requirements;
		private RequireItemUI m_requireItems;
		private RewardUI m_rewards;
		private RewardItemUI m_rewardItems;
		
		private bool m_hasStructure;
		private bool m_hasTask;
		private bool m_hasRequire;
		private bool m_hasReward;
		
		/// <summary>
		/// World-space X lengths of the three slide phases, filled by _CalculatePositions and
		/// summed by the finished branch of _UpdateAnimation.
		/// </summary>
		private float m_animDeltaPos1;
		private float m_animDeltaPos2;
		private float m_animDeltaPos3;
		
		/// <summary>
		/// Gates Update; becomes true only through a build that had a structure name.
		/// </summary>
		private bool m_isActive;
		
		private TutorialManager.TutorialDelegate m_tutorialDelegate;
		
		/// <summary>
		/// World-space start position of each row before any slide offset.
		/// </summary>
		private Vector3 m_initPosTask = Vector3.zero;
		private Vector3 m_initPosStruct = Vector3.zero;
		private Vector3 m_initPosRequireItem = Vector3.zero;
		private Vector3 m_initPosRequire = Vector3.zero;
		private Vector3 m_initPosRewardItem = Vector3.zero;
		private Vector3 m_initPosReward = Vector3.zero;
		
		/// <summary>
		/// Seconds since PlayAnimation, or -1 when idle.
		/// </summary>
		private float m_animTimer = -1;
	}
}
