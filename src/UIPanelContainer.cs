/*
 * Stacks UIPanel children in one row or column under a "Panel Mover" transform, and scrolls them
 * by moving that transform, either by dragging inside the container or by following an attached
 * UISlider. Initialize must run first, because it creates the mover, records its rest coordinate
 * and creates the panel list. Adding and removing panels lays them out edge to edge and recomputes
 * the scroll range. Each update hides panels that lie wholly outside the container, then runs a
 * two-state touch machine that either drags the mover and feeds the slider, or places the mover
 * from the slider.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelContainer : UIElement {
    /// <summary>
    /// With NONE, panels are parented to the mover but are never listed or positioned.
    /// </summary>
    public enum ContainerTypes
    {
        HORIZONTAL,
        VERTICAL,
        NONE
    }
    /// <summary>
    /// DOWN while a captured finger drags the list, and UP while waiting for a touch. NONE holds
    /// only before Initialize, when _DetectInput does nothing.
    /// </summary>
    private enum TapState
    {
        DOWN,
        UP,
        NONE
    }
    /// <summary>
    /// OFFSET is the gap in world units before each panel, multiplied by m_isOffsetEnabled.
    /// SLIDER_SPEED caps dragging at 800 units per second.
    /// </summary>
    private const float OFFSET = 10.0f;
    private const float SLIDER_SPEED = 800.0f;
    private const float SENSITIVITY = 8.0f;

    private ContainerTypes m_currentType = ContainerTypes.NONE;
    private TapState m_currentTapState = TapState.NONE;
    private Transform m_panelMover;
    /// <summary>
    /// World coordinate of the mover on the scroll axis at initialization; the mover rests here and
    /// scrolls at most m_possibleMovement away from it.
    /// </summary>
    private float m_panelMoverCoor;
    private List<UIPanel> m_panelList;
    private UISlider m_panelSlider;
    /// <summary>
    /// Used as a 0 or 1 factor, so every OFFSET term can be switched off by multiplication.
    /// </summary>
    private float m_isOffsetEnabled = 1.0f;
    private int m_touchID = -1;
    /// <summary>
    /// Reference point on the scroll axis that chases the finger during a drag; the mover moves by
    /// the same steps.
    /// </summary>
    private float m_initialTouch;
    /// <summary>
    /// Scroll range: the distance between the container's far edge and the last panel's far edge,
    /// plus one offset. It is recomputed on every add and remove.
    /// </summary>
    private float m_possibleMovement;       //means d {(b-a)}
    /*
     * Methods
     */
    public UIPanelContainer()
    {

    }

    public void Initialize(ContainerTypes type)
    {
        _Initialize(type);
    }
    /// <summary>
    /// Passing false removes the gaps at the start, between panels and in the scroll range.
    /// </summary>
    public void Initialize(ContainerTypes type, bool isOffsetEnabled)
    {
        if(!isOffsetEnabled)
        {
            m_isOffsetEnabled = 0.0f;
        }
        else
        {
            m_isOffsetEnabled = 1.0f;
        }
        _Initialize(type);
    }

    public void AddPanel(UIPanel panel)
    {
        _AddPanel(panel);
    }
    public void RemovePanel(GameObject panelObj)
    {
        _RemovePanel(panelObj);
    }
    public GameObject GetPanelAtIndex(int index)
    {
        if(index >= 0 && m_panelList != null && index < m_panelList.Count)
        {
            return m_panelList[index].gameObject;
        }
        return null;
    }
    /// <summary>
    /// Needs Initialize to have created the list.
    /// </summary>
    public UIPanel[] GetPanels()
    {
        return m_panelList.ToArray();
    }
    public int PanelCount
    {
        get
        {
            if(m_panelList != null)
            {
                return m_panelList.Count;
            }
            return 0;
        }
    }
    /// <summary>
    /// Not a pure query: it runs _Update with zero delta, which also updates visibility, may pin
    /// the slider and may capture a new touch. Returns false when there are no panels or when the
    /// slider gets pinned, and true otherwise, including when no slider is set.
    /// </summary>
    public bool IsPanelScrollable
    {
        get
        {
            return _Update( 0.0f );
        }
    }
    public void ClearContainer()
    {
        _ClearContainer();
    }
    public void UpdateContainer(float deltaTime)
    {
        _Update(deltaTime);
    }
    /// <summary>
    /// Skips the slider pinning check in _Update, so input is processed even when all panels fit.
    /// </summary>
    public void UpdateNoCheck(float deltaTime)
    {
        _NoCheckUpdate(deltaTime);
    }
    public UISlider Slider
    {
        set
        {
            m_panelSlider = value;
        }
    }
    /*
    * Initialization
    */
    private void _Initialize(ContainerTypes type)
    {
        // The mover starts at the container's local origin, so m_panelMoverCoor is the container's
        // own world coordinate on the scroll axis. Setting the tap state to UP at the end enables
        // input handling.
        m_currentType = type;
        m_panelMover = new GameObject("Panel Mover").transform;
        m_panelMover.parent = transform;
        m_panelMover.localPosition = Vector3.zero;
        if(m_currentType == ContainerTypes.VERTICAL)
        {
            m_panelMoverCoor = m_panelMover.position.y;
        }
        else if(m_currentType == ContainerTypes.HORIZONTAL)
        {
            m_panelMoverCoor = m_panelMover.position.x;
        }
        m_panelList = new List<UIPanel>();
        InitializeCollider();
        _InitializeMask();
        m_currentTapState = TapState.UP;
    }

    /// <summary>
    /// Looks for one clip child at each end, trying the vertical name before the horizontal one.
    /// Each clip renderer gets the "3-GUI" sorting layer at order 5, below the order 10 that
    /// UIPanel labels get by default.
    /// </summary>
    private void _InitializeMask()
    {
        Transform horMask = transform.FindChild("Top Clip");
        if(horMask == null)
        {
            horMask = transform.FindChild("Right Clip");
        }
        if(horMask != null)
        {
            MeshRenderer horMaskRend = horMask.GetComponent<MeshRenderer>();
            if(horMaskRend != null)
            {
                horMaskRend.sortingLayerName = "3-GUI";
                horMaskRend.sortingOrder = 5;
            }
        }
        Transform verMask = transform.FindChild("Bottom Clip");
        if(verMask == null)
        {
            verMask = transform.FindChild("Left Clip");
        }
        if(verMask != null)
        {
            MeshRenderer verMaskRend = verMask.GetComponent<MeshRenderer>();
            if(verMaskRend != null)
            {
                verMaskRend.sortingLayerName = "3-GUI";
                verMaskRend.sortingOrder = 5;
            }
        }
    }
    /// <summary>
    /// We need an update function that is separate from other updates
    /// </summary>
    private bool _NoCheckUpdate(float deltaTime)
    {
        //return false if no panels are exist, no update will be done
        if(m_panelList == null || m_panelList.Count == 0)
        {
            return false;
        }
        _ShowHidePanels();
        _DetectInput(deltaTime);
        return true;
    }
    private bool _Update(float deltaTime)
    {
        //return false if no panels are exist, no update will be done
        if(m_panelList == null || m_panelList.Count == 0)
        {
            return false;
        }
        _ShowHidePanels();
        //Check position condition
        if(m_panelSlider != null)
        {
            //Check if the last panel is out of bounds, so that sliding can still be possible
            if(m_currentType == ContainerTypes.VERTICAL &&
               m_panelList[m_panelList.Count - 1].Bottom > Bottom)
            {
                // Reached when the last panel's bottom edge is above the container's bottom and
                // the first panel's bottom is below its top. A zero delta or a slider above 0.75
                // snaps the slider to 1, the value at which _DetectInput puts the mover at rest,
                // and input is skipped for this call.
                if(m_panelList[0].Bottom < Top)
                {
                    //Check if the delta is greater, situation becomes that smartphone is rotating
                    //Or, no movement, situation becomes that slider is acted
                    if(deltaTime == 0.0f || m_panelSlider.PositionPercentage > 0.75f)
                    {
                        m_panelSlider.PositionPercentage = 1.0f;
                        return false;
                    }
                }
            }
            else if(m_currentType == ContainerTypes.HORIZONTAL &&
                    m_panelList[m_panelList.Count - 1].Right < Right &&
                   m_panelList[0].Right > Left)
            {
                // Horizontal mirror: reached when the last panel ends left of the container's
                // right edge and the first panel's right edge is past its left edge. The slider's
                // rest value is 0, and it snaps when below 0.25.
                if(deltaTime == 0.0f || m_panelSlider.PositionPercentage < 0.25f)
                {
                    m_panelSlider.PositionPercentage = 0.0f;
                    return false;
                }
            }
        }
        _DetectInput(deltaTime);

        return true;
    }

    /// <summary>
    /// A panel stays active while any part of it overlaps the container; only panels wholly beyond
    /// an edge are deactivated. Example: with container Top 100, a panel spanning 95 to 115 stays
    /// active.
    /// </summary>
    private void _ShowHidePanels()
    {
        if(m_panelList != null)
        {
            for(int i = 0; i < m_panelList.Count; i++)
            {
                if(m_panelList[i] != null)
                {
                    if(_IsOutOfBounds(m_panelList[i]))
                    {
                        m_panelList[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        m_panelList[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    private bool _IsOutOfBounds(UIPanel uiPanel)
    {
        if(m_currentType == ContainerTypes.VERTICAL)
        {
            if(uiPanel.Bottom > Top || uiPanel.Top < Bottom)
            {
                return true;
            }
        }
        else if(m_currentType == ContainerTypes.HORIZONTAL)
        {
            if(uiPanel.Right < Left || uiPanel.Left > Right)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Positions are world coordinates taken from the previous panel's current edge. Vertical
    /// example with Top 100, Bottom -100, OFFSET 10 and panels 80 high: the centres are 50, -40 and
    /// -130, the last bottom is -170, and the range is |-100 - -170| + 10 = 80.
    /// </summary>
    private void _AddPanel(UIPanel uiPanel)
    {
        // Before Initialize the list is null and the call does nothing.
        if(uiPanel != null && m_panelList != null)
        {
            uiPanel.transform.parent = m_panelMover;
            float pos = 0.0f;
            float xPos = 0.0f;
            if(m_currentType == ContainerTypes.VERTICAL)
            {
                pos = uiPanel.Height * -0.5f;
                if(m_panelList.Count == 0)
                {
                    pos += Top - OFFSET * m_isOffsetEnabled;
                }
                else
                {
                    pos += m_panelList[m_panelList.Count - 1].Bottom - OFFSET * m_isOffsetEnabled;
                }
                uiPanel.transform.position = new Vector3(m_panelMover.position.x, pos, 0.0f);
                m_panelList.Add(uiPanel);
                //Setup where to stop the moving panels
                m_possibleMovement = Mathf.Abs(Bottom - m_panelList[m_panelList.Count - 1].Bottom) + OFFSET * m_isOffsetEnabled;
            }
            else if(m_currentType == ContainerTypes.HORIZONTAL)
            {
                // Horizontal panels run left to right: each left edge sits OFFSET to the right of
                // the container's left edge or the previous panel's right edge.
                xPos = uiPanel.Width * 0.5f;
                if(m_panelList.Count == 0)
                {
                    xPos += Left + OFFSET * m_isOffsetEnabled;
                }
                else
                {
                    xPos += m_panelList[m_panelList.Count - 1].Right + OFFSET * m_isOffsetEnabled;
                }
                uiPanel.transform.position = new Vector3(xPos, m_panelMover.position.y, 0.0f);
                m_panelList.Add(uiPanel);
                m_possibleMovement = Mathf.Abs(Right - m_panelList[m_panelList.Count - 1].Right) + OFFSET * m_isOffsetEnabled;
            }
        }
    }

    /// <summary>
    /// Walks the list once, finding the target and repositioning every later panel in the same
    /// pass; the target is removed and destroyed only after the loop, so indices stay valid. If the
    /// target is last, the range comes from the previous panel, and if it is the only panel the
    /// range becomes 0. Nothing changes when panelObj is not listed.
    /// </summary>
    private void _RemovePanel(GameObject panelObj)
    {
        UIPanel targetUiPanel = null;
        if(panelObj != null && m_panelList != null)
        {
            for(int i = 0; i < m_panelList.Count; i++)
            {
                if(targetUiPanel == null)
                {
                    if(m_panelList[i].gameObject == panelObj)
                    {
                        targetUiPanel = m_panelList[i];
                        if(m_panelList.Count > 1)
                        {
                            if(i == m_panelList.Count - 1)
                            {
                                if(m_currentType == ContainerTypes.VERTICAL)
                                {
                                    m_possibleMovement = Mathf.Abs(Bottom -
                                        m_panelList[i - 1].Bottom) + OFFSET * m_isOffsetEnabled;
                                }
                                else if(m_currentType == ContainerTypes.HORIZONTAL)
                                {
                                    m_possibleMovement = Mathf.Abs(Right -
                                        m_panelList[i - 1].Right) + OFFSET * m_isOffsetEnabled;
                                }
                            }
                        }
                        else
                        {
                            m_possibleMovement = 0.0f;
                        }
                    }
                }
                else
                {
                    UIPanel panel = m_panelList[i];
                    float panelPos = 0.0f;
                    float panelXPos = 0.0f;
                    if(m_currentType == ContainerTypes.VERTICAL)
                    {
                        panelPos = panel.Height * -0.5f;

                        // Count still includes the target, so Count <= 2 means this is the only
                        // panel left; it moves to the start and the range becomes 0.
                        if(m_panelList.Count <= 2)
                        {
                            panelPos += Top - OFFSET * m_isOffsetEnabled;
                            m_possibleMovement = 0.0f;
                        }
                        else if(i > 1)
                        {
                            // Offsets from the entry two indices back, which for the panel right
                            // after the target is the panel before the target. The range is
                            // recomputed from the new bottom edge, so the last shifted panel sets
                            // it.
                            panelPos += m_panelList[i - 2].Bottom
                                - OFFSET * m_isOffsetEnabled;
                            m_possibleMovement = Mathf.Abs(Bottom - (panelPos - panel.Height * 0.5f)) + OFFSET * m_isOffsetEnabled;
                        }
                        else
                        {
                            // The panel right after a removed first panel takes the first panel's
                            // top edge.
                            panelPos += m_panelList[0].Top;
                        }

                        panel.transform.position = new Vector3(m_panelMover.position.x,
                                                               panelPos, 0.0f);
                    }
                    else if(m_currentType == ContainerTypes.HORIZONTAL)
                    {
                        panelXPos = panel.Width * 0.5f;

                        if(m_panelList.Count <= 2)
                        {
                            panelXPos += Left + OFFSET * m_isOffsetEnabled;
                            m_possibleMovement = 0.0f;
                        }
                        else if(i > 1)
                        {
                            // Horizontal mirror of the vertical case; the range uses the new right
                            // edge.
                            panelXPos += m_panelList[i - 2].Right
                                + OFFSET * m_isOffsetEnabled;
                            m_possibleMovement = Mathf.Abs(Right - (panelXPos + panel.Width * 0.5f)) + OFFSET * m_isOffsetEnabled;
                        }
                        else
                        {
                            panelXPos += m_panelList[0].Left;
                        }

                        panel.transform.position = new Vector3(panelXPos,
                                                               m_panelMover.position.y, 0.0f);
                    }
                }
            }
        }
        if(targetUiPanel != null)
        {
            m_panelList.Remove(targetUiPanel);
            if(targetUiPanel.gameObject != null)
            {
                Destroy(targetUiPanel.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns the mover to the container's origin, destroys every panel object and starts an empty
    /// list; Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    private void _ClearContainer()
    {
        if(m_panelMover != null)
        {
            m_panelMover.parent = transform;
            m_panelMover.localPosition = Vector3.zero;
        }
        if(m_panelList != null)
        {
            for(int i = 0; i < m_panelList.Count; i++)
            {
                if(m_panelList[i].gameObject != null)
                {
                    Destroy(m_panelList[i].gameObject);
                }
            }
            m_panelList = new List<UIPanel>();
        }
    }
    /*
     * Coordinate update functions
     */
    private void _DetectInput(float deltaTime)
    {
        // DOWN first pushes the mover's current offset to the slider, then moves the mover toward
        // the finger. UP tries to capture a new touch, and if none begins inside the container it
        // places the mover from the slider.
        switch(m_currentTapState)
        {
            case TapState.DOWN:
                {
                    /*
                     * Send slider to the updated position
                     */
                    _MoveSlider();
                    _FollowTouch(deltaTime);
                    break;
                }
            case TapState.UP:
                {
                    //Check touch
                    if(!_SetTouchID())
                    {
                        if(m_panelSlider == null)
                        {
                            break;
                        }

                        Vector3 tempMove = m_panelMover.position;
                        //Move movers position
                        if(m_currentType == ContainerTypes.VERTICAL)
                        {
                            // Vertical: y = rest + (1 - p) * range, so p 1 is rest and p 0 raises
                            // the mover by the whole range. With range 80 and p 0.25, the mover
                            // sits 60 above rest.
                            tempMove.y = (m_panelSlider.PositionPercentage - 1.0f) * -m_possibleMovement + m_panelMoverCoor;
                        }
                        else if(m_currentType == ContainerTypes.HORIZONTAL)
                        {
                            // Horizontal: x = rest - p * range, so p 0 is rest and p 1 shifts the
                            // panels left by the whole range.
                            tempMove.x = m_panelSlider.PositionPercentage * -m_possibleMovement + m_panelMoverCoor;
                        }
                        m_panelMover.position = tempMove;
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Inverse of the placement in _DetectInput: vertical p = 1 - |y - rest| / range, and
    /// horizontal p = |x - rest| / range. Example: a mover 20 above rest with range 80 gives a
    /// vertical p of 0.75.
    /// </summary>
    private void _MoveSlider()
    {
        if(m_panelSlider != null && m_possibleMovement > 0.0f)
        {
            //Move slider to updated position
            if(m_currentType == ContainerTypes.VERTICAL)
            {
                // Divides by m_possibleMovement, which is only done while it is above 0.
                m_panelSlider.PositionPercentage = 1.0f -
                    Mathf.Abs(m_panelMover.position.y - m_panelMoverCoor) / m_possibleMovement;
            }
            else if(m_currentType == ContainerTypes.HORIZONTAL)
            {
                m_panelSlider.PositionPercentage = (Mathf.Abs(m_panelMover.position.x - m_panelMoverCoor)
                    / m_possibleMovement);
            }
        }
    }
    /// <summary>
    /// Captures the first touch that has just begun inside the container and records its coordinate
    /// on the scroll axis as the drag reference. Returns false, leaving the state UP, when no such
    /// touch exists or UIManager.Instance is null.
    /// </summary>
    private bool _SetTouchID()
    {
        for(int i = 0; i < TapHandler.TouchCount; i++)
        {
            TapHandler.Touch currentTouch = TapHandler.GetTouch(i);
            if(UIManager.Instance != null)
            {
                Vector3 worldPos = UIManager.Instance.ScreentoWorldPos(currentTouch.position);

                if(IsHit(worldPos) && currentTouch.phase == TouchPhase.Began)
                {
                    //Detects if touch has began
                    m_touchID = currentTouch.fingerId;
                    if(m_currentType == ContainerTypes.VERTICAL)
                    {
                        m_initialTouch = worldPos.y;
                    }
                    else if(m_currentType == ContainerTypes.HORIZONTAL)
                    {
                        m_initialTouch = worldPos.x;
                    }
                    m_currentTapState = TapState.DOWN;
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// While the slider reports scrolling, it returns without moving and stays in DOWN. Otherwise,
    /// for the captured finger inside the container, the mover and the reference each step toward
    /// the finger by at most SLIDER_SPEED * deltaTime. Example at 0.02 s: the speed is 16, so a
    /// finger 30 below the reference moves the mover down 16, then 14 on the next frame.
    /// </summary>
    private void _FollowTouch(float deltaTime)
    {
        //Don't follow if another element is busy

        if(m_panelSlider != null && m_panelSlider.IsScrolling)
        {
            return;
        }
        for(int i = 0; i < TapHandler.TouchCount; i++)
        {
            TapHandler.Touch currentTouch = TapHandler.GetTouch(i);
            if(currentTouch.fingerId == m_touchID)
            {
                Vector3 worldPos = UIManager.Instance.ScreentoWorldPos(currentTouch.position);
                if(IsHit(worldPos) && m_panelMover != null)
                {
                    //Determine new position
                    float speed = SLIDER_SPEED * deltaTime;

                    Vector3 newPanelPos = m_panelMover.position;
                    if(m_currentType == ContainerTypes.VERTICAL)
                    {
                        if(m_initialTouch > worldPos.y)
                        {
                            newPanelPos.y -= Mathf.Min(speed, m_initialTouch - worldPos.y);
                            m_initialTouch -= speed;

                            //This means, panelMover goes above the touch, so that touch will be according to delta
                            if(m_initialTouch < worldPos.y)
                            {
                                m_initialTouch = worldPos.y;
                            }
                            // Dragging down cannot move the mover below rest, and dragging up
                            // stops at rest + range.
                            if(newPanelPos.y < m_panelMoverCoor)
                            {
                                newPanelPos.y = m_panelMoverCoor;
                            }
                        }
                        else if(m_initialTouch < worldPos.y)
                        {
                            newPanelPos.y += Mathf.Min(speed, worldPos.y - m_initialTouch);
                            m_initialTouch += speed;

                            if(m_initialTouch > worldPos.y)
                            {
                                m_initialTouch = worldPos.y;
                            }
                            if(Mathf.Abs(m_panelMoverCoor - newPanelPos.y) > m_possibleMovement)
                            {
                                newPanelPos.y = m_panelMoverCoor + m_possibleMovement;
                            }
                        }
                    }
                    else if(m_currentType == ContainerTypes.HORIZONTAL)
                    {
                        if(m_initialTouch > worldPos.x)
                        {
                            newPanelPos.x -= Mathf.Min(speed, m_initialTouch - worldPos.x);
                            m_initialTouch -= speed;
                            //This means, panelMover goes above the touch, so that touch will be according to delta
                            if(m_initialTouch < worldPos.x)
                            {
                                m_initialTouch = worldPos.x;
                            }
                            // Horizontal limits: dragging left stops at rest - range, and dragging
                            // right stops at rest.
                            if(Mathf.Abs(newPanelPos.x - m_panelMoverCoor) > m_possibleMovement)
                            {
                                newPanelPos.x = m_panelMoverCoor - m_possibleMovement;
                            }
                        }
                        else if(m_initialTouch < worldPos.x)
                        {
                            newPanelPos.x += Mathf.Min(speed, worldPos.x - m_initialTouch);
                            m_initialTouch += speed;
                            if(m_initialTouch > worldPos.x)
                            {
                                m_initialTouch = worldPos.x;
                            }
                            if(newPanelPos.x > m_panelMoverCoor)
                            {
                                newPanelPos.x = m_panelMoverCoor;
                            }
                        }
                    }

                    m_panelMover.position = newPanelPos;
                }
                else
                {
                    break;
                }
                return;
            }
        }
        // Reached when the captured finger is no longer reported or has left the container; the
        // drag ends and the state returns to UP.
        m_touchID = -1;
        m_initialTouch = 0.0f;
        m_currentTapState = TapState.UP;
    }
}
