/*
 * Builds and runs the achievements screen. On Initialize it loads a prefab and parents it under
 * the scene. It then attaches tap buttons, a slider and a vertical panel container to named
 * children, stretches and pins the border pieces to screen edges, and starts a scale-up animation
 * on the Center child. Each frame does nothing until that opening animation finishes; after that,
 * Escape acts like the back button, and the slider, its arrow sprites and the panel container are
 * updated in that order. The category buttons refill the container through _PopulateContainer.
 * Leaving plays the scale-down animation before SceneManager exits the scene, and DisposeManager
 * destroys the prefab instance.
 */
using UnityEngine;

public class AchievementScene : Scene
{
	/// <summary>
	/// Selects which fixed set of panels the container shows; NONE is only the starting value, so
	/// the first real category always counts as a change.
	/// </summary>
	private enum ContentType : int
	{
		ACHIEVEMENTS,
		ENDINGS,
		OTHER,
		NONE
	}

	#region PRIVATE_VARIABLES

	/// <summary>
	/// Instance of the scene prefab; every child lookup in this class goes through it, and
	/// _HasInitialized reports false while it is null.
	/// </summary>
	private GameObject _achievementsRoot;

	private TextMesh _progressText;

	/// <summary>
	/// Gates input in _UpdateManager until the opening finishes, and runs the exit callback after
	/// scaling down; it stays null when no Center child exists, in which case input runs at once
	/// and back exits immediately.
	/// </summary>
	private ScaleAnimation _scaleAnim;

	private UISlider _slider;

	private UIPanelContainer _panelContainer;

	private UIElement _upButton;
	private UIElement _downButton;

	private SpriteRenderer _upButtonRenderer;
	private SpriteRenderer _downButtonRenderer;

	/// <summary>
	/// Starts at NONE so the first _PopulateContainer call from _IntializePanel rebuilds instead of
	/// returning early.
	/// </summary>
	private ContentType _currentContent = ContentType.NONE;

	#endregion

	#region PUBLIC_METHODS

	public AchievementScene()
		: base()
	{
	}

	/// <summary>
	/// The base setup runs before the prefab is loaded and wired.
	/// </summary>
	public override void Initialize( params object[] param )
	{
		base.Initialize( param );
		_Initialize();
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
	}

	public override void DisposeManager()
	{
		_DisposeManager();
	}

	public override bool HasInitialized()
	{
		return _HasInitialized();
	}

	#endregion

	#region PRIVATE_METHODS

	private void _Initialize()
	{
		// If the resource load returns null, the button, text and panel wiring below is skipped.
		_achievementsRoot = ResourceLoader.GetResource( PrefabID.AchievementsScene );

		if ( _achievementsRoot != null )
		{
			_achievementsRoot.transform.parent = this.transform;

			Transform backButtonTrans = _achievementsRoot.transform.FindChild( "Back Button" );

			if ( backButtonTrans != null )
			{
				TapButton backButton = backButtonTrans.gameObject.AddComponent<TapButton>();

				// The back button is given the TRANSITION_IN_APP type, unlike the category
				// buttons, which use the default Initialize.
				backButton.Initialize( UIButton.ButtonTypes.TRANSITION_IN_APP );

				backButton.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonBack ) );

				backButton.SetEndDelegate( _OnBackButtonTapEnd );
			}

			Transform progressText = _achievementsRoot.transform.FindChild( "Border Root/Right border/Progress Root/Progress_rate/Text" );

			if ( progressText != null )
			{
				_progressText = progressText.GetComponent<TextMesh>();

				ResourceLib.ChangeSortingLayer( progressText, "3-GUI", 3 );

				if ( _progressText != null )
				{
					_progressText.text = "0%";
				}
			}

			// Category buttons are wired before the panel, and _IntializePanel ends by filling the
			// container with the ACHIEVEMENTS set.
			_InitializeButtons();

			_IntializePanel();
		}

		// Runs after the wiring so the pinned transforms already carry their added components.
		_PositionObjects();

		Transform centerTransform = _achievementsRoot.transform.FindChild( "Center" );

		if ( centerTransform != null )
		{
			_scaleAnim = centerTransform.gameObject.AddComponent<ScaleAnimation>();
			_scaleAnim.StartScaleUpAnimation( ScaleAnimation.ScaleAxis.X );
		}
	}

	private void _PositionObjects()
	{
		if ( _achievementsRoot != null )
		{
			Transform borderRoot = _achievementsRoot.transform.FindChild( "Border Root" );
			if ( borderRoot != null )
			{
				UIManager.PositionOnScreen( borderRoot.FindChild( "Left border" ), UIManager.ScreenPosition.UPPER_LEFT );

				Transform topBorder = borderRoot.FindChild( "Top border" );
				if ( topBorder != null )
				{
					UIManager.PositionOnScreen( topBorder, UIManager.ScreenPosition.UPPER_CENTER );
					Transform topBorderParent = topBorder.parent;
					// Detaching makes localScale equal the world scale, so the computed x is
					// applied in world terms and then converted back to local when the parent is
					// restored. For example, with a screen width of 1024 and a parent lossy x
					// scale of 1, scale.x = (1024 - 724) / 300 = 1.0.
					topBorder.parent = null;

					Vector3 scale = topBorder.localScale;
					scale.x = ((Screen.width) - (724f * topBorderParent.lossyScale.x)) / 300f;
					topBorder.localScale = scale;
					topBorder.parent = topBorderParent;
				}

				// This bar sits under Back Button, yet it is only resized when Border Root exists,
				// because the lookup sits inside that check.
				Transform blankBar = _achievementsRoot.transform.FindChild( "Back Button/Blank_bar" );
				if ( blankBar != null )
				{
					Transform blankBarParent = blankBar.parent;
					blankBar.parent = null;

					Vector3 scale = blankBar.localScale;
					// Same detach-and-restore trick; with a screen width of 1024 and a parent
					// lossy x scale of 1, scale.x = (1024 - 165) / 859 = 1.0.
					scale.x = ((Screen.width) - (165f * blankBarParent.lossyScale.x)) / 859f;
					blankBar.localScale = scale;
					blankBar.parent = blankBarParent;
				}

				UIManager.PositionOnScreen( borderRoot.FindChild( "Right border" ), UIManager.ScreenPosition.UPPER_RIGHT );
			}

			UIManager.PositionOnScreen( _achievementsRoot.transform.FindChild( "Back Button" ), UIManager.ScreenPosition.LOWER_LEFT );

			UIManager.PositionOnScreen( _achievementsRoot.transform.FindChild( "Center" ), UIManager.ScreenPosition.MIDDLE_CENTER );
		}
	}

	private void _UpdateManager( float deltaTime )
	{
		// Input and scrolling are handled only once the opening animation is done.
		if ( _scaleAnim != null && !_scaleAnim.IsOpeningDone )
		{
			return;
		}

		if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			_OnBackButtonTapEnd();
		}

		_UpdatePanel( deltaTime );
	}

	private void _UnpauseManager()
	{
	}

	private void _DisposeManager()
	{
		// Base cleanup runs first; the prefab instance is then destroyed, which takes its added
		// buttons, slider and panels with it.
		base.DisposeManager();

		if ( _achievementsRoot != null )
		{
			GameObject.Destroy( _achievementsRoot );
		}
	}

	private bool _HasInitialized()
	{
		if ( _achievementsRoot == null )
		{
			return false;
		}

		return true;
	}

	private void _IntializePanel()
	{
		if ( _achievementsRoot != null )
		{
			Transform sliderRoot = _achievementsRoot.transform.FindChild( "Center/Slider Root" );

			if ( sliderRoot != null )
			{
				Transform sliderTrans = sliderRoot.FindChild( "Slider" );

				if ( sliderTrans != null )
				{
					_slider = sliderTrans.gameObject.AddComponent<UISlider>();

					_slider.Initialize( 0.475f );

					// Starting at 1.0 is also what _PopulateContainer restores on every category
					// change.
					_slider.PositionPercentage = 1.0f;
				}

				Transform panelTrans = sliderRoot.FindChild( "Panel" );

				if ( panelTrans != null )
				{
					_panelContainer = panelTrans.gameObject.AddComponent<UIPanelContainer>();

					_panelContainer.Initialize( UIPanelContainer.ContainerTypes.VERTICAL );

					// The container holds the same slider instance that _UpdatePanel updates each
					// frame.
					_panelContainer.Slider = _slider;
				}

				Transform scrollArea = sliderRoot.FindChild( "BG/Scroll_area" );

				if ( scrollArea != null )
				{
					Transform upTransform = scrollArea.FindChild( "Up" );

					if ( upTransform != null )
					{
						// The UIElement is used only for hit tests in _UpdateSliderButtons, while
						// the SpriteRenderer is toggled there to show the scroll direction.
						_upButton = upTransform.gameObject.AddComponent<UIElement>();
						_upButton.InitializeCollider();
						_upButtonRenderer = upTransform.GetComponent<SpriteRenderer>();
					}

					Transform downTransform = scrollArea.FindChild( "Down" );

					if ( downTransform != null )
					{
						_downButton = downTransform.gameObject.AddComponent<UIElement>();
						_downButton.InitializeCollider();
						_downButtonRenderer = downTransform.GetComponent<SpriteRenderer>();
					}
				}

				_PopulateContainer( ContentType.ACHIEVEMENTS );
			}
		}
	}

	/// <summary>
	/// Rebuilds only when the category differs from _currentContent. For example, tapping Endings
	/// twice clears and refills once; the second tap only re-evaluates slider visibility. On a
	/// change, the old panels are cleared and the slider returns to 1.0 before the new set is
	/// added.
	/// </summary>
	private void _PopulateContainer( ContentType panelContent )
	{
		if ( _panelContainer == null )
		{
			return;
		}

		if ( _currentContent != panelContent )
		{
			_currentContent = panelContent;
			_panelContainer.ClearContainer();

			_slider.PositionPercentage = 1.0f;

			if ( panelContent == ContentType.ACHIEVEMENTS )
			{
				_panelContainer.AddPanel( _CreatePanel( "Achievement 1" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 2" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 3" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 4" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 5" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 6" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 7" ) );
				_panelContainer.AddPanel( _CreatePanel( "Achievement 8" ) );
			}
			else if ( panelContent == ContentType.ENDINGS )
			{
				_panelContainer.AddPanel( _CreatePanel( "Technology" ) );
				_panelContainer.AddPanel( _CreatePanel( "Exploration" ) );
				_panelContainer.AddPanel( _CreatePanel( "Domination" ) );
				_panelContainer.AddPanel( _CreatePanel( "Wealth" ) );
				_panelContainer.AddPanel( _CreatePanel( "Peace" ) );
				_panelContainer.AddPanel( _CreatePanel( "Mediocrity" ) );
				_panelContainer.AddPanel( _CreatePanel( "Defeat" ) );
			}
			else if ( panelContent == ContentType.OTHER )
			{
				_panelContainer.AddPanel( _CreatePanel( "Mary had a.." ) );
				_panelContainer.AddPanel( _CreatePanel( "flower petal.." ) );
				_panelContainer.AddPanel( _CreatePanel( "a flower petal.." ) );
				_panelContainer.AddPanel( _CreatePanel( "a flower petal.." ) );
				_panelContainer.AddPanel( _CreatePanel( "..." ) );
			}
		}

		// The slider and arrow area are shown only when the container reports its content as
		// scrollable, and this check runs even when no rebuild happened.
		_SliderSetActive( _panelContainer.IsPanelScrollable );
	}

	private void _SliderSetActive( bool isActive )
	{
		if ( _slider == null || _slider.gameObject == null )
		{
			return;
		}

		_slider.gameObject.SetActive( isActive );

		// The down button's parent is the Scroll_area, which also holds the up arrow, so both
		// arrows are hidden or shown together.
		if ( _downButton == null || _downButton.transform == null || _downButton.transform.parent == null )
		{
			return;
		}

		_downButton.transform.parent.gameObject.SetActive( isActive );
	}

	private UIPanel _CreatePanel( string panelText )
	{
		// Each call loads a new prefab instance, and returns null when the prefab cannot be
		// loaded.
		GameObject panelObject = ResourceLoader.GetResource( PrefabID.AchievementsScenePanel );

		if ( panelObject != null )
		{
			UIPanel panel = panelObject.AddComponent<UIPanel>();

			panel.Initialize( panelText, 200, TextAlignment.Right, TextAnchor.MiddleRight );

			return panel;
		}

		return null;
	}

	/// <summary>
	/// The slider is advanced before the arrow state is read, so the sprites reflect this frame's
	/// scroll direction.
	/// </summary>
	private void _UpdatePanel( float deltaTime )
	{
		if ( _slider != null )
		{
			_slider.UpdateSlider( deltaTime );

			_UpdateSliderButtons();
		}

		if ( _panelContainer != null )
		{
			_panelContainer.UpdateContainer( deltaTime );
		}
	}

	private void _UpdateSliderButtons()
	{
		if ( _slider != null )
		{
			// When the slider is not already scrolling and exactly one finger touches an arrow,
			// that finger's ID is handed to the slider, so the slider follows this touch.
			if ( (!_slider.IsScrolling) && TapHandler.TouchCount == 1 && UIManager.Instance != null )
			{
				TapHandler.Touch touch = TapHandler.GetTouch( 0 );

				Vector3 wPos = UIManager.Instance.ScreentoWorldPos( touch.position );

				if ( _upButton.IsHit( wPos )
					|| _downButton.IsHit( wPos ) )
				{
					_slider.SetTouchID( touch.fingerId );
				}
			}

			// Both arrows are hidden first, and then at most one is re-enabled to match
			// ScrollDirection; any other state leaves both hidden.
			if ( _upButtonRenderer != null && _downButtonRenderer != null )
			{
				_upButtonRenderer.enabled = false;
				_downButtonRenderer.enabled = false;

				if ( _slider.ScrollDirection == UISlider.ScrollingState.UP )
				{
					_upButtonRenderer.enabled = true;
				}
				else if ( _slider.ScrollDirection == UISlider.ScrollingState.DOWN )
				{
					_downButtonRenderer.enabled = true;
				}
			}
		}
	}

	private void _InitializeButtons()
	{
		if ( _achievementsRoot != null )
		{
			Transform buttonRoot = _achievementsRoot.transform.FindChild( "Center/Buttons" );

			if ( buttonRoot != null )
			{
				Transform achievementButtonTransform = buttonRoot.FindChild( "Achievement_button" );

				if ( achievementButtonTransform != null )
				{
					TapButton achievementsButton = achievementButtonTransform.gameObject.AddComponent<TapButton>();

					achievementsButton.Initialize();

					achievementsButton.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonAchievementsAchievements ) );

					achievementsButton.SetEndDelegate( _OnAchievementsTapEnd );
				}

				Transform endingsButtonTransform = buttonRoot.FindChild( "Endings_button" );

				if ( endingsButtonTransform != null )
				{
					TapButton endingsButton = endingsButtonTransform.gameObject.AddComponent<TapButton>();

					endingsButton.Initialize();

					endingsButton.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonAchievementsEndings ) );

					endingsButton.SetEndDelegate( _OnEndingsTapEnd );
				}

				Transform otherButtonTransform = buttonRoot.FindChild( "Other_button" );

				if ( otherButtonTransform != null )
				{
					TapButton otherButton = otherButtonTransform.gameObject.AddComponent<TapButton>();

					otherButton.Initialize();

					otherButton.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonAchievementsOther ) );

					otherButton.SetEndDelegate( _OnOtherTapEnd );
				}
			}
		}
	}

	private bool _OnAchievementsTapEnd()
	{
		_PopulateContainer( ContentType.ACHIEVEMENTS );

		return true;
	}

	private bool _OnEndingsTapEnd()
	{
		_PopulateContainer( ContentType.ENDINGS );

		return true;
	}

	private bool _OnOtherTapEnd()
	{
		_PopulateContainer( ContentType.OTHER );

		return true;
	}

	/// <summary>
	/// Shared by the back button and the Escape key; with an animation, the exit waits for the
	/// scale-down to finish, and without one it happens at once.
	/// </summary>
	private bool _OnBackButtonTapEnd()
	{
		if ( _scaleAnim != null )
		{
			_scaleAnim.StartScaleDownAnimation( _ExitScene );
		}
		else
		{
			_ExitScene();
		}

		return true;
	}

	private void _ExitScene()
	{
		// With no SceneManager instance, nothing happens and the scene stays open.
		if ( SceneManager.Instance != null )
		{
			SceneManager.Instance.ExitCurrentScene();
		}
	}
	#endregion
}
