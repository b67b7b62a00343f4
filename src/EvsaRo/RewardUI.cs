/*
 * Builds a panel from a buffer, body and tip sprite, showing a text and then an item list on the
 * body, and sizes the body to fit both with BUFFER_SIZE margins. Changing the text, adding an item
 * or Reset each call _UpdateBodyWidth. The resulting width change reruns _UpdatePositions, which
 * chains the sprites left to right in screen space and then places the text and the list inside
 * the body. The text and list are created only when the base class made m_gameObj; otherwise all
 * text, item and layout calls do nothing.
 */
using UnityEngine;

namespace EvsaRo {
    public class RewardUI : InfoComponentUI {
        #region Default Constants
        private const string DEFAULT_NAME = "Rewards";
        private const int FONT_SIZE = 15;

        /// <summary>
        /// Screen-space distance by which each sprite overlaps the previous one, so neighbouring
        /// edges overlap rather than just touch.
        /// </summary>
        private const float ALLOW_OVERLAP = 1.0f;
        /// <summary>
        /// Screen-space gap before the text and again between the text and the list.
        /// </summary>
        private const float BUFFER_SIZE = 10.0f;
        private const float BORDER_PERCENT = 0.4f;
        #endregion

        #region Private Properties
        private ItemListUI m_itemList;
        private TextUI m_textUI;
        #endregion

        public RewardUI(Transform parent, int sortingLayerID, int sortingOrder)
            : base (parent,
            UIResourceManager.GetPlanetInfoSubBodySprite(), UIResourceManager.GetPlanetInfoSubTipSprite(),
            sortingLayerID, sortingOrder, DEFAULT_NAME) {
            if (m_gameObj != null) {
                // The text is given sortingOrder + 1 so it renders over the panel sprites on the
                // same sorting layer.
                m_textUI = new TextUI(m_gameObj.transform, FONT_SIZE, m_sortingLayerID, m_sortingOrder + 1, "Text");
                m_itemList = new ItemListUI(m_gameObj.transform);
            }
        }

        public override void SetActive(bool state) {
            if (m_itemList != null) { m_itemList.SetActive(state); }
            if (m_textUI != null) { m_textUI.SetActive(state); }
            base.SetActive(state);
        }

        /// <summary>
        /// The list is reset first because clearing the text recomputes the body width from the
        /// list's width at that moment.
        /// </summary>
        public override void Reset() {
            if (m_itemList != null) { m_itemList.Reset(); }
            _SetText(string.Empty);
            base.Reset();
        }

        /// <summary>
        /// Nulling the fields after destruction makes later calls stop at their null checks.
        /// </summary>
        public override void Destroy() {
            if (m_itemList != null) { m_itemList.Destroy(); }
            if (m_textUI != null) { m_textUI.Destroy(); }
            m_itemList = null;
            m_textUI = null;
            base.Destroy();
        }

        #region Text Methods
        public void SetText(string text) {
            _SetText(text);
        }

        /// <summary>
        /// A text change resizes the body and reruns the layout, so the list moves with the text's
        /// new width.
        /// </summary>
        private void _SetText(string text) {
            if (m_textUI != null) {
                m_textUI.SetText(text);
                _UpdateBodyWidth();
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

        #region Item Methods
        /// <summary>
        /// Adds the item, gives the list 0.6 of the panel height with its ratio kept, then refits
        /// the body to the text and the list. For example, a panel 40 high gives a list 24 high.
        /// </summary>
        public void AddItem(string text, Sprite sprite, bool IsValid = true) {
            if (m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID, m_sortingOrder, text, sprite, IsValid);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _UpdateBodyWidth();
            }
        }

        /// <summary>
        /// Same steps as the other overload; only the argument order passed to the list differs.
        /// </summary>
        public void AddItem(Sprite sprite, string text, bool IsValid = true) {
            if (m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID, m_sortingOrder, sprite, text, IsValid);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _UpdateBodyWidth();
            }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Body width is one BUFFER_SIZE, the text width, then one BUFFER_SIZE, then the list width.
        /// For example, a 50-wide text and an 80-wide list give 10 + 50 + 10 + 80 = 150.
        /// </summary>
        private void _UpdateBodyWidth() {
            if (m_textUI != null && m_itemList != null) {
                float targetWidth = BUFFER_SIZE + m_textUI.GetWidth() + BUFFER_SIZE + m_itemList.GetWidth();
                _SetBodyWidth(targetWidth, false);
            }
        }
        #endregion

        /// <summary>
        /// A width change moves every part to its right, so each setter reruns the full layout.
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
        /// Chains the buffer, body and tip from the panel's screen origin. Each centre lies half
        /// its width past the previous part's edge, less ALLOW_OVERLAP. For example, origin x 100
        /// with half widths 5, 75 and 8 gives centres 104, 183 and 265. The whole layout is skipped
        /// unless every part, the text included, exists.
        /// </summary>
        private void _UpdatePositions() {
            if (m_gameObj != null && m_itemList != null && m_spriteBody != null
                && m_spriteBuffer != null && m_spriteTip != null && m_textUI != null) {
                Vector3 worldPosition = m_gameObj.transform.position;
                // The screen point carries the camera depth in z, so converting back keeps the
                // parts at the panel's depth.
                Vector3 viewPosition = UIManager.Instance.UICamera.WorldToScreenPoint(worldPosition);
                Vector3 screenPosition = viewPosition;
                screenPosition.x += (m_spriteBuffer.GetHalfWidth() - ALLOW_OVERLAP);
                Vector3 targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteBuffer.SetWorldPosition(targetPosition);

                float halfBodyWidth = m_spriteBody.GetHalfWidth();
                screenPosition.x += (m_spriteBuffer.GetHalfWidth() + halfBodyWidth - ALLOW_OVERLAP);
                targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteBody.SetWorldPosition(targetPosition);

                // Starts at the body's screen centre. A body centred at 200 with half width 75 and
                // a 50-wide text puts the text's centre at 200 - 75 + 10 + 25 = 160.
                Vector3 iconScreenPosition = screenPosition;
                float halfTextWidth = m_textUI.GetHalfWidth();
                // The text's left edge sits BUFFER_SIZE inside the body's left edge. This inset is
                // one of the two BUFFER_SIZE counted in the body width.
                iconScreenPosition.x += (-halfBodyWidth + BUFFER_SIZE + halfTextWidth);
                Vector3 iconWorldPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(iconScreenPosition);
                m_textUI.SetWorldPosition(iconWorldPosition);

                // From the text's centre, half the text plus BUFFER_SIZE gives the list's point.
                // In the example that is 160 + 25 + 10 = 195, which is 10 + 50 + 10 past the
                // body's left edge at 125.
                iconScreenPosition.x += (halfTextWidth + BUFFER_SIZE);
                iconWorldPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(iconScreenPosition);
                m_itemList.SetWorldPosition(iconWorldPosition);

                float halfTipWidth = m_spriteTip.GetHalfWidth();
                // screenPosition is still the body's centre, so the tip chains from it regardless
                // of the text and list.
                screenPosition.x += (halfBodyWidth + halfTipWidth - ALLOW_OVERLAP);
                targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteTip.SetWorldPosition(targetPosition);
            }
        }
    }
}
