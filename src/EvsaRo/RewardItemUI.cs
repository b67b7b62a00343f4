/*
 * Builds a panel from a buffer sprite, a body sprite and a tip sprite in a row, and keeps the body
 * as wide as an item list drawn on it. Adding an item scales the list to 60 percent of the panel
 * height and then resizes the body to the list's width. Each width setter reruns _UpdatePositions,
 * which chains the parts left to right in screen coordinates and converts each position back to
 * world space. Nothing is created or laid out unless the base class produced m_gameObj.
 */
using UnityEngine;

namespace EvsaRo {
    public class RewardItemUI : InfoComponentUI {
        #region Default Constants
        private const string DEFAULT_NAME = "Reward Items";
        private const int FONT_SIZE = 15;

        /// <summary>
        /// Screen-space distance by which each sprite is drawn back over the one before it, so
        /// neighbouring edges overlap instead of meeting exactly.
        /// </summary>
        private const float ALLOW_OVERLAP = 1.0f;
        private const float BUFFER_SIZE = 10.0f;
        private const float BORDER_PERCENT = 0.4f;
        #endregion

        #region Private Properties
        /// <summary>
        /// List parented under the panel's game object; stays null without one, and is set to null
        /// by Destroy.
        /// </summary>
        private ItemListUI m_itemList;
        #endregion

        public RewardItemUI(Transform parent, int sortingLayerID, int sortingOrder)
            : base (parent,
            UIResourceManager.GetPlanetInfoMainBodySprite(), UIResourceManager.GetPlanetInfoMainTipSprite(),
            sortingLayerID, sortingOrder, DEFAULT_NAME) {
            if (m_gameObj != null) {
                m_itemList = new ItemListUI(m_gameObj.transform);
            }
        }

        public override void SetActive(bool state) {
            if (m_itemList != null) { m_itemList.SetActive(state); }
            base.SetActive(state);
        }

        public override void Reset() {
            if (m_itemList != null) { m_itemList.Reset(); }
            base.Reset();
        }

        /// <summary>
        /// After the list is destroyed the field is cleared, so later AddItem and layout calls stop
        /// at their null checks.
        /// </summary>
        public override void Destroy() {
            if (m_itemList != null) { m_itemList.Destroy(); }
            m_itemList = null;
            base.Destroy();
        }

        #region Item Methods
        /// <summary>
        /// Adds the item, then gives the list 0.6 of the panel height with its ratio kept. The
        /// list's width is read after that resize and becomes the body width without keeping the
        /// ratio, so the body stretches only horizontally. For example, a panel 40 high gives a
        /// list 24 high.
        /// </summary>
        public void AddItem(string text, Sprite sprite, bool IsValid = true) {
            if (m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID, m_sortingOrder, text, sprite, IsValid);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _SetBodyWidth(m_itemList.GetWidth(), false);
                _UpdatePositions();
            }
        }

        /// <summary>
        /// Same steps as the first overload; only the argument order passed to the list differs.
        /// </summary>
        public void AddItem(Sprite sprite, string text, bool IsValid = true) {
            if (m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID, m_sortingOrder, sprite, text, IsValid);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _SetBodyWidth(m_itemList.GetWidth(), false);
                _UpdatePositions();
            }
        }

        /// <summary>
        /// Same steps as the first overload, with a prefab passed to the list along with the
        /// sprite.
        /// </summary>
        public void AddItem(string text, GameObject prefab, Sprite sprite, bool IsValid = true) {
            if (m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID, m_sortingOrder, text, prefab, sprite, IsValid);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _SetBodyWidth(m_itemList.GetWidth(), false);
                _UpdatePositions();
            }
        }

        /// <summary>
        /// Same steps as the prefab overload, with the prefab and text given in the other order.
        /// </summary>
        public void AddItem(GameObject prefab, string text, Sprite sprite, bool IsValid = true) {
            if (m_itemList != null) {
                m_itemList.AddItem(m_sortingLayerID, m_sortingOrder, prefab, text, sprite, IsValid);
                m_itemList.SetHeight(GetHeight() * 0.6f, true);
                _SetBodyWidth(m_itemList.GetWidth(), false);
                _UpdatePositions();
            }
        }
        #endregion

        /// <summary>
        /// Resizing any part moves everything to its right, so each setter reruns the whole layout.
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
        /// Lays the parts out rightward in screen space from the panel's origin, each step less
        /// ALLOW_OVERLAP. The buffer is centred half its width along, the body one half buffer plus
        /// one half body further, and the tip one half body plus one half tip further. For example,
        /// origin x 100 with half widths 5, 75 and 8 gives 104, 183 and 265. Layout is skipped
        /// unless every part exists.
        /// </summary>
        private void _UpdatePositions() {
            if (m_gameObj != null && m_itemList != null && m_spriteBody != null
                && m_spriteBuffer != null && m_spriteTip != null) {
                Vector3 worldPosition = m_gameObj.transform.position;
                // The z of the screen point is the camera depth, so converting back keeps each
                // part at the panel's depth.
                Vector3 viewPosition = UIManager.Instance.UICamera.WorldToScreenPoint(worldPosition);
                Vector3 screenPosition = viewPosition;
                screenPosition.x += (m_spriteBuffer.GetHalfWidth() - ALLOW_OVERLAP);
                Vector3 targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteBuffer.SetWorldPosition(targetPosition);

                float halfBodyWidth = m_spriteBody.GetHalfWidth();
                screenPosition.x += (m_spriteBuffer.GetHalfWidth() + halfBodyWidth - ALLOW_OVERLAP);
                targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteBody.SetWorldPosition(targetPosition);

                // The list is placed from the body's world centre, shifted left by half the list's
                // width.
                Vector3 iconScreenPosition = targetPosition;
                iconScreenPosition.x -= (m_itemList.GetWidth() / 2.0f);
                m_itemList.SetWorldPosition(iconScreenPosition);

                // screenPosition still holds the body's centre, so the tip follows the body, not
                // the list.
                float halfTipWidth = m_spriteTip.GetHalfWidth();
                screenPosition.x += (halfBodyWidth + halfTipWidth - ALLOW_OVERLAP);
                targetPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
                m_spriteTip.SetWorldPosition(targetPosition);
            }
        }
    }
}
