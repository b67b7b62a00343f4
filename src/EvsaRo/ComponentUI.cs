/*
 * Wraps one Unity GameObject, created under the given parent, and gives subclasses a common
 * surface for activation, destruction, placement and size queries. Sizing goes through public
 * SetHeight and SetWidth, which forward to protected hooks that do nothing here. Width and height
 * report zero until a subclass overrides them, and the half sizes are derived from those two
 * getters. Methods that act on the object check m_gameObj for null first, so after Destroy they do
 * nothing or return zero.
 */
using UnityEngine;

namespace EvsaRo {
	/* ******************************************************
	 * Base Class for any UI object.
	 * ***************************************************** */
	
	// Used like all EvsaRo Components
	public class ComponentUI {
		
		#region Constructor
		
		private const string DEFAULT_NAME = "Component";
		private const int DEFAULT_LAYER = 8;
		
		/// <summary>
		/// Setting transform.parent keeps the new object's world position, so callers place it
		/// afterwards with the position setters.
		/// </summary>
		public ComponentUI (Transform parent, string name = DEFAULT_NAME, int objLayer = DEFAULT_LAYER) {
			m_gameObj = new GameObject (name);
			if (m_gameObj != null) {
				m_gameObj.layer = objLayer; 
				m_gameObj.transform.parent = parent; 
			}
		}
		#endregion
		#region Attributes
		
		protected static readonly Color VALID_TEXT_COLOR = Color.white;
		protected static readonly Color INVALID_TEXT_COLOR = Color.red;
		
		protected GameObject m_gameObj;
		#endregion
		#region Methods
		
		public virtual void Reset () {
			
		}
		/// <summary>
		/// The reference is cleared even when it was already null, so repeated Destroy calls are
		/// harmless.
		/// </summary>
		public virtual void Destroy () {
			if (m_gameObj != null) {
				Object.Destroy (m_gameObj);
			}
			m_gameObj = null;
		}
		
		public virtual void SetActive (bool state) {
			if (m_gameObj != null) {
				m_gameObj.SetActive (state);
			}
		}
		
		public virtual GameObject GetGameObject () {
			return m_gameObj;
		}
		
		
		
		public void SetLocalPosition (Vector3 locPos) {
			if (m_gameObj != null) {
				m_gameObj.transform.localPosition = locPos;
			}
		}
		public void SetWorldPosition (Vector3 pos) {
			if (m_gameObj != null) {
				m_gameObj.transform.position = pos;
			}
		}
		public Vector3 GetWorldPosition () {
			if (m_gameObj != null) {
				return m_gameObj.transform.position;
			}
			// Zero is returned once the object has been destroyed.
			return Vector3.zero;
		}
		
		public void SetHeight (float targetHeight, bool keepRatio) {
			_SetHeight (targetHeight, keepRatio);
		}
		protected virtual void _SetHeight (float targetHeight, bool keepRatio) { }
		
		public void SetWidth (float targetWidth, bool keepRatio) {
			_SetWidth (targetWidth, keepRatio);
		}
		protected virtual void _SetWidth (float targetWidth, bool keepRatio) { }
		/// <summary>
		/// Callers use the half width to place centred pivots, for example a width of 40 gives 20.
		/// </summary>
		public virtual float GetHalfWidth () {
			return GetWidth () * 0.5f;
		}
		public virtual float GetWidth () {
			return 0.0f;
		}
		public virtual float GetHalfHeight () {
			return GetHeight () * 0.5f;
		}
		public virtual float GetHeight () {
			return 0.0f;
		}
		#endregion
		
	}
}
