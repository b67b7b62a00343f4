/*
 * Lays out ItemUI rows left to right in screen space, each inset from the list's own screen
 * position and separated by BUFFER_SIZE. Each AddItem overload builds an item under the list
 * object, appends it and re-runs the layout. Reset destroys the items but keeps the container
 * ready for new ones, while Destroy drops the list so later AddItem calls do nothing. Null entries
 * found during sizing or layout are removed from the list in place.
 */
using UnityEngine;
using System.Collections.Generic;
namespace EvsaRo {
	/* ********************************************
	 * ItemUI List - each with a Left Icon / Right Text, separated by buffer space
	 * ******************************************** */
	public class ItemListUI : ComponentUI {
		
		private const string DEFAULT_NAME = "Item List";
		private const float BUFFER_SIZE = 5.0f;
		
		/// <summary>
		/// Null after Destroy, which turns every list operation into a no-op.
		/// </summary>
		private List <ItemUI> m_listItem;
		
		#region Constructor
		
		public ItemListUI (Transform parent) 
		: base (parent, DEFAULT_NAME) {
			if (m_gameObj != null) {
				m_listItem = new List <ItemUI> ();
			}
		}
		#endregion
		#region Methods
		
		// Overrides
		public override void SetActive (bool state) {
			if (m_listItem != null) {
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI item = m_listItem[i];
					if (item != null) {
						item.SetActive (state);
					}
				}
			}
			base.SetActive (state);
		}
		
		public override void Reset () {
			if (m_listItem != null) {
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI item = m_listItem[i];
					if (item != null) {
						item.Destroy ();
					}
				}
				// A fresh list replaces the old one, so later AddItem calls still work.
				m_listItem = new List<ItemUI> ();
			}
			base.Reset ();
		}
		public override void Destroy () {
			
			if (m_listItem != null) {
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI item = m_listItem[i];
					if (item != null) {
						item.Destroy ();
					}
				}
			}
			
			m_listItem = null;
			base.Destroy ();
		}
		
		// List-specific Methods
		
		// Adds a single item with text and Sprite object
		public void AddItem (int sortingLayerID, int sortingOrder, string text, Sprite sprite, bool IsValid = true) {
			if (m_gameObj != null && m_listItem != null) {
				
				ItemUI newItem = new ItemUI (m_gameObj.transform, sortingLayerID, sortingOrder, text, sprite, IsValid);
				if (newItem != null) {
					m_listItem.Add (newItem);
					_UpdatePositions ();
				}
			}
		}
		// Adds a single item with a Sprite object and text
		public void AddItem (int sortingLayerID, int sortingOrder, Sprite sprite, string text, bool IsValid = true) {
			if (m_gameObj != null && m_listItem != null) {
				
				ItemUI newItem = new ItemUI (m_gameObj.transform, sortingLayerID, sortingOrder, sprite, text, IsValid);
				if (newItem != null) {
					m_listItem.Add (newItem);
					_UpdatePositions ();
				}
			}
		}
		// Adds a single item with text and an external sprite
		public void AddItem (int sortingLayerID, int sortingOrder, string text, GameObject prefab, Sprite sprite, bool IsValid = true) {
			if (m_gameObj != null && m_listItem != null) {
				
				// The prefab overloads build a UnitIconUI, and SetIcon then puts the given sprite
				// on it.
				ItemUI newItem = new ItemUI (m_gameObj.transform, sortingLayerID, sortingOrder, text, prefab, IsValid);
				if (newItem != null) {
					newItem.SetIcon (sprite);
					m_listItem.Add (newItem);
					_UpdatePositions ();
				}
			}
		}
		// Adds a single item with a Sprite object and text
		public void AddItem (int sortingLayerID, int sortingOrder, GameObject prefab, string text, Sprite sprite, bool IsValid = true) {
			if (m_gameObj != null && m_listItem != null) {
				
				ItemUI newItem = new ItemUI (m_gameObj.transform, sortingLayerID, sortingOrder, prefab, text, IsValid);
				if (newItem != null) {
					newItem.SetIcon(sprite);
					m_listItem.Add (newItem);
					_UpdatePositions ();
				}
			}
		}
		
		public override float GetHeight () {
			if (m_listItem != null) {
				float maxHeight = 0.0f;
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI ui = m_listItem[i];
					if (ui != null && maxHeight < ui.GetHeight ()) {
						maxHeight = ui.GetHeight ();
					}
				}
				return maxHeight;
			}
			return 0.0f;
		}
		public override float GetWidth () {
			// An empty list reports zero, not the single leading buffer.
			if (m_listItem != null && m_listItem.Count > 0) {
				
				// The width counts one leading buffer plus each item's width with a trailing
				// buffer, for example items of 40 and 60 give 5 + 45 + 65 = 115.
				float width = BUFFER_SIZE; // first buffer
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI ui = m_listItem[i];
					if (ui != null) {
						width += ui.GetWidth () + BUFFER_SIZE;
					}
				}
				return width;
			}
			return 0.0f;
		}
		
		/// <summary>
		/// Only height is overridden, so SetWidth on the list has no effect.
		/// </summary>
		protected override void _SetHeight (float targetHeight, bool keepRatio) {
			if (m_listItem != null) {
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI ui = m_listItem[i];
					if (ui == null) {
						m_listItem.RemoveAt (i);
						// Stepping back after RemoveAt revisits the index that the next entry
						// shifted into.
						i--;
					}
					else {
						ui.SetHeight (targetHeight, keepRatio);
					}
				}
				_UpdatePositions ();
			}
		}
		
		// Keep elements aligned to the left of the object
		private void _UpdatePositions () {
			if (m_gameObj != null && m_listItem != null) {
				Vector3 position = m_gameObj.transform.position;
				// UICamera must be set on the UIManager instance before any item is added.
				Vector3 screenPos = UIManager.Instance.UICamera.WorldToScreenPoint (position);
				
				// Left-align each item with a buffer space between
				Vector3 offset = screenPos;
				// The first item starts BUFFER_SIZE to the right of the list's screen position.
				offset.x += BUFFER_SIZE;
				
				for (int i = 0; i < m_listItem.Count; i++) {
					ItemUI item = m_listItem[i];
					if (item == null) {
						m_listItem.RemoveAt (i);
						i--;
					}
					else {
						// ScreenToWorldPoint reuses the z from WorldToScreenPoint, which is the
						// distance from the camera, so items stay at the list's depth.
						Vector3 itemWorldPos = UIManager.Instance.UICamera.ScreenToWorldPoint (offset);
						item.SetWorldPosition (itemWorldPos);
						offset.x += item.GetWidth () + BUFFER_SIZE;
					}
				}
			}
		}
		#endregion
		
	}
}
