/*
 * Builds a credits roll out of TextMesh objects and animates it frame by frame. Order matters.
 * Awake publishes the instance, and Initialize sets the mode and a fresh group list. Groups are
 * created, filled and laid out with InitializeMembers, then queued with AddGroup and AddSpace.
 * Finish places each header on a line, gathers every text mesh and, in STAR_WARS mode, tilts the
 * roll under a perspective camera. UpdateAnimation moves the root each frame and returns true once
 * the final named group passes the top of the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CreditsCreator : MonoBehaviour
{
  public enum CreditsAnimation
  {
    SCROLLING_UP = 0,
    STAR_WARS,
    DONE
  }

  public class Group
  {
    private const float SIZE_RATIO = 0.75f;
    private GameObject m_groupObj = null;
    private string m_groupName = string.Empty;
    private List<string> m_members = null;
    private float m_lastMemberLocalYCoordinate = 0.0f;

    public Group(string name, Transform parent)
    {
      if (name == string.Empty)
      {
        return;
      }

      m_groupName = name;
      _Initialize(parent);
    }

    public float LastMemberYPosition
    {
      get { return m_lastMemberLocalYCoordinate; }
    }

    public string Name
    {
      get { return m_groupName; }
    }

    public void AddMember(string memberName)
    {
      m_members.Add(memberName);
    }

    public void InitializeMembers()
    {
      _InitializeMembers();
    }

    public GameObject GroupObj
    {
      get { return m_groupObj; }
    }

    private void _Initialize(Transform parent)
    {
      m_groupObj = new GameObject(m_groupName);
      // Parented under the singleton's transform, so CreditsCreator.Instance must already be set
      // by Awake.
      m_groupObj.transform.parent = CreditsCreator.Instance.transform;
      m_groupObj.layer = LayerMask.NameToLayer("GUI");

      m_members = new List<string>();
    }

    private void _InitializeMembers()
    {
      for (int i = 0; i < m_members.Count; ++i)
      {
        GameObject member = new GameObject(m_members[i]);
        member.transform.parent = m_groupObj.transform;
        // Starting at index 1 puts the first member one line below its header at local y 0.
        member.transform.localPosition =
            _GetTransformLocalPosition(i + 1, CreditsCreator.Instance.m_characterSize * SIZE_RATIO);
        // This is overwritten on each pass, so it ends as the lowest member's offset, which
        // _Finish uses to find the next free line. It stays 0 for a group with no members.
        m_lastMemberLocalYCoordinate = member.transform.localPosition.y;
        member.layer = LayerMask.NameToLayer("GUI");

        MeshRenderer tempRenderer = member.AddComponent<MeshRenderer>();
        tempRenderer.castShadows = false;
        tempRenderer.receiveShadows = false;
        tempRenderer.material = CreditsCreator.Instance.m_fontMaterial;
        tempRenderer.sortingLayerName = CreditsCreator.Instance.m_sortingLayerName;

        TextMesh tempText = member.AddComponent<TextMesh>();
        tempText.text = m_members[i];
        tempText.anchor = TextAnchor.MiddleCenter;
        tempText.alignment = TextAlignment.Center;
        tempText.font = CreditsCreator.Instance.m_font;
        tempText.characterSize = CreditsCreator.Instance.m_characterSize * SIZE_RATIO;
        tempText.color = CreditsCreator.Instance.m_fontColor;
        tempText.fontSize = CreditsCreator.Instance.m_fontSize;
      }
    }

    private Vector3 _GetTransformLocalPosition(int lineIndex, float characterSize)
    {
      // Uses the same spacing rule as the outer _GetTransformLocalPosition, but with the reduced
      // member size.
      float y = (lineIndex * -1.0f / 8.0f) *
                 (45.0f * characterSize + 30.0f + CreditsCreator.Instance.m_additionalLineSpacing);
      return new Vector3(0.0f, y, 0.0f);
    }
  }

  /// <summary>
  /// Fractions of screen height between which scrolling texts fade from opaque to transparent.
  /// </summary>
  private const float SCREEN_START_FADE = 0.6f;
  private const float SCREEN_END_FADE = 0.8f;

  [SerializeField]
  private Material m_fontMaterial = null;
  [SerializeField]
  private Font m_font = null;
  [SerializeField]
  private float m_additionalLineSpacing = 0.0f;
  [SerializeField]
  private Camera m_uiCamera = null;

  [SerializeField]
  private float m_characterSize = 5.0f;
  [SerializeField]
  private int m_fontSize = 20;
  [SerializeField]
  private Color m_fontColor = Color.white;
  [SerializeField]
  private float m_scrollingSpeed = 10.0f;
  [SerializeField]
  private string m_sortingLayerName = string.Empty;

  /// <summary>
  /// Starts as DONE, so UpdateAnimation returns true until Initialize picks a mode.
  /// </summary>
  private CreditsAnimation m_currentType = CreditsAnimation.DONE;
  private static CreditsCreator s_creditsCreator = null;
  private List<Group> m_groupList = null;
  private Transform m_lastGroup = null;

  /// <summary>
  /// Running line counter used by _Finish. A blank group advances it by one; a named group advances
  /// it past its header and members.
  /// </summary>
  private int m_lineIndex = 0;

  private List<TextMesh> m_textList = null;
  public static CreditsCreator Instance
  {
    get { return s_creditsCreator; }
  }

  /// <summary>
  /// Scales speed, spacing and character size together. It changes the layout only if called before
  /// InitializeMembers and Finish, which read these values when placing text.
  /// </summary>
  public void Multiply(float factor)
  {
    m_scrollingSpeed *= factor;
    m_additionalLineSpacing *= factor;
    m_characterSize *= factor;
  }

  public void Initialize(CreditsAnimation animType)
  {
    _Initialize(animType);
  }

  public bool UpdateAnimation(float deltaTime)
  {
    return _UpdateAnimation(deltaTime);
  }


  public void AddGroup(Group groupAdd)
  {
    _AddGroup(groupAdd);
  }

  public void AddSpace(int spaceCount)
  {
    _AddSpace(spaceCount);
  }

  public void Finish()
  {
    _Finish();
  }

  public Vector3 TransformScale
  {
    set { transform.localScale = value; }
  }

  public Camera UICamera
  {
    set { m_uiCamera = value; }
  }

  private void Awake()
  {
    // The last component to wake becomes the instance that Group and other callers reach.
    s_creditsCreator = this;
  }

  private void Update()
  {

  }

  private void _Initialize(CreditsAnimation animType)
  {
    m_groupList = new List<Group>();
    m_currentType = animType;
    m_lineIndex = 0;
  }

  //Usage sample
  private void _SampleUsage()
  {
    Group firstGroup = new Group("Credits", transform);
    AddGroup(firstGroup);

    AddSpace(1);

    Group secondGroup = new Group("Project Managers", transform);
    secondGroup.AddMember("First Name");
    secondGroup.AddMember("Second Name");
    secondGroup.InitializeMembers();
    AddGroup(secondGroup);

    Group dev = new Group("Developers", transform);
    dev.AddMember("First Dev");
    dev.AddMember("Second Dev");
    dev.InitializeMembers();
    AddGroup(dev);

    Finish();
  }

  private void _Finish()
  {
    for (int i = 0; i < m_groupList.Count; ++i)
    {
      if (m_groupList[i].Name == string.Empty)
      {
        m_lineIndex += 1;
        continue;
      }

      GameObject tempObj = _InitializeGroup(m_groupList[i]);
      tempObj.transform.localPosition = _GetTransformLocalPosition(m_lineIndex, m_characterSize);
      float memberPos = m_groupList[i].LastMemberYPosition;
      if (memberPos != 0.0f)
      {
        m_lineIndex = _GetLineIndex(tempObj.transform.localPosition.y + memberPos, m_characterSize);
      }

      // Each named group overwrites this, so only the final named group is tracked. Its leaving
      // the top of the screen ends the animation.
      m_lastGroup = tempObj.transform;

      m_lineIndex += 1;
    }

    m_textList = new List<TextMesh>();
    // Headers and members are all children of this transform, so both kinds land in the list the
    // fade loop walks.
    TextMesh[] textArray = GetComponentsInChildren<TextMesh>();
    foreach (TextMesh mesh in textArray)
    {
      m_textList.Add(mesh);
    }

    if (m_currentType == CreditsAnimation.STAR_WARS)
    {
      // Set UI camera to use perspective mode.
      if (UIManager.Instance != null)
      {
        // Without a UIManager instance, none of the camera, rotation or depth changes happen.
        UIManager.Instance.UICamera.isOrthoGraphic = false;

        // Give rotation to the UI Credit Object
        this.transform.Rotate(Vector3.right, 30.0f);

        // And set the Z Position
        Vector3 tempPosition = this.transform.position;
        tempPosition.z = 750.0f;
        this.transform.position = tempPosition;
      }
    }
  }

  private GameObject _InitializeGroup(Group newGroup)
  {
    GameObject groupObj = newGroup.GroupObj;

    MeshRenderer tempRenderer = groupObj.AddComponent<MeshRenderer>();
    tempRenderer.castShadows = false;
    tempRenderer.receiveShadows = false;
    tempRenderer.material = m_fontMaterial;
    tempRenderer.sortingLayerName = m_sortingLayerName;

    TextMesh tempText = groupObj.AddComponent<TextMesh>();
    tempText.text = newGroup.Name;
    tempText.anchor = TextAnchor.MiddleCenter;
    tempText.alignment = TextAlignment.Center;
    tempText.font = m_font;
    tempText.characterSize = m_characterSize;
    tempText.color = m_fontColor;
    tempText.fontSize = m_fontSize;

    return groupObj;
  }

  private Vector3 _GetTransformLocalPosition(int lineIndex, float characterSize)
  {
    float y = (lineIndex * -1.0f / 8.0f) *
            (45.0f * characterSize + 30.0f + m_additionalLineSpacing);
    return new Vector3(0.0f, y, 0.0f);
  }

  private int _GetLineIndex(float yLocalCoordinate, float characterSize)
  {
    // The inverse of _GetTransformLocalPosition for the header size, rounded up so a partly used
    // line counts as used.
    return Mathf.CeilToInt(-8 * yLocalCoordinate / (45.0f * characterSize + 30.0f + m_additionalLineSpacing));
  }

  private void _AddGroup(Group groupAdd)
  {
    m_groupList.Add(groupAdd);
  }

  private void _AddSpace(int spaceCount)
  {
    if (spaceCount > 0)
    {
      for (int i = 0; i < spaceCount; ++i)
      {
        m_groupList.Add(new Group(string.Empty, transform));
      }
    }
  }

  private bool _UpdateAnimation(float deltaTime)
  {
    //check the position of last group transform, if the y position is bigger than the vertical screen dimension
    //finish the update and return true
    if (m_lastGroup != null)
    {
      Vector2 screenSpacePos;
      screenSpacePos = _GetUIScreenPosition(m_lastGroup.position);
      // This runs before the mode switch, so the frame that reaches DONE already returns true.
      // With no named group or no UI camera, it never triggers.
      if (screenSpacePos.y > Screen.height)
      {
        m_currentType = CreditsAnimation.DONE;
      }

    }
    switch (m_currentType)
    {
      case CreditsAnimation.SCROLLING_UP:
        {
          _MoveUp(deltaTime);
          _ScrollingAnimation();
        }
        break;

      case CreditsAnimation.STAR_WARS:
        {
          // The speed is applied inside _MoveUp and _MoveIn.
          _MoveUp(deltaTime);
          _MoveIn(deltaTime * 0.55f);
        }
        break;

      case CreditsAnimation.DONE:
        {
          return true;
        }
    }

    return false;
  }

  private void _MoveUp(float deltaTime)
  {
    Vector3 currentPos = transform.position;
    currentPos.y += deltaTime * m_scrollingSpeed;
    transform.position = currentPos;
  }

  private void _MoveIn(float deltaTime)
  {
    Vector3 currentPos = transform.position;
    currentPos.z += deltaTime * m_scrollingSpeed;
    transform.position = currentPos;
  }

  private void _ScrollingAnimation()
  {
    for (int i = 0; i < m_textList.Count; ++i)
    {
      TextMesh tempText = m_textList[i];
      if (_ChangeAlpha(tempText))
      {
        // Stepping i back after a removal keeps the element that shifted into slot i from being
        // skipped.
        m_textList.Remove(tempText);
        i--;
      }
    }
  }

  private bool _ChangeAlpha(TextMesh text)
  {
    // A destroyed mesh compares equal to null; it stays in the list but is ignored.
    if (text == null)
    {
      return false;
    }

    Vector2 textScreenPos = _GetUIScreenPosition(text.transform.position);
    if (textScreenPos.y < Screen.height * SCREEN_START_FADE)
    {
      return false;
    }

    Color tempColor = text.color;
    if (textScreenPos.y < Screen.height * SCREEN_END_FADE)
    {
      // Alpha falls linearly across the band. With a screen height of 1000, a text at y 700 is
      // halfway through 600 to 800 and gets alpha 0.5.
      tempColor.a = 1.0f - 1.0f / (Screen.height * (SCREEN_END_FADE - SCREEN_START_FADE)) * (textScreenPos.y - Screen.height * SCREEN_START_FADE);
    }
    else
    {
      tempColor.a = 0.0f;
      // Past the band, the mesh is reported finished and dropped from the list, so later frames no
      // longer touch it.
      return true;
    }
    text.color = tempColor;
    return false;
  }

  private Vector3 _GetUIWorldPosition(Vector2 screenPosition)
  {
    Vector3 worldPosition = Vector3.zero;
    if (m_uiCamera != null)
    {
      worldPosition = m_uiCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0.0f));
      worldPosition.z = 0.0f;
    }

    return worldPosition;
  }

  private Vector2 _GetUIScreenPosition(Vector3 worldPosition)
  {
    Vector2 screenSpacePosition = Vector2.zero;
    if (m_uiCamera != null)
    {
      // Returns zero when there is no camera; the Vector2 conversion drops the depth value.
      screenSpacePosition = m_uiCamera.WorldToScreenPoint(worldPosition);
    }
    return screenSpacePosition;
  }
}
