/*
 * Builds a popup notification under this scene from one of two prefabs: a single message with OK
 * and Cancel buttons, or a scrollable list of dated panels. Initialize reads positional params,
 * loads the matching prefab, fills it in, parents it here and attaches a ScaleAnimation that opens
 * it along X. Each update waits for that opening to finish, then handles Escape and drives the
 * list's slider, container and scroll arrows. Closing plays the scale-down animation when one
 * exists and exits only while a NotificationScene is still current.
 */
using UnityEngine;
using System;

public class NotificationScene : Scene
{
	/// <summary>
	/// Caps the panels the list builds; with more texts, only the first 50 after reversal, which
	/// are the last 50 given, are shown.
	/// </summary>
	public static readonly int MAX_NOTIFS = 50;

	GameObject							m_notificationsRoot;
	ScaleAnimation						m_scaleAnim;
	/// <summary>
	/// Optional OK callback; it stays null unless the single-message params carry a fourth entry.
	/// </summary>
	TapButton.TapDelegate				m_tapDeleg;
	UISlider							m_slider;
	UIPanelContainer					m_panelContainer;
	UIElement							m_upButton;
	UIElement							m_downButton;
	SpriteRenderer						m_upButtonRenderer;
	SpriteRenderer						m_downButtonRenderer;
    /// <summary>
    /// Must be the first element of Initialize's params, since it picks both the prefab and how the
    /// remaining params are read.
    /// </summary>
    public enum NotificationType : int
    {
        SINGLE,
        MULTIPLE
    };

    // If the notification is single, the params are:
    // NotificationType.SINGLE
    // string - Title Text
    // string - Content Text
    // TapButton.TapDelegate - (OPTIONAL) Delegate to call when tapping OK
    //
    //
    // if the notification is multiple, the params are:
    // NotificationType.MULTIPlE
    // string [] - Array of texts
    // uint [] - Array of days (must be same length as Array of texts)
	public override void Initialize( params object [] param )
	{
        base.Initialize(param);
        _Initialize(param);
	}

	public override void UpdateManager( float dt )
	{
		_UpdateManager( dt );
	}

	public override void PauseManager() 
	{
	}

	public override void UnpauseManager() 
	{
		_UnpauseManager();
		base.UnpauseManager();
	}

	public override void DisposeManager()
	{
		_DisposeManager();
		base.DisposeManager();
	}

	public override bool HasInitialized()
	{
		return _HasInitialized();
	}

    public void CreateSingleNotification(NotificationType notifType, string titleText, string content)
    {
        // Passes exactly three params, so no OK callback is stored and the fifth-param layout
        // change never runs.
        _Initialize(notifType, titleText, content);
    }

	void _Initialize( params object [] param )
	{
        // Throws if params is empty; a numeric value outside both members falls through to the
        // final else and throws a UnityException.
        NotificationType type = (NotificationType)param[0];
        if (type == NotificationType.SINGLE)
		{
            // ToString turns any value into text, while a null title or content throws here.
            string title = param[1].ToString();
            string content = param[2].ToString();
            if (param.Length > 3)
            {
                m_tapDeleg = (TapButton.TapDelegate)param[3];
            }

            m_notificationsRoot = ResourceLoader.GetResource(PrefabID.NotificationSingle);
			_InitializeSingle ( title, content );

            // A fifth param switches to a one-button layout, with OK moved to x 0 and Cancel
            // hidden. Only when the title is exactly "ENDING" is that param also read as the
            // ending index.
            if (param.Length > 4)
            {
                // turn off cancel button
                Transform okButton = m_notificationsRoot.transform.FindChild("OK_button");
                if (okButton != null)
                {
                    okButton.transform.localPosition = new Vector3(0, -195, 0);
                }
                Transform cancelButton = m_notificationsRoot.transform.FindChild("Cancel_button");
                if (cancelButton != null)
                {
                    cancelButton.gameObject.SetActive(false);
                }
                if (title == "ENDING")
                {
                    // Unboxing needs a boxed int; any other boxed type throws
                    // InvalidCastException.
                    _StartEnding((int)param[4]);
                }
            }
		}
		else if ( type == NotificationType.MULTIPLE )
		{
            string[] panelTexts = (string[])param[1];
            uint[] panelDays = (uint[])param[2];

            m_notificationsRoot = ResourceLoader.GetResource(PrefabID.NotificationMultiple);
			_InitializeMultiple ( panelTexts, panelDays );
		}
		else 
		{
			throw new UnityException ( "Invalid Notification Scene params" );
		}

		// The ScaleAnimation stored here is what _UpdateManager waits on and what
		// _OnBackButtonTapEnd scales down before exiting; with no prefab loaded, neither exists.
		if ( m_notificationsRoot != null ) 
		{
			m_notificationsRoot.transform.parent = this.transform;
			m_scaleAnim = m_notificationsRoot.AddComponent<ScaleAnimation>();
			m_scaleAnim.StartScaleUpAnimation( ScaleAnimation.ScaleAxis.X );
		}
	}

	void _InitializeSingle( string title, string content ) 
	{
		if ( m_notificationsRoot != null ) 
		{
			Transform t = m_notificationsRoot.transform.FindChild( "Title" );
			if ( t != null ) 
			{
				TextMesh txt = t.GetComponent<TextMesh>();
				if ( txt != null ) 
				{
					txt.text = title;
				}
				ResourceLib.ChangeSortingLayer( t, "3-GUI", 4 );
			}
			
			Transform t2 = m_notificationsRoot.transform.FindChild( "Text" );
			if ( t2 != null ) 
			{
                // The character size is set before TextWrap, so wrapping runs at the final size.
                UIPanel uip = t2.gameObject.AddComponent<UIPanel>();
				uip.Initialize( content, 15, TextAlignment.Center, TextAnchor.UpperCenter );
				TextMesh txt = uip.GetComponentInChildren<TextMesh>();
				if ( txt != null ) 
				{
					txt.characterSize = 18;
				}
				uip.TextWrap();
			}
			
			Transform t3 = m_notificationsRoot.transform.FindChild("OK_button");
			if ( t3 != null ) 
			{
				// OK and Cancel get the same button setup but different highlight sprites and end
				// handlers: OK defers to the stored callback, Cancel closes the popup.
				TapButton tapButton = t3.gameObject.AddComponent<TapButton>();
				tapButton.Initialize( UIButton.ButtonTypes.TRANSITION_IN_APP );
				tapButton.UseSpriteChangeAnimation( ResourceLoader.GetResource(SpriteID.SpecialSelected) );
                tapButton.SetEndDelegate(_OnOkButtonTapEnd);
            }

            Transform t4 = m_notificationsRoot.transform.FindChild("Cancel_button");
            if (t4 != null)
            {
                TapButton tapButton = t4.gameObject.AddComponent<TapButton>();
                tapButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                tapButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.CancelSelected));
                tapButton.SetEndDelegate(_OnBackButtonTapEnd);
            }
		}
	}

	/// <summary>
	/// Wires the list layout: the slider, the panel container driven by it, and the Up and Down
	/// arrow areas whose renderers show scroll direction. Panels are added last, once the container
	/// exists.
	/// </summary>
	void _InitializeMultiple ( string [] panelTexts, uint [] panelDays ) 
	{
		if ( m_notificationsRoot != null ) 
		{
			Transform slRoot = m_notificationsRoot.transform.FindChild( "Slider Root" );

			if ( slRoot != null ) 
			{
				Transform t = slRoot.FindChild( "Slider" );
                if (t != null)
                {
                    m_slider = t.gameObject.AddComponent<UISlider>();
                    m_slider.Initialize(0.475f);
                    m_slider.PositionPercentage = 1.0f;
                }

                Transform t2 = slRoot.FindChild( "Panel" );
                if (t2 != null)
                {
                    m_panelContainer = t2.gameObject.AddComponent<UIPanelContainer>();
                    m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                    // The slider is looked up first so the container can be handed it; if no
                    // Slider child exists, the container gets null.
                    m_panelContainer.Slider = m_slider;
                }

				// The lookup is a path, so BG must sit under Slider Root and Scroll_area under BG.
				Transform scrollRoot = slRoot.FindChild( "BG/Scroll_area" );
				if ( scrollRoot != null ) 
				{
					Transform t3 = scrollRoot.FindChild( "Up" );
					if ( t3 != null ) 
					{
						m_upButton = t3.gameObject.AddComponent<UIElement>();
                        m_upButton.InitializeCollider();
						m_upButtonRenderer = t3.GetComponent<SpriteRenderer>();
					}

					Transform t4 = scrollRoot.FindChild( "Down" );
					if ( t4 != null ) 
					{
						m_downButton = t4.gameObject.AddComponent<UIElement>();
                        m_downButton.InitializeCollider();
						m_downButtonRenderer = t4.GetComponent<SpriteRenderer>();
					}
				}
			}
			
			Transform t5 = m_notificationsRoot.transform.FindChild("Close_button");
			if ( t5 != null ) 
			{
				TapButton tapButton = t5.gameObject.AddComponent<TapButton>();
				tapButton.Initialize( UIButton.ButtonTypes.TRANSITION_IN_APP );
				tapButton.UseSpriteChangeAnimation( ResourceLoader.GetResource(SpriteID.ButtonNotificationsClose) );
                tapButton.SetEndDelegate(_OnBackButtonTapEnd);
                }

			// Runs even if no Panel child was found; _PopulateContainer then returns without
			// adding anything.
			_PopulateContainer( panelTexts, panelDays );
		}
	}

	void _UpdateManager ( float deltaTime )
	{
		// Until the opening animation reports done, this returns early, so the back key and panel
		// scrolling are handled only once it is done.
		if ( m_scaleAnim != null && !m_scaleAnim.IsOpeningDone ) {
			return;
		}
		// THIS IS MORE OR LESS TEMPORARY
		if ( Input.GetKeyDown( KeyCode.Escape ) ) {
			_OnBackButtonTapEnd();
		}

		_UpdatePanel ( deltaTime );
	}
	
	void _UnpauseManager ()
	{
	}
	
	void _DisposeManager ()
	{
		base.DisposeManager();
		if ( m_notificationsRoot != null ) 
		{
			UnityEngine.Object.Destroy( m_notificationsRoot );
		}
	}

	/// <summary>
	/// A null result from ResourceLoader leaves the scene reporting not initialized.
	/// </summary>
	bool _HasInitialized ()
	{
		if ( m_notificationsRoot == null ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Array.Reverse works in place, so the caller's arrays come back reversed. days must be at
	/// least as long as texts. Example: texts {a, b, c} with days {1, 2, 3} become panels c/Day 3,
	/// b/Day 2, a/Day 1.
	/// </summary>
	void _PopulateContainer ( string [] texts, uint [] days )
	{
		if ( m_panelContainer == null ) 
		{
			return;
		}
		
		Array.Reverse( texts );
		Array.Reverse( days );

		// Stops at the smaller of MAX_NOTIFS and texts.Length.
		for ( int i = 0; i < MAX_NOTIFS; ++i ) 
		{
			if ( i >= texts.Length ) 
			{
				break;
			}
			// _CreatePanel returns null when the panel prefab or its Panel child is missing, and
			// that null goes to AddPanel as is.
			m_panelContainer.AddPanel( _CreatePanel( texts[i], null, days[i] ) );
		}
		
		// The slider and the arrow area are shown only when the container reports its panels as
		// scrollable.
		_SliderSetActive( m_panelContainer.IsPanelScrollable );
	}

	void _SliderSetActive ( bool isActive ) 
	{
		if ( m_slider == null || m_slider.gameObject == null ) 
		{
			return;
		}
		m_slider.gameObject.SetActive( isActive );
		if ( m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null ) 
		{
			return;
		}
		// The Down button's parent is Scroll_area, so hiding it hides the Up arrow as well.
		m_downButton.transform.parent.gameObject.SetActive( isActive );
	}

	/// <summary>
	/// Builds one list entry from the panel prefab: an optional sprite, a day label on a
	/// masked-text shader in the GUI layer, and the wrapped message. Day 7 gives the label "Day:
	/// 7". Returns the UIPanel, or null when the prefab or its Panel child is missing.
	/// </summary>
	UIPanel _CreatePanel ( string panelText, Sprite spriteToUse, uint day ) 
	{
		GameObject obj = ResourceLoader.GetResource(PrefabID.NotificationPanel);

		if ( obj != null ) 
		{
			obj.transform.parent = this.transform;

			Transform t = obj.transform.FindChild( "Panel" );
			if ( t != null ) 
			{
				if ( spriteToUse != null ) 
				{
					// Runs only when a sprite is given, which the one caller here never does; a
					// missing Sprite child would then throw.
					SpriteRenderer sr = t.FindChild( "Sprite" ).GetComponent<SpriteRenderer>();
					sr.sprite = spriteToUse;
				}
				
				Transform t2 = t.FindChild( "Day" );
				if ( t2 != null )  
				{
					TextMesh txt = t2.GetComponent<TextMesh>();
					if ( txt != null ) 
					{
						txt.text = "Day: " + day;
					}
					MeshRenderer mr = t2.GetComponent<MeshRenderer> ();
					mr.material.shader = Resources.Load<Shader> ("Test/MaskedText");
					ResourceLib.ChangeSortingLayer( t2, "3-GUI", 10 );
				}
                UIPanel uip = t.gameObject.AddComponent<UIPanel>();
                uip.Initialize(panelText, 15, TextAlignment.Center, TextAnchor.MiddleCenter);

                Transform childText = uip.transform.FindChild("Text");
                if (childText != null)
                {
                    TextMesh txt = childText.GetComponent<TextMesh>();
                    if (txt != null)
                    {
                        txt.characterSize = 13;
                    }
                    uip.TextWrap();
                    // The text is placed at its fixed offset after wrapping, which follows the
                    // size change.
                    childText.localPosition = new Vector3(0, -19, 0);
                }
                return uip;
            }
		}
		return null;
	}

	/// <summary>
	/// The single-message layout sets neither field, so this does nothing there.
	/// </summary>
	void _UpdatePanel ( float deltaTime )
	{
		if ( m_slider != null ) 
		{
			m_slider.UpdateSlider( deltaTime );
			_UpdateSliderButtons();
		}
		if ( m_panelContainer != null ) 
		{
			m_panelContainer.UpdateContainer( deltaTime );
		}
	}

	/// <summary>
	/// While the slider is idle, a single touch landing on either arrow is handed to the slider by
	/// finger id. Then both arrow renderers are reset, and only the one matching the scroll
	/// direction is lit, or neither for any other direction.
	/// </summary>
	void _UpdateSliderButtons ()
	{
		if ( m_slider == null ) 
		{
			return;
		}

		if ( !m_slider.IsScrolling && TapHandler.TouchCount == 1 && UIManager.Instance != null ) 
		{
			TapHandler.Touch touch = TapHandler.GetTouch( 0 );
			Vector2 worldPos = UIManager.Instance.ScreentoWorldPos( touch.position );
			if ( m_upButton.IsHit( worldPos ) || m_downButton.IsHit( worldPos ) ) 
			{
				m_slider.SetTouchID( touch.fingerId );
			}
		}

		if ( m_upButtonRenderer != null && m_downButtonRenderer != null ) 
		{
			m_upButtonRenderer.enabled = false;
			m_downButtonRenderer.enabled = false;
			if ( m_slider.ScrollDirection == UISlider.ScrollingState.UP ) 
			{
				m_upButtonRenderer.enabled = true;
			}
			else if ( m_slider.ScrollDirection == UISlider.ScrollingState.DOWN ) 
			{
				m_downButtonRenderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Returns false when no callback was supplied; otherwise it returns the callback's result.
	/// </summary>
	bool _OnOkButtonTapEnd ()
	{
		return m_tapDeleg != null && m_tapDeleg();
	}

	/// <summary>
	/// Always returns true. With an animation, the exit waits until the scale-down finishes,
	/// because _ExitScene is passed as its callback.
	/// </summary>
	bool _OnBackButtonTapEnd ()
	{
		if ( m_scaleAnim != null ) 
		{
			m_scaleAnim.StartScaleDownAnimation( _ExitScene );
		}
		else 
		{
			_ExitScene();
		}
		return true;
	}

	void _ExitScene ()
	{
		// Exiting only while a NotificationScene is current keeps a delayed callback from closing
		// a scene that came in meanwhile.
		if ( SceneManager.Instance != null && SceneManager.Instance.CurrentScene is NotificationScene ) 
		{
			SceneManager.Instance.ExitCurrentScene();
		}
	}

	/// <summary>
	/// Turns the single popup into an ending screen: it clears the background sprite, hides the
	/// title, resizes the content text and sets the black screen to sorting order -20, then
	/// activates one child of Endings. Indexes 0, 1 and 2 pick the combat, tech and explore
	/// endings; any other index, or a missing Endings child, shows none.
	/// </summary>
	void _StartEnding ( int endingIndex )
	{
		if ( m_notificationsRoot == null ) 
		{
			return;
		}

		SpriteRenderer bg = m_notificationsRoot.GetComponent<SpriteRenderer>();
		if ( bg != null ) 
		{
			bg.sprite = null;
		}

		Transform title = m_notificationsRoot.transform.FindChild( "Title" );
		if ( title != null ) 
		{
			title.gameObject.SetActive( false );
		}

		Transform text = m_notificationsRoot.transform.FindChild( "Text/Text" );
		if ( text != null ) 
		{
			TextMesh txt = text.GetComponent<TextMesh>();
			if ( txt != null ) 
			{
				txt.characterSize = 18;
			}
		}

		Transform blackScreen = m_notificationsRoot.transform.FindChild( "Black Screen" );
		if ( blackScreen != null ) 
		{
			SpriteRenderer sr = blackScreen.GetComponent<SpriteRenderer>();
			if ( sr != null ) 
			{
				sr.sortingOrder = -20;
			}
		}

		Transform endings = m_notificationsRoot.transform.FindChild( "Endings" );
		if ( endings == null ) 
		{
			return;
		}

		if ( endingIndex == 0 ) 
		{
			Transform ending = endings.FindChild( "Combat Ending" );
			if ( ending != null ) 
			{
				ending.gameObject.SetActive( true );
			}
		}
		else if ( endingIndex == 1 ) 
		{
			Transform ending = endings.FindChild( "Tech Ending" );
			if ( ending != null ) 
			{
				ending.gameObject.SetActive( true );
			}
		}
		else if ( endingIndex == 2 ) 
		{
			Transform ending = endings.FindChild( "Explore Ending" );
			if ( ending != null ) 
			{
				ending.gameObject.SetActive( true );
			}
		}
	}
}
