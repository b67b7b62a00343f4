/*
 * Builds a card from three SpriteUI children (buffer, body and tip) that hang under this object
 * and share one sorting layer and order. Activation, reset and destruction fan out to each child
 * before the base class acts on the container. Width is the sum of the three parts, while height
 * comes from the body alone. The per-part width setters forward to empty hooks that subclasses
 * fill in to resize a part and re-lay the card out.
 */
using UnityEngine;

namespace EvsaRo {
	/* ********************************************
	 * Info Component - base class for a calling card like sprite object
	 * Has a Buffer (sprite), Body (sprite), Tip (sprite)
	 * ******************************************** */
	public class InfoComponentUI : ComponentUI {
		
		#region Constructor
		
		private const string DEFAULT_NAME = "Info Component";
		
		// Used like all EvsaRo Components
		public InfoComponentUI (Transform parent, Sprite body, Sprite tip, 
								int sortingLayerID, int sortingOrder, string name = DEFAULT_NAME) 
		: base (parent, name) {
			
			// Children are built only when the container exists, so every later method null-checks
			// them.
			if (m_gameObj != null) {
				m_sortingLayerID = sortingLayerID;
				m_sortingOrder = sortingOrder;
				
				// The buffer is drawn with the body sprite, so it matches the body's look and
				// differs only in width.
				m_spriteBuffer = new SpriteUI (m_gameObj.transform, body, m_sortingLayerID, m_sortingOrder, "Buffer");
				m_spriteBody = new SpriteUI (m_gameObj.transform, body, m_sortingLayerID, m_sortingOrder, "Body");
				m_spriteTip = new SpriteUI (m_gameObj.transform, tip, m_sortingLayerID, m_sortingOrder, "Tip");
			}
		}
		#endregion
		#region Attributes
		
		protected SpriteUI m_spriteBuffer;
		protected SpriteUI m_spriteBody;
		protected SpriteUI m_spriteTip;
		
		protected int m_sortingLayerID;
		protected int m_sortingOrder;
		#endregion
		#region Methods
		
		/// <summary>
		/// This returns the body's object rather than the container, so anything parented to it
		/// follows the body's scale.
		/// </summary>
		public override GameObject GetGameObject () {
			if (m_spriteBody != null) {
				return m_spriteBody.GetGameObject ();
			}
			return null;
		}
		public override void SetActive (bool state) {
			if (m_spriteBuffer != null) {
				m_spriteBuffer.SetActive (state);
			}
			if (m_spriteBody != null) {
				m_spriteBody.SetActive (state);
			}
			if (m_spriteTip != null) {
				m_spriteTip.SetActive (state);
			}
			base.SetActive (state);
		}
		
		public override void Reset () {
			if (m_spriteBuffer != null) {
				m_spriteBuffer.Reset ();
			}
			
			if (m_spriteBody != null) {
				m_spriteBody.Reset ();
			}
			
			if (m_spriteTip != null) {
				m_spriteTip.Reset ();
			}
			
			base.Reset ();
		}
		/// <summary>
		/// Children are destroyed and their references cleared before the container, so no part is
		/// left pointing at a destroyed object.
		/// </summary>
		public override void Destroy () {
			if (m_spriteBuffer != null) {
				m_spriteBuffer.Destroy ();
			}
			if (m_spriteBody != null) {
				m_spriteBody.Destroy ();
			}
			if (m_spriteTip != null) {
				m_spriteTip.Destroy ();
			}
			
			m_spriteBuffer = null;
			m_spriteBody = null;
			m_spriteTip = null;
			
			base.Destroy ();
		}
		
		public override float GetHeight () {
			if (m_spriteBody != null) {
				return m_spriteBody.GetHeight ();
			}
			return 0.0f;
		}
		public override float GetWidth () {
			// A missing part gives zero rather than a partial sum, for example parts of 10, 60 and
			// 8 give 78.
			if (m_spriteBuffer != null && m_spriteBody != null && m_spriteTip != null) {
				return m_spriteBuffer.GetWidth () + m_spriteBody.GetWidth () + m_spriteTip.GetWidth ();
			}
			return 0.0f;
		}
		
		public virtual float GetBufferWidth () {
			if (m_spriteBuffer != null) {
				return m_spriteBuffer.GetWidth ();
			}
			return 0.0f;
		}
		public virtual float GetBodyWidth () {
			if (m_spriteBody != null) {
				return m_spriteBody.GetWidth ();
			}
			return 0.0f;
		}
		public virtual float GetTipWidth () {
			if (m_spriteTip != null) {
				return m_spriteTip.GetWidth ();
			}
			return 0.0f;
		}
		
		public virtual void SetBufferWidth (float targetWidth, bool keepRatio = false) {
			_SetBufferWidth (targetWidth, keepRatio);
		}
		protected virtual void _SetBufferWidth (float targetWidth, bool keepRatio){ } // Implemented in childs
		
		public virtual void SetBodyWidth (float targetWidth, bool keepRatio = false) {
			_SetBodyWidth (targetWidth, keepRatio);
		}
		protected virtual void _SetBodyWidth (float targetWidth, bool keepRatio) { } // Implemented in childs
		
		/// <summary>
		/// Unlike the buffer and body setters, this one has no default for keepRatio.
		/// </summary>
		public virtual void SetTipWidth (float targetWidth, bool keepRatio) {
			_SetTipWidth (targetWidth, keepRatio);
		}
		protected virtual void _SetTipWidth (float targetWidth, bool keepRatio) { } // Implemented in childs
		#endregion
		
	}
}
