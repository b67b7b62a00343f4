/*
 * Shows a list of stat items on a stretchable panel of buffer, body and tip sprites from the
 * InfoComponentUI base. Each AddItem call appends to an ItemListUI, resizes the list to 60% of the
 * panel height and sets the body width to the list's width. Each width change reruns
 * _UpdatePositions, which chains buffer, body, list and tip in screen space. SetActive, Reset and
 * Destroy reach the list before the base.
 */
using UnityEngine;

namespace EvsaRo {
    public class UnitStatsUI : InfoComponentUI {
        #region Constants
        private const string DEFAULT_NAME = "Stats";
        private const int FONT_SIZE = 15;
        private const float ALLOW_OVERLAP = 1.0f;
        private const float BORDER_PERCENT = 0.4f;
        #endregion
        
        #region Variables
        /// <summary>
        /// The list is parented to the panel root rather than to the body sprite. It is null if the
        /// base produced no root, which makes AddItem and the layout no-ops.
        /// </summary>
        private ItemListUI m_itemList;
        #endregion

        #region Public Constructor
        public UnitStatsUI(Transform parent, int sortingLayerID, int sortingOrder) : base(parent, UIResourceManager.GetUnitInfoSubBodySprite(), UIResourceManager.GetUnitInfoSubTipSprite(), sortingLayerID, sortingOrder, DEFAULT_NAME) {
            if(m_gameObj != null) {
                m_itemList = new ItemListUI(m_gameObj.transform);
            }
        }
        #endregion
        #region Public Base Methods
        public override void SetActive(bool state) {
            if(m_itemList != null) {
                m_itemList.SetActive(state);
            }
            base.SetActive(state);
        }
        public override void Reset() {
            if(m_itemList != null) {
                m_itemList.Reset();
            }
            base.Reset();
        }
        public override void Destroy() {
            if(m_itemList != null) {
                m_itemList.Destroy();
            }
            m_itemList = null;
            base.Destroy();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// The two overloads differ only in argument order and forward to the matching
        /// ItemListUI.AddItem overload. Both use this panel's sorting layer and order.
        /// </summary>
        public void AddItem(string text, Sprite sprite) {
            if(m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID,
                                   m_sortingOrder,
                                   text,
                                   sprite,
                                   true);
                // The height is reapplied to the whole list after every add, with keepRatio true,
                // so the width read next already reflects the new size. The body then takes
                // exactly that width, with no extra buffer.
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _SetBodyWidth(m_itemList.GetWidth(), false);
            }
        }
        public void AddItem(Sprite sprite, string text) {
            if(m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID,
                                   m_sortingOrder,
                                   sprite,
                                   text,
                                   true);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _SetBodyWidth(m_itemList.GetWidth(), false);
            }
        }
        #endregion
        
        #region Overriden Private Methods
        protected override void _SetBufferWidth(float targetWidth, bool keepRatio) {
            if(m_spriteBuffer != null) {
                m_spriteBuffer.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }
        /// <summary>
        /// Unlike the text panels, no child is re-measured here; the list hangs from the root, not
        /// from the body.
        /// </summary>
        protected override void _SetBodyWidth(float targetWidth, bool keepRatio) {
            if(m_spriteBody != null) {
                m_spriteBody.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }
        protected override void _SetTipWidth(float targetWidth, bool keepRatio) {
            if(m_spriteTip != null) {
                m_spriteTip.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }
        
        /// <summary>
        /// This needs the root, the list and all three sprites. Screen positions carry the root's
        /// screen z so each ScreenToWorldPoint returns to the root's depth.
        /// </summary>
        private void _UpdatePositions() {
            if(m_gameObj != null && m_itemList != null && m_spriteBody != null && m_spriteBuffer != null && m_spriteTip != null) {
                // desired screen width 
                Vector3 worldPos   = m_gameObj.transform.position;
                Vector3 screenPos  = UIManager.Instance.UICamera.WorldToScreenPoint(worldPos);
                
                // calculate first buffer pos  
                Vector3 screenBufferPos = screenPos;
                float screenBufferHalfWidth = m_spriteBuffer.GetHalfWidth();
                screenBufferPos.x = screenBufferPos.x + (screenBufferHalfWidth - ALLOW_OVERLAP);
                Vector3 worldBufferPos = UIManager.Instance.UICamera.ScreenToWorldPoint(screenBufferPos);
                m_spriteBuffer.SetWorldPosition(worldBufferPos);
                
                // calculate body pos
                Vector3 screenBodyPos = screenBufferPos;
                float screenBodyHalfWidth = m_spriteBody.GetHalfWidth();
                // The body begins ALLOW_OVERLAP before the buffer's right edge. With root 100,
                // buffer half 10 and body half 60, the buffer center is at 109 and the body center
                // at 178.
                screenBodyPos.x = screenBodyPos.x + (screenBufferHalfWidth + screenBodyHalfWidth - ALLOW_OVERLAP);
                Vector3 worldBodyPos = UIManager.Instance.UICamera.ScreenToWorldPoint(screenBodyPos);
                m_spriteBody.SetWorldPosition(worldBodyPos);

                // calculate item list pos (on body, left border)
                Vector3 screenItemPos = screenBodyPos;
                // The list's position is set to the body's left edge, 178 − 60 = 118 in the
                // example above.
                screenItemPos.x = screenItemPos.x + (-screenBodyHalfWidth);
                Vector3 worldItemPos = UIManager.Instance.UICamera.ScreenToWorldPoint(screenItemPos);
                m_itemList.SetWorldPosition(worldItemPos);

                // calculate tip pos
                Vector3 screenTipPos = screenBodyPos;
                float screenTipHalfWidth = m_spriteTip.GetHalfWidth();
                // The tip begins at the body's right edge and overlaps it by ALLOW_OVERLAP.
                screenTipPos.x = screenTipPos.x + (screenBodyHalfWidth + screenTipHalfWidth - ALLOW_OVERLAP);
                Vector3 worldTipPos  = UIManager.Instance.UICamera.ScreenToWorldPoint(screenTipPos);
                m_spriteTip.SetWorldPosition(worldTipPos);
            }
        }
        #endregion
    }
}
