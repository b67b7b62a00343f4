/*
 * Adds a centred TextMesh with the given font size and a shared font and material, on the given
 * sorting layer and order. The reported size comes from the mesh renderer's world bounds, so it
 * follows the current string and any inherited scale. Resizing multiplies the local scale by the
 * ratio of target to current bounds, as SpriteUI does, and leaves the scale unchanged when either
 * size is zero. Colour and text setters write straight to the TextMesh and do not resize anything.
 */
using UnityEngine;
/**
 * Requirement: Assumes that the pivot point of the text is CENTER
 */
namespace EvsaRo {
	/* ******************************************************
	 * Base Class for any text object.
	 * ***************************************************** */
	
	// Used like all EvsaRo Components
	public class TextUI : ComponentUI {
		
		#region Constructor
		
		private const string DEFAULT_NAME = "Text";
		
		private TextMesh m_textMesh;
		private MeshRenderer m_meshRenderer;
		
		public TextUI (Transform parent, int fontSize, int sortingLayerID, int sortingOrder, string name = DEFAULT_NAME)
		: base (parent, name) {
			if (m_gameObj != null) {
				m_textMesh = m_gameObj.AddComponent <TextMesh> ();
				if (m_textMesh != null) {
					// The middle-centre anchor keeps the mesh's centre at the object's position,
					// which the callers' half-width layout math expects.
					m_textMesh.anchor = TextAnchor.MiddleCenter;
					m_textMesh.alignment = TextAlignment.Center;
					m_textMesh.fontSize = fontSize;
					m_textMesh.font = UIResourceManager.GetRoboTechFont ();
					m_textMesh.characterSize = 20.0f;
				}
				
				// add renderer
				m_meshRenderer = m_gameObj.GetComponent <MeshRenderer> ();
				if (m_meshRenderer != null) {
					m_meshRenderer.material = UIResourceManager.GetRoboTechMaterial ();
					m_meshRenderer.sortingLayerID = sortingLayerID;
					m_meshRenderer.sortingOrder = sortingOrder;
				}
			}
		}
		#endregion
		#region Methods
		
		public override void Reset () {
			// Setting the empty string shrinks the bounds, so GetWidth after Reset reflects no
			// text.
			_SetText (string.Empty);
			base.Reset ();
		}
		public override void Destroy () {
			m_textMesh = null;
			m_meshRenderer = null;
			base.Destroy ();
		}
		
		public void SetColor (Color color) {
			_SetColor (color);
		}
		private void _SetColor (Color color) {
			if (m_textMesh != null) {
				m_textMesh.color = color;
			}
		}
		
		public void SetText (string text) {
			_SetText (text);
		}
		private void _SetText (string text) {
			if (m_textMesh != null) {
				m_textMesh.text = text;
			}
		}
		
		protected override void _SetHeight (float targetHeight, bool keepRatio) {
			if (m_meshRenderer != null && m_gameObj != null) {
				float curHeight = m_meshRenderer.bounds.size.y;
				float heightRatio = 1.0f;
				// With a current height of 10 and a target of 15 the ratio is 1.5, and a zero on
				// either side leaves it at 1.
				if (curHeight != 0.0f && targetHeight != 0.0f) {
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
			if (m_meshRenderer != null && m_gameObj != null) {
				float curWidth = m_meshRenderer.bounds.size.x;
				float widthRatio = 1.0f;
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
			if (m_meshRenderer != null) {
				// The width changes whenever the text changes, which is why callers read it after
				// SetText.
				return m_meshRenderer.bounds.size.x;
			}
			return 0.0f;
		}
		public override float GetHeight () {
			if (m_meshRenderer != null) {
				return m_meshRenderer.bounds.size.y;
			}
			return 0.0f;
		}
		#endregion
	}
}
