/*
 * Shows one line of text on a stretchable panel of buffer, body and tip sprites from the
 * InfoComponentUI base, with the body sized to the text. SetText writes the text and sets the body
 * width to the text's width. Every width change reruns _UpdatePositions, which chains buffer,
 * body, text and tip left to right in screen space. Reset clears the text through the same path,
 * so the panel shrinks with it.
 */
using UnityEngine;

namespace EvsaRo {
    public class UnitEquipUI : InfoComponentUI {
        #region Constants
        private const string DEFAULT_NAME = "Equip";
        private const int FONT_SIZE = 15;
        private const float ALLOW_OVERLAP = 1.0f;
        #endregion
        
        #region Variables
        /// <summary>
        /// The text is parented under the body sprite's object and drawn one sorting order above
        /// it. It stays null when the base made no body, which turns the text and body paths into
        /// no-ops.
        /// </summary>
        private TextUI m_textUI;
        #endregion

        #region Public Constructor
        public UnitEquipUI(Transform parent, int sortingLayerID, int sortingOrder) : base(parent, UIResourceManager.GetUnitInfoMainBodySprite(), UIResourceManager.GetUnitInfoMainTipSprite(), sortingLayerID, sortingOrder, DEFAULT_NAME) {
            if(m_spriteBody != null) {
                m_textUI = new TextUI(m_spriteBody.GetGameObject().transform,
                                      FONT_SIZE,
                                      sortingLayerID,
                                      sortingOrder + 1,  // text layer on top of body
                                      "Text");
            }
        }
        #endregion
        #region Public Base Methods
        public override void SetActive(bool state) {
            if(m_textUI != null) {
                m_textUI.SetActive(state);
            }
            base.SetActive(state);
        }
        public override void Reset() {
            // Going through _SetText rather than the TextUI alone also refits the body and reruns
            // the layout for the empty text.
            _SetText(string.Empty);
            base.Reset();
        }
        public override void Destroy() {
            if(m_textUI != null) {
                m_textUI.Destroy();
            }
            m_textUI = null;
            base.Destroy();
        }
        #endregion
        #region Public Methods
        public void SetText(string text) {
            _SetText(text);
        }
        #endregion

        #region Private Methods
        private void _SetText(string text) {
            if(m_textUI != null) {
                m_textUI.SetText(text);
                _SetBodyWidth(m_textUI.GetWidth(), false);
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
        /// The text sits under the body's transform, so its width is read before the body resize
        /// and reapplied afterwards to keep the text at its own width. keepRatio is passed to both
        /// calls.
        /// </summary>
        protected override void _SetBodyWidth(float targetWidth, bool keepRatio) {
            if(m_textUI != null && m_spriteBody != null) {
                // keep text width
                float currWidth = m_textUI.GetWidth();

                // set body width
                m_spriteBody.SetWidth(targetWidth, keepRatio);

                // set text width and update positions
                m_textUI.SetWidth(currWidth, keepRatio);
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
        /// This needs the root, the text and all three sprites, or nothing moves. Screen positions
        /// keep the root's screen z, so each ScreenToWorldPoint lands at the root's depth.
        /// </summary>
        private void _UpdatePositions() {
            if(m_gameObj != null && m_spriteBody != null && m_spriteBuffer != null && m_spriteTip != null && m_textUI != null) {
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
                // Each piece starts at the previous piece's right edge minus ALLOW_OVERLAP. With
                // root 100, buffer half 10 and body half 40, the buffer is at 109 and the body at
                // 158.
                screenBodyPos.x = screenBodyPos.x + (screenBufferHalfWidth + screenBodyHalfWidth - ALLOW_OVERLAP);
                Vector3 worldBodyPos = UIManager.Instance.UICamera.ScreenToWorldPoint(screenBodyPos);
                m_spriteBody.SetWorldPosition(worldBodyPos);

                // calculate text pos (on body)
                Vector3 screenTextPos = screenBodyPos;
                float screenTextHalfWidth = m_textUI.GetHalfWidth();
                // The text is left-aligned just inside the body: body center + text half − body
                // half + ALLOW_OVERLAP. With body center 158, body half 40 and text half 38, the
                // text center is 157. Its left edge is then 119, one unit right of the body's left
                // edge at 118.
                screenTextPos.x = screenTextPos.x + (screenTextHalfWidth - screenBodyHalfWidth + ALLOW_OVERLAP);
                Vector3 worldTextPos = UIManager.Instance.UICamera.ScreenToWorldPoint(screenTextPos);
                m_textUI.SetWorldPosition(worldTextPos);
                
                // calculate tip pos
                Vector3 screenTipPos = screenBodyPos;
                float screenTipHalfWidth = m_spriteTip.GetHalfWidth();
                // The tip starts at the body's right edge and overlaps it by ALLOW_OVERLAP.
                screenTipPos.x = screenTipPos.x + (screenBodyHalfWidth + screenTipHalfWidth - ALLOW_OVERLAP);
                Vector3 worldTipPos  = UIManager.Instance.UICamera.ScreenToWorldPoint(screenTipPos);
                m_spriteTip.SetWorldPosition(worldTipPos);
            }
        }
        #endregion
    }
}
