/*
 * Wraps a spawned icon prefab whose Border and UnitIcon children are SpriteRenderers, so the
 * caller can swap the icon sprite and resize the whole thing. The constructor instantiates the
 * prefab under the component root and finds both children. It gives both the caller's sorting
 * layer, with the border one order above the icon. Size is read from the border's bounds and
 * changed by scaling the root object, so border and icon scale together.
 */
using UnityEngine;

namespace EvsaRo {
    public class UnitIconUI : ComponentUI {
        #region Constants
        private const string DEFAULT_NAME     = "Unit Icon";
        private const string BORDER_CHILD_NAME   = "Border";
        private const string ICON_CHILD_NAME     = "UnitIcon";
        #endregion
        
        #region Variables
        private GameObject        m_prefabObj;

        private SpriteRenderer    m_borderRenderer;
        private SpriteRenderer    m_iconRenderer;
        #endregion
        
        #region Public Constructor
        /// <summary>
        /// If the prefab lacks either child, that renderer stays null and the features that read it
        /// are skipped.
        /// </summary>
        public UnitIconUI(Transform parent, GameObject iconPrefab, int sortingLayerID, int sortingOrder) : base(parent, DEFAULT_NAME, 8) {
            if(m_gameObj != null) {
                // create prefab instance
                m_prefabObj = Object.Instantiate(iconPrefab) as GameObject;
                if(m_prefabObj != null) {
                    // parent to main object
                    m_prefabObj.transform.parent        = m_gameObj.transform;
                    // A zero local position puts the prefab's origin exactly on the component
                    // root.
                    m_prefabObj.transform.localPosition = Vector3.zero;

                    // set border
                    Transform borderTransform = m_prefabObj.transform.FindChild(BORDER_CHILD_NAME);
                    if(borderTransform != null) {
                        m_borderRenderer = borderTransform.GetComponent<SpriteRenderer>();
                        m_borderRenderer.sortingLayerID = sortingLayerID;
                        m_borderRenderer.sortingOrder   = sortingOrder + 1;
                    }

                    // set icon
                    Transform iconTransform = m_prefabObj.transform.FindChild(ICON_CHILD_NAME);
                    if(iconTransform != null) {
                        m_iconRenderer = iconTransform.GetComponent<SpriteRenderer>();
                        m_iconRenderer.sortingLayerID = sortingLayerID;
                        m_iconRenderer.sortingOrder   = sortingOrder;
                    }

                }
            }
        }
        #endregion
        #region Public Base Methods
        /// <summary>
        /// Only the icon sprite is cleared; the border keeps its sprite.
        /// </summary>
        public override void Reset() {
            // remove sprites
            if(m_iconRenderer != null) {
                m_iconRenderer.sprite = null;
            }

            base.Reset();
        }
        /// <summary>
        /// Destroying the prefab instance takes both child renderers with it, so their references
        /// are cleared together with the prefab's.
        /// </summary>
        public override void Destroy() {
            // destroy prefab
            if(m_prefabObj != null) {
                Object.Destroy(m_prefabObj);
            }
            // set to null
            m_prefabObj     = null;
            m_borderRenderer   = null;
            m_iconRenderer     = null;
        }
        public override void SetActive(bool state) {
            // set prefab state
            if(m_prefabObj != null) {
                m_prefabObj.SetActive(state);
            }

            // set object state
            base.SetActive(state);
        }
        #endregion
        
        #region Public Methods
        public void SetIconSprite(Sprite sprite) {
            if(m_iconRenderer != null) {
                m_iconRenderer.sprite = sprite;
            }
        }
        #endregion
        
        #region Overriden Public Methods
        public override float GetWidth() {
            if(m_borderRenderer != null) {
                return m_borderRenderer.bounds.size.x;
            }
            return 0.0f;
        }
        /// <summary>
        /// The reported height is 90% of the border's bounds height, while the width is the full
        /// bounds width. Both read 0 when there is no border.
        /// </summary>
        public override float GetHeight() {
            if(m_borderRenderer != null) {
                return m_borderRenderer.bounds.size.y * 0.9f;
            }
            return 0.0f;
        }
        #endregion
        #region Overriden Private Methods
        protected override void _SetHeight(float targetHeight, bool keepRatio) {
            if(m_borderRenderer != null && m_gameObj != null) {
                // The root is scaled by target over current height, with current taken from
                // GetHeight, so the 90% factor applies. A border 100 tall reports 90, and a target
                // of 45 gives ratio 0.5, halving the y scale and, with keepRatio, the x scale too.
                // A zero current or target leaves the ratio at 1 and the scale unchanged.
                float currHeight = GetHeight();
                float ratio = 1.0f;
                if(currHeight != 0.0f && targetHeight != 0.0f) {
                    ratio = targetHeight / currHeight;
                }
                Vector3 tempScale = m_gameObj.transform.localScale;
                tempScale.y = tempScale.y * ratio;
                if(keepRatio) {
                    tempScale.x = tempScale.x * ratio;
                }
                m_gameObj.transform.localScale = tempScale;
            }
        }
        protected override void _SetWidth(float targetWidth, bool keepRatio) {
            if(m_borderRenderer != null && m_gameObj != null) {
                // Unlike _SetHeight, this uses the raw bounds width. A border 80 wide with target
                // 40 gives ratio 0.5. A zero on either side leaves the scale as it is.
                float currWidth = m_borderRenderer.bounds.size.x;
                float ratio = 1.0f;
                if(currWidth != 0.0f && targetWidth != 0.0f) {
                    ratio = targetWidth / currWidth;
                }
                Vector3 tempScale = m_gameObj.transform.localScale;
                tempScale.x = tempScale.x * ratio;
                if(keepRatio) {
                    tempScale.y = tempScale.y * ratio;
                }
                m_gameObj.transform.localScale = tempScale;
            }
        }
        #endregion
    }
}
