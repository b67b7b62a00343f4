//
//	Filename:		TutorialManager.cs
//
//	Project:		SolGame
//
//  Description: 	Script for the tutorial sequence
//  
////////////////////////////////////////////////////////////

using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Drives the first-run tutorial as a numbered step machine. Each frame in an allowed scene, the
/// current step's method runs once: it shows a dialog, places pointers, locks the inputs it does
/// not want and registers one or more callbacks, then pauses itself. A callback later advances,
/// reverses or reruns the step. It does this by unpausing and changing the step counter, and the
/// next frame picks up the new case. _ResetInputs runs on every such change, so each step starts
/// from fully enabled input.
/// </summary>
public class TutorialManager : Manager
{
    #region Message Constants
    /// <summary>
    /// Pointer offset passed by the assign-travel step for its Erth pointer. _CreatePointer
    /// multiplies every offset by AspectScale.x, so 10 becomes 15 at a scale of 1.5. Other steps
    /// pass literal offsets.
    /// </summary>
    private const float     DFLT_PTR_OFFSET = 10f;
    /// <summary>
    /// Height in local units, before aspect scaling, above which a rising animated arrow turns back
    /// down. At an AspectScale.x of 2 the arrows bob between 0 and about 50.
    /// </summary>
    private const float     PTR_MAX_DIST = 25f;
    /// <summary>
    /// Speed of the arrow bob in local units per second, before aspect scaling. At scale 1 a
    /// 25-unit climb takes 25 / 150, about 0.17 s, so a full up-and-down cycle is roughly a third
    /// of a second.
    /// </summary>
    private const float     PTR_MOVE_SPE = 150f;
    private const float     PTR_ROT_SPE = 150f;

    // temporary dialogue
    private const string    P_BODY_STARTN1  = "Hey!";
    private const string    P_BODY_START0  = "Hey you!";
    private const string    P_BODY_START1  = "Yes! You there, stranger! I need your help!";
    private const string    P_BODY_START1a = "My name's Tone. I'm a travelling merchant.";
    private const string    P_BODY_START2  = "Well... at least before I was attacked by those nasty pirates!";
    private const string    P_BODY_START3  = "They took everything that I have!";
    private const string    P_BODY_START4  = "Ooooooo! I HATE pirates!";
    private const string    P_BODY_START5  = "*Sigh* Oh well at least I still have my ship and a bit of fuel left";
    private const string    P_BODY_START6  = "I think I saw a nearby planet here. Maybe we can resupply over there.";
    private const string    P_BODY_START7  = "You can see your current fuel amount here.";
    private const string    P_BODY_START8  = "As you can see you don't have much fuel left.";
    private const string    P_BODY_START9  = "You should follow Tone's advice and head to Erth to go search for materials";


    //  ---- Unit List
    private const string    P_BODY_UNITLIST = "This is the side panel. You can access the unit and planet lists from here.";
    private const string    P_BODY_UNITLIST2 = "Tap on this button to open the unit list";
    private const string    P_BODY_UNITLISTEXPLAIN  = "This is the Unit List. Here you can see your unit's current location and stats (Stamina, Knowledge and Ability)";
    private const string    P_BODY_UNITLISTEXPLAIN2 = "Each stat will have a different effect on the activities that Tone will do. But let's get to that later.";

    //  ---- Unit List Details
    private const string    P_BODY_TASKASSIGN   = "For now, start by dragging Tone towards Planet Erth to tell him to go to that planet";

    //  ---- Travel Task Details
    private const string    P_BODY_PLANETINFO   = "This is the task confirmation dialog.";
    private const string    P_BODY_PLANETINFO2  = "Here you can review the task requirements and confirm the task assignment";
    private const string    P_BODY_PLANETINFO3  = "You can press CANCEL to back out from assigning a task";
    private const string    P_BODY_PLANETINFO4 = "Now, press this button to confirm and assign the task.";

    //  ---- Next Button
    private const string    P_BODY_NEXTBUTTON   = "Now that you have successfully assigned the travel task, you can now press on the END TURN button.";

    //  ----- Planet View
    private const string    P_BODY_PLANETVIEW_1 = "The turn has now advanced and you can see that Tone the Tofu is now on Erth.";
    private const string    P_BODY_PLANETVIEW_2 = "Double tap on Erth to zoom-in. You can also zoom-in by tapping on the planet once to select it and another to zoom-in.";

    //  ------ GATHER
    private const string    P_BODY_GATHERASSIGN = "Like in travelling, you just need to drag your unit's icon from the Unit List to the task area. Try it out!";

    //  ---- GATHER TASK DETAILS
    private const string    P_BODY_GATHERSCREEN = "This is the Task Assignment screen. Requirements are shown on the left panel and rewards are on the right.";
    private const string    P_BODY_GATHERSCREEN1 = "Here you can see the requirements for the task";
    private const string    P_BODY_GATHERSCREEN2 = "Here you can see the rewards that you can possibly get";
    private const string    P_BODY_GATHERSCREEN3 = "This shows the number of turns the task will take along with your unit's stats";
    private const string    P_BODY_GATHERSCREEN4 = "Now go ahead and tap on GATHER to confirm the action";
    private const string    P_BODY_NEXTREMIND   = "Now tap on END TURN again to finish your turn!";

    //  ---- ACTIVATE ASSIGNED GATHER TASK
    private const string    P_BODY_ACTIVATE = "Tap on the Unit Icon to activate the task.";

    //  ---- GATHER MINIGAME 
    private const string    P_BODY_GATHERMINIGAME   = "Welcome to the Gathering minigame! Tap the tiles to uncover resources.";
    private const string    P_BODY_GATHERMINIGAME2 = "This shows the number of taps you can perform.";
    private const string    P_BODY_GATHERMINIGAME3 = "This shows the resources you have already uncovered. Right now, it's empty.";
    private const string    P_BODY_GATHERMINIGAME4 = "Now go ahead and tap on the tiles and get some resources!";

    //  ---- GATHER TASK INVENTORY 
    private const string    P_BODY_TASKDETAILS = "The resources and items you obtain from Tasks are automatically added to your Ship's inventory.";

    //  ---- GO TO GALAXY VIEW
    private const string    P_BODY_GOTOGALAXY   = "To return to the galaxy view, double tap anywhere in space.";

    //  ---- TRAVEL TO PLANET MARS
    private const string    P_BODY_GOTOMURRS = "Drag Tone the Tofu from the Unit List to planet Smores. You should have enough fuel now.";
    private const string    P_BODY_GOTOMURRSPVIEW = "Quickly! Double-tap on the planet to take a closer look!";
    //  ---- RECRUIT 1
    private const string    P_BODY_RECRUIT1 = "A possible recruit! Drag Tone the Tofu to this area";

    //  ---- COMBAT
    private const string    P_BODY_COMBATASSIGN = "Drag Tone the Tofu to perform Combat with the Hotdog";
    private const string    P_BODY_COMBATMINIGAME   = "Welcome to the Combat minigame! Tap to stop the slider at the right moment.";
    private const string    P_BODY_COMBATMINIGAME2 = "You will deal Critical damage when you land the slider on these Green sections of the gauge.";
    private const string    P_BODY_COMBATMINIGAME3 = "You will deal Normal damage when you land the slider on these Blue sections of the gauge.";
    private const string    P_BODY_COMBATMINIGAME4 = "Try to reduce the enemy's HP to zero before he does yours!";

    //  ---- RECRUIT 2
    private const string    P_BODY_RECRUIT2 = "I won! I should try recruiting him again!";

    //  ------
    private const string    P_BODY_ONGATHERING = "Always make sure to gather any materials and resources you may find. You never know when you might need them.";
    private const string    P_BODY_ONGATHERING2 = "Once you're done here go over to the next planet and check it out!";

    //  ----- Special Task
    private const string    P_BODY_SPECIALTASK = "Oh look! A special task! Let's take a look!";
    private const string    P_BODY_FINISHSPECIAL = "You have just found a new technology. Head on over to the ship to start researching it.";

    //  ------ Research
    private const string    P_BODY_RESEARCH1 = "This is the Tech Window. Tap on the Tech you just obtained.";
    private const string    P_BODY_RESEARCH2 = "This section shows all the requirements for the Research Task.";
    private const string    P_BODY_RESEARCH3 = "This section shows the turns needed to complete the Task. Note that the time taken is often affected by the assigned Unit's stats.";
    private const string    P_BODY_RESEARCH4 = "Since you meet the Research requirements, you just need to tap the \"Research\" button to assign the Task to the Unit";

    //  ---- Manufacturing
    private const string    P_BODY_MANUFACTUREA = "Before we start manufacturing, gather some Stardust from Smores first.";
    private const string    P_BODY_MANUFACTUREA1 = "Once you've research Stardust Bombs and gathered Stardust, try manufacturing some in the factory.";

    private const string    P_BODY_MANUFACTURE1 = "This is the Create Window. Try clicking on the Tool you just learned how to make.";
    private const string    P_BODY_MANUFACTURE2 = "It is very similar to Research in many respects.";
    private const string    P_BODY_MANUFACTURE3 = "Again, time taken is influenced by the assigned Unit's stats.";
    private const string    P_BODY_MANUFACTURE4 = "Tap on the \"Create\" button to assign the Task to the Unit.";
    #endregion


    #region Delegates

    /// <summary>
    /// Callback shape taking a loose params array, the same shape as the handlers below that
    /// receive icons, flags and event objects.
    /// </summary>
    public delegate         void                TutorialDelegate( params object[] param );

    #endregion
    //	============================================================

    #region Enumerations

    public enum TutorialSequence
    {
        /// <summary>
        /// No sequence is running: IsTutSeqActive reports false and _UpdateTutorial dispatches
        /// nothing. Its value -1 is not a valid slot in m_currentTutSeqStep, so the progress,
        /// reverse and redo helpers only make sense while a real sequence is set.
        /// </summary>
        NONE = -1,
        /// <summary>
        /// The only sequence with a dispatcher. Its value 0 also serves as the index of its counter
        /// in m_currentTutSeqStep.
        /// </summary>
        START = 0,
    }

    #endregion
    //	============================================================

    #region Static Variables

    private static TutorialManager          s_instance;

    #endregion
    //	============================================================

    #region Variables

    private bool                            m_hasInitialized;
    /// <summary>
    /// Master switch written by ToggleTutorial. When false, UpdateManager returns before doing
    /// anything, including the base class update.
    /// </summary>
    private bool                            m_isActive = true;

    /// <summary>
    /// Set by every step method once its dialog and callbacks are in place, so the dispatcher does
    /// not rebuild the step every frame. The progress, reverse and redo helpers clear it, which
    /// lets the next frame run whatever step the counter then names. It is serialized, so it can be
    /// inspected or set in the Unity inspector.
    /// </summary>
    [SerializeField]
    private bool                            m_isTutPaused;

    /// <summary>
    /// Each of these five flags is written by one assign callback and read by the matching END TURN
    /// handler. False makes that step rerun itself; true makes it wait for the closing dialogue.
    /// Where an icon is assigned more than once before END TURN, the last call decides.
    /// </summary>
    private bool                            m_isInMars;
    private bool                            m_isRecruit1Assigned;
    private bool                            m_isCombatAssigned;
    private bool                            m_isRecruit2Assigned;
    private bool                            m_isInNepturn;

    /// <summary>
    /// One signed velocity shared by every animated arrow. Positive moves arrows up and negative
    /// moves them down. _DeleteAllPointers sets it back to positive so new arrows start rising.
    /// </summary>
    private float                           m_ptrMoveSpe = PTR_MOVE_SPE;


    /// <summary>
    /// Every pointer root created by _CreatePointer, in creation order. _DeletePointerAtIndex
    /// relies on that order and _DeleteAllPointers destroys them all.
    /// </summary>
    private List<GameObject>                m_pointerList = new List<GameObject>();

    /// <summary>
    /// Only the "Arrow" children of animated pointers; static pointers never enter it and so never
    /// bob. It is emptied together with m_pointerList, and single removals keep the two lists in
    /// step.
    /// </summary>
    [SerializeField]
    private List<GameObject>                m_pointerArrowList = new List<GameObject>();

    /// <summary>
    /// Starts at NONE. _CheckIfNewGame switches it to START on a new game, and step 41 sets it back
    /// to NONE.
    /// </summary>
    [SerializeField]
    private TutorialSequence                m_currentTutSeq = TutorialSequence.NONE;

    /// <summary>
    /// Step counter per sequence, indexed by (int)sequence; the single slot belongs to START. Steps
    /// run from -22 up to 41, and 0 is the first END TURN step. Because the field is serialized, a
    /// value saved in the scene replaces the -22 initializer, as with any Unity serialized field.
    /// </summary>
    [SerializeField]
    private int[]                           m_currentTutSeqStep = { -22 };

    /// <summary>
    /// Screen position for the small tutorial panes, taken once when the component is created. At
    /// 1280x720 it is (576, 540): slightly left of centre and three quarters of the way up, since
    /// Unity screen y grows upward. A later change of resolution does not update it. Each use
    /// converts it to world space with ScreentoWorldPos.
    /// </summary>
    private readonly Vector2                m_dialog1Pos = new Vector2( 0.45f * Screen.width, 0.75f * Screen.height );

    #endregion
    //	============================================================

    #region Properties

    public static TutorialManager Instance
    {
        get
        {
            // Holds the object stored by Awake. It is null before any Awake has run and after
            // OnDestroy.
            return s_instance;
        }
    }

    #endregion
    //	============================================================

    #region MonoBehaviour Methods

    private void Awake()
    {
        // When more than one instance exists, the last one to wake becomes the instance.
        s_instance = this;
    }

    /// <summary>
    /// Destroying any instance clears the static, even if another instance was stored there.
    /// </summary>
    private void OnDestroy()
    {
        s_instance = null;
    }

    #endregion
    //	============================================================

    #region Public Methods

    public override void Initialize( params object[] param )
    {
        // _Initialize runs before base.Initialize, so the sequence choice and the initialized flag
        // are set before the base class does its own setup. The params passed in are not forwarded
        // to either call.
        _Initialize( );

        base.Initialize( );
    }

    /// <summary>
    /// Reports this class's own flag, which is set at the end of _Initialize.
    /// </summary>
    public override bool HasInitialized()
    {
        return _HasInitialized();
    }

    /// <summary>
    /// Turning the tutorial off stops both step dispatch and arrow animation. It does not close the
    /// current dialog, remove pointers or restore inputs the current step has locked.
    /// </summary>
    public void ToggleTutorial( bool isActive )
    {
        m_isActive = isActive;
    }

    public override void UpdateManager( float dt )
    {
        if ( !m_isActive )
        {
            return;
        }
     
        _UpdateManager();

        base.UpdateManager( dt );
    }

    public override void PauseManager()
    {
        base.PauseManager();
    }

    public override void UnpauseManager()
    {
        base.UnpauseManager();
    }

    public override void DisposeManager()
    {
        base.DisposeManager();
    }

    #endregion
    //	============================================================

    #region Private Methods

    private void _Initialize( params object[] param ) {
        // Must run before the flag is set. It may leave the sequence at NONE, in which case the
        // manager counts as initialized but the tutorial stays idle.
        _CheckIfNewGame();

        m_hasInitialized = true;
    }

    /// <summary>
    /// True once _Initialize has finished, whether or not a sequence was started.
    /// </summary>
    private bool _HasInitialized() {
        return m_hasInitialized;
    }

    /// <summary>
    /// Runs the tutorial only while the current scene is one of six types.
    /// </summary>
    private void _UpdateManager() {
        // In any other scene the tutorial freezes at its current step, with pointers held still,
        // and resumes when one of these scenes is current again.
        if (    ( SceneManager.Instance.CurrentScene is GameScene  ) ||
                ( SceneManager.Instance.CurrentScene is EventScene ) ||
                ( SceneManager.Instance.CurrentScene is ResearchScene  ) ||
                ( SceneManager.Instance.CurrentScene is TravelScene  ) ||
                ( SceneManager.Instance.CurrentScene is GatherScene ) ||
                ( SceneManager.Instance.CurrentScene is ManufactureScene ) )
        {
            _UpdateTutorial();
            // Arrows keep animating while the tutorial is paused, because the pause flag is only
            // checked inside _UpdateTutorial.
            _AnimatePointers();
        }
    }

    /// <summary>
    /// Runs the current step method once for each time the step is entered.
    /// </summary>
    private void _UpdateTutorial()
    {
        // A paused step is waiting for its callback. Returning here keeps it from recreating its
        // pane and pointers every frame.
        if ( m_isTutPaused )
        {
            return;
        }

        // Only START has a dispatcher, so NONE falls through and nothing runs.
        switch ( m_currentTutSeq )
        {
            case TutorialSequence.START:
                _TutCommenceStartSeq();
                break;
        }
    }

    private void _CreatePointer( Vector3 position, float offset, float rotation )
    {
        // Convenience overload that creates a still pointer with the default sprite.
        _CreatePointer( position, offset, rotation, false );
    }

    /// <summary>
    /// Creates a pointer at a position with its offset scaled by AspectScale.x, so an offset of 100
    /// becomes 150 at a scale of 1.5, and with a rotation in degrees. An animated pointer uses the
    /// TutorialArrow2 sprite and has its "Arrow" child registered for _AnimatePointers; a plain
    /// pointer stays still.
    /// </summary>
    private void _CreatePointer( Vector3 position, float offset, float rotation, bool isAnimating )
    {
        GameObject pointer = null;
        if ( !isAnimating )
        {
            pointer = TutorialPointer.CreatePointer( position, offset * Main.Instance.AspectScale.x, rotation );
        }
        else
        {
            var arrow = ResourceLoader.GetResource( SpriteID.TutorialArrow2 );
            pointer = TutorialPointer.CreatePointer( position, offset * Main.Instance.AspectScale.x, rotation, arrow );
            
        }
        
        // Parenting the pointer under this manager keeps all tutorial pointers grouped. Destroying
        // them still goes through m_pointerList.
        pointer.transform.parent = transform;

        m_pointerList.Add( pointer );

        if ( isAnimating )
        {
            // The child is what bobs, so the pointer root stays at the position the step asked
            // for.
            m_pointerArrowList.Add( pointer.transform.FindChild( "Arrow" ).gameObject );
        }
    }

    /// <summary>
    /// Moves every registered arrow along its local y using the one shared velocity. Example at
    /// scale 1 and 60 fps: each frame adds 150 / 60 = 2.5, so an arrow at 24 rises to 26.5. On the
    /// next frame it is above 25 while rising, the speed becomes -150, and it heads back down to 0.
    /// </summary>
    private void _AnimatePointers()
    {
        foreach ( GameObject pointer in m_pointerArrowList )
        {
            var localPos = pointer.transform.localPosition;
            // Each bound only flips the sign when the arrow is moving toward it, so an arrow still
            // beyond a bound keeps the new direction instead of flipping every frame. Since the
            // speed is shared, the first arrow to cross a bound turns all the others too.
            if ( pointer.transform.localPosition.y > PTR_MAX_DIST * Main.Instance.AspectScale.x &&
                m_ptrMoveSpe > 0 )
            {
                m_ptrMoveSpe = -PTR_MOVE_SPE;
            }
            else if ( pointer.transform.localPosition.y < 0 &&
                      m_ptrMoveSpe < 0 )
            {
                m_ptrMoveSpe = PTR_MOVE_SPE;
            }

            // The frame step is scaled by aspect and deltaTime, so bob speed does not depend on
            // frame rate. Arrows that are created together move in lockstep.
            localPos.y += m_ptrMoveSpe * Main.Instance.AspectScale.x * Time.deltaTime;
            pointer.transform.localPosition = localPos;

        }

    }

    /// <summary>
    /// Destroys every pointer root, whose arrow children go with it, empties both lists and
    /// restores upward motion. Almost every step calls this first, so only that step's pointers
    /// remain on screen.
    /// </summary>
    private void _DeleteAllPointers()
    {
        foreach ( GameObject pointer in m_pointerList )
        {
            Destroy( pointer );
        }

        m_pointerList.Clear();
        m_pointerArrowList.Clear();

        // Restored to positive so the first arrows of the next step start climbing from their rest
        // height.
        m_ptrMoveSpe = PTR_MOVE_SPE;
    }

    /// <summary>
    /// Removes one pointer by its creation position; an index past the end is ignored. The "Arrow"
    /// child is found before Destroy so it can also be dropped from the animation list. A plain
    /// pointer has no such child, so only m_pointerList changes. Pointers after the removed one
    /// shift down by one index.
    /// </summary>
    private void _DeletePointerAtIndex( int index )
    {
        if ( m_pointerList.Count <= index )
        {
            return;
        }

        Transform arrow = m_pointerList[ index ].transform.FindChild( "Arrow" );
        GameObject arrowObj = null;
        if ( arrow != null )
        {
            arrowObj = arrow.gameObject;
        }


        Destroy( m_pointerList[ index ] );
        m_pointerList.RemoveAt( index );


        if ( arrowObj != null )
        {
            m_pointerArrowList.Remove( arrowObj );
        }
    }

    #endregion
    //	============================================================
    
    #region Generic Methods

    public bool IsTutSeqActive
    {
        // True for any sequence other than NONE, including while a step is paused and waiting for
        // the player.
        get
        {
            return !( m_currentTutSeq == TutorialSequence.NONE );
        }
    }

    /// <summary>
    /// Leaves the step counter untouched, so starting again from the first step also needs
    /// ResetTut.
    /// </summary>
    public void SetCurrentTutSeq( TutorialSequence tutSeq )
    {
        m_currentTutSeq = tutSeq;
    }

	/// <summary>
	/// Puts the START counter back to -22, the first case in _TutCommenceStartSeq.
	/// </summary>
	public void ResetTut () {
		m_currentTutSeqStep[0] = -22;
	}

    /// <summary>
    /// Starts the START sequence only when both DataManager and SceneManager exist and DataManager
    /// reports a new game. Otherwise the sequence keeps its current value, which is NONE unless it
    /// was serialized or set earlier.
    /// </summary>
    private void _CheckIfNewGame()
    {
        if ( DataManager.Instance == null )
        {
            return;
        }

        if ( SceneManager.Instance == null )
        {
            return;
        }

        if ( DataManager.Instance.CheckIfNewGame() )
        {
            m_currentTutSeq = TutorialSequence.START;
        }
    }

    /// <summary>
    /// Step methods call this last, after their setup, so each step runs once for each time it is
    /// entered.
    /// </summary>
    private void _PauseTutorial()
    {
        m_isTutPaused = true;
    }

    /// <summary>
    /// Advances one step, for example from -22 to -21, the camera swivel. Unpausing lets the next
    /// frame run the new case. _ResetInputs undoes the finished step's locks, so the next step
    /// starts from full input and disables only what it needs.
    /// </summary>
    private void _ProgressCurrentTutSeq()
    {
        m_isTutPaused = false;
        ++m_currentTutSeqStep[(int)m_currentTutSeq];
        _ResetInputs();
    }

    /// <summary>
    /// Advances by several steps at once, with the same unpause and input reset as the single-step
    /// form.
    /// </summary>
    private void _ProgressCurrentTutSeq( int steps )
    {
        m_isTutPaused = false;
        m_currentTutSeqStep[ (int)m_currentTutSeq ] += steps;
        _ResetInputs();
    }

    /// <summary>
    /// Steps back once, for example from -5 to -6 when the travel drag misses, so the drag
    /// instructions run again.
    /// </summary>
    private void _ReverseCurrentTutSeq()
    {
        m_isTutPaused = false;
        --m_currentTutSeqStep[ (int)m_currentTutSeq ];
        _ResetInputs();
    }

    /// <summary>
    /// Steps back several at once. The cancel handlers use 3, 4 and 5 to return to the first
    /// explanation pane of their screen.
    /// </summary>
    private void _ReverseCurrentTutSeq( int steps )
    {
        m_isTutPaused = false;
        m_currentTutSeqStep[ (int)m_currentTutSeq ] -= steps;
        _ResetInputs();
    }

    /// <summary>
    /// Runs the same step again on the next frame: the counter stays put, the step method rebuilds
    /// its pane, pointers and callbacks, and inputs start from their reset state.
    /// </summary>
    private void _RedoCurrentTutSeq()
    {
        m_isTutPaused = false;
        _ResetInputs();
    }

    /// <summary>
    /// Restores every input the steps lock: UI buttons and the exception list filled by
    /// SetUIButtonActiveExcept, planet taps, the hero panel, END TURN, the camera, raw input and
    /// building tap-up. Any lock a step needs must be applied again after this runs, which is why
    /// some callbacks disable input only after they advance.
    /// </summary>
    private void _ResetInputs()
    {
        UIManager.Instance.SetIsInputMasterEnabled( true );
        UIManager.Instance.ResetUIButtonExceptionList();

        GameManager.Instance.ResetPlanetTappableInputs();

        HUDManager.Instance.ResetHeroPanelInputs();
        HUDManager.Instance.SetNextBtnEnabled( true );
        CameraManager.Instance.ResetInput();

        InputManager.Instance.ResetInput();

        BuildingTappable.SetTapUpEnabled( true );
    }

    #endregion
    //	============================================================

    #region Tutorial Sequence Methods
	
    private void _TutCommenceStartSeq()
    {
        // Maps the START counter to one step method. Negative steps cover the introduction, the
        // unit list and the first travel assignment; 0 onward begins with END TURN. A value with
        // no case runs nothing, and the tutorial sits idle until the counter changes.
        switch ( m_currentTutSeqStep[ (int)TutorialSequence.START ] )
        {
            case -22:
                _TutWelcomeN1();
                break;
				
            case -21:
                _TutCameraSwivel();
                break;

            case -20:
                _TutWelcome0();
                break;

            case -19:
                _TutWelcome1();
                break;

            case -18:
                _TutWelcome1a();
                break;

            case -17:
                _TutWelcome2();
                break;

            case -16:
                _TutWelcome3();
                break;

            case -15:
                _TutWelcome4();
                break;

            case -14:
                _TutWelcome5();
                break;

            case -13:
                _TutWelcome6();
                break;

            case -12:
                _TutWelcome7();
                break;

            case -11:
                _TutWelcome8();
                break;

            case -10:
                _TutUnitList();
                break;

            case -9:
                _TutOpenCloseUnitList();
                break;

            case -8:
                _TutUnitListExplain();
                break;

            case -7:
                _TutUnitListExplain2();
                break;

            case -6:
                _TutTaskAssignment();
                break;

            case -5:
                _TutAssignTravel();
                break;

            case -4:
                _TutTravelInfo();
                break;

            case -3:
                _TutTravelInfo2();
                break;

            case -2:
                _TutTravelInfo3();
                break;

            case -1:
                _TutTravelInfo4();
                break;

            case 0:
                _TutNextButton();
                break;

            case 1:
                _TutToPlanetView1();
                break;

            case 2:
                _TutToPlanetView2();
                break;

            case 3:
                _TutGatherAssign();
                break;

            case 4:
                _TutGatherScreen();
                break;

            case 5:
                _TutGatherScreen1();
                break;

            case 6:
                _TutGatherScreen2();
                break;

            case 7:
                _TutGatherScreen3();
                break;

            case 8:
                _TutGatherScreen4();
                break;

            case 9:
                _TutRemindNext();
                break;

            case 10:
                _TutActivateTask();
                break;

            case 11:
                _TutGatherMinigame();
                break;

            case 12:
                _TutGatherMinigame2();
                break;

            case 13:
                _TutGatherMinigame3();
                break;

            case 14:
                _TutGatherMinigame4();
                break;

            case 15:
                _TutInventory();
                break;

            case 16:
                _TutGoToGalaxy();
                break;

            case 17:
                _TutTravelToMurrs();
                break;

            case 18:
                _TutGoToMurrsPlanetView();
                break;

            case 19:
                _TutRecruit1Assign();
                break;

            case 20:
                _TutCombatAssign();
                break;

            case 21:
                _TutCombatMinigame();
                break;

            case 22:
                _TutCombatMinigame2();
                break;

            case 23:
                _TutCombatMinigame3();
                break;

            case 24:
                _TutCombatMinigame4();
                break;

            case 25:
                _TutRecruit2Assign();
                break;

            case 26:
                _TutOnGathering();
                break;

            case 27:
                _TutOnGathering2();
                break;

            case 28:
                _TutSpecialTask();
                break;

            case 29:
                _TutFinishSpecial();
                break;

            case 30:
                _TutResearchTutorial1();
                break;

            case 31:
                _TutResearchTutorial2();
                break;

            case 32:
                _TutResearchTutorial3();
                break;

            case 33:
                _TutResearchTutorial4();
                break;

            case 34:
                _TutManufacture();
                break;

            case 35:
                _TutManufacture1();
                break;

            case 36:
                _TutManufactureTutorial1();
                break;

            case 37:
                _TutManufactureTutorial2();
                break;

            case 38:
                _TutManufactureTutorial3();
                break;

            case 39:
                _TutManufactureTutorial4();
                break;

            case 40:
                _TutGetHyperdrive();
                break;

            case 41:
                // The sequence becomes NONE in the same frame, so _EndTutorial runs exactly once.
                // The counter is left at (int)START, which is 0, so a later restart needs ResetTut
                // to return it to -22.
                _EndTutorial();
                m_currentTutSeqStep[ (int)TutorialSequence.START ] = (int)TutorialSequence.START;
                m_currentTutSeq = TutorialSequence.NONE;
                break;
        }
    }

    /// <summary>
    /// One-shot tap handler for steps that advance on any release: it advances, then unregisters
    /// itself. The new delegate built from the same method on this instance is equal to the one
    /// that was added, because .NET delegate equality compares target and method.
    /// </summary>
    private void OnInputUpProgressTutCallback( params object[] param ) {
        _ProgressCurrentTutSeq();
        InputManager.Instance.RemoveUpDelegate( new InputManager.InputDelegate( OnInputUpProgressTutCallback ) );
    }


    #region Wel (Tone Introduction)

    /// <summary>
    /// Step -22. Opens with a big pane that advances on tap. It sets the galaxy label, hides the
    /// HUD, and locks the camera, all planet taps, UI buttons and side buttons. The camera then
    /// jumps onto the Ship planet.
    /// </summary>
    private void _TutWelcomeN1()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_STARTN1, true );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        HUDManager.Instance.ChangeGalaxyText( "Milky Weigh" );
        HUDManager.Instance.HideHUD();

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );
        HUDManager.Instance.SetSideButtonsEnabled( false );


        // Only x and y come from the planet, so the camera keeps its depth and zoom.
        Vector3 camPos = CameraManager.Instance.GameCamera.transform.position;
        Vector3 planetPos = GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Ship ) ).transform.position;
        camPos.x = planetPos.x;
        camPos.y = planetPos.y;
        CameraManager.Instance.GameCamera.transform.position = camPos;

        _PauseTutorial();
    }

    /// <summary>
    /// Step -21. It registers no tap handler, so only the end of the pan advances it. The first leg
    /// pans 1500 × AspectScale.x to the right: at scale 1, from x = 0 to x = 1500.
    /// </summary>
    private void _TutCameraSwivel()
    {
        CameraManager.Instance.PanTo( CameraManager.Instance.GameCamera.transform.position + Vector3.right * 1500.0f * Main.Instance.AspectScale.x );
        CameraManager.Instance.SetPanEndDelegate( OnSwivelCameraRight );

        HUDManager.Instance.HideHUD();

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
    }

    /// <summary>
    /// Second leg of the swivel: it pans 3000 × scale left from where the first ended, so 0 → 1500
    /// → -1500 at scale 1. It then advances to -20 straight away, so the greeting appears while the
    /// camera is still moving.
    /// </summary>
    private void OnSwivelCameraRight( params object[] param )
    {
        CameraManager.Instance.PanTo( CameraManager.Instance.GameCamera.transform.position + Vector3.left * 3000.0f * Main.Instance.AspectScale.x );
        // The old handler is cleared before the new one is set, so the end of this second pan
        // calls SwivelEnableInput instead of this method again.
        CameraManager.Instance.ClearPanEndDelegate();
        CameraManager.Instance.SetPanEndDelegate( SwivelEnableInput );
        _ProgressCurrentTutSeq();
    }

    /// <summary>
    /// Runs when the left pan ends. It turns raw input back on after _TutWelcome0 turned it off, so
    /// the tap on the greeting is only read once the camera has stopped.
    /// </summary>
    private void SwivelEnableInput( params object[] param )
    {
        InputManager.Instance.SetInputMasterEnabled( true );
    }

    /// <summary>
    /// Registered by step -20 together with the progress handler, so one tap both advances and pans
    /// back to the Ship planet. It then removes itself.
    /// </summary>
    private void OnSwivelCameraLeft( params object[] param )
    {
        CameraManager.Instance.PanTo( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Ship ) ).transform.position );
        InputManager.Instance.RemoveUpDelegate( OnSwivelCameraLeft );
    }

    /// <summary>
    /// Step -20. It adds both tap handlers and then disables raw input; input comes back from
    /// SwivelEnableInput at the end of the left pan.
    /// </summary>
    private void _TutWelcome0()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_START0, true );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        InputManager.Instance.AddUpDelegate( OnSwivelCameraLeft );
        InputManager.Instance.SetInputMasterEnabled( false );



        HUDManager.Instance.HideHUD();

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        _PauseTutorial();
    }

    /// <summary>
    /// Steps -19 to -14 share one pattern using the hero overload of CreateBigTutorialPane with
    /// HeroID.H000: clear pointers, show one line, advance on tap, and keep the camera, planets and
    /// UI locked.
    /// </summary>
    private void _TutWelcome1()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START1, true, "???" );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
    }

    private void _TutWelcome1a()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START1a, true );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        _PauseTutorial();
    }

    private void _TutWelcome2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START2, true );



        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
    }

    private void _TutWelcome3()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START3, true );


        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
    }

    private void _TutWelcome4()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START4, true );


        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        _PauseTutorial();
    }

    private void _TutWelcome5()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START5, true );


        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        _PauseTutorial();
    }

    /// <summary>
    /// Step -13 adds a pointer over Erth to the same pattern.
    /// </summary>
    private void _TutWelcome6()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_START6, true );



        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        // The planet lives in the game camera's world. Its position is taken to screen pixels,
        // then into the UI camera's world, so the UI-layer pointer sits on top of the planet.
        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );


        _CreatePointer( screen, 100.0f, 180.0f );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
    }

    /// <summary>
    /// Step -12 uses the plain big pane with no hero. The HUD is shown again before the pointer is
    /// placed, so the fuel readout is on screen.
    /// </summary>
    private void _TutWelcome7()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_START7, false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        HUDManager.Instance.ShowHUD();

        // The fuel readout is already in UI space, so both conversions use the UI camera and the
        // round trip leaves the point where it started.
        Vector3 world = UIManager.Instance.UICamera.WorldToScreenPoint( HUDManager.Instance.FuelObject.transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );

        _CreatePointer( screen, 100.0f, 0.0f );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
    }

    /// <summary>
    /// Step -11 deliberately does not clear pointers, so the fuel pointer from step -12 stays up
    /// while this line is shown.
    /// </summary>
    private void _TutWelcome8()
    {
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_START8, false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();


    }

    private void _TutWelcome9()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_START8, false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );



        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );


        _CreatePointer( screen, 100.0f, 180.0f );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );


        _PauseTutorial();
        

    }

    #endregion
    //	============================================================

    #region Unit List Tutorials

    private void _TutUnitList()
    {
        // Step -10. Returning before _PauseTutorial leaves the step unpaused, so it is retried on
        // each frame until the HUD exists. Steps -9 to -6 guard the same way.
        if ( HUDManager.Instance == null )
        {
            return;
        }

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        // The small pane is placed at m_dialog1Pos. The hero panel is switched off so the unit
        // list cannot be used yet.
        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_UNITLIST, UIManager.Instance.ScreentoWorldPos( m_dialog1Pos ) );
        HUDManager.Instance.EnableMasterHeroPanelInputs( false );

        CameraManager.Instance.SetInputMasterEnabled( false );

        // Only travellable planets are locked here, not every planet tappable.
        foreach ( var planet in PlanetBuilder.GetTravellablePlanets() )
        {
            GameManager.Instance.GetPlanetTappable( planet ).SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );


        // The pointer goes between the two side tabs, at their midpoint: tabs at (100, 300) and
        // (100, 200) give (100, 250).
        Vector3 centerVector = ( HUDManager.Instance.UnitTabButtonGameObject.transform.position + HUDManager.Instance.PlanetTabButtonGameObject.transform.position ) / 2.0f;
        _CreatePointer( centerVector, 200.0f, 270.0f );

        _PauseTutorial();
    }

    /// <summary>
    /// Step -9. It advances only when the HUD reports the unit list opened, not on any tap. The
    /// camera pans to Erth, ready for the drag two steps later.
    /// </summary>
    private void _TutOpenCloseUnitList()
    {
        if ( HUDManager.Instance == null )
        {
            return;
        }

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_UNITLIST2, UIManager.Instance.ScreentoWorldPos( m_dialog1Pos ) );

        _CreatePointer( HUDManager.Instance.UnitTabButtonGameObject.transform.position, 50.0f, 270.0f, true );

        CameraManager.Instance.PanTo( GameManager.Instance.GetPlanetTappable( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planet in PlanetBuilder.GetTravellablePlanets() )
        {
            GameManager.Instance.GetPlanetTappable( planet ).SetInputMasterEnabled( false );
        }

        if ( HUDManager.Instance.UnitTabButtonGameObject != null && HUDManager.Instance.UnitTabButtonGameObject.GetComponent<UIButton>() != null )
        {
            var uiButton = HUDManager.Instance.UnitTabButtonGameObject.GetComponent<UIButton>();
            // The unit tab is passed as the exception. _ResetInputs clears that exception list
            // when the step advances.
            UIManager.Instance.SetUIButtonActiveExcept( uiButton, false );
        }

        HUDManager.Instance.SetOpenUnitListCallback( OnOpenUnitListCallback );

        _PauseTutorial();
    }

    /// <summary>
    /// Clears itself after advancing, so opening the list again later does not move the tutorial.
    /// </summary>
    private void OnOpenUnitListCallback()
    {
        _ProgressCurrentTutSeq();
        HUDManager.Instance.ClearOpenUnitListCallback();
    }

    /// <summary>
    /// Step -8. A pointer on the first unit panel, and any tap advances.
    /// </summary>
    private void _TutUnitListExplain() 
    {
        if ( HUDManager.Instance == null )
        {
            return;
        }

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_UNITLISTEXPLAIN, UIManager.Instance.ScreentoWorldPos( m_dialog1Pos ) );

        UIButton uiButton = null;
        if ( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ) != null &&
             HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>() != null )
        {            
            uiButton = HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>();
        }


        _CreatePointer( uiButton.transform.position, 200.0f, 270.0f );
        HUDManager.Instance.EnableMasterHeroPanelInputs( false );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planet in PlanetBuilder.GetTravellablePlanets() )
        {
            GameManager.Instance.GetPlanetTappable( planet ).SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Step -7 repeats the -8 layout with the second explanation line.
    /// </summary>
    private void _TutUnitListExplain2()
    {
        if ( HUDManager.Instance == null )
        {
            return;
        }

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_UNITLISTEXPLAIN2, UIManager.Instance.ScreentoWorldPos( m_dialog1Pos ) );
        UIButton uiButton = null;
        if (    HUDManager.Instance.GetUnitListPanelAtIndex( 0 ) != null &&
                HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>() != null )
        {
            uiButton = HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>();
        }


        _CreatePointer( uiButton.transform.position, 200.0f, 270.0f );
        HUDManager.Instance.EnableMasterHeroPanelInputs( false );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planet in PlanetBuilder.GetTravellablePlanets() )
        {
            GameManager.Instance.GetPlanetTappable( planet ).SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    #endregion
    //	============================================================

    #region Assign Task (Travel)

    private void _TutTaskAssignment()
    {
        // Step -6. The hero panel accepts drags only, and the icon of HeroID.H000 may only travel
        // to Erth. Two animated pointers mark the panel and the planet. The step advances as soon
        // as the HUD reports a drag, while the drag is still under way.
        if ( HUDManager.Instance == null )
        {
            return;
        }

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_TASKASSIGN, UIManager.Instance.ScreentoWorldPos( m_dialog1Pos ) );
        HUDManager.Instance.EnableMasterHeroPanelInputs( false );
        HUDManager.Instance.EnableHeroPanelInputs( HeroPanel.InputType.DRAG_PANEL );

        // The Erth-only restriction holds until OnEndOfNextBtnDialogue lifts it after the first
        // END TURN.
        GameUIManager.Instance.GrabIcon( HeroID.H000 ).RestrictTravel( PlanetID.Erth );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planet in PlanetBuilder.GetTravellablePlanets() )
        {
            GameManager.Instance.GetPlanetTappable( planet ).SetInputMasterEnabled( false );
        }

        UIButton uiButton = null;
        if ( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ) != null &&
            HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>() != null )
        {
            uiButton = HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>();
            UIManager.Instance.SetUIButtonActiveExcept( uiButton, false );
        }

        _CreatePointer( uiButton.transform.position, 200.0f, 270.0f, true );

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );

        // Both pointers are animated and share one speed, so they bob together.
        _CreatePointer( screen, 100.0f, 180.0f, true );
        HUDManager.Instance.SetTutorialDelegate( OnDragPanelTutCallback );

        _PauseTutorial();
    }

    /// <summary>
    /// Fired by the HUD when the panel drag begins. It advances to -5 and clears itself, so later
    /// drags do not advance the tutorial.
    /// </summary>
    private void OnDragPanelTutCallback( params object[] param )
    {
        _ProgressCurrentTutSeq();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    //  ---- ASSIGN TRAVEL
    private void _TutAssignTravel()
    {
        // Step -5. Only a pointer on Erth with the small default offset remains, and the step
        // waits for the hero icon to report an assignment.
        DialogBuilder.Instance.ClosePane();
        _DeleteAllPointers();

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );

        _CreatePointer( screen, DFLT_PTR_OFFSET, 0.0f, true );

        UnitIcon unitIcon = GameUIManager.Instance.GrabIcon( HeroID.H000 );
        unitIcon.SetOnAssignDelegate( OnAssignTravelTutCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Expects exactly three entries: the icon first and a bool telling whether the drop was
    /// correct second. Anything else is ignored and the handler stays registered. A correct drop
    /// goes to -4. A wrong one reopens the unit list and goes back to -6. The handler is cleared
    /// either way, and step -5 adds it again on its next run.
    /// </summary>
    private void OnAssignTravelTutCallback( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 3 )
        {
            return;
        }

        _DeleteAllPointers();

        UnitIcon assignedIcon = null;
        if ( param[ 0 ] is UnitIcon )
        {
            assignedIcon = ( UnitIcon )param[ 0 ];
        }


        bool isUnitAssignedCorrectly = false;
        if ( param[ 1 ] is bool )
        {
            isUnitAssignedCorrectly = ( bool )param[ 1 ];
        }

        if ( isUnitAssignedCorrectly )
        {
            _ProgressCurrentTutSeq();
            assignedIcon.ClearOnAssignDelegate();

        }
        else
        {
            HUDManager.Instance.ToggleList( HUDManager.ListDisplayState.UNIT );

            _ReverseCurrentTutSeq();
            assignedIcon.ClearOnAssignDelegate();
        }
    }

    #endregion
    //	============================================================

    #region Travel ACTIVATE
    private void _TutTravelInfo()
    {
        // Step -4. The travel screen is made non-cancellable while it is explained. The unit list
        // and END TURN are closed off, and a tap advances.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_PLANETINFO, true );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        HUDManager.Instance.SetNextBtnEnabled( false );
        UIManager.Instance.SetIsInputMasterEnabled( false );

        HUDManager.Instance.ToggleList( HUDManager.ListDisplayState.CLOSE );


        if ( SceneManager.Instance.CurrentScene is TravelScene )
        {
            TravelScene travelScene = ( TravelScene ) SceneManager.Instance.CurrentScene;
            travelScene.SetCancellable( false );

        }

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        _PauseTutorial();
    }

    /// <summary>
    /// Step -3 keeps the same locks and shows the second line.
    /// </summary>
    private void _TutTravelInfo2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_PLANETINFO2, true );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        HUDManager.Instance.SetNextBtnEnabled( false );
        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        _PauseTutorial();
    }

    /// <summary>
    /// Step -2 keeps the same locks and shows the line about cancelling.
    /// </summary>
    private void _TutTravelInfo3()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_PLANETINFO3, true );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        HUDManager.Instance.SetNextBtnEnabled( false );
        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        _PauseTutorial();
    }

    /// <summary>
    /// Step -1. It points at the travel button and registers no tap handler; the static TravelScene
    /// hooks decide where the tutorial goes next.
    /// </summary>
    private void _TutTravelInfo4()
    {
        CameraManager.Instance.SetInputMasterEnabled( true );

        foreach ( var planet in PlanetBuilder.GetTravellablePlanets() )
        {
            GameManager.Instance.GetPlanetTappable( planet ).SetInputMasterEnabled( true );
        }

        HUDManager.Instance.ToggleList( HUDManager.ListDisplayState.CLOSE );
        UIManager.Instance.ResetUIButtonExceptionList();
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();

        if ( SceneManager.Instance.CurrentScene is TravelScene )
        {

            TravelScene travelScene = ( TravelScene ) SceneManager.Instance.CurrentScene;

            _CreatePointer( travelScene.GetTravelPanelProps.TravelButtonTransform.position, 50.0f, 180.0f, true );
        }

        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_PLANETINFO4, true );
        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        HUDManager.Instance.SetNextBtnEnabled( false );

		// Cancel and Travel each lead to a different step, and whichever fires first clears both
		// hooks.
		TravelScene.SetOnCancelTutorial( OnTravelCancelCallback );
        TravelScene.SetOnTravelTutorial( OnTravelAssignCallback );
        _PauseTutorial();
    }



    /// <summary>
    /// Cancel takes the counter from -1 back to -4, the first travel-info pane.
    /// </summary>
    private void OnTravelCancelCallback( object[] param )
    {
        _ReverseCurrentTutSeq( 3 );
        TravelScene.ClearOnCancelTutorial();
        TravelScene.ClearOnTravelTutorial();
    }

    /// <summary>
    /// Confirming the travel goes from -1 to 0, the END TURN step.
    /// </summary>
    private void OnTravelAssignCallback( object[] param )
    {
        _ProgressCurrentTutSeq();
        TravelScene.ClearOnCancelTutorial();
        TravelScene.ClearOnTravelTutorial();
    }


    #endregion
    //	============================================================

    #region End turn

    private void _TutNextButton()
    {
        // Step 0. The planet and unit info panels are hidden, and a pointer sits 125 × scale left
        // of END TURN, which is 150 units at a scale of 1.2.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();

        HUDManager.Instance.HidePlanetInfoUI();
        HUDManager.Instance.HideUnitInfoUI();

        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_NEXTBUTTON, false );

        Vector3 btnPos = HUDManager.Instance.NextButtonGameObject.transform.position;
        btnPos.x -= 125.0f * Main.Instance.AspectScale.x;

        _CreatePointer( btnPos, 100.0f, 0.0f, true );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }


        // Pressing END TURN only tidies up. The step advances once the dialogue event that follows
        // the turn has finished.
        HUDManager.Instance.SetNextButtonDelegate( OnNextBtnPressCloseDlgCallback );
        GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfNextBtnDialogue );

        _PauseTutorial();
    }

    /// <summary>
    /// Clears the END TURN hook before advancing, so the next step is free to install its own.
    /// </summary>
    private void OnNextBtnDialogue()
    {
        HUDManager.Instance.ClearNextButtonDelegate();
       
        _ProgressCurrentTutSeq();
    }

    /// <summary>
    /// Ignores anything other than a single EventTDialogue and stays registered until one arrives.
    /// It then advances to step 1 and lifts the Erth-only travel restriction set in step -6.
    /// </summary>
    private void OnEndOfNextBtnDialogue( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventTDialogue ) )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameUIManager.Instance.GrabIcon( HeroID.H000 ).LiftTravelRestrictions();

        GameManager.Instance.ClearEndOfCurrentEventDelegate();


    }

    /// <summary>
    /// Closes the pane and pointers when END TURN is pressed and leaves the advance to the
    /// end-of-event callback.
    /// </summary>
    private void OnNextBtnPressCloseDlgCallback()
    {
        HUDManager.Instance.ClearNextButtonDelegate();
        DialogBuilder.Instance.ClosePane();
        _DeleteAllPointers();
    }

    /// <summary>
    /// Clears the END TURN hook and advances one step.
    /// </summary>
    private void OnNextBtnPressProgressCallback()
    {
        HUDManager.Instance.ClearNextButtonDelegate();
        _ProgressCurrentTutSeq();
    }
    #endregion
    //	============================================================

    #region Erth Planet View

    private void _TutToPlanetView1()
    {
        // Step 1. The camera pans to Erth, and any tap advances.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_PLANETVIEW_1, false );

        CameraManager.Instance.PanTo( GameManager.Instance.GetPlanetTappable( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );
        InputManager.Instance.AddUpDelegate( OnInputPlanetView1 );

        _PauseTutorial();
    }

    /// <summary>
    /// The camera is locked after the advance, because the advance's _ResetInputs resets camera
    /// input; in the other order the lock would be undone.
    /// </summary>
    private void OnInputPlanetView1( params object[] param )
    {
        _ProgressCurrentTutSeq();
        CameraManager.Instance.SetInputMasterEnabled( false );
        InputManager.Instance.RemoveUpDelegate( OnInputPlanetView1 );
    }


    #endregion

    #region Zoom Planet View

    /// <summary>
    /// Step 2. Only Erth stays tappable and UI buttons are off. The step advances when the planet
    /// view opens on Erth.
    /// </summary>
    private void _TutToPlanetView2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_PLANETVIEW_2, false );


        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Erth ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 100.0f, 180.0f, true );

        GameManager.Instance.AddGoToPlanetViewDelegate( OnGoToPlanetView );
        UIManager.Instance.SetIsInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            if ( planetTappable.Planet.ID == PlanetID.Erth )
            {
                continue;
            }

            planetTappable.SetInputMasterEnabled( false );
        }

        _PauseTutorial();
    }

    /// <summary>
    /// Accepts only a single PlanetTappable whose planet is Erth. Zooming into another planet is
    /// ignored and the handler stays registered.
    /// </summary>
    private void OnGoToPlanetView( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is PlanetTappable ) )
        {
            return;
        }

        PlanetTappable planetTappable = ( PlanetTappable ) param[ 0 ];

        if ( planetTappable.Planet.ID != PlanetID.Erth )
        {
            return;
        }

        _ProgressCurrentTutSeq();

        GameManager.Instance.RemoveGoToPlanetViewDelegate( OnGoToPlanetView );
    }

    #endregion
    //	============================================================

    #region Assign Gather Task

    private void _TutGatherAssign()
    {
        // Step 3. It opens the unit list if closed, allows only panel drags, blocks view
        // switching, points at the first unit panel and arms three hooks: the zoom end places a
        // pointer on Erth's gather building, the drag start drops the panel pointer, and the
        // assign result decides the next step.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();

        if ( !HUDManager.Instance.IsUnitListOpen() )
        {
            HUDManager.Instance.ToggleUnitList();
        }
        HUDManager.Instance.EnableMasterHeroPanelInputs( false );
        HUDManager.Instance.EnableHeroPanelInputs( HeroPanel.InputType.DRAG_PANEL );

        GameManager.Instance.SetSwitchViewAllowed( false );

        UIButton uiButton = null;
        if ( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ) != null &&
            HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>() != null )
        {
            uiButton = HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>();
            UIManager.Instance.SetUIButtonActiveExcept( uiButton, false );
        }

        if ( uiButton != null )
        {
            _CreatePointer( uiButton.transform.position, 200.0f, 270.0f, true );
        }

        CameraManager.Instance.SetZoomEndDelegate( OnZoomEndCallback );

        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_GATHERASSIGN, UIManager.Instance.ScreentoWorldPos( m_dialog1Pos ) );
        HUDManager.Instance.SetTutorialDelegate( OnDragPanelCallback );

        // Building tap-up stays off so the gather building cannot open its own screen during the
        // drag lesson.
        BuildingTappable.SetTapUpEnabled( false );

        UnitIcon unitIcon = GameUIManager.Instance.GrabIcon( HeroID.H000 );
        unitIcon.SetOnAssignDelegate( OnGatherAssign );
        _PauseTutorial();
    }

    /// <summary>
    /// Index 0 is the unit-panel pointer whenever one was made, because it is created before any
    /// zoom-end pointer. The gather-building pointer stays up to guide the drop.
    /// </summary>
    private void OnDragPanelCallback( params object[] param )
    {
        _DeletePointerAtIndex( 0 );
        DialogBuilder.Instance.ClosePane();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    /// <summary>
    /// Uses the same three-entry layout as the travel assign. A correct drop goes to step 4. A
    /// wrong one reruns step 3, which rebuilds the pointers and registers the hooks again. Inputs
    /// are reset first, and again inside the progress or redo call.
    /// </summary>
    private void OnGatherAssign( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 3 )
        {
            return;
        }

        _DeleteAllPointers();
        _ResetInputs();

        UnitIcon assignedIcon = null;
        if ( param[ 0 ] is UnitIcon )
        {
            assignedIcon = ( UnitIcon )param[ 0 ];
        }


        bool isUnitAssignedCorrectly = false;
        if ( param[ 1 ] is bool )
        {
            isUnitAssignedCorrectly = ( bool )param[ 1 ];
        }

        if ( isUnitAssignedCorrectly )
        {
            _ProgressCurrentTutSeq();
            assignedIcon.ClearOnAssignDelegate();

        }
        else
        {
            _RedoCurrentTutSeq();
            assignedIcon.ClearOnAssignDelegate();
        }
    }

    /// <summary>
    /// Casts Erth's properties and, when they are present, points at its gather building, converted
    /// from game space to UI space. It clears itself, so only the first zoom end places a pointer.
    /// </summary>
    private void OnZoomEndCallback( params object[] param )
    {

        PlanetProperties planettProp = ( PlanetProperties ) GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Erth ) );
        if ( planettProp != null )
        {
            Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planettProp.GatherStruct.transform.position );
            Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
            _CreatePointer( screen, 50.0f, 180.0f, true );
        }

        CameraManager.Instance.ClearZoomEndDelegate();
    }

    /// <summary>
    /// Step 4. The gather screen is made non-cancellable while it is explained, and a tap advances.
    /// </summary>
    private void _TutGatherScreen()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERSCREEN, true );

        if ( SceneManager.Instance.CurrentScene is GatherScene )
        {

            GatherScene gatherScene = ( GatherScene ) SceneManager.Instance.CurrentScene;

            gatherScene.SetCancellable( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Steps 5 to 7 each point at one part of the gather screen: requirements, rewards, then the
    /// turn count. Each advances on tap.
    /// </summary>
    private void _TutGatherScreen1()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERSCREEN1, true );

        if ( SceneManager.Instance.CurrentScene is GatherScene )
        {

            GatherScene gatherScene = ( GatherScene ) SceneManager.Instance.CurrentScene;

            _CreatePointer( gatherScene.Props.ReqPanelTransform.position, 300.0f, 90.0f );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    private void _TutGatherScreen2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERSCREEN2, true );

        if ( SceneManager.Instance.CurrentScene is GatherScene )
        {

            GatherScene gatherScene = ( GatherScene ) SceneManager.Instance.CurrentScene;


            _CreatePointer( gatherScene.Props.RewPanelTransform.position, 300.0f, 270.0f );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    private void _TutGatherScreen3()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERSCREEN3, true );

        if ( SceneManager.Instance.CurrentScene is GatherScene )
        {

            GatherScene gatherScene = ( GatherScene ) SceneManager.Instance.CurrentScene;


            _CreatePointer( gatherScene.Props.TurnsTextTransform.position, 50.0f, 0.0f );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Step 8. A pointer on GATHER and no tap handler; the static GatherScene hooks decide what
    /// happens next.
    /// </summary>
    private void _TutGatherScreen4()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERSCREEN4, true );

        if ( SceneManager.Instance.CurrentScene is GatherScene )
        {

            GatherScene gatherScene = ( GatherScene ) SceneManager.Instance.CurrentScene;


            _CreatePointer( gatherScene.Props.GatherButtonTransform.position, 50.0f, 0.0f, true );
        }

        GatherScene.SetOnCancelTutorial( OnGatherCancelCallback );
        GatherScene.SetOnGatherTutorial( OnGatherAssignCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Cancel takes the counter from 8 back to 4, the first gather-screen pane.
    /// </summary>
    private void OnGatherCancelCallback( object[] param )
    {
        _ReverseCurrentTutSeq( 4 );
        GatherScene.ClearOnCancelTutorial();
        GatherScene.ClearOnGatherTutorial();
    }

    /// <summary>
    /// Confirming the gather goes from 8 to 9.
    /// </summary>
    private void OnGatherAssignCallback( object[] param )
    {
        _ProgressCurrentTutSeq();
        GatherScene.ClearOnCancelTutorial();
        GatherScene.ClearOnGatherTutorial();
    }
    #endregion
    //	============================================================

    #region Unit Activation

    private void _TutRemindNext()
    {
        // Step 9. Only END TURN stays active, the list is closed and building taps are off. The
        // step advances when a dialogue event ends.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_NEXTREMIND, true );

        Vector3 btnPos = HUDManager.Instance.NextButtonGameObject.transform.position;
        btnPos.x -= 125.0f * Main.Instance.AspectScale.x;

        _CreatePointer( btnPos, 100.0f, 0.0f, true );

        UIButton uiButton = null;
        if ( HUDManager.Instance.NextButtonGameObject != null &&
        HUDManager.Instance.NextButtonGameObject.GetComponent<UIButton>() != null )
        {
            uiButton = HUDManager.Instance.NextButtonGameObject.GetComponent<UIButton>();
            UIManager.Instance.SetUIButtonActiveExcept( uiButton, false );
        }

        HUDManager.Instance.ToggleList( HUDManager.ListDisplayState.CLOSE );

        BuildingTappable.SetTapUpEnabled( false );


        GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfDialogueActivate );
        _PauseTutorial();
    }


    /// <summary>
    /// Needs the GameManager and a single EventBase. The as-cast turns any non-dialogue event into
    /// null, which keeps the handler waiting.
    /// </summary>
    private void OnEndOfDialogueActivate( params object[] param )
    {
        if ( GameManager.Instance == null )
        {
            return;
        }

        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventBase ) )
        {
            return;
        }

        EventBase eventBase = ( EventBase ) param[ 0 ];

        EventTDialogue eventDialogue = eventBase as EventTDialogue;
        if ( eventDialogue == null )
        {
            return;
        }

        GameManager.Instance.ClearEndOfCurrentEventDelegate();
        _ProgressCurrentTutSeq();
    }


    #region Activate Assigned Gather Task
    /// <summary>
    /// Step 10. A pointer over the hero icon, converted from game space to UI space. END TURN and
    /// building taps are locked, and tapping the icon advances.
    /// </summary>
    private void _TutActivateTask()
    {

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_ACTIVATE, true );

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameUIManager.Instance.GrabIcon( HeroID.H000 ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 50.0f, 90.0f, true );


        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetActivateIconDelegate( OnTaskActivateCallback );
        HUDManager.Instance.SetNextBtnEnabled( false );

        BuildingTappable.SetTapUpEnabled( false );

        _PauseTutorial();
    }

    /// <summary>
    /// Used by step 10 and again by step 20 to move on once the icon is activated. It clears the
    /// activation hook each time.
    /// </summary>
    private void OnTaskActivateCallback( params object[] param )
    {
        _ProgressCurrentTutSeq();
        GameUIManager.Instance.GrabIcon( HeroID.H000 ).ClearActivateIconDelegate();
    }
    #endregion
    #endregion
    //	============================================================

    #region Gather Minigame

    private void _TutGatherMinigame()
    {
        // Step 11. The gathering minigame intro; a tap advances through a dedicated one-shot
        // handler.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERMINIGAME, false );
        InputManager.Instance.AddUpDelegate( OnInputGatherMinigame );

        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();
    }

    private void OnInputGatherMinigame( params object[] param )
    {
        _ProgressCurrentTutSeq();
        InputManager.Instance.RemoveUpDelegate( OnInputGatherMinigame );
    }

    private void _TutGatherMinigame2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();

        // Stays at zero when the current scene is not an EventScene, so the pane and pointer are
        // then built around the world origin.
        Vector3 gatherScreenPos = Vector3.zero;
        if ( SceneManager.Instance.CurrentScene is EventScene )
        {
            GameObject go = ( ( EventScene ) SceneManager.Instance.CurrentScene ).gameObject;
            // A fixed hierarchy path inside the event scene finds the tap counter.
            var tileCount = go.transform.FindChild( "Root(Clone)/BG/border_UPL/counter" );
            gatherScreenPos = tileCount.position;
        }

        // The pane is lined up with the target horizontally and sits at mid-height: a target at
        // screen x 300 on a 720-pixel-high screen gives (300, 360).
        Vector3 tutDlgScreenPos = ( Vector3 ) UIManager.Instance.WorldtoScreenPos( gatherScreenPos );
        tutDlgScreenPos.y = 0.5f * Screen.height;
        tutDlgScreenPos = UIManager.Instance.ScreentoWorldPos( ( Vector2 ) tutDlgScreenPos );

        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_GATHERMINIGAME2, tutDlgScreenPos );

        _CreatePointer( gatherScreenPos, 50.0f, 180.0f );
        InputManager.Instance.AddUpDelegate( OnInputGatherMinigame2 );
        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();
    }

    private void OnInputGatherMinigame2( params object[] param )
    {
        _ProgressCurrentTutSeq();
        InputManager.Instance.RemoveUpDelegate( OnInputGatherMinigame2 );
    }

    /// <summary>
    /// Step 13 repeats the step 12 layout, aimed at the first child of the rewards row.
    /// </summary>
    private void _TutGatherMinigame3()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();

        Vector3 gatherScreenPos = Vector3.zero;
        if ( SceneManager.Instance.CurrentScene is EventScene )
        {
            GameObject go = ( ( EventScene ) SceneManager.Instance.CurrentScene ).gameObject;
            var tileCount = go.transform.FindChild( "Root(Clone)/Rewards" ).GetChild( 0 );
            gatherScreenPos = tileCount.position;
        }

        Vector3 tutDlgScreenPos = ( Vector3 ) UIManager.Instance.WorldtoScreenPos( gatherScreenPos );
        tutDlgScreenPos.y = 0.5f * Screen.height;
        tutDlgScreenPos = UIManager.Instance.ScreentoWorldPos( ( Vector2 ) tutDlgScreenPos );

        DialogBuilder.Instance.CreateSmallTutorialPane( P_BODY_GATHERMINIGAME3, tutDlgScreenPos );

        _CreatePointer( gatherScreenPos, 50.0f, 0.0f );
        InputManager.Instance.AddUpDelegate( OnInputGatherMinigame3 );
        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();
    }

    private void OnInputGatherMinigame3( params object[] param )
    {
        _ProgressCurrentTutSeq();
        InputManager.Instance.RemoveUpDelegate( OnInputGatherMinigame3 );
    }

    /// <summary>
    /// Step 14. Two animated pointers mark tile children 10 and 14, rotated 90 and 270 degrees to
    /// face each other. The tile event cannot be cancelled until its closing dialogue.
    /// </summary>
    private void _TutGatherMinigame4()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GATHERMINIGAME4, false );

        if ( SceneManager.Instance.CurrentScene is EventScene )
        {
            GameObject go = ( ( EventScene ) SceneManager.Instance.CurrentScene ).gameObject;
            var t1 = go.transform.FindChild( "Root(Clone)/Tiles/Tappable" ).GetChild( 10 );
            var t2 = go.transform.FindChild( "Root(Clone)/Tiles/Tappable" ).GetChild( 14 );
            _CreatePointer( t1.position, 100.0f, 90.0f, true );
            _CreatePointer( t2.position, 100.0f, 270.0f, true );
        }

        EventTTapTile.SetCancellable( false );

        // A tap here does not advance; the step stays paused until OnEndOfCurrentEventCallback
        // runs.
        InputManager.Instance.AddUpDelegate( OnFinalGatherMGMsg );
        _PauseTutorial();


    }

    /// <summary>
    /// The first tap removes the pointers and re-enables UI so the tiles can be played. The pane
    /// stays open and the counter stays at 14.
    /// </summary>
    private void OnFinalGatherMGMsg( params object[] param )
    {
        _DeleteAllPointers();

        GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfCurrentEventCallback );

        UIManager.Instance.SetIsInputMasterEnabled( true );
        InputManager.Instance.RemoveUpDelegate( OnFinalGatherMGMsg );



    }

    /// <summary>
    /// Advances to 15 when a dialogue event ends and makes the tile event cancellable again. The
    /// cast is direct, so the entry must be an EventBase.
    /// </summary>
    private void OnEndOfCurrentEventCallback( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        EventBase eventBase = ( EventBase ) param[ 0 ];
        if ( eventBase == null )
        {
            return;
        }

        EventTDialogue eventDialogue = eventBase as EventTDialogue;
        if ( eventDialogue == null )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        EventTTapTile.SetCancellable( true );
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
    }

    #endregion
    //	============================================================

    #region Gathered Activation

    private void _TutInventory()
    {
        // Step 15. A pointer on the inventory button. Side buttons come back on, after being off
        // since step -22, and a tap advances.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_TASKDETAILS, false );

        Vector3 btnPos = HUDManager.Instance.GetHUDRootProperties.InventoryButtonTransform.position;

        _CreatePointer( btnPos, 100.0f, 90.0f );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        UIManager.Instance.SetIsInputMasterEnabled( false );
        HUDManager.Instance.SetSideButtonsEnabled( true );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }


    /// <summary>
    /// Step 16. View switching is allowed again, after being blocked since step 3, and entering the
    /// galaxy view advances.
    /// </summary>
    private void _TutGoToGalaxy()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GOTOGALAXY, false );
        GameManager.Instance.AddGoToGalaxyViewDelegate( OnGoToGalaxyView );
        UIManager.Instance.SetIsInputMasterEnabled( false );

        BuildingTappable.SetTapUpEnabled( false );

        GameManager.Instance.SetSwitchViewAllowed( true );
        _PauseTutorial();
    }

    private void OnGoToGalaxyView( params object[] param )
    {
        _ProgressCurrentTutSeq();
        GameManager.Instance.RemoveGoToGalaxyViewDelegate( OnGoToGalaxyView );
    }

    #endregion
    //	============================================================

    #region Travel to Mars

    private void _TutTravelToMurrs()
    {
        // Step 17. Travel to Smores: it records the assignment, reopens the unit list and points
        // at Smores. END TURN then checks the record.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GOTOMURRS, false );
        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetOnAssignDelegate( OnAssignTravelToMurrs );
        HUDManager.Instance.SetNextButtonDelegate( OnArrivalToMurrs );

        GameManager.Instance.SetSwitchViewAllowed( false );
        HUDManager.Instance.SetSideButtonsEnabled( false );
        HUDManager.Instance.ToggleList( HUDManager.ListDisplayState.UNIT );

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Smores ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );

        _CreatePointer( screen, 100.0f, 180.0f, true );

        CameraManager.Instance.SetInputMasterEnabled( false );

		HUDManager.Instance.SetTutorialDelegate( OnPullFromUnitList );
        _PauseTutorial();

    }

    /// <summary>
    /// The pointer goes once the HUD reports a drag from the list. The hook clears itself.
    /// </summary>
    private void OnPullFromUnitList( params object[] param ) {
        _DeleteAllPointers();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    /// <summary>
    /// Runs on each assignment. The flag becomes true only when the second entry is true, the
    /// current scene is a TravelScene and that task's destination is Smores. A correct drop with
    /// Erth as the destination gives false.
    /// </summary>
    private void OnAssignTravelToMurrs( params object[] param )
    {
        if ( param == null )
        {
            m_isInMars = false;
            return;
        }

        if ( param.Length != 3 )
        {
            m_isInMars = false;
            return;
        }

        if ( !( param[ 0 ] is UnitIcon ) )
        {
            m_isInMars = false;
        }

        bool isPlanetCorrect = false;
        if ( SceneManager.Instance.CurrentScene is TravelScene )
        {

            TravelScene travelScene = ( TravelScene ) SceneManager.Instance.CurrentScene;


            isPlanetCorrect = ( travelScene.CurrentTask.TravelPath.destination.ID == PlanetID.Smores );
        }
        m_isInMars = ( ( bool ) param[ 1 ] ) ? isPlanetCorrect : false;


        _DeleteAllPointers();
    }

    /// <summary>
    /// On END TURN, false reruns step 17, which installs the pane, pointer and both hooks again.
    /// True clears both hooks and waits for the arrival dialogue.
    /// </summary>
    private void OnArrivalToMurrs()
    {

        if ( !m_isInMars )
        {
            _RedoCurrentTutSeq();
        }
        else
        {
            GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfAfterMarsDlg );
            GameUIManager.Instance.GrabIcon( HeroID.H000 ).ClearOnAssignDelegate();
            HUDManager.Instance.ClearNextButtonDelegate();
        }
    }

    /// <summary>
    /// Advances to 18 when the ending event is an EventTDialogue.
    /// </summary>
    private void OnEndOfAfterMarsDlg( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param[ 0 ] == null )
        {
            return;
        }

        if ( !( param[ 0 ] is EventBase ) )
        {
            return;
        }

        EventBase eventBase = ( EventBase ) param[ 0 ];
        if ( !( eventBase is EventTDialogue ) )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();

    }
    #endregion
    #region Go to plenet close-up

    /// <summary>
    /// Step 18. View switching is allowed, and entering the planet view on Smores advances.
    /// </summary>
    private void _TutGoToMurrsPlanetView()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_GOTOMURRSPVIEW, false );

        GameManager.Instance.SetSwitchViewAllowed( true );
        GameManager.Instance.AddGoToPlanetViewDelegate( OnGoToMarsPlanetView );
        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();
    }

    /// <summary>
    /// Compares the planet object with PlanetBuilder.GetPlanet(Smores) instead of comparing IDs. It
    /// blocks view switching again after advancing.
    /// </summary>
    private void OnGoToMarsPlanetView( object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        PlanetTappable planetTappable = null;
        if ( !( param[ 0 ] is PlanetTappable ) )
        {
            return;
        }

        planetTappable = ( PlanetTappable ) param[ 0 ];

        if ( planetTappable.Planet != PlanetBuilder.GetPlanet( PlanetID.Smores ) )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.RemoveGoToPlanetViewDelegate( OnGoToMarsPlanetView );
        GameManager.Instance.SetSwitchViewAllowed( false );
    }

    #endregion
    //	============================================================
  
    #region Recruit from Mars

    private void _TutRecruit1Assign()
    {
        // Step 19. Recruiting on Smores. The zoom end points at the recruit building, and the
        // assign and END TURN hooks work like the Smores travel pair.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_RECRUIT1, false );

        CameraManager.Instance.SetZoomEndDelegate( OnZoomEndMurrs );

        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetOnAssignDelegate( OnAssignRecruit1 );
        HUDManager.Instance.SetNextButtonDelegate( OnNextButtonRecruit1 );


        UIButton uiButton = null;
        if ( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ) != null &&
        HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>() != null )
        {
            uiButton = HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>();

            _CreatePointer( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).transform.position, 200.0f, 270.0f, true );
            UIManager.Instance.SetUIButtonActiveExcept( uiButton, false );
        }

        BuildingTappable.SetTapUpEnabled( false );
        GameManager.Instance.SetSwitchViewAllowed( false );
        HUDManager.Instance.SetTutorialDelegate( OnDragPanelMurrs );
        _PauseTutorial();
    }

    /// <summary>
    /// Once a drag starts, the pointers go and the single-button exception is lifted.
    /// </summary>
    private void OnDragPanelMurrs( params object[] param )
    {
        _DeleteAllPointers();
        UIManager.Instance.ResetUIButtonExceptionList();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    /// <summary>
    /// Points at Smores' recruit building when a zoom finishes, then clears itself.
    /// </summary>
    private void OnZoomEndMurrs( params object[] param )
    {
        PlanetProperties planetProp = null;
        var planetProperties = GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Smores ) );
        if ( planetProperties is PlanetProperties )
        {
            planetProp = ( PlanetProperties ) planetProperties;
        }

		Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planetProp.RecruitStruct.transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 50.0f, 180.0f, true );

        CameraManager.Instance.ClearZoomEndDelegate();
    }
	
    /// <summary>
    /// Any malformed call sets the flag false. A well-formed one removes the pointers and takes the
    /// flag from the second entry.
    /// </summary>
    private void OnAssignRecruit1( params object[] param )
    {
        if ( param == null )
        {
            m_isRecruit1Assigned = false;
            return;
        }

        if ( param.Length != 3 )
        {
            m_isRecruit1Assigned = false;
            return;
        }

        if ( !( param[ 0 ] is UnitIcon ) )
        {
            m_isRecruit1Assigned = false;
            return;
        }

        if ( !( param[ 1 ] is bool ) )
        {
            m_isRecruit1Assigned = false;
            return;
        }

        _DeleteAllPointers();

        m_isRecruit1Assigned = ( bool ) param[ 1 ];
    }

    /// <summary>
    /// False reruns step 19. True waits for the recruit dialogue, which advances to 20.
    /// </summary>
    private void OnNextButtonRecruit1()
    {
        if ( !m_isRecruit1Assigned )
        {
            _RedoCurrentTutSeq();
        }
        else
        {
            _DeleteAllPointers();

            GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfRecruit1Dialog );
            GameUIManager.Instance.GrabIcon( HeroID.H000 ).ClearOnAssignDelegate();
            HUDManager.Instance.ClearNextButtonDelegate();
        }

    }

    /// <summary>
    /// Advances to 20 on a single EventTDialogue.
    /// </summary>
    private void OnEndOfRecruit1Dialog( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventTDialogue ) )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
    }

    #endregion
    //	============================================================

    #region Combat with Mars

    private void _TutCombatAssign()
    {
        // Step 20. Combat with the Smores enemy. Pointers mark the combat building and the unit
        // panel. Assignment is recorded, END TURN checks it, and activating the icon advances.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_COMBATASSIGN, false );

        PlanetProperties planetProp = null;
        var planetProperties = GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Smores ) );
        if ( planetProperties is PlanetProperties )
        {
            planetProp = ( PlanetProperties ) planetProperties;
        }

		Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planetProp.CombatStruct.transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 50.0f, 180.0f, true );


        UIButton uiButton = null;
        if ( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ) != null &&
        HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>() != null )
        {
            uiButton = HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).GetComponent<UIButton>();

            _CreatePointer( HUDManager.Instance.GetUnitListPanelAtIndex( 0 ).transform.position, 200.0f, 270.0f, true );
            UIManager.Instance.SetUIButtonActiveExcept( uiButton, false );
        }

        BuildingTappable.SetTapUpEnabled( false );

        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetOnAssignDelegate( OnAssignCombat );
        HUDManager.Instance.SetNextButtonDelegate( OnNextButtonCombat );

        // Reuses the step 10 activation handler, so tapping the icon after END TURN moves to 21.
        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetActivateIconDelegate( OnTaskActivateCallback );

        HUDManager.Instance.SetTutorialDelegate( OnCombatRemovePointers );

        _PauseTutorial();
    }

    private void OnCombatRemovePointers( params object[] param ) {
        _DeleteAllPointers();
        UIManager.Instance.ResetUIButtonExceptionList();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    /// <summary>
    /// Reads the third entry, not the second as the other assign handlers do, and requires all
    /// three entries to have the expected types.
    /// </summary>
    void OnAssignCombat( params object[] param )
    {
        if ( param == null )
        {
            m_isCombatAssigned = false;
            return;
        }

        if ( param.Length != 3 )
        {
            m_isCombatAssigned = false;
            return;
        }

        if ( !( param[ 0 ] is UnitIcon ) )
        {
            m_isCombatAssigned = false;
            return;
        }

        if ( !( param[ 1 ] is bool ) )
        {
            m_isCombatAssigned = false;
            return;
        }

        if ( !( param[ 2 ] is bool ) )
        {
            m_isCombatAssigned = false;
            return;
        }

        UIManager.Instance.ResetUIButtonExceptionList();

        m_isCombatAssigned = ( bool ) param[ 2 ];
    }

    /// <summary>
    /// When the combat task is assigned, a still pointer appears over the hero icon to prompt the
    /// tap that the activation hook turns into step 21. Otherwise step 20 reruns.
    /// </summary>
    void OnNextButtonCombat()
    {
        if ( !m_isCombatAssigned )
        {
            _RedoCurrentTutSeq();
        }
        else
        {
            Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameUIManager.Instance.GrabIcon( HeroID.H000 ).transform.position );
            Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );

            _CreatePointer( screen, 50.0f, 0.0f );
            GameUIManager.Instance.GrabIcon( HeroID.H000 ).ClearOnAssignDelegate();
            HUDManager.Instance.ClearNextButtonDelegate();
        }

    }

    #region Combat Minigame

    /// <summary>
    /// Step 21. Combat input is blocked while steps 21 to 23 are shown, so taps only turn the
    /// tutorial pages.
    /// </summary>
    private void _TutCombatMinigame()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_COMBATMINIGAME, false );

        EventTCombat.SetIsInputAllowed( false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    private void _TutCombatMinigame2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_COMBATMINIGAME2, false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    private void _TutCombatMinigame3()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_COMBATMINIGAME3, false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Step 24. The end-of-event hook is set before the tap handler. The step then stays paused at
    /// 24 until the fight's outcome arrives.
    /// </summary>
    private void _TutCombatMinigame4()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_COMBATMINIGAME4, true );

        GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfCombatMG );

        InputManager.Instance.AddUpDelegate( OnFinalCombatMGMsg );
        _PauseTutorial();
    }

    /// <summary>
    /// The tap closes the pane and lets combat input through; it does not advance.
    /// </summary>
    private void OnFinalCombatMGMsg( params object[] param )
    {
        DialogBuilder.Instance.ClosePane();
        EventTCombat.SetIsInputAllowed( true );
        InputManager.Instance.RemoveUpDelegate( OnFinalCombatMGMsg );
    }

    /// <summary>
    /// Accepts only a single task-failed or task-success event. On failure the counter is forced
    /// from 24 to 20 and the combat assignment reruns. On success the tutorial waits for the
    /// following dialogue and view switching is allowed again.
    /// </summary>
    private void OnEndOfCombatMG( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventITaskFailed ) &&
             !( param[ 0 ] is EventITaskSuccess ) )
        {
            return;
        }

        //Optional *at minimum 1 combat MG*
        if ( param[ 0 ] is EventITaskFailed )
        {
            // An absolute step is set, not a relative one, so the return always lands on the
            // combat assignment.
            m_currentTutSeqStep[ (int)TutorialSequence.START ] = 20;
            _RedoCurrentTutSeq();
             
        }
        else if ( param[ 0 ] is EventITaskSuccess )
        {            
            GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfCombatDialog );
            GameManager.Instance.SetSwitchViewAllowed( true );
        }
    }

    /// <summary>
    /// Advances to 25 on a single EventTDialogue.
    /// </summary>
    private void OnEndOfCombatDialog( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventTDialogue ) )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
    }

    #endregion
    //	============================================================

    #region Re-Recruit from Mars

    private void _TutRecruit2Assign()
    {
        // Step 25. The second recruit attempt, with the pointer on the recruit building. Without
        // planet properties it returns unpaused and retries on the next frame.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( UnitBuilder.GetHero( HeroID.H000 ), P_BODY_RECRUIT2, false );
        GameManager.Instance.SetSwitchViewAllowed( false );


        PlanetProperties planetProp = ( PlanetProperties ) GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Smores ) );
        if ( planetProp == null )
        {
            return;
        }

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planetProp.RecruitStruct.transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 100.0f, 180.0f, true );

        BuildingTappable.SetTapUpEnabled( false );

        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetOnAssignDelegate( OnAssignRecruit2 );
        HUDManager.Instance.SetNextButtonDelegate( OnNextButtonRecruit2 );

        HUDManager.Instance.SetTutorialDelegate( OnDragToRecruit2 );
        _PauseTutorial();
    }

    private void OnDragToRecruit2( params object[] param ) {
        _DeleteAllPointers();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    /// <summary>
    /// Takes the flag from the second entry. Malformed calls set it false.
    /// </summary>
    private void OnAssignRecruit2( params object[] param )
    {
        if ( param == null )
        {
            m_isRecruit2Assigned = false;
            return;
        }

        if ( param.Length != 3 )
        {
            m_isRecruit2Assigned = false;
            return;
        }

        if ( !( param[ 0 ] is UnitIcon ) )
        {
            m_isRecruit2Assigned = false;
            return;
        }

        if ( !( param[ 1 ] is bool ) )
        {
            m_isRecruit2Assigned = false;
            return;
        }

        m_isRecruit2Assigned = ( bool ) param[ 1 ];


    }

    /// <summary>
    /// False reruns step 25. True waits for the recruit result dialogue.
    /// </summary>
    private void OnNextButtonRecruit2()
    {
        if ( !m_isRecruit2Assigned )
        {
            _RedoCurrentTutSeq();
        }
        else
        {
            GameManager.Instance.SetEndOfCurrentEventDelegate( OnEndOfRecruit2Dialog );
            GameUIManager.Instance.GrabIcon( HeroID.H000 ).ClearOnAssignDelegate();
            HUDManager.Instance.ClearNextButtonDelegate();
        }

    }

    /// <summary>
    /// Advances to 26 only for a dialogue whose IsResult is true, so earlier dialogues are skipped.
    /// </summary>
    private void OnEndOfRecruit2Dialog( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        EventTDialogue eventDialogue = null;
        if ( !( param[ 0 ] is EventTDialogue ) )
        {
            return;
        }

        eventDialogue = ( EventTDialogue ) param[ 0 ];

        if ( !eventDialogue.IsResult() )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
    }

    #endregion

    #endregion
    //	============================================================

    #region On Gathering

    private void _TutOnGathering()
    {
        // Step 26. Camera, planets, END TURN and UI are locked while a pointer marks Smores'
        // gather building, and a tap advances. Without planet properties it returns before pausing
        // and retries.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_ONGATHERING, false );

        CameraManager.Instance.SetInputMasterEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            planetTappable.SetInputMasterEnabled( false );
        }

        HUDManager.Instance.SetNextBtnEnabled( false );
        UIManager.Instance.SetIsInputMasterEnabled( false );


        PlanetProperties planetProp = ( PlanetProperties ) GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Smores ) );
        if ( planetProp == null )
        {
            return;
        }

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planetProp.GatherStruct.transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 100.0f, 0.0f );

        BuildingTappable.SetTapUpEnabled( false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Step 27. No pointer and no tap handler; moving on depends only on a travel assignment
    /// followed by END TURN.
    /// </summary>
    private void _TutOnGathering2()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_ONGATHERING2, false );

        GameManager.Instance.SetSwitchViewAllowed( true );
        GameUIManager.Instance.GrabIcon( HeroID.H000 ).SetOnAssignDelegate( OnAssignTravelToNepturn );
        HUDManager.Instance.SetNextButtonDelegate( OnArrivalToNepturn );
        _PauseTutorial();
    }

    /// <summary>
    /// One-shot tap that closes the pane and pointers without advancing; step 33 uses it.
    /// </summary>
    private void OnInputUpCloseDialogCallback( params object[] param )
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        InputManager.Instance.RemoveUpDelegate( OnInputUpCloseDialogCallback );
    }

    /// <summary>
    /// Takes the flag from the second entry only. The destination is not checked here, unlike the
    /// Smores travel.
    /// </summary>
    private void OnAssignTravelToNepturn( params object[] param )
    {
        if ( param == null )
        {
            m_isInNepturn = false;
            return;
        }

        if ( param.Length != 3 )
        {
            m_isInNepturn = false;
            return;
        }

        if ( !( param[ 0 ] is UnitIcon ) )
        {
            m_isInNepturn = false;
            return;
        }

        if ( !( param[ 1 ] is bool ) )
        {
            m_isInNepturn = false;
            return;
        }

        m_isInNepturn = ( bool ) param[ 1 ];

        return;
    }

    /// <summary>
    /// False reruns step 27. True waits for the arrival dialogue, which advances to 28.
    /// </summary>
    private void OnArrivalToNepturn()
    {
        if ( !m_isInNepturn )
        {
            _RedoCurrentTutSeq();
        }
        else
        {           
            GameManager.Instance.SetEndOfCurrentEventDelegate( OnNepturnAfterDialogue );
            GameUIManager.Instance.GrabIcon( HeroID.H000 ).ClearOnAssignDelegate();
            HUDManager.Instance.ClearNextButtonDelegate();
        }

    }
    

    private void OnNepturnAfterDialogue( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventBase ) )
        {
            return;
        }

        EventBase eventBase = ( EventBase ) param[ 0 ];

        EventTDialogue eventDialogue = eventBase as EventTDialogue;
        if ( eventDialogue == null )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
    }
    #endregion
    //	============================================================

    #region Special Tasks


    private void _TutSpecialTask()
    {
        // Step 28. In planet view it points at Nepturn's special building straight away. In galaxy
        // view it locks the view and camera, pans to Nepturn and arms the pan-end, zoom-end and
        // planet-view hooks. Every planet except Nepturn is locked, and a non-result dialogue
        // advances.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_SPECIALTASK, true );

        PlanetProperties planetProp;
        Vector3 world, screen;
        if ( GameManager.Instance.CurrentGameView == GameManager.GameView.Planet )
        {
            planetProp = ( PlanetProperties ) GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Nepturn ) );
            world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planetProp.SpecialStruct.transform.position );
            screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
            _CreatePointer( screen, 50.0f, 180.0f, true );
        }
        else if ( GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy )
        {
            GameManager.Instance.SetSwitchViewAllowed( false );
            CameraManager.Instance.SetInputMasterEnabled( false );

            CameraManager.Instance.SetPanEndDelegate( OnPanEndNepturn );
            CameraManager.Instance.PanTo( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Nepturn ) ).transform.position );
            CameraManager.Instance.SetZoomEndDelegate( OnZoomEndNepturn );
            GameManager.Instance.AddGoToPlanetViewDelegate( OnGoToNepturnPlanetView );
        }


        BuildingTappable.SetTapUpEnabled( false );

        foreach ( var planetTappable in GameManager.Instance.GetPlanetTappables() )
        {
            if( planetTappable.Planet.ID == PlanetID.Nepturn )
            {
                continue;
            }
            planetTappable.SetInputMasterEnabled( false );
        }

        GameManager.Instance.SetEndOfCurrentEventDelegate( OnFinishSpecialTask );

        _PauseTutorial();
    }

    /// <summary>
    /// Entering the planet view removes the galaxy pointer. The hook clears itself.
    /// </summary>
    private void OnGoToNepturnPlanetView( params object[] param )
    {
        _DeleteAllPointers();
        GameManager.Instance.RemoveGoToPlanetViewDelegate( OnGoToNepturnPlanetView );
    }

    /// <summary>
    /// Ignored outside galaxy view, and in that case it stays registered. In galaxy view it points
    /// at Nepturn, then gives camera input and view switching back.
    /// </summary>
    private void OnPanEndNepturn( params object[] param )
    {
        if ( GameManager.Instance.CurrentGameView != GameManager.GameView.Galaxy )
        {
            return;
        }

        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( GameManager.Instance.GetPlanetObj( PlanetBuilder.GetPlanet( PlanetID.Nepturn ) ).transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );

        _CreatePointer( screen, 50.0f, 180.0f, true );

        HUDManager.Instance.SetTutorialDelegate( OnDragPanelSpecial );

        CameraManager.Instance.SetInputMasterEnabled( true );
        CameraManager.Instance.ClearPanEndDelegate();


        GameManager.Instance.SetSwitchViewAllowed( true );
    }

    /// <summary>
    /// A drag from the unit list removes the pointers, then the hook clears itself.
    /// </summary>
    private void OnDragPanelSpecial( params object[] param )
    {
        _DeleteAllPointers();
        HUDManager.Instance.ClearTutorialDelegate();
    }

    /// <summary>
    /// Returns while still in galaxy view, keeping the hook for a later zoom. Once zoomed in, it
    /// points at the special building.
    /// </summary>
    private void OnZoomEndNepturn( params object[] param )
    {
        if ( GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy )
        {
            return;
        }

        PlanetProperties planetProp = ( PlanetProperties ) GameManager.Instance.GetPlanetProperties( PlanetBuilder.GetPlanet( PlanetID.Nepturn ) );
        Vector3 world = CameraManager.Instance.GameCamera.WorldToScreenPoint( planetProp.SpecialStruct.transform.position );
        Vector3 screen = UIManager.Instance.UICamera.ScreenToWorldPoint( world );
        _CreatePointer( screen, 50.0f, 180.0f, true );
        CameraManager.Instance.ClearZoomEndDelegate();
    }

    /// <summary>
    /// Any single-entry event removes the pointers. Only a dialogue that is not a result advances
    /// to 29.
    /// </summary>
    private void OnFinishSpecialTask( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        _DeleteAllPointers();

        if ( !( param[ 0 ] is EventTDialogue ) )
        {
            return;
        }

        EventTDialogue eventDialogue = ( EventTDialogue ) param[ 0 ];
        if ( eventDialogue.IsResult() )
        {
            return;
        }

        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();

    }

    /// <summary>
    /// Step 29. Drops any zoom-end hook left over from step 28 and waits for a unit to be assigned
    /// to a building.
    /// </summary>
    private void _TutFinishSpecial()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_FINISHSPECIAL, true );

        CameraManager.Instance.ClearZoomEndDelegate();

        UnitIcon.SetOnAssignToBuildingDelegate( OnResearchTaskCallback );

        _PauseTutorial();
    }

    /// <summary>
    /// Advances to 30 when the building's first task is a NewResearch. A null building or a null or
    /// empty task array is ignored, and the static hook stays set.
    /// </summary>
    private void OnResearchTaskCallback( NewBuilding b )
    {
        if ( b == null )
        {
            return;
        }

        if ( b.Tasks == null )
        {
            return;
        }

        if ( b.Tasks.Length <= 0 )
        {
            return;
        }

        if( b.Tasks[0] is NewResearch )
        {            
            _ProgressCurrentTutSeq();
            UnitIcon.ClearOnAssignToBuildingDelegate();
        }
    }

    #endregion
    //	============================================================

    #region Research

    private void _TutResearchTutorial1()
    {

        // Step 30. The research screen is made non-cancellable, UI buttons are off, and a tap
        // advances.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_RESEARCH1, false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        if ( SceneManager.Instance.CurrentScene is ResearchScene )
        {

            ResearchScene researchscene = ( ResearchScene ) SceneManager.Instance.CurrentScene;

            researchscene.SetCancellable( false );
        }


        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();

    }

    /// <summary>
    /// Steps 31 and 32 keep UI buttons off and advance on tap.
    /// </summary>
    private void _TutResearchTutorial2()
    {

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_RESEARCH2, false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );


        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();

    }

    private void _TutResearchTutorial3()
    {

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_RESEARCH3, false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();

    }

    /// <summary>
    /// Step 33. A tap only closes the pane, so UI buttons reset earlier stay usable and the
    /// research button can be pressed. The advance depends on two dialogue events in a row.
    /// </summary>
    private void _TutResearchTutorial4()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_RESEARCH4, false );

        InputManager.Instance.AddUpDelegate( OnInputUpCloseDialogCallback );

        GameManager.Instance.SetEndOfCurrentEventDelegate( OnResearchAfterDialogue );

        _PauseTutorial();
    }

    /// <summary>
    /// First stage: waits for a dialogue whose IsResult is true, then hands over to the second
    /// stage.
    /// </summary>
    private void OnResearchAfterDialogue( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventBase ) )
        {
            return;
        }

        EventBase eventBase = ( EventBase ) param[ 0 ];

        EventTDialogue eventDialogue = ( eventBase ) as EventTDialogue;

        if ( eventDialogue == null )
        {
            return;
        }

        if ( !eventDialogue.IsResult() )
        {
            return;
        }


        // Clearing before setting makes the second handler the one that fires on the next event.
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
        GameManager.Instance.SetEndOfCurrentEventDelegate( OnResearchAfterDialogue2 );


    }


    /// <summary>
    /// Second stage: advances to 34 on the next dialogue that is not a result.
    /// </summary>
    private void OnResearchAfterDialogue2( params object[] param )
    {
        if ( param == null )
        {
            return;
        }

        if ( param.Length != 1 )
        {
            return;
        }

        if ( !( param[ 0 ] is EventBase ) )
        {
            return;
        }

        EventBase eventBase = ( EventBase ) param[ 0 ];

        EventTDialogue eventDialogue = ( eventBase ) as EventTDialogue;

        if ( eventDialogue == null )
        {
            return;
        }

        if ( eventDialogue.IsResult() )
        {
            return;
        }
       
        _ProgressCurrentTutSeq();
        GameManager.Instance.ClearEndOfCurrentEventDelegate();
    }

    #endregion
    //	============================================================

    #region Manufacturing

    private void _TutManufacture()
    {
        // Step 34. A single pane that advances on tap.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_MANUFACTUREA, true );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();

    }

    /// <summary>
    /// Step 35. It waits for a unit to be assigned to the factory building.
    /// </summary>
    private void _TutManufacture1()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_MANUFACTUREA1, true );


        UnitIcon.SetOnAssignToBuildingDelegate( OnManufactureTaskCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Compares the building name with "Factory" exactly; any other building is ignored and the
    /// hook stays.
    /// </summary>
    private void OnManufactureTaskCallback( NewBuilding b )
    {
        if ( b == null )
        {
            return;
        }

        if ( b.Name == "Factory" )
        {
            _ProgressCurrentTutSeq();
            UnitIcon.ClearOnAssignToBuildingDelegate();
        }
    }

    /// <summary>
    /// Steps 36 to 38 are tap-through panes with UI buttons off. The cancel lock here applies only
    /// when the current scene is a ResearchScene.
    /// </summary>
    private void _TutManufactureTutorial1()
    {

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_MANUFACTURE1, false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        if ( SceneManager.Instance.CurrentScene is ResearchScene )
        {

            ResearchScene researchscene = ( ResearchScene ) SceneManager.Instance.CurrentScene;

            researchscene.SetCancellable( false );
        }


        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();

    }

    private void _TutManufactureTutorial2()
    {

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_MANUFACTURE2, false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();

    }

    private void _TutManufactureTutorial3()
    {

        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_MANUFACTURE3, false );
        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );

        UIManager.Instance.SetIsInputMasterEnabled( false );
        _PauseTutorial();

    }

    /// <summary>
    /// Step 39. No tap handler; the static ManufactureScene hooks decide the next step.
    /// </summary>
    private void _TutManufactureTutorial4()
    {
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( P_BODY_MANUFACTURE4, false );



        ManufactureScene.SetOnCancelTutorial( OnManufactureCancelCallback );
        ManufactureScene.SetOnManufactureTutorial( OnManufactureAssignCallback );
        _PauseTutorial();
    }

    /// <summary>
    /// Cancel takes the counter from 39 back to 34.
    /// </summary>
    private void OnManufactureCancelCallback( object[] param )
    {
        _ReverseCurrentTutSeq( 5 );
        ManufactureScene.ClearOnCancelTutorial();
        ManufactureScene.ClearOnManufactureTutorial();
    }

    /// <summary>
    /// Confirming goes from 39 to 40.
    /// </summary>
    private void OnManufactureAssignCallback( object[] param )
    {
        _ProgressCurrentTutSeq();
        ManufactureScene.ClearOnCancelTutorial();
        ManufactureScene.ClearOnManufactureTutorial();
    }
    #endregion
    //	============================================================

    #region Get Hyperdrive
    private void _TutGetHyperdrive()
    {
        // Step 40. One pane, and a tap advances to 41.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();
        DialogBuilder.Instance.CreateBigTutorialPane( "Now head back to Nepturn and complete that special task", false );

        InputManager.Instance.AddUpDelegate( OnInputUpProgressTutCallback );
        _PauseTutorial();
    }


    #endregion
    //	============================================================

    #region End Tutorial

    private void _EndTutorial()
    {
        // Does not pause itself: case 41 sets the sequence to NONE right after this call. SOS and
        // the side buttons are switched on, and inputs are reset.
        _DeleteAllPointers();
        DialogBuilder.Instance.ClosePane();

        DialogBuilder.Instance.CreateBigTutorialPane( "And that's the basics of the game. There are more stuff to do in this game and feel free to do as you please", false );



        InputManager.Instance.AddUpDelegate( OnFinalResMsg );

        HUDManager.Instance.SetSOSEnabled( true );
        HUDManager.Instance.SetSideButtonsEnabled( true );

        _ResetInputs();
    }

    /// <summary>
    /// The last tap closes the pane, resets inputs again and removes this handler.
    /// </summary>
    private void OnFinalResMsg( object[] param ) {

        DialogBuilder.Instance.ClosePane();

        _ResetInputs();
        InputManager.Instance.RemoveUpDelegate( OnFinalResMsg ); 
    }
    #endregion
    //	============================================================

    #endregion
    //	============================================================

}
