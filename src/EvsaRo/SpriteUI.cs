/*
 * Adds a SpriteRenderer to its object, sets the sprite and sorting, and reports size from the
 * renderer's world bounds. Resizing computes the ratio of target to current bounds and multiplies
 * the local scale by it on one axis, or on both when keepRatio is set. A zero current or target
 * size leaves the ratio at 1, so the scale stays the same instead of collapsing or dividing by
 * zero.
 */
using UnityEngine;
/**
 * Requirement: Assumes that the pivot point of the sprite is the CENTER
 */
namespace EvsaRo {
	/* ******************************************************
	 * Base Class for any rendererable img object.
	 * ***************************************************** */
	
	// Used like all EvsaRo Components
	public class SpriteUI : ComponentUI {
		
		private const string DEFAULT_NAME = "Sprite";
		
		private SpriteRenderer m_spriteRenderer;
		
		public SpriteUI (Transform parent, Sprite sprite, int sortingLayerID, int sortingOrder, string name = DEFAULT_NAME) 
		: base (parent, name) {
			if (m_gameObj != null) {
				// add renderer
				m_spriteRenderer = m_gameObj.AddComponent <SpriteRenderer> ();
				if (m_spriteRenderer != null) {
					m_spriteRenderer.sprite = sprite;
					m_spriteRenderer.sortingLayerID = sortingLayerID;
					m_spriteRenderer.sortingOrder = sortingOrder;
				}
			}
		}
		
		#region Methods
		
		public override void Destroy () {
			// Only the reference is cleared here, and the renderer goes away with the object in
			// the base Destroy.
			m_spriteRenderer = null;
			base.Destroy ();
		}
		
		public SpriteRenderer GetSpriteRenderer () {
			return m_spriteRenderer;
		}
		
		public void SetSprite (Sprite sprite) {
			if (m_spriteRenderer != null) {
				m_spriteRenderer.sprite = sprite;
			}
		}
		
				
		protected override void _SetHeight (float targetHeight, bool keepRatio) {
			if (m_spriteRenderer != null && m_gameObj != null) {
				// The bounds are in world space, so they already include any parent scaling.
				float curHeight = m_spriteRenderer.bounds.size.y;
				float heightRatio = 1.0f;
				if (curHeight != 0.0f && targetHeight != 0.0f) {
					// For example, a current height of 50 and a target of 100 give a ratio of 2,
					// taking a y scale of 1 to 2.
					heightRatio = targetHeight / curHeight;
				}
				
				Vector3 localScale = m_gameObj.transform.localScale;
				localScale.y = localScale.y * heightRatio;
				if (keepRatio)
					localScale.x = localScale.x * heightRatio;
				
				m_gameObj.transform.localScale = localScale;
			}
		}
		protected override void _SetWidth (float targetWidth, bool keepRatio) {
			if (m_spriteRenderer != null && m_gameObj != null) {
				float curWidth = m_spriteRenderer.bounds.size.x;
				float widthRatio = 1.0f;
				// The same zero guard applies here, so SetWidth(0) leaves the scale as it is.
				if (curWidth != 0.0f && targetWidth != 0.0f) {
					widthRatio = targetWidth / curWidth;
				}
				
				Vector3 localScale = m_gameObj.transform.localScale;
				localScale.x = localScale.x * widthRatio;
				
				if (keepRatio)
					localScale.y = localScale.y * widthRatio;
				
				m_gameObj.transform.localScale = localScale;
			}
		}
		public override float GetWidth () {
			if (m_spriteRenderer != null) {
				return m_spriteRenderer.bounds.size.x;
			}
			return 0.0f;
		}
		public override float GetHeight () {
			if (m_spriteRenderer != null) {
				return m_spriteRenderer.bounds.size.y;
			}
			return 0.0f;
		}
		#endregion
	}
}
