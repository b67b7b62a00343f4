/*
 * Shows a unit's weapon and armor as two icon-and-text items laid over a stretchable panel of
 * buffer, body and tip sprites from the InfoComponentUI base. SetWeapon or SetArmor fills one item
 * and scales it to 60% of the panel height, then _CalculateWidth sizes the body to fit the wider
 * item. Each width change reruns _UpdatePositions, which chains the pieces left to right in screen
 * space. SetActive, Reset and Destroy reach both items before the base, so the children follow the
 * panel.
 */
using UnityEngine;

namespace EvsaRo {
    public class UnitEquipItemUI : InfoComponentUI {
        #region Constants
        private const string DEFAULT_NAME = "Equip Item";
        private const int      FONT_SIZE       = 15;
        private const float    ALLOW_OVERLAP   = 1.0f;
        private const float    BUFFER_SIZE     = 20.0f;
        private const float    BORDER_PERCENT  = 0.4f;
        #endregion
        
        #region Variables
        /// <summary>
        /// Both items exist only when the base produced m_gameObj, and every method below checks
        /// them for null, so without a root the component does nothing.
        /// </summary>
        private ItemUI m_weapon;
        private ItemUI m_armor;
        #endregion

        #region Public Constructor
        public UnitEquipItemUI(Transform parent, int sortingLayerID, int sortingOrder) : base(parent, UIResourceManager.GetUnitInfoSubBodySprite(), UIResourceManager.GetUnitInfoSubTipSprite(), sortingLayerID, sortingOrder, DEFAULT_NAME) {
            // Both items start with no sprite and empty text, are parented to the panel root and
            // use the panel's sorting layer and order.
            if(m_gameObj != null) {
                // default values
                Sprite sprite = null;

                // initialize items
                m_weapon = new ItemUI(m_gameObj.transform, m_sortingLayerID, m_sortingOrder, sprite, string.Empty, true);

                m_armor = new ItemUI(m_gameObj.transform, m_sortingLayerID, m_sortingOrder, sprite, string.Empty, true);
            }
        }
        #endregion
        #region Public Base Methods
        public override void SetActive(bool state) {
            // set items state
            if(m_weapon != null) {
                m_weapon.SetActive(state);
            }
            if(m_armor != null) {
            m_armor.SetActive(state);
            }
            
            base.SetActive(state);
        }
        public override void Reset() {
            // clear items
            if(m_weapon != null) {
                m_weapon.Reset();
            }
            if(m_armor != null) {
                m_armor.Reset();
            }
            base.Reset();
        }
        /// <summary>
        /// The children are destroyed and their references cleared before the base tears down the
        /// panel, so any later layout call stops at the null checks.
        /// </summary>
        public override void Destroy() {
            if(m_weapon != null) {
                m_weapon.Destroy();
            }
            if(m_armor != null) {
                m_armor.Destroy();
            }
            m_weapon = null;
            m_armor  = null;
            base.Destroy();
        }
        #endregion

        #region Public Methods
        public void SetWeapon(Sprite sprite, string text) {
            _SetWeapon(sprite, text);
        }
        #endregion
        #region Private Methods
        private void _SetWeapon(Sprite sprite, string text) {
            if(m_weapon != null) {
                m_weapon.SetIcon(sprite);
                m_weapon.SetText(text);
                // The item height follows the panel at 60% of GetHeight(). keepRatio is true, so
                // the item's width scales with it, and that width then feeds _CalculateWidth.
                // _SetArmor below repeats these steps for the armor item.
                float tempHeight = GetHeight() * 0.6f;
                m_weapon.SetHeight(tempHeight, true);
                _CalculateWidth();
            }
        }
        #endregion
        
        #region Public Methods
        public void SetArmor(Sprite sprite, string text) {
            _SetArmor(sprite, text);
        }
        #endregion
        #region Private Methods
        private void _SetArmor(Sprite sprite, string text) {
            if(m_armor != null) {
                // set info
                m_armor.SetIcon(sprite);
                m_armor.SetText(text);
               
                // calculate height
                float tempHeight = GetHeight() * 0.6f;
                m_armor.SetHeight(tempHeight, true);

                // set width
                _CalculateWidth();
            }
        }
        #endregion
        
        #region Private Methods
        private void _CalculateWidth() {
            if(m_weapon != null && m_armor != null) {
                float weaponWidth = m_weapon.GetWidth();
                float      armorWidth = m_armor.GetWidth();
                // The body must hold two of the wider item plus BUFFER_SIZE. Weapon 30 and armor
                // 45 wide give 20 + 2 × 45 = 110. keepRatio is false, so only the body's width
                // changes.
                float biggestWidth = (weaponWidth > armorWidth) ? weaponWidth : armorWidth;
                float tempWidth    = BUFFER_SIZE + (2.0f * biggestWidth);
                _SetBodyWidth(tempWidth, false);
            }
        }
        #endregion

        #region Overriden Private Methods
        /// <summary>
        /// Each of the three width setters reruns the layout, because a piece's position depends on
        /// the half widths of the pieces to its left.
        /// </summary>
        protected override void _SetBufferWidth(float targetWidth, bool keepRatio) {
            if(m_spriteBuffer != null) {
                m_spriteBuffer.SetWidth(targetWidth, keepRatio);
                _UpdatePositions();
            }
        }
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
        /// This runs only when the root, both items and all three sprites exist. Positions are
        /// worked out from the root's screen point and turned back into world points. Each copy
        /// keeps the root's screen z, so ScreenToWorldPoint returns to the root's depth.
        /// </summary>
        private void _UpdatePositions() {
            if(m_gameObj != null && m_weapon != null && m_armor != null && m_spriteBody != null && m_spriteBuffer != null && m_spriteTip != null) {
                // desired screen width 
                Vector3 worldPos   = m_gameObj.transform.position;
                Vector3 screenPos  = UIManager.Instance.UICamera.WorldToScreenPoint(worldPos);
                
                // calculate first buffer pos  
                Vector3 screenBufferPos     = screenPos;
                float    screenBufferHalfWidth = m_spriteBuffer.GetHalfWidth();
                // The buffer's left edge sits at the root, pulled in by ALLOW_OVERLAP. With root x
                // 100 and buffer half width 10, its center is 109.
                screenBufferPos.x            = screenBufferPos.x + (screenBufferHalfWidth - ALLOW_OVERLAP);
                Vector3 worldBufferPos      = UIManager.Instance.UICamera.ScreenToWorldPoint(screenBufferPos);
                m_spriteBuffer.SetWorldPosition(worldBufferPos);
                
                // calculate body pos
                Vector3 screenBodyPos    = screenBufferPos;
                float    screenBodyHalfWidth = m_spriteBody.GetHalfWidth();
                // The body starts where the buffer ends, overlapping it by ALLOW_OVERLAP. With
                // body half width 55, its center is 109 + 10 + 55 − 1 = 173.
                screenBodyPos.x           = screenBodyPos.x + (screenBufferHalfWidth + screenBodyHalfWidth - ALLOW_OVERLAP);
                Vector3 worldBodyPos     = UIManager.Instance.UICamera.ScreenToWorldPoint(screenBodyPos);
                m_spriteBody.SetWorldPosition(worldBodyPos);

                //  calculate armor pos (on body), centered on the body
                m_armor.SetWorldPosition(worldBodyPos);

                // calculate WEAPON pos (on body)
                Vector3 screenWeaponPos = screenBodyPos;
                // The weapon goes to the body's left edge, 173 − 55 = 118 in the running example,
                // while the armor sits on the body center.
                screenWeaponPos.x = screenWeaponPos.x + (-screenBodyHalfWidth);     // reset to be on the LEFT border first 
                Vector3 worldWeaponPos = UIManager.Instance.UICamera.ScreenToWorldPoint(screenWeaponPos);
                m_weapon.SetWorldPosition(worldWeaponPos);
                
                // calculate tip pos
                Vector3 screenTipPos = screenBodyPos;
                float screenTipHalfWidth = m_spriteTip.GetHalfWidth();
                // The tip follows the body's right edge with the same overlap. With tip half width
                // 8, its center is 173 + 55 + 8 − 1 = 235.
                screenTipPos.x = screenTipPos.x + (screenBodyHalfWidth + screenTipHalfWidth - ALLOW_OVERLAP);
                Vector3 worldTipPos  = UIManager.Instance.UICamera.ScreenToWorldPoint(screenTipPos);
                m_spriteTip.SetWorldPosition(worldTipPos);
            }
        }
        #endregion
    }
}
