/*
 * Builds a name plate from the card's buffer, body and tip sprites plus a TextUI parented to the
 * body. Setting text resizes the body to the text's width and then lays the parts out left to
 * right. Each part overlaps its neighbour by ALLOW_OVERLAP, and the text's left edge sits
 * ALLOW_OVERLAP inside the body's left edge. Layout runs only from the width setters, including
 * the one that setting text triggers, and needs all four parts to be present.
 */
using UnityEngine;

namespace EvsaRo {
	public class StructureNameUI : InfoComponentUI {
		
		private const string DEFAULT_NAME = "Structure";
		private const int FONT_SIZE = 15;
		
		private const float ALLOW_OVERLAP = 1.0f;
		private const float INDENT_SIZE = 10.0f;
		
		private TextUI m_textUI;
		
		#region Constructor (default)
		
		public StructureNameUI (Transform parent, int sortingLayerID, int sortingOrder) 
		: base	( parent, 
				UIResourceManager.GetPlanetInfoMainBodySprite (),
				UIResourceManager.GetPlanetInfoMainTipSprite (),
				sortingLayerID,
				sortingOrder,
				DEFAULT_NAME) {
			if (m_spriteBuffer != null) {
				// This calls SetWidth on the sprite directly rather than SetBufferWidth, so no
				// layout runs here; m_textUI is also still null at this point.
				m_spriteBuffer.SetWidth (INDENT_SIZE, false);
			}
			
			if (m_spriteBody != null) {
				// Because the text is a child of the body, scaling the body also scales the text.
				m_textUI = new TextUI (m_spriteBody.GetGameObject ().transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
			}
		}
		#endregion
		#region Methods
		
		public override void SetActive (bool state) {
			if (m_textUI != null) {
				m_textUI.SetActive (state);
			}
			
			base.SetActive (state);
		}
		
		public override void Reset () {
			// Clearing the text shrinks the body to the empty text's width before the base class
			// resets the sprites.
			_SetText (string.Empty);
			base.Reset ();
		}
		public override void Destroy () {
			
			if (m_textUI != null) {
				m_textUI.Destroy ();
			}
			m_textUI = null;
			
			base.Destroy ();
		}
		
		// Sets the text
		public void SetText (string text) {
			_SetText (text);
		}
		private void _SetText (string text) {
			if (m_textUI != null) {
				m_textUI.SetText (text);
				
				// Keep text at fixed width
				_SetBodyWidth (m_textUI.GetWidth (), false);
			}
		}
		
		// Sets the text color
		public void SetTextColor (Color color) {
			_SetTextColor (color);
		}
		private void _SetTextColor (Color color) {
			if (m_textUI != null) {
				m_textUI.SetColor (color);
			}
		}
		
		protected override void _SetBufferWidth (float targetWidth, bool keepRatio) {
			if (m_spriteBuffer != null) {
				m_spriteBuffer.SetWidth (targetWidth, keepRatio);
				_UpdatePositions ();
			}
		}
		protected override void _SetBodyWidth (float targetWidth, bool keepRatio) {
			if (m_textUI != null && m_spriteBody != null) {
				// The text width is saved before the body is scaled and written back afterwards,
				// which cancels the scaling the text inherits from the body.
				float curTextWidth = m_textUI.GetWidth ();
				m_spriteBody.SetWidth (targetWidth, keepRatio);
				m_textUI.SetWidth (curTextWidth, keepRatio);
				_UpdatePositions ();
			}
		}
		protected override void _SetTipWidth (float targetWidth, bool keepRatio) {
			if (m_spriteTip != null) {
				m_spriteTip.SetWidth (targetWidth, keepRatio);
				_UpdatePositions ();
			}
		}
		private void _UpdatePositions () {
			if (m_gameObj != null) {
				if (m_spriteBody != null && m_spriteBuffer != null && m_spriteTip != null && m_textUI != null) {
					
					Vector3 worldPos = m_gameObj.transform.position;
					Vector3 screenPos = UIManager.Instance.UICamera.WorldToScreenPoint (worldPos);
					
					Vector3 offset = screenPos;
					float bufferHalfWidth = m_spriteBuffer.GetHalfWidth ();
					// Each step is shifted back by ALLOW_OVERLAP: with an origin x of 100, buffer
					// half 5, body half 30, text half 25 and tip half 8, the buffer centre is at
					// 104, the body at 138, the text at 134 and the tip at 175.
					offset.x += bufferHalfWidth - ALLOW_OVERLAP;
					
					Vector3 bufferScreenPos = UIManager.Instance.UICamera.ScreenToWorldPoint (offset);					
					m_spriteBuffer.SetWorldPosition (bufferScreenPos);
					
					float bodyHalfWidth = m_spriteBody.GetHalfWidth ();
					offset.x += bufferHalfWidth + bodyHalfWidth - ALLOW_OVERLAP;
					
					bufferScreenPos = UIManager.Instance.UICamera.ScreenToWorldPoint (offset);
					m_spriteBody.SetWorldPosition (bufferScreenPos);
					
					Vector3 textOffset = offset;
					float textHalfWidth = m_textUI.GetHalfWidth ();
					// The text's centre is moved so its left edge sits ALLOW_OVERLAP inside the
					// body's left edge, for example at 109 against 108.
					textOffset.x += textHalfWidth - bodyHalfWidth + ALLOW_OVERLAP;
					
					Vector3 textWorldPos = UIManager.Instance.UICamera.ScreenToWorldPoint (textOffset);
					m_textUI.SetWorldPosition (textWorldPos);
					
					
					float tipHalfWidth = m_spriteTip.GetHalfWidth ();
					offset.x += bodyHalfWidth + tipHalfWidth - ALLOW_OVERLAP;
					
					bufferScreenPos = UIManager.Instance.UICamera.ScreenToWorldPoint (offset);
					m_spriteTip.SetWorldPosition (bufferScreenPos);
				}
			}
		}
		#endregion
		
	}
}
