/*
 * Drives a progress bar built from a scene object whose Left, Body and Right sprite children and
 * Text mesh are found by name. SetValue turns the value into a fraction. The left cap stays fixed,
 * the right cap moves so the filled length matches that fraction of the full width, and the body
 * is stretched and centered between the caps. The text shows the value and the maximum.
 * _Initialize measures cap and bar widths from the left cap's current placement on every position
 * update.
 */
using UnityEngine;

public class ProgressBarUI {
    #region Constants
    private const string BAR_LEFT_CHILD_PATH  = "Left";
    private const string BAR_RIGHT_CHILD_PATH = "Right";
    private const string BAR_BODY_CHILD_PATH  = "Body";
    private const string BAR_TEXT_CHILD_PATH  = "Text";
    #endregion
    
    #region Variables
    // entire
    private GameObject      m_gameObj;
    
    // left
    private GameObject      m_barLeftObj;
    private SpriteRenderer  m_leftSpriteRenderer;

    // right
    private GameObject      m_barRightObj;
    private SpriteRenderer  m_rightSpriteRenderer;

    // body
    private GameObject      m_barBodyObj;
    private SpriteRenderer  m_bodySpriteRenderer;

    // text
    private GameObject      m_barTextObj;
    private TextMesh        m_textTextMesh;

    // info
    private float  m_worldWidth;
    /// <summary>
    /// These are the caps' half widths and the full bar width in world units. _Initialize refreshes
    /// them, and they stay 0 until it succeeds. The right half width is set equal to the left one.
    /// </summary>
    private float  m_worldLeftHalfWidth;
    private float  m_worldRightHalfWidth;
    #endregion
    
    #region Constructor
    /// <summary>
    /// A missing child leaves its fields null, and that part is then skipped. The bar starts hidden
    /// until SetValue shows it.
    /// </summary>
    public ProgressBarUI(GameObject progBarObj) {
        // object
        m_gameObj = progBarObj;
        if(m_gameObj != null) {
            // left
            Transform barLeftTransform = m_gameObj.transform.FindChild(BAR_LEFT_CHILD_PATH);
            if(barLeftTransform != null) {
                m_barLeftObj      = barLeftTransform.gameObject;
                m_leftSpriteRenderer = barLeftTransform.GetComponent<SpriteRenderer>();
            }
            // body
            Transform barBodyTransform = m_gameObj.transform.FindChild(BAR_BODY_CHILD_PATH);
            if(barBodyTransform != null) {
                m_barBodyObj      = barBodyTransform.gameObject;
                m_bodySpriteRenderer = barBodyTransform.GetComponent<SpriteRenderer>();
            }
            // right
            Transform barRightTransform = m_gameObj.transform.FindChild(BAR_RIGHT_CHILD_PATH);
            if(barRightTransform != null) {
                m_barRightObj      = barRightTransform.gameObject;
                m_rightSpriteRenderer = barRightTransform.GetComponent<SpriteRenderer>();
            }
            // text
            Transform barTextTransform = m_gameObj.transform.FindChild(BAR_TEXT_CHILD_PATH);
            if(barTextTransform != null) {
                m_barTextObj      = barTextTransform.gameObject;
                m_textTextMesh = barTextTransform.GetComponent<TextMesh>();
            }
            
            // defaults
            SetActive(false);
        }
    }
    #endregion
    
    #region Private Methods
    private void _Initialize() {
        UIManager uiMgr = UIManager.Instance;
        if(m_gameObj != null && uiMgr != null && m_leftSpriteRenderer != null && m_rightSpriteRenderer != null) {
            Vector3 worldPos           = m_gameObj.transform.position;
            Vector2 screenLeftRenderPos = uiMgr.WorldtoScreenPos(m_leftSpriteRenderer.transform.position);
            // The left cap's half width comes from moving its screen position left by its x extent
            // and mapping that point back to world.
            screenLeftRenderPos.x = screenLeftRenderPos.x - m_leftSpriteRenderer.bounds.extents.x;
            Vector3 worldLeftRenderPos = uiMgr.ScreentoWorldPos(screenLeftRenderPos);

            m_worldLeftHalfWidth  = m_leftSpriteRenderer.transform.position.x - worldLeftRenderPos.x;
            m_worldRightHalfWidth = m_worldLeftHalfWidth;
            // The full width treats the bar as centered on its root: twice the distance from the
            // root to the left cap's outer edge. Root x 0, left cap center −4.5 and half width 0.5
            // give (0 + 4.5 + 0.5) × 2 = 10.
            m_worldWidth          = (worldPos.x - m_leftSpriteRenderer.transform.position.x + m_worldLeftHalfWidth) * 2.0f;
        }
    }
    #endregion
    
    #region Public Methods
    public void SetValue(float currValue, float maxValue) {
        // A zero or negative maximum returns at once and leaves the bar as it was. Otherwise the
        // fraction is clamped, so 12 of 10 draws full and −3 of 10 draws empty.
        if(maxValue <= 0.0f) {
            return;
        }
        // calculate percent
        float percent = Mathf.Clamp01(currValue / maxValue);
        SetActive(true);

        // left render
        if(percent == 0.0f) {
            _SetActiveLeft(false);
            _SetActiveBody(false);
            _SetActiveRight(false);
            _SetActiveText(true);
            _SetText(currValue, maxValue);
        } else {    // other render
            _SetActiveLeft(true);
            _SetActiveBody(true);
            _SetActiveRight(true);
            _CalculatePosition(percent); 
            _SetActiveText(true);
            _SetText(currValue, maxValue);
        }
    }
    private void _CalculatePosition(float percent) {
        UIManager uiMgr = UIManager.Instance;
        _Initialize();
        if(uiMgr != null && m_leftSpriteRenderer != null && m_bodySpriteRenderer != null && m_rightSpriteRenderer != null) {
            // worldBufferSize is the two caps' full widths together, 2 in the example. A fill
            // narrower than that leaves no room for a body.
            float worldBufferSize = m_worldLeftHalfWidth * 2.0f + m_worldRightHalfWidth * 2.0f;
            float worldWidth      = m_worldWidth * percent;
            // At 15% of width 10, 1.5 < 2, so the right cap is placed directly beside the left one
            // at −4.5 + 0.5 + 0.5 = −3.5, and the body is hidden.
            if(worldWidth < worldBufferSize) {
                Vector3 tempPos = m_leftSpriteRenderer.transform.position;
                tempPos.x = tempPos.x + (m_worldLeftHalfWidth + m_worldRightHalfWidth);
                m_barRightObj.transform.position = tempPos;
                _SetActiveBody(false);
            } else {
                Vector3 worldPos   = m_leftSpriteRenderer.transform.position;
                Vector3 renderPos  = m_rightSpriteRenderer.transform.position;
                // Otherwise the right cap's outer edge goes to the left cap's outer edge plus the
                // filled width. At 50% its center is −4.5 − 0.5 + 5 − 0.5 = −0.5.
                renderPos.x        = worldPos.x - m_worldLeftHalfWidth + worldWidth - m_worldRightHalfWidth;
                m_rightSpriteRenderer.transform.position = renderPos;
                
                // The two points become the caps' inner edges, −4 and −1 in the example, and the
                // body is stretched over the gap between them.
                worldPos.x  = worldPos.x  + m_worldLeftHalfWidth;
                renderPos.x = renderPos.x - m_worldRightHalfWidth;
                
                Vector2 screenWorldPos    = uiMgr.WorldtoScreenPos(worldPos);
                Vector2 screenRenderPos   = uiMgr.WorldtoScreenPos(renderPos);
                float screenTargetWidth   = screenRenderPos.x - screenWorldPos.x;
                float screenCurrentWidth  = m_bodySpriteRenderer.bounds.size.x;
                float screenRatio         = 0.0f;
                // The wanted width over the body's current bounds width scales its x. If either is
                // zero, the ratio stays 0 and the x scale is set to zero.
                if(screenCurrentWidth != 0.0f && screenTargetWidth != 0.0f) {
                    screenRatio = screenTargetWidth / screenCurrentWidth;
                }
                Vector3 tempScale = m_bodySpriteRenderer.transform.localScale;
                tempScale.x = tempScale.x * screenRatio;
                m_bodySpriteRenderer.transform.localScale  = tempScale;

                Vector3 tempPos = m_bodySpriteRenderer.transform.position;
                // The body is then centered between the inner edges, at −2.5 in the example.
                tempPos.x = (renderPos.x + worldPos.x) * 0.5f;
                m_bodySpriteRenderer.transform.position = tempPos;
            }
        }
    }
    private void _SetText(float currValue, float maxValue) {
        if(m_textTextMesh != null) {
            // The int casts truncate, so 3.7 of 10 reads "3/10 DAYS".
            int tempValue = (int)currValue;
            int tempMax   = (int)maxValue; 
            m_textTextMesh.text = tempValue.ToString() + "/" + tempMax.ToString() + " DAYS";
        }
    }
    
    private void _SetActiveLeft(bool state) {
        if(m_barLeftObj != null) {
            m_barLeftObj.SetActive(state);
        }
    }
    private void _SetActiveBody(bool state) {
        if(m_barBodyObj != null) {
            m_barBodyObj.SetActive(state);
        }
    }
    private void _SetActiveText(bool state) {
        if(m_barTextObj != null) {
            m_barTextObj.SetActive(state);
        }
    }
    private void _SetActiveRight(bool state) {
        if(m_barRightObj != null) {
            m_barRightObj.SetActive(state);
        }
    }
    public void SetActive(bool state) {
        if(m_gameObj != null) {
            m_gameObj.SetActive(state);
        }
    }
    #endregion
}
