/*
 * Turns a UIButton into a tappable panel that can show a wrapped text label and play a two-sprite
 * tap animation. _OnMouseDown captures a touch only when it is the sole touch and has just begun.
 * _OnMouseUp accepts the release of that same finger unless an obstacle element lies under it,
 * then flips the sprite and starts a timer. Update advances the timer each frame, and when it
 * reaches the animation duration the sprite may flip back and the tap delegate runs, so the tap
 * callback always arrives after the animation delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel : UIButton
{
	/// <summary>
	/// Callbacks receive the panel's GameObject and its current label text, or an empty string when
	/// the panel has no TextMesh.
	/// </summary>
	public delegate void PanelDelegate(GameObject callerObj, string text);
	public const TextAlignment DEFAULT_ALIGNMENT = TextAlignment.Center;
	public const TextAnchor DEFAULT_ANCHOR = TextAnchor.MiddleCenter;
	public const int DEFAULT_FONT_SIZE = 200;
	private PanelDelegate m_panelDelegate = null;					//Delegate, called during tap
	private PanelDelegate m_panelMouseDown = null;					//Delegate, called during mouse down

	private List<UIElement> m_obstacleList = null;					//An optional list of elements that can overlap a panel

	private SpriteRenderer m_buttonRenderer;						//Button SpriteRenderer
	private Sprite m_defaultSprite;									//Default sprite is stored here to be used for tap animation
	private Sprite m_tappedSprite;									//Sprite used for tap animation
	/// <summary>
	/// -1 means no captured touch; it is set from fingerId in _OnMouseDown and cleared when a
	/// release is accepted.
	/// </summary>
	private int m_touchID =-1;										//TouchID is kept here to be compared with TapHandler

	private TextMesh m_panelText;
	/// <summary>
	/// Seconds the tapped state lasts before the tap delegate fires; UseSpriteChangeAnimation
	/// raises it to 0.2.
	/// </summary>
	private float m_tapAnimDuration = 0.05f;
	private float m_tapAnimTimer = -1.0f;							//Timer keeps count during the tap animation, -1 value is considered as inactive
	private bool m_willChangeBackSprite = true;						//Wheter animation will run both ways or one

	#region Public Functions

	public UIPanel()
	{

	}

	/// <summary>
	/// Sets up only the collider, because the empty text makes _InitializeTextPanel return before
	/// creating a TextMesh. The other overloads call this first, so the collider exists before any
	/// label.
	/// </summary>
	public void Initialize()
	{
		_Initialize();
		_InitializeTextPanel( string.Empty, DEFAULT_FONT_SIZE, DEFAULT_ALIGNMENT, DEFAULT_ANCHOR );
	}
	public void Initialize(string panelText)
	{
		Initialize();
		_InitializeTextPanel( panelText, DEFAULT_FONT_SIZE, DEFAULT_ALIGNMENT, DEFAULT_ANCHOR );
	}
	public void Initialize(string panelText, int fontSize, TextAlignment tAlign, TextAnchor tAnchor, string layerName, int orderNum)
	{
		Initialize();
		_InitializeTextPanel( panelText, fontSize, tAlign, tAnchor, layerName, orderNum );
	}

	public void Initialize(string panelText, int fontSize, TextAlignment tAlign, TextAnchor tAnchor)
	{
		Initialize();
		_InitializeTextPanel( panelText, fontSize, tAlign, tAnchor );
	}

	/*
	 * Methods
	 */
	public void SetDelegate(PanelDelegate pDeleg)
	{
		m_panelDelegate = pDeleg;
	}
	public void SetMouseDownDelegate(PanelDelegate pDeleg)
	{
		m_panelMouseDown = pDeleg;
	}
	public void SelectSprite()
	{
		if(m_buttonRenderer != null)
		{
			m_buttonRenderer.sprite = m_tappedSprite;
		}
	}
	public void ResetSprite()
	{
		if(m_buttonRenderer != null)
		{
			m_buttonRenderer.sprite = m_defaultSprite;
		}
	}
	/// <summary>
	/// Reflows the existing label to the current panel width; needs a label created by one of the
	/// text-taking Initialize overloads.
	/// </summary>
	public void TextWrap()
	{
		_CreateNewLines(ref m_panelText, Mathf.Abs(Right - Left));
	}
	/// <summary>
	/// True only while the renderer shows the tapped sprite; expects UseSpriteChangeAnimation to
	/// have found a SpriteRenderer.
	/// </summary>
	public bool IsSelected()
	{
		return m_buttonRenderer.sprite != null && m_buttonRenderer.sprite == m_tappedSprite;
	}
	/*
	 * Accessors
	 */
	public List<UIElement> ObstacleList
	{
		get
		{
			return m_obstacleList;
		}
		set
		{
			m_obstacleList = value;
		}
	}
	#endregion

	#region Protected Functions

	/// <summary>
	/// Accepts a release only for the finger captured on mouse down, and only in the Ended phase.
	/// When an obstacle is hit, it returns false and keeps the touch ID stored. A new animation
	/// starts only if none is running, so a release during the animation still returns true but
	/// starts no second delay or delegate call.
	/// </summary>
	protected override bool _OnMouseUp()
	{
		for(int i = 0; i < TapHandler.TouchCount; i++)
		{
			//Check for same touch number
			if(m_touchID == TapHandler.GetTouch(i).fingerId)
			{
				TapHandler.Touch currentTouch = TapHandler.GetTouch(i);

				//Get current touch
				if(currentTouch.phase == TouchPhase.Ended)
				{
					//If an object is hit before the button down, don't call
					if(m_obstacleList != null && UIManager.Instance != null)
					{
						for(int j = 0; j < m_obstacleList.Count; j++)
						{
							if(m_obstacleList[j] != null)
							{
								//Check if obstacle is hit
								if(m_obstacleList[j].IsHit(UIManager.Instance.ScreentoWorldPos(TapHandler.GetTouch(i).position)))
								{
									//obstacle is hit, return
									return false;
								}
							}
						}
					}
					m_touchID = -1;
					base._OnMouseUp();
					/*
					 * Timer is used to indicate that an animation is going on
					 */
					if(m_tapAnimTimer == -1.0f)
					{
						_ChangeSpriteAnimation();
						m_tapAnimTimer = 0.0f;
					}
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// The mouse-down delegate fires at once, unlike the tap delegate. A finger is captured only
	/// when exactly one touch exists and it has just begun, so a press made during multi-touch
	/// leaves m_touchID unchanged and its release will not match.
	/// </summary>
	protected override void _OnMouseDown()
	{
		base._OnMouseDown();
		if(m_panelMouseDown != null)
		{
			if(m_panelText != null)
				m_panelMouseDown(gameObject, m_panelText.text);
			else
				m_panelMouseDown(gameObject, string.Empty);
		}
		if(TapHandler.TouchCount == 1)
		{
			TapHandler.Touch currentTouch = TapHandler.GetTouch(0);

			//Get current touch
			if(currentTouch.phase == TouchPhase.Began)
			{
				m_touchID = TapHandler.GetTouch(0).fingerId;
			}
		}
	}

	private void _OnTapEnd()
	{
		if(m_panelDelegate != null)
		{
			if(m_panelText != null)
				m_panelDelegate(gameObject, m_panelText.text);
			else
				m_panelDelegate(gameObject, string.Empty);
		}
	}
	/// <summary>
	/// Toggles rather than sets: any sprite other than the default becomes the default, so two
	/// calls restore the original.
	/// </summary>
	private void _ChangeSpriteAnimation()
	{
		if(m_buttonRenderer != null)
		{
			if(m_buttonRenderer.sprite == m_defaultSprite)
			{
				m_buttonRenderer.sprite = m_tappedSprite;
			}
			else
			{
				m_buttonRenderer.sprite = m_defaultSprite;
			}
		}
	}
	#endregion

	#region Public Functions

	/// <summary>
	/// Captures the renderer's current sprite as the default, so the normal sprite must already be
	/// assigned. Without a SpriteRenderer it returns early, which leaves the duration at 0.05 and
	/// sprite toggling inactive. With changeBackSprite false the sprite stays tapped after a tap,
	/// and the next tap toggles it back.
	/// </summary>
	public void UseSpriteChangeAnimation(Sprite tappedSprite, bool changeBackSprite)
	{
		m_buttonRenderer = gameObject.GetComponent<SpriteRenderer>();
		if(m_buttonRenderer == null)
		{
			return;
		}
		m_defaultSprite = m_buttonRenderer.sprite;
		m_tappedSprite = tappedSprite;
		m_willChangeBackSprite = changeBackSprite;
		m_tapAnimDuration = 0.2f;
	}
	#endregion

	#region Private Functions

	/// <summary>
	/// The timer starts at 0 on an accepted release and grows by deltaTime until it reaches the
	/// duration, and the check runs before the increment. Example: with 0.2 s and 60 fps steps of
	/// about 0.0167 s, it takes about 12 increments, and the delegate fires on the following frame.
	/// </summary>
	private void _UpdateTapAnimation(float deltaTime)
	{
		if(m_tapAnimTimer != -1.0f)
		{
			if(m_tapAnimTimer >= m_tapAnimDuration)
			{
				m_tapAnimTimer = -1.0f;
				if(m_willChangeBackSprite)
					_ChangeSpriteAnimation();
				_OnTapEnd();
			}
			else
			{
				m_tapAnimTimer += deltaTime;
			}
		}
	}
	#endregion
	private void Update()
	{
		_UpdateTapAnimation(Time.deltaTime);
	}
	private void _Initialize()
	{
		InitializeCollider();
	}

	/// <summary>
	/// With empty text it returns without creating anything. Otherwise the label becomes a child on
	/// the "GUI" layer, with its font, material and masked-text shader loaded from Resources.
	/// Wrapping to the panel width runs last, after the font is assigned.
	/// </summary>
	private void _InitializeTextPanel(string panelText, int fontSize, TextAlignment tAlign, TextAnchor tAnchor, string layerName, int orderNum)
	{
		if(panelText == string.Empty)
		{
			return;
		}
		GameObject textObj = new GameObject("Text");
		textObj.transform.parent = transform;
		textObj.transform.localPosition = Vector3.zero;
		textObj.transform.localScale = Vector3.one;
		textObj.layer = LayerMask.NameToLayer("GUI");

		m_panelText = textObj.AddComponent<TextMesh>();

		if(m_panelText != null)
		{
			m_panelText.text = panelText;
			m_panelText.alignment = tAlign;
			m_panelText.anchor = tAnchor;
			m_panelText.fontSize = fontSize;

			// The anchor picks the matching edge or centre of the panel on each axis; z stays at 0
			// in world space, not at the panel's own position.
			Vector3 pos = Vector3.zero;
			if(tAnchor == TextAnchor.UpperLeft || tAnchor == TextAnchor.MiddleLeft || tAnchor == TextAnchor.LowerLeft)
				pos.x = Left;
			if(tAnchor == TextAnchor.UpperRight || tAnchor == TextAnchor.MiddleRight || tAnchor == TextAnchor.LowerRight)
				pos.x = Right;
			if(tAnchor == TextAnchor.UpperCenter || tAnchor == TextAnchor.MiddleCenter || tAnchor == TextAnchor.LowerCenter)
				pos.x = Center.x;
			if(tAnchor == TextAnchor.MiddleRight || tAnchor == TextAnchor.MiddleCenter || tAnchor == TextAnchor.MiddleLeft)
				pos.y = Center.y;
			if(tAnchor == TextAnchor.UpperCenter || tAnchor == TextAnchor.UpperLeft || tAnchor == TextAnchor.UpperRight)
				pos.y = Top;
			if(tAnchor == TextAnchor.LowerCenter || tAnchor == TextAnchor.LowerLeft || tAnchor == TextAnchor.LowerRight)
				pos.y = Bottom;

			textObj.transform.position = pos;

			MeshRenderer textRend = m_panelText.gameObject.GetComponent<MeshRenderer>();
			textRend.material = Resources.Load<Material>("Fonts/Xolonium-Regular");
			textRend.material.shader = Resources.Load<Shader>("Test/MaskedText");
			m_panelText.font = Resources.Load<Font>("Fonts/Xolonium-Regular");
			ResourceLib.ChangeSortingLayer(m_panelText.transform, layerName, orderNum);

			_CreateNewLines(ref m_panelText, Mathf.Abs(Right - Left));

		}
	}
	private void _InitializeTextPanel(string panelText, int fontSize, TextAlignment tAlign, TextAnchor tAnchor)
	{
        _InitializeTextPanel(panelText, fontSize, tAlign, tAnchor, "3-GUI", 10);
	}

	/// <summary>
	/// Splits on single spaces, so two spaces in a row give an empty word. It then rebuilds the
	/// text word by word and measures the renderer's bounds after each assignment; a word that
	/// would make the width reach worldSize starts a new line. The bounds span all lines, so the
	/// comparison uses the widest line so far. Without a MeshRenderer the text is left unchanged.
	/// </summary>
	private void _CreateNewLines( ref TextMesh tMesh, float worldSize )
	{
		string worldText = tMesh.text;
		if(worldText.Length == 0)
		{
			return;
		}
		List<string> words = new List<string>();
		//Separate into words
		int ind = -1;
		string tempStr = string.Empty;
		while(worldText.Length > 0)
		{
			ind = worldText.IndexOf(' ');
			tempStr = string.Empty;
			if(ind != -1)
			{
				tempStr = worldText.Substring(0, ind);
			}
			else
			{
				words.Add(worldText);
				break;
			}
			words.Add(tempStr);
			//Remove from worldText
			worldText = worldText.Substring(ind + 1);
		}
		MeshRenderer meshRend = tMesh.gameObject.GetComponent<MeshRenderer>();
		if(meshRend != null)
		{
			string tempText = string.Empty;
			tMesh.text = string.Empty;
			while(words.Count > 0)
			{
				// Each candidate starts with a separator, so tempText always has one leading
				// character, either a space or a newline. Example with room for two words: "aa bb
				// cc" yields " aa", then " aa bb", then " aa bb\ncc".
				tMesh.text = tempText + " " + words[0];
				float worldTextSize = 0.0f;
				worldTextSize = meshRend.bounds.max.x - meshRend.bounds.min.x;

				//new line
				if(worldTextSize < worldSize)
				{
					tempText = tMesh.text;
				}
				else
				{
					tempText = tempText + "\n" + words[0];
				}
				words.RemoveAt(0);
			}
			// Drops that leading separator, giving "aa bb\ncc" in the example. A first word that
			// is too wide on its own starts as a newline plus the word, and loses only the newline
			// here.
			tMesh.text = tempText.Substring(1);
		}
	}
}
