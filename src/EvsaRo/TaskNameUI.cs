/*
 * Builds a panel from a buffer, body and tip sprite carrying two texts: a label pinned to the
 * body's left edge and a text pinned to its right edge. The body is sized to hold both plus a
 * BUFFER_SIZE gap. Setting either string recomputes the body width from both current widths. That
 * width change reruns _UpdatePositions, which chains the sprites left to right in screen space and
 * then aligns each text to its body edge. Both texts exist only when the base class created
 * m_gameObj; otherwise the setters and the layout do nothing.
 */
using UnityEngine;

namespace EvsaRo {
    public class TaskNameUI : InfoComponentUI {
        #region Default Constants
        private const string DEFAULT_NAME = "Task";
        private const int FONT_SIZE = 15;

        private const float ALLOW_OVERLAP = 1.0f;
        /// <summary>
        /// Width given to the buffer sprite at construction, which indents the body from the
        /// panel's origin.
        /// </summary>
        private const float INDENT_SIZE = 10.0f;
        /// <summary>
        /// Gap between the label and the text; it is the only spacing in the body width, since each
        /// text touches a body edge.
        /// </summary>
        private const float BUFFER_SIZE = 20.0f;
        #endregion

        #region Private Properties
        private TextUI m_labelUI;
        private TextUI m_textUI;
        #endregion

        public TaskNameUI(Transform parent, int sortingLayerID, int sortingOrder)
            : base (parent,
            UIResourceManager.GetPlanetInfoSubBodySprite(), UIResourceManager.GetPlanetInfoSubTipSprite(),
            sortingLayerID, sortingOrder, DEFAULT_NAME) {
            // The sprite is resized directly, so no layout runs here. The texts do not exist yet,
            // and layout first runs when a label or text is set.
            if (m_spriteBuffer != null) { m_spriteBuffer.SetWidth(INDENT_SIZE, false); }

            if (m_gameObj != null) {
                // Both texts draw at sortingOrder + 1 so they appear in front of the panel sprites
                // on the same sorting layer.
                m_labelUI = new TextUI(m_gameObj.transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
                m_textUI = new TextUI(m_gameObj.transform, FONT_SIZE, sortingLayerID, sortingOrder + 1, "Text");
            }
        }

        public override void SetActive(bool state) {
            if (m_textUI != null) { m_textUI.SetActive(state); }
            if (m_labelUI != null) { m_labelUI.SetActive(state); }
            base.SetActive(state);
        }

        /// <summary>
        /// Clearing both strings also refits the body to BUFFER_SIZE plus whatever widths the empty
        /// texts report.
        /// </summary>
        public override void Reset() {
            _SetText(string.Empty);
            _SetLabel(string.Empty);
            base.Reset();
        }

        /// <summary>
        /// Fields are nulled after destruction so the null checks make later setters and layout do
        /// nothing.
        /// </summary>
        public override void Destroy() {
            if (m_textUI != null) { m_textUI.Destroy(); }
            if (m_labelUI != null) { m_labelUI.Destroy(); }
            m_textUI = null;
            m_labelUI = null;
            base.Destroy();
        }

        #region Label Methods
        public void SetLabel(string text) {
            _SetLabel(text);
        }

        /// <summary>
        /// The body is recomputed from both widths, not only the changed one, because it must hold
        /// label, gap and text together. For example, a 60-wide label and a 40-wide text give 60 +
        /// 20 + 40 = 120.
        /// </summary>
        private void _SetLabel(string text) {
            if (m_labelUI != null && m_textUI != null) {
                m_labelUI.SetText(text);
                float labelWidth = m_labelUI.GetWidth();
                float textWidth = m_textUI.GetWidth();
                float targetWidth = labelWidth + BUFFER_SIZE + textWidth;
                _SetBodyWidth(targetWidth, false);
            }
        }
        #endregion

        #region Label Color Methods
        public void SetLabelColor(Color color) {
            _SetLabelColor(color);
        }

        private void _SetLabelColor(Color color) {
            if (m_labelUI != null) { m_labelUI.SetColor(color); }
        }
        #endregion

        #region Text Methods
        public void SetText(string text) {
            _SetText(text);
        }

        /// <summary>
        /// Mirrors _SetLabel but changes the right-hand text; the body width formula is the same.
        /// </summary>
        private void _SetText(string text) {
            if (m_labelUI != null && m_textUI != null) {
                m_textUI.SetText(text);
                float labelWidth = m_labelUI.GetWidth();
                float textWidth = m_textUI.GetWidth();
                float targetWidth = labelWidth + BUFFER_SIZE + textWidth;
                _SetBodyWidth(targetWidth, false);
            }
        }
        #endregion

        #region Text Color Methods
        public void SetTextColor(Color color) {
            _SetTextColor(color);
        }

        private void _SetTextColor(Color color) {
            if (m_textUI != null) { m_textUI.SetColor(color); }
        }
        #endregion

        /// <summary>
        /// A width change moves every part to its right, so each setter reruns the whole layout.
        /// </summary>
        protected override void _SetBufferWidth(float targetWidth, bool keepRatio) {
            if (m_spriteBuffer != null) {
                m_spriteBuffer.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }

        protected override void _SetBodyWidth(float targetWidth, bool keepRatio) {
            if (m_spriteBody != null) {
                m_spriteBody.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }

        protected override void _SetTipWidth(float targetWidth, bool keepRatio) {
            if (m_spriteTip != null) {
                m_spriteTip.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }

        /// <summary>
        /// Chains the buffer, body and tip in screen space, each centre half its width past the
        /// previous part's edge less ALLOW_OVERLAP. Then aligns the label's left edge with the
        /// body's left edge, and the text's right edge with the body's right edge. Nothing moves
        /// unless every part exists.
        /// </summary>
        private void _UpdatePositions() {
            if (m_gameObj != null && m_spriteBody != null && m_spriteBuffer != null && m_spriteTip != null
                && m_labelUI != null && m_textUI != null) {
                Vector3 worldPosition = m_gameObj.transform.position;
                Vector3 viewPosition = UIManager.Instance.UICamera.WorldToScreenPoint(worldPosition);
                Vector3 screenPosition = viewPosition;
                screenPosition.x += (m_spriteBuffer.GetHalfWidth() - ALLOW_OVERLAP);
                Vector3 targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteBuffer.SetWorldPosition(targetPosition);

                float halfBodyWidth = m_spriteBody.GetHalfWidth();
                screenPosition.x += (m_spriteBuffer.GetHalfWidth() + halfBodyWidth - ALLOW_OVERLAP);
                targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteBody.SetWorldPosition(targetPosition);

                // The body's centre is read back from the sprite and converted to screen space, so
                // the texts line up with where the body was actually placed.
                Vector3 tempBodyPosition = m_spriteBody.GetWorldPosition();
                Vector3 tempScreenBodyPosition = UIManager.Instance.UICamera.WorldToScreenPoint(tempBodyPosition);
                Vector3 tempUIPosition = tempScreenBodyPosition;
                // For example, a body centred at 300 with half width 60 puts a 60-wide label's
                // centre at 300 - 60 + 30 = 270, so it spans 240 to 300.
                tempUIPosition.x -= halfBodyWidth;
                float tempHalfWidth = m_labelUI.GetHalfWidth();
                tempUIPosition.x += tempHalfWidth;
                Vector3 tempWUIPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(tempUIPosition);
                m_labelUI.SetWorldPosition(tempWUIPosition);
                tempUIPosition = tempScreenBodyPosition;
                // With the same body, a 40-wide text is centred at 300 + 60 - 20 = 340 and spans
                // 320 to 360, leaving the 20-wide gap from 300 to 320.
                tempUIPosition.x += halfBodyWidth;
                tempHalfWidth = m_textUI.GetHalfWidth();
                tempUIPosition.x -= tempHalfWidth;
                tempWUIPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(tempUIPosition);
                m_textUI.SetWorldPosition(tempWUIPosition);

                float halfTipWidth = m_spriteTip.GetHalfWidth();
                // screenPosition still holds the body's centre from the chain, so the tip follows
                // the body regardless of the texts.
                screenPosition.x += (halfBodyWidth + halfTipWidth - ALLOW_OVERLAP);
                targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteTip.SetWorldPosition(targetPosition);
            }
        }
    }
}
