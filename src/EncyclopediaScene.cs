/*
 * Builds an in-app encyclopedia screen from a prefab: it fits the border pieces to the screen,
 * wires a back button and eight category buttons, and fills a vertical scrolling list of panels,
 * starting with planets. Category taps go through _PopulateList, which rebuilds the list only when
 * the category changes and then shows or hides the slider and arrows depending on whether the list
 * can scroll. Each frame, once the opening scale animation has finished, it handles Escape, the
 * slider and its arrows, the panel container and double taps. Back, Escape and a double tap away
 * from the UI all play the scale-down animation before leaving the scene.
 */
using UnityEngine;

public class EncyclopediaScene : Scene {
	/// <summary>
	/// One value per category button; NONE is only the starting value of m_currentContent, so the
	/// first _PopulateList call always builds a list.
	/// </summary>
	private enum ContentType
	{
		SPECIALS,
		ARMOR,
		WEAPONS,
		RESOURCE,
		TECH,
		PLANETS,
		TOOLS,
		RACES,
		NONE
	}

	// Encyclopedia Fields
	private GameObject m_encyclopediaRoot;
	private TextMesh m_progressText;
	/// <summary>
	/// Scale animation on the Center object. While its opening is not done, _UpdateManager ignores
	/// all input. On exit its scale-down animation runs before the scene is left.
	/// </summary>
	private ScaleAnimation m_scaleAnim;

	// Panel Container Fields
	private UISlider m_slider;
	private UIPanelContainer m_panelContainer;

	/// <summary>
	/// Category currently shown. _PopulateList compares against it so that tapping the active
	/// category again does not rebuild the list.
	/// </summary>
	private ContentType m_currentContent = ContentType.NONE;

	/// <summary>
	/// Up and down arrows beside the slider. The UIElements give hit tests that pass a touch to the
	/// slider, and the renderers are toggled to show the scroll direction.
	/// </summary>
	private UIElement m_upButton;
	private UIElement m_downButton;
	private SpriteRenderer m_upButtonRenderer;
	private SpriteRenderer m_downButtonRenderer;

	// constructors
	public EncyclopediaScene()
	{
	}

	public override void Initialize(params object[] param)
	{
		base.Initialize(param);
		_Initialize();
	}

	public override void UpdateManager(float dt)
	{
		_UpdateManager(dt);
	}

	public override void PauseManager()
	{
	}

	public override void UnpauseManager()
	{
		_UnpauseManager();
	}

	public override void DisposeManager()
	{
		_DisposeManager();
	}

	public override bool HasInitialized()
	{
		return _HasInitialized();
	}

	/// <summary>
	/// The prefab is parented first, then objects are positioned, buttons wired and the panel list
	/// filled; the scale animation is added last, on Center. If the prefab fails to load, nothing
	/// is set up and HasInitialized stays false.
	/// </summary>
	private void _Initialize()
	{
		m_encyclopediaRoot = ResourceLoader.GetResource (PrefabID.EncyclopediaScene);

		if (m_encyclopediaRoot != null) {
			m_encyclopediaRoot.transform.parent = transform;

			Transform backButton = m_encyclopediaRoot.transform.FindChild("Back Button");
			if(backButton != null)
			{
				// Back plays the no-button sound on press when a SoundManager exists, and on
				// release takes the same exit path as Escape and a double tap.
				TapButton tButton = backButton.gameObject.AddComponent<TapButton>();
				tButton.Initialize (UIButton.ButtonTypes.TRANSITION_IN_APP);
				tButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
				if(SoundManager.Instance != null)
				{
					tButton.SetStartDelegate(SoundManager.Instance.PlayNoButton);
				}
				tButton.SetEndDelegate(_OnBackButtonTapEnd);
			}

			Transform progressText = m_encyclopediaRoot.transform.FindChild ("Border Root/Right border/Progress Root/Progress_rate/Text");
			if(progressText != null)
			{
				m_progressText =  progressText.GetComponent<TextMesh>();

				// The progress label is moved to the 3-GUI sorting layer with order 3 and starts
				// at 0%; nothing else in this class changes its text.
				ResourceLib.ChangeSortingLayer(progressText, "3-GUI", 3);

				if(m_progressText != null)
				{
					m_progressText.text = "0%";
				}
			}

			_PositionObjects();
			_InitializeButtons();
			_InitializePanel();

			Transform center = m_encyclopediaRoot.transform.FindChild("Center");
			if(center != null)
			{
				m_scaleAnim = center.gameObject.AddComponent<ScaleAnimation>();
				m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
			}
		}
	}

	/// <summary>
	/// Anchors the borders, Center and Back Button to screen corners and edges, and stretches the
	/// top border and the back bar horizontally to the screen width.
	/// </summary>
	private void _PositionObjects()
	{
		if(m_encyclopediaRoot != null)
		{
			Transform borderRoot = m_encyclopediaRoot.transform.FindChild("Border Root");
			if(borderRoot != null)
			{
				UIManager.PositionOnScreen(borderRoot.FindChild("Left border"), UIManager.ScreenPosition.UPPER_LEFT);

				Transform borderTop = borderRoot.FindChild("Top border");
				if(borderTop != null)
				{
					UIManager.PositionOnScreen(borderTop, UIManager.ScreenPosition.UPPER_CENTER);

					// The border is detached so that localScale is set in world terms.
					// Re-parenting keeps that world scale, and Unity recomputes localScale against
					// the parent. Example: with a screen 1024 pixels wide and a parent
					// lossyScale.x of 1, x = (1024 - 724) / 300 = 1.0.
					Transform tempParent = borderTop.parent;
					borderTop.parent = null;
					Vector3 tempScale = borderTop.localScale;
					tempScale.x = (Screen.width - (724 * tempParent.lossyScale.x)) / 300;
					borderTop.localScale = tempScale;
					borderTop.parent = tempParent;
				}

				Transform backBar = m_encyclopediaRoot.transform.FindChild("Back Button/Blank_bar");
				if(backBar != null)
				{
					// Same detach-and-restore step for the back bar. With 1024 pixels and a parent
					// lossyScale.x of 1, x = (1024 - 165) / 859 = 1.0; a wider screen gives a
					// longer bar.
					Transform tempParent = backBar.parent;
					backBar.parent = null;
					Vector3 tempScale = backBar.localScale;
					tempScale.x = (Screen.width - (165 * tempParent.lossyScale.x)) / 859;
					backBar.localScale = tempScale;
					backBar.parent = tempParent;
				}
				UIManager.PositionOnScreen(borderRoot.FindChild("Right border"), UIManager.ScreenPosition.UPPER_RIGHT);
			}

			UIManager.PositionOnScreen(m_encyclopediaRoot.transform.FindChild("Center"), UIManager.ScreenPosition.MIDDLE_CENTER);

			UIManager.PositionOnScreen(m_encyclopediaRoot.transform.FindChild("Back Button"), UIManager.ScreenPosition.LOWER_LEFT);
		}
	}

	private void _UpdateManager(float deltaTime)
	{
		// Until the opening scale animation reports done, the rest of this update is skipped: no
		// Escape, slider or double-tap handling runs.
		if(m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
		{
			return;
		}
		
		// Escape goes through the same handler as the back button, so it also waits for the
		// scale-down animation before leaving.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			_OnBackButtonTapEnd();
		}

		_UpdatePanel(deltaTime);

		_CheckDoubleTap();
	}

	/// <summary>
	/// A double tap whose touch-down position hits any UI element is ignored, so double-tapping
	/// buttons does not leave the scene. Anywhere else it acts like Back.
	/// </summary>
	private void _CheckDoubleTap()
	{
		if(InputManager.Instance.OnDoubleTapSuccess())
		{
			if(UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
			{
				return;
			}
			
			_OnBackButtonTapEnd();
		}
	}

	private void _UnpauseManager()
	{
	}

	private void _DisposeManager()
	{
		// Destroying the root also destroys its children, and with them the buttons, slider and
		// arrow components this scene added.
		base.DisposeManager();

		if(m_encyclopediaRoot != null)
		{
			Object.Destroy(m_encyclopediaRoot);
		}
	}

	/// <summary>
	/// True as soon as the prefab has loaded, even if some child lookups in _Initialize failed.
	/// </summary>
	private bool _HasInitialized()
	{
		if(m_encyclopediaRoot == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Rebuilds only when the category changes. The container is cleared and the slider reset to
	/// PositionPercentage 1.0, and then panels are added in enum order from 0 up to the type's
	/// Size. Slider visibility is refreshed on every call, even when nothing was rebuilt.
	/// </summary>
	private void _PopulateList(ContentType content)
	{
		if(m_panelContainer != null)
		{
			if(m_currentContent != content)
			{
				m_currentContent = content;

				m_panelContainer.ClearContainer();

				m_slider.PositionPercentage = 1.0f;

				// Create Panels per type now
				switch(content)
				{
				case ContentType.PLANETS:
					for(int i = 0; i < (int)PlanetID.Size; ++i)
					{
						// Enum names become titles. Here double underscores become an apostrophe,
						// and after that single ones become spaces; replacing "__" first keeps it
						// from turning into two spaces. Example: A__B_C becomes A'B C.
						string temp = ((PlanetID)i).ToString();
						temp = temp.Replace("__", "'");
						temp = temp.Replace("_", " ");
						m_panelContainer.AddPanel(_CreatePanelPlanet(temp, DescriptionSource.GetDescription((PlanetID)i), ResourceLoader.GetResource(ResourceLoader.GetPlanetSpriteID((PlanetID)i))));
					}

					break;

				case ContentType.RESOURCE:
					for(int i = 0; i < (int)ResourceID.Size; ++i)
					{
						// None falls within the loop range but gets no panel.
						if(i == (int) ResourceID.None)
						{
							continue;
						}

						string temp = ((ResourceID)i).ToString();
						// The other categories turn double underscores into a single space, so
						// A__B_C becomes A B C.
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						m_panelContainer.AddPanel(_CreatePanelItem(temp, DescriptionSource.GetDescription((ResourceID)i), ResourceLoader.GetResource(ResourceLoader.GetResourceIcon((ResourceID)i))));
					}
					
					break;
					
				case ContentType.TECH:
					for(int i = 0; i < (int)TechID.Size; ++i)
					{
						string temp = ((TechID)i).ToString();
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						// Tech entries take their text from GetUsefulDescription rather than
						// GetDescription.
						m_panelContainer.AddPanel(_CreatePanelItem(temp, DescriptionSource.GetUsefulDescription((TechID)i), ResourceLoader.GetResource(ResourceLoader.GetTechIcon((TechID)i))));
					}
					
					break;
					
				case ContentType.TOOLS:
					for(int i = 0; i < (int)ToolID.Size; ++i)
					{
						string temp = ((ToolID)i).ToString();
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						m_panelContainer.AddPanel(_CreatePanelItem(temp, DescriptionSource.GetDescription((ToolID)i), ResourceLoader.GetResource(ResourceLoader.GetToolIcon((ToolID)i))));
					}

					break;
				case ContentType.ARMOR:
					for(int i = 0; i < (int)ArmorID.Size; ++i)
					{
						string temp = ((ArmorID)i).ToString();
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						m_panelContainer.AddPanel(_CreatePanelItem(temp, DescriptionSource.GetDescription((ArmorID)i), ResourceLoader.GetResource(ResourceLoader.GetArmorIcon((ArmorID)i))));
					}

					break;
					
				case ContentType.WEAPONS:
					for(int i = 0; i < (int)WeaponID.Size; ++i)
					{
						string temp = ((WeaponID)i).ToString();
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						m_panelContainer.AddPanel(_CreatePanelItem(temp, DescriptionSource.GetDescription((WeaponID)i), ResourceLoader.GetResource(ResourceLoader.GetWeaponIcon((WeaponID)i))));
					}

					break;
					
				case ContentType.RACES:
					for(int i = 0; i < (int)RaceID.Size; ++i)
					{
						// None gets no entry. Races use their name plus a fixed
						// suffix as the description instead of a DescriptionSource lookup.
						if(i == (int)RaceID.None)
						{
							continue;
						}

						string temp = ((RaceID)i).ToString();
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						// Races fill two image slots: the icon sprite for the face and the body
						// sprite for the body.
						m_panelContainer.AddPanel(_CreatePanelRace(temp, temp + " description", ResourceLoader.GetResource(ResourceLoader.GetIconSpriteID((RaceID)i)), ResourceLoader.GetResource(ResourceLoader.GetBodySpriteID((RaceID)i))));
					}

					break;
					
				case ContentType.SPECIALS:
					for(int i = 0; i < (int)SpecialID.Size; ++i)
					{
						string temp = ((SpecialID)i).ToString();
						temp = temp.Replace("__", " ");
						temp = temp.Replace("_", " ");
						m_panelContainer.AddPanel(_CreatePanelItem(temp, DescriptionSource.GetDescription((SpecialID)i), ResourceLoader.GetResource(ResourceLoader.GetSpecialIcon((SpecialID)i))));
					}

					break;
				// Reached only for NONE, which no caller passes. It fills the list with numbered
				// test panels.
				default:
					for(int i = 0; i < UnityEngine.Random.Range(6,20); ++i)
					{
						m_panelContainer.AddPanel(_CreatePanel(content.ToString() + " Test " + i));
					}
					
					break;
				}
			}
			_SliderSetActive(m_panelContainer.IsPanelScrollable);
		}
	}

	/// <summary>
	/// Shows or hides both the slider and the arrows' parent, the Scroll_area object that holds Up
	/// and Down, so a list that fits on screen shows no scroll controls.
	/// </summary>
	private void _SliderSetActive(bool isActive)
	{
		if(m_slider == null || m_slider.gameObject == null)
		{
			return;
		}

		m_slider.gameObject.SetActive(isActive);

		if(m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null)
		{
			Debug.Log(m_downButton.transform == null);
			return;
		}
		m_downButton.transform.parent.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Everything hangs off Center/Slider Root. The slider is created first so the container can be
	/// linked to it, the arrows get colliders for hit tests, and the planet list is built last,
	/// once these exist. If Slider Root is missing, no list is built.
	/// </summary>
	private void _InitializePanel()
	{
		if(m_encyclopediaRoot != null)
		{
			Transform sTrans = m_encyclopediaRoot.transform.FindChild("Center/Slider Root");
			if(sTrans != null)
			{
				Transform slider = sTrans.FindChild("Slider");
				if(slider != null)
				{
					m_slider = slider.gameObject.AddComponent<UISlider>();
					m_slider.Initialize(475f / 1000f);
					// Starts at the same PositionPercentage that _PopulateList resets to on each
					// rebuild.
					m_slider.PositionPercentage = 1.0f;
				}

				Transform panelContainer = sTrans.FindChild ("Panel");
				if(panelContainer != null)
				{
					m_panelContainer = panelContainer.gameObject.AddComponent<UIPanelContainer>();
					m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
					m_panelContainer.Slider = m_slider;
				}

                Transform arrowButtons = sTrans.FindChild("BG/Scroll_area");
                if (arrowButtons != null) {
                    Transform upButton = arrowButtons.FindChild("Up");
                    if (upButton != null) {
                        m_upButton = upButton.gameObject.AddComponent<UIElement>();
                        m_upButton.InitializeCollider();

                        m_upButtonRenderer = upButton.GetComponent<SpriteRenderer>();
                    }
                    Transform downButton = arrowButtons.FindChild("Down");
                    if (downButton != null) {
                        m_downButton = downButton.gameObject.AddComponent<UIElement>();
                        m_downButton.InitializeCollider();

                        m_downButtonRenderer = downButton.GetComponent<SpriteRenderer>();
                    }
                }

                _PopulateList(ContentType.PLANETS);
            }
		}
	}

	/// <summary>
	/// Each panel is a fresh copy of the prefab from ResourceLoader; returns null when the prefab
	/// does not load.
	/// </summary>
	private UIPanel _CreatePanel(string panelText)
	{
		GameObject panelObj = ResourceLoader.GetResource (PrefabID.AchievementsScenePanel);

		if(panelObj != null)
		{
			UIPanel temp = panelObj.AddComponent<UIPanel>();

			temp.Initialize(panelText,15,TextAlignment.Right,TextAnchor.MiddleRight);
			temp.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
			temp.TextWrap();

			return temp;
		}

		return null;
	}

	/// <summary>
	/// The root gets a bare UIPanel, while the title and desc children each get their own UIPanel
	/// with the same text settings as _CreatePanel. The PlanetSprite image is replaced only when
	/// both the renderer and the sprite exist; otherwise the prefab's image stays.
	/// </summary>
	private UIPanel _CreatePanelPlanet(string panelTitle, string panelDesc, Sprite sprite)
	{
		GameObject panelObj = ResourceLoader.GetResource (PrefabID.AchievementsScenePanel);

		if(panelObj != null)
		{
			UIPanel temp = panelObj.AddComponent<UIPanel>();

			temp.Initialize();

			Transform titleTrans = panelObj.transform.FindChild("title");
			if(titleTrans != null)
			{
				UIPanel titleUI = titleTrans.gameObject.AddComponent<UIPanel>();
				titleUI.Initialize(panelTitle,15,TextAlignment.Right,TextAnchor.MiddleRight);
				titleUI.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
				titleUI.TextWrap();
			}

			Transform descTrans = panelObj.transform.FindChild("desc");
			if(descTrans != null)
			{
				UIPanel descUI = descTrans.gameObject.AddComponent<UIPanel>();
				descUI.Initialize(panelDesc,15,TextAlignment.Right,TextAnchor.MiddleRight);
				descUI.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
				descUI.TextWrap();
			}

			Transform spriteTrans = panelObj.transform.FindChild("PlanetSprite");
			if(spriteTrans != null)
			{
				SpriteRenderer spriteR = spriteTrans.GetComponent<SpriteRenderer>();
				if(spriteR != null && sprite != null)
				{
					spriteR.sprite = sprite;
				}
			}

			return temp;
		}
		
		return null;
	}

	/// <summary>
	/// Same build as _CreatePanelPlanet, but the image goes to the child named Sprite.
	/// </summary>
	private UIPanel _CreatePanelItem(string panelTitle, string panelDesc, Sprite sprite)
	{
		GameObject panelObj = ResourceLoader.GetResource (PrefabID.AchievementsScenePanel);

		if(panelObj != null)
		{
			UIPanel temp = panelObj.AddComponent<UIPanel>();

			temp.Initialize();

			Transform titleTrans = panelObj.transform.FindChild("title");
			if(titleTrans != null)
			{
				UIPanel titleUI = titleTrans.gameObject.AddComponent<UIPanel>();
				titleUI.Initialize(panelTitle,15,TextAlignment.Right,TextAnchor.MiddleRight);
				titleUI.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
				titleUI.TextWrap();
			}
			
			Transform descTrans = panelObj.transform.FindChild("desc");
			if(descTrans != null)
			{
				UIPanel descUI = descTrans.gameObject.AddComponent<UIPanel>();
				descUI.Initialize(panelDesc,15,TextAlignment.Right,TextAnchor.MiddleRight);
				descUI.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
				descUI.TextWrap();
			}
			
			Transform spriteTrans = panelObj.transform.FindChild("Sprite");
			if(spriteTrans != null)
			{
				SpriteRenderer spriteR = spriteTrans.GetComponent<SpriteRenderer>();
				if(spriteR != null && sprite != null)
				{
					spriteR.sprite = sprite;
				}
			}
			
			return temp;
		}
		
		return null;
	}
	
	/// <summary>
	/// Same text setup. The face and body sprites go to faceSprite and bodySprite, and each is
	/// skipped on its own when its renderer or sprite is missing.
	/// </summary>
	private UIPanel _CreatePanelRace(string panelTitle, string panelDesc, Sprite face, Sprite body)
	{
		GameObject panelObj = ResourceLoader.GetResource (PrefabID.AchievementsScenePanel);
		
		if(panelObj != null)
		{
			UIPanel temp = panelObj.AddComponent<UIPanel>();
			
			temp.Initialize();
			
			Transform titleTrans = panelObj.transform.FindChild("title");
			if(titleTrans != null)
			{
				UIPanel titleUI = titleTrans.gameObject.AddComponent<UIPanel>();
				titleUI.Initialize(panelTitle,15,TextAlignment.Right,TextAnchor.MiddleRight);
				titleUI.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
				titleUI.TextWrap();
			}
			
			Transform descTrans = panelObj.transform.FindChild("desc");
			if(descTrans != null)
			{
				UIPanel descUI = descTrans.gameObject.AddComponent<UIPanel>();
				descUI.Initialize(panelDesc,15,TextAlignment.Right,TextAnchor.MiddleRight);
				descUI.GetComponentInChildren<TextMesh>().characterSize = 13.0f;
				descUI.TextWrap();
			}
			
			Transform faceTrans = panelObj.transform.FindChild("faceSprite");
			if(faceTrans != null)
			{
				SpriteRenderer spriteR = faceTrans.GetComponent<SpriteRenderer>();
				if(spriteR != null && face != null)
				{
					spriteR.sprite = face;
				}
			}
			
			Transform bodyTrans = panelObj.transform.FindChild("bodySprite");
			if(bodyTrans != null)
			{
				SpriteRenderer spriteR = bodyTrans.GetComponent<SpriteRenderer>();
				if(spriteR != null && body != null)
				{
					spriteR.sprite = body;
				}
			}
			
			return temp;
		}
		
		return null;
	}

	/// <summary>
	/// The slider updates first, so the arrow highlights in _UpdateSliderButtons use this frame's
	/// slider state. The container updates after that.
	/// </summary>
	private void _UpdatePanel(float deltaTime)
	{
		if(m_slider != null)
		{
			m_slider.UpdateSlider(deltaTime);

			_UpdateSliderButtons();
		}

		if(m_panelContainer != null)
		{
			m_panelContainer.UpdateContainer(deltaTime);
		}
	}

	private void _UpdateSliderButtons()
	{
		if(m_slider != null)
		{
			// Only when exactly one touch is down and no scroll is under way: a touch on either
			// arrow is handed to the slider by its finger ID.
			if(!m_slider.IsScrolling && TapHandler.TouchCount == 1 && UIManager.Instance != null)
			{
				// Check if up/down button is being touched.
				TapHandler.Touch touch = TapHandler.GetTouch(0);

				Vector3 tPos = UIManager.Instance.ScreentoWorldPos(touch.position);
				if(m_upButton.IsHit(tPos) || m_downButton.IsHit(tPos))
				{
					m_slider.SetTouchID(touch.fingerId);
				}
			}

			if(m_upButtonRenderer != null && m_downButtonRenderer != null)
			{
				// Both arrows are hidden, and then only the one matching the scroll direction is
				// shown; any other state leaves both hidden.
				m_upButtonRenderer.enabled = false;
				m_downButtonRenderer.enabled = false;

				switch(m_slider.ScrollDirection)
				{
				case UISlider.ScrollingState.UP:
				{
					m_upButtonRenderer.enabled = true;
				}
					break;
				case UISlider.ScrollingState.DOWN:
					{
						m_downButtonRenderer.enabled = true;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Wires the eight category buttons under Center/Buttons. Each gets its pressed sprite and a
	/// handler that calls _PopulateList with its category.
	/// </summary>
	private void _InitializeButtons()
	{
		if(m_encyclopediaRoot != null)
		{
			Transform buttons = m_encyclopediaRoot.transform.FindChild("Center/Buttons");
			if(buttons != null)
			{
				_InitializeButton(buttons.FindChild("Specials_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaSpecials), _OnSpecialsTap);
				_InitializeButton(buttons.FindChild("Armor_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaArmor), _OnArmorTap);
				_InitializeButton(buttons.FindChild("Weapons_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaWeapons), _OnWeaponTap);
				_InitializeButton(buttons.FindChild("Resource_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaResource), _OnResourceTap);
				_InitializeButton(buttons.FindChild("Tech_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaTech), _OnTechTap);
				_InitializeButton(buttons.FindChild("Planets_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaPlanets), _OnPlanetsTap);
				_InitializeButton(buttons.FindChild("Tools_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaTools), _OnToolsTap);
				_InitializeButton(buttons.FindChild("Races_button"), ResourceLoader.GetResource(SpriteID.ButtonEncyclopediaRaces), _OnRacesTap);
			}
		}
	}

	private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg)
	{
		// A missing child is skipped, which leaves that category without a button.
		if(buttonTrans != null)
		{
			TapButton spButton = buttonTrans.gameObject.AddComponent<TapButton>();
			spButton.Initialize();
			spButton.UseSpriteChangeAnimation(clickedSprite);
			spButton.SetEndDelegate(tDeleg);
		}
	}

	/// <summary>
	/// Each category handler switches the list and returns true.
	/// </summary>
	private bool _OnSpecialsTap()
	{
		_PopulateList(ContentType.SPECIALS);

		return true;
	}

	private bool _OnArmorTap()
	{
		_PopulateList(ContentType.ARMOR);
		
		return true;
	}

	private bool _OnWeaponTap()
	{
		_PopulateList(ContentType.WEAPONS);
		
		return true;
	}

	private bool _OnResourceTap()
	{
		_PopulateList(ContentType.RESOURCE);
		
		return true;
	}

	private bool _OnTechTap()
	{
		_PopulateList(ContentType.TECH);
		
		return true;
	}

	private bool _OnPlanetsTap()
	{
		_PopulateList(ContentType.PLANETS);
		
		return true;
	}

	private bool _OnToolsTap()
	{
		_PopulateList(ContentType.TOOLS);
		
		return true;
	}

	private bool _OnRacesTap()
	{
		_PopulateList(ContentType.RACES);
		
		return true;
	}

	/// <summary>
	/// Shared by Back, Escape and double tap. With a scale animation, the exit is deferred to its
	/// scale-down callback; otherwise the scene is left at once. Returns true either way.
	/// </summary>
	private bool _OnBackButtonTapEnd()
	{
		if(m_scaleAnim != null)
		{
			m_scaleAnim.StartScaleDownAnimation(_ExitScene);
		}
		else
		{
			_ExitScene();
		}

		return true;
	}

	/// <summary>
	/// Does nothing if no SceneManager instance exists.
	/// </summary>
	private void _ExitScene()
	{
		if(SceneManager.Instance != null)
		{
			SceneManager.Instance.ExitCurrentScene();
		}
	}
}
