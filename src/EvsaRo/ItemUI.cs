/*
 * Pairs a text label with an icon, placing the left part's left edge at the item's position and
 * the right part BUFFER_SIZE beyond it. The four constructors choose which side holds the text and
 * whether the icon is a plain SpriteUI or a UnitIconUI built from a prefab. Both children render
 * one step above the given sorting order. Text, icon and size setters find the matching child by
 * type, and all except the colour setter re-run the layout. Every operation needs both children,
 * so it does nothing if either is missing.
 */
using UnityEngine;
namespace EvsaRo {
	/* ********************************************
	 * ItemUI - Left Icon / Right Text
	 * ******************************************** */
	public class ItemUI : ComponentUI {
		
		private const string DEFAULT_NAME = "Item";
		private const int FONT_SIZE = 15;
		private const float BUFFER_SIZE = 5.0f;
		
		/// <summary>
		/// These fields hold whichever component sits on that side, so code finds the text or icon
		/// by type, not by field.
		/// </summary>
		protected ComponentUI m_rightComponent;
		protected ComponentUI m_leftComponent;
		
		#region Constructor (default)
		
		public ItemUI (Transform parent, int sortingLayerID, int sortingOrder, string text, Sprite sprite, bool isValid = true) 
		: base (parent, DEFAULT_NAME) {
			
			if (m_gameObj != null) {
				
				// Initialize Components
				m_leftComponent = new TextUI (m_gameObj.transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
				m_rightComponent = new SpriteUI (m_gameObj.transform, sprite, sortingLayerID, sortingOrder + 1, "Sprite");
				
				// Set attributes
				_SetText (text);
				// Text is set only after both children exist, because _SetText requires both and
				// then lays them out.
				_SetTextColor (!isValid ? INVALID_TEXT_COLOR : VALID_TEXT_COLOR);
			}
		}
		
		public ItemUI (Transform parent, int sortingLayerID, int sortingOrder, Sprite sprite, string text, bool isValid = true) 
		: base (parent, DEFAULT_NAME) {
			
			if (m_gameObj != null) {
				
				// Initialize Components
				m_leftComponent = new SpriteUI (m_gameObj.transform, sprite, sortingLayerID, sortingOrder + 1, "Sprite");
				m_rightComponent = new TextUI (m_gameObj.transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
				
				// Set attributes
				_SetText (text);
				_SetTextColor (!isValid ? INVALID_TEXT_COLOR : VALID_TEXT_COLOR);
			}
		}
		
		public ItemUI (Transform parent, int sortingLayerID, int sortingOrder, string text, GameObject iconPrefab, bool isValid = true) 
		: base (parent, DEFAULT_NAME) {
			if (m_gameObj != null) {
				
				// Initialize Components
				m_leftComponent = new TextUI (m_gameObj.transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
				// This UnitIconUI constructor takes no name, unlike the TextUI and SpriteUI calls.
				m_rightComponent = new UnitIconUI (m_gameObj.transform, iconPrefab, sortingLayerID, sortingOrder + 1);
				
				// Set attributes
				_SetText (text);
				_SetTextColor (!isValid ? INVALID_TEXT_COLOR : VALID_TEXT_COLOR);
			}
		}
		
		public ItemUI (Transform parent, int sortingLayerID, int sortingOrder, GameObject iconPrefab, string text, bool isValid = true) 
		: base (parent, DEFAULT_NAME) {
			if (m_gameObj != null) {
				
				// Initialize Components
				m_leftComponent = new UnitIconUI (m_gameObj.transform, iconPrefab, sortingLayerID, sortingOrder + 1);
				m_rightComponent = new TextUI (m_gameObj.transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
				
				// Set attributes
				_SetText (text);
				_SetTextColor (!isValid ? INVALID_TEXT_COLOR : VALID_TEXT_COLOR);
			}
		}
		#endregion
		#region Methods
		
		public override void SetActive (bool state) {
			if (m_rightComponent != null) {
				m_rightComponent.SetActive (state);
			}
			
			if (m_leftComponent != null) {
				m_leftComponent.SetActive (state);
			}
			base.SetActive (state);
		}
		
		public override void Reset () {
			// A null sprite clears whichever icon component is present.
			_SetIcon (null);
			_SetText (string.Empty);
			base.Reset ();
		}
		public override void Destroy () {
			if (m_rightComponent != null) {
				m_rightComponent.Destroy ();
			}
			
			if (m_leftComponent != null) {
				m_leftComponent.Destroy ();
			}
			
			m_rightComponent = null;
			m_leftComponent = null;
			base.Destroy ();
		}
		
		// Sets the Icon
		public void SetIcon (Sprite sprite) {
			_SetIcon (sprite);
		}
		private void _SetIcon (Sprite sprite) {
			if (m_leftComponent != null && m_rightComponent != null) {
				
				// The left side is checked first, so the icon goes left when it is a sprite or
				// unit icon and to the right side otherwise.
				if (m_leftComponent is SpriteUI) {
					
					SpriteUI spriteLeftComponent = m_leftComponent as SpriteUI;
					spriteLeftComponent.SetSprite (sprite);
					_UpdatePositions ();
				}
				else if (m_leftComponent is UnitIconUI) {
					
					UnitIconUI leftComponent = m_leftComponent as UnitIconUI;
					leftComponent.SetIconSprite(sprite);
					_UpdatePositions ();
				}
				else if (m_rightComponent is SpriteUI) {
					
					SpriteUI spriteRightComponent = m_rightComponent as SpriteUI;
					spriteRightComponent.SetSprite (sprite);
					_UpdatePositions ();
				}
				else if (m_rightComponent is UnitIconUI) {
					
					UnitIconUI rightComponent = m_rightComponent as UnitIconUI;
					rightComponent.SetIconSprite(sprite);
					_UpdatePositions ();
				}
			}
		}
		
		public void SetText (string text) {
			_SetText (text);
		}
		private void _SetText (string text) {
			if (m_leftComponent != null && m_rightComponent != null) {
				TextUI leftText = m_leftComponent as TextUI;
				if (leftText != null) {
					leftText.SetText (text);
				}
				else {
					// The text is looked for on the right only when the left side is not a TextUI.
					TextUI rightText = m_rightComponent as TextUI;
					if (rightText != null) {
						rightText.SetText (text);
					}
				}
				_UpdatePositions ();
			}
		}
		
		public void SetTextColor (Color color) {
			_SetTextColor (color);
		}
		private void _SetTextColor (Color color) {
			if (m_leftComponent != null && m_rightComponent != null) {
				// No re-layout follows a colour change because the size stays the same.
				TextUI leftText = m_leftComponent as TextUI;
				if (leftText != null) {
					leftText.SetColor (color);
				}
				else {
					TextUI rightText = m_rightComponent as TextUI;
					if (rightText != null) {
						rightText.SetColor (color);
					}
				}
			}
		}
		
		protected override void _SetHeight (float targetHeight, bool keepRatio) {
			if (m_leftComponent != null && m_rightComponent != null) {
				m_leftComponent.SetHeight (targetHeight, keepRatio);
				m_rightComponent.SetHeight (targetHeight, keepRatio);
				_UpdatePositions ();
			}
		}
		/// <summary>
		/// Both children get the same target width, not a share of it.
		/// </summary>
		protected override void _SetWidth (float targetWidth, bool keepRatio) {
			if (m_leftComponent != null && m_rightComponent != null) {
				m_leftComponent.SetWidth (targetWidth, keepRatio);
				m_rightComponent.SetWidth (targetWidth, keepRatio);
				_UpdatePositions ();
			}
		}
		public override float GetWidth () {
			if (m_leftComponent != null && m_rightComponent != null) {
				// For example, parts of 40 and 20 give 40 + 5 + 20 = 65.
				return m_leftComponent.GetWidth () + BUFFER_SIZE + m_rightComponent.GetWidth ();
			}
			return 0.0f;
		}
		public override float GetHeight () {
			if (m_leftComponent != null && m_rightComponent != null) {
				
				float lHeight = m_leftComponent.GetHeight ();
				float rHeight = m_rightComponent.GetHeight ();
				return (lHeight > rHeight) ? lHeight : rHeight;
			}
			return 0.0f;
		}
		private void _UpdatePositions () {
			if (m_gameObj != null) {
				if (m_leftComponent != null && m_rightComponent != null) {
					
					Vector3 position = m_gameObj.transform.position;
					Vector3 screenPos = UIManager.Instance.UICamera.WorldToScreenPoint (position);					
					
					Vector3 offset = screenPos;
					
					// Pivots are centred, so each part is moved by its half width: with halves of
					// 20 and 10 the left centre lands at x+20 and the right at x+55, leaving a gap
					// of 5 between x+40 and x+45.
					float lHalfWidth = m_leftComponent.GetHalfWidth ();
					offset.x += lHalfWidth;
					Vector3 leftWorldPos = UIManager.Instance.UICamera.ScreenToWorldPoint (offset);
					m_leftComponent.SetWorldPosition (leftWorldPos);
					
					float rHalfWidth = m_rightComponent.GetHalfWidth (); 
					offset.x += (lHalfWidth + BUFFER_SIZE + rHalfWidth);
					Vector3 rightWorldPos = UIManager.Instance.UICamera.ScreenToWorldPoint (offset);
					m_rightComponent.SetWorldPosition (rightWorldPos);
					return;
				}
			}
		}
		#endregion
		
	}
}
