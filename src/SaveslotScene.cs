/*
 * Runs the save-slot selection screen. Initialize loads the slot prefab, parents it under this
 * scene and adds TapButtons for slot 1, slot 2, the autosave slot and the per-slot delete buttons;
 * slots that hold data are relabelled "Load". Picking a slot records it in GameManager and
 * DataManager, hands Main a loading object, and switches to GameScene, while Escape leads back to
 * TitleScene. Both switches wait for the scale-down callback of the shared m_scaleAnim when it
 * exists and happen at once when it does not. Delete buttons open a NotificationScene confirmation
 * whose callback deletes the data, hides the delete button, closes the child scene and relabels
 * the slot "New game".
 */
using System;
using UnityEngine;

public class SaveslotScene : Scene
{
    /// <summary>
    /// Root of the loaded save-slot prefab; HasInitialized reports whether it is set, and
    /// DisposeManager destroys it.
    /// </summary>
    private GameObject    m_saveSlotRoot        = null;
    /// <summary>
    /// Added to the root at the end of _Initialize; while it is non-null, every slot choice and the
    /// back action switch scene from its scale-down callback instead of at once.
    /// </summary>
    private ScaleAnimation m_scaleAnim          = null;

    /// <summary>
    /// Set only for slots that held save data during _Initialize, so the "New game" relabel after a
    /// deletion only reaches those slots.
    /// </summary>
    private Transform     m_save1Text           = null;
    private Transform     m_save2Text           = null;
    /// <summary>
    /// Non-null only when the slot had save data and its delete child was found; the slot buttons'
    /// animation delegates swap these sprites.
    /// </summary>
    private SpriteRenderer m_delSave1Sprite     = null;
    private SpriteRenderer m_delSave2Sprite     = null;

    /// <summary>
    /// The params are ignored; all setup happens in _Initialize.
    /// </summary>
    public override void Initialize( params System.Object [] param )
    {
        _Initialize();
    }

    /// <summary>
    /// dt is unused; each frame only polls Escape for the back action.
    /// </summary>
    public override void UpdateManager( float dt )
    {
        _UpdateManager();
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

    private void _Initialize()
    {
        // If the prefab resource is missing, the whole setup is skipped and HasInitialized keeps
        // returning false.
        m_saveSlotRoot  = ResourceLoader.GetResource( PrefabID.SaveSlotScene );
        if( m_saveSlotRoot != null )
        {
            m_saveSlotRoot.transform.parent = transform;

            //SaveSlot 1
            Transform ss1Trans  = m_saveSlotRoot.transform.FindChild( "SaveSlot1 Button" );
            if( ss1Trans != null )
            {
                // The TapButton is added at runtime, so the slot only reacts to taps after
                // Initialize has run.
                TapButton ss1Btn    = ss1Trans.gameObject.AddComponent<TapButton>();
                ss1Btn.Initialize( UIButton.ButtonTypes.NONE );
                ss1Btn.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonSaveOneClicked ) );
                // While slot 1 is pressed its delete sprite switches to the overlay, and it
                // switches back when the animation ends.
                ss1Btn.SetAnimationCheckDelegate( _OnSaveSlot1ButtonStartAnim );
                ss1Btn.SetAnimationEndDelegate( _OnSaveSlot1ButtonEndAnim );
                if( SoundManager.Instance != null )
                    ss1Btn.SetStartDelegate( SoundManager.Instance.PlayYesButton );
                ss1Btn.SetEndDelegate( _OnSaveSlot1ButtonEnd );

                //if has save data, change text to 'LOAD'
                Transform text1Trans  = ss1Trans.FindChild( "Text" );
                // A slot without save data keeps the prefab's own label and gets no delete button.
                if( text1Trans != null && DataManager.Instance != null && DataManager.Instance.HasSaveDataInSlot( 1 ) )
                {
                    m_save1Text = text1Trans;
                    ResourceLib.ChangeText( text1Trans, "Load" );

                    Transform del1Trans = ss1Trans.FindChild( "Delete1 Button" );
                    if( del1Trans != null )
                    {
                        m_delSave1Sprite= del1Trans.GetComponent<SpriteRenderer>();
                        // The delete button is activated only for a slot that currently holds
                        // data.
                        del1Trans.gameObject.SetActive( true );
                        TapButton del1Btn = del1Trans.gameObject.AddComponent<TapButton>();
                        del1Btn.Initialize( UIButton.ButtonTypes.NONE );
                        del1Btn.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonSaveDeleteSelect ) );
                        if( SoundManager.Instance != null )
                            del1Btn.SetStartDelegate( SoundManager.Instance.PlayNoButton );
                        del1Btn.SetEndDelegate( _OnDeleteSaveData1 );
                    }
                }
            }

            //SaveSlot 2
            Transform ss2Trans  = m_saveSlotRoot.transform.FindChild( "SaveSlot2 Button" );
            if( ss2Trans != null )
            {
                TapButton ss2Btn    = ss2Trans.gameObject.AddComponent<TapButton>();
                ss2Btn.Initialize( UIButton.ButtonTypes.NONE );
                // Slot 2 is wired the same way as slot 1, with its own clicked sprite, delete
                // sprite and callbacks.
                ss2Btn.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonSaveTwoClicked ) );
                ss2Btn.SetAnimationCheckDelegate( _OnSaveSlot2ButtonStartAnim );
                ss2Btn.SetAnimationEndDelegate( _OnSaveSlot2ButtonEndAnim );
                if( SoundManager.Instance != null )
                    ss2Btn.SetStartDelegate( SoundManager.Instance.PlayYesButton );
                ss2Btn.SetEndDelegate( _OnSaveSlot2ButtonEnd );

                //if has saave data, change text to 'LOAD'
                Transform text2Trans  = ss2Trans.FindChild( "Text" );
                if( text2Trans != null && DataManager.Instance != null && DataManager.Instance.HasSaveDataInSlot( 2 ) )
                {
                    m_save2Text = text2Trans;
                    ResourceLib.ChangeText( text2Trans, "Load" );

                    Transform del2Trans = ss2Trans.FindChild( "Delete2 Button" );
                    if( del2Trans != null )
                    {
                        m_delSave2Sprite= del2Trans.GetComponent<SpriteRenderer>();
                        del2Trans.gameObject.SetActive( true );
                        TapButton del2Btn = del2Trans.gameObject.AddComponent<TapButton>();
                        del2Btn.Initialize( UIButton.ButtonTypes.NONE );
                        del2Btn.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonSaveDeleteSelect ) );
                        if( SoundManager.Instance != null )
                            del2Btn.SetStartDelegate( SoundManager.Instance.PlayNoButton );
                        del2Btn.SetEndDelegate( _OnDeleteSaveData2 );
                    }
                }
            }

            //SaveSlot Auto
            Transform ssaTrans  = m_saveSlotRoot.transform.FindChild( "SaveSlotAuto Button" );
            if( ssaTrans != null )
            {
                TapButton ssaBtn    = ssaTrans.gameObject.AddComponent<TapButton>();
                ssaBtn.Initialize( UIButton.ButtonTypes.NONE );
                ssaBtn.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonSaveAutoClicked ) );
                if( SoundManager.Instance != null )
                    ssaBtn.SetStartDelegate( SoundManager.Instance.PlayYesButton );
                ssaBtn.SetEndDelegate( _OnSaveSlotAutoButtonEnd );

                //if has save data, change text to 'LOAD'
                if( DataManager.Instance != null && DataManager.Instance.HasSaveDataInSlot( 0 ) )
                {
                    ssaTrans.gameObject.SetActive( true );
                    // Load(0) runs before SaveSlotFrom is read, so the label shows that value as
                    // it stands after loading the autosave.
                    DataManager.Instance.Load( 0 );
                    Transform textsaTrans  = ssaTrans.FindChild( "Text" );
                    if( textsaTrans != null )
                        ResourceLib.ChangeText( textsaTrans, "Load autosave - Slot " + DataManager.Instance.SaveSlotFrom );
                }

            }

            Transform disableSSATrans = m_saveSlotRoot.transform.FindChild( "SaveSlotAutoDisabled Button" );
            // When an autosave exists, the disabled placeholder is hidden; otherwise
            // CurrentSaveSlot defaults to 1.
            if( ssaTrans != null && DataManager.Instance != null && DataManager.Instance.HasSaveDataInSlot( 0 ) )
                disableSSATrans.gameObject.SetActive( false );
            else
                GameManager.Instance.CurrentSaveSlot    = 1;

            m_scaleAnim = m_saveSlotRoot.AddComponent<ScaleAnimation>();
            // Opens the screen with a scale-up along X; the matching scale-down is used when
            // leaving.
            m_scaleAnim.StartScaleUpAnimation( ScaleAnimation.ScaleAxis.X );
        }
    }
    
    //Animation for save slot 1
    private bool _OnSaveSlot1ButtonStartAnim()
    {
        if( m_delSave1Sprite != null )
        {
            m_delSave1Sprite.sprite = ResourceLoader.GetResource( SpriteID.ButtonSaveDeleteOverlay );
        }
        return true;
    }

    private bool _OnSaveSlot1ButtonEndAnim()
    {
        if( m_delSave1Sprite != null )
        {
            m_delSave1Sprite.sprite = ResourceLoader.GetResource( SpriteID.ButtonSaveDelete );
        }
        return true;
    }

    //Animation for save slot 2
    private bool _OnSaveSlot2ButtonStartAnim()
    {
        if( m_delSave2Sprite != null )
        {
            m_delSave2Sprite.sprite = ResourceLoader.GetResource( SpriteID.ButtonSaveDeleteOverlay );
        }
        return true;
    }

    private bool _OnSaveSlot2ButtonEndAnim()
    {
        if( m_delSave2Sprite != null )
        {
            m_delSave2Sprite.sprite = ResourceLoader.GetResource( SpriteID.ButtonSaveDelete );
        }
        return true;
    }

    private void _UpdateManager()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            _OnBackButtonTap();
        }
    }

    private void _UnpauseManager()
    {
    }

    private void _DisposeManager()
    {
        base.DisposeManager();

        if( m_saveSlotRoot != null )
            GameObject.Destroy( m_saveSlotRoot );
    }

    private bool _HasInitialized()
    {
        if( m_saveSlotRoot == null )
            return false;
        else
            return true;
    }

    /// <summary>
    /// Tap handler for slot 1: records the slot and starts the move to GameScene.
    /// </summary>
    private bool _OnSaveSlot1ButtonEnd()
    {
        if( m_scaleAnim != null )
        {
            if( GameManager.Instance != null )
            {
                GameManager.Instance.CurrentSaveSlot    = 1;
                // SaveSlotFrom is an unsigned value, hence the 1u literal.
                DataManager.Instance.SaveSlotFrom       = 1u;
            }

            if( Main.Instance != null )
                Main.Instance.LoadSaveObject = ResourceLoader.GetResource( PrefabID.LoadingSaveFile ); 

            // The scene replacement is deferred until the scale-down finishes, through
            // _GoToGameScene as the callback.
            m_scaleAnim.StartScaleDownAnimation( _GoToGameScene );
        }
        else
            _GoToGameScene();

        // Puts the normal delete sprite back after the tap, matching what
        // _OnSaveSlot1ButtonEndAnim does.
        if( m_delSave1Sprite != null )
        {
            m_delSave1Sprite.sprite = ResourceLoader.GetResource( SpriteID.ButtonSaveDelete );
        }
        return true;
    }

    /// <summary>
    /// Same flow as slot 1 but with slot number 2 and an extra null check on DataManager.
    /// </summary>
    private bool _OnSaveSlot2ButtonEnd()
    {
        if( m_scaleAnim != null )
        {
            if( GameManager.Instance != null )
            {
                GameManager.Instance.CurrentSaveSlot = 2;
                if( DataManager.Instance != null )
                    DataManager.Instance.SaveSlotFrom = 2u;
            }

            if( Main.Instance != null )
                Main.Instance.LoadSaveObject = ResourceLoader.GetResource( PrefabID.LoadingSaveFile ); 

            m_scaleAnim.StartScaleDownAnimation( _GoToGameScene );
        }
        else
            _GoToGameScene();

        return true;
    }

    //Delete save data
    private bool _OnDeleteSaveData1()
    {
        if( SceneManager.Instance != null )
        {
            // Deletion itself happens only if the notification invokes _DeleteSaveData1 as its tap
            // delegate.
            SceneManager.Instance.SetCurrentSceneChild<NotificationScene>( NotificationScene.NotificationType.SINGLE, 
                                                                           "CONFIRM", 
                                                                           "Are you sure you want to delete the save data in slot 1?",
                                                                           new TapButton.TapDelegate( _DeleteSaveData1 ) );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Confirmation callback: deletes slot 1, updates its button, closes the notification and
    /// relabels the slot.
    /// </summary>
    private bool _DeleteSaveData1()
    {
        if( DataManager.Instance == null )
            return false;

        // Data is removed before any UI change, so the UI steps run only after DeleteData has been
        // called.
        DataManager.Instance.DeleteData( 1 );

        //Update button
        if( m_saveSlotRoot != null )
        {
            Transform ss1Trans  = m_saveSlotRoot.transform.FindChild( "SaveSlot1 Button" );
            if( ss1Trans != null )
            {
                Transform text1Trans  = ss1Trans.FindChild( "Text" );
                if( text1Trans != null )
                {
                    // Shows the label and hides the delete button, so the now-empty slot cannot be
                    // deleted again.
                    text1Trans.gameObject.SetActive( true );
                    Transform del1Trans = ss1Trans.FindChild( "Delete1 Button" );
                    if( del1Trans != null )
                    {
                        del1Trans.gameObject.SetActive( false );
                    }
                }
            }
        }

        // Closes the confirmation child opened by _OnDeleteSaveData1, returning control to this
        // scene.
        SceneManager.Instance.ExitCurrentScene();

        if( m_save1Text != null )
        {
            // Only slots that had data at setup have m_save1Text set, and those are the only ones
            // this relabels.
            ResourceLib.ChangeText( m_save1Text, "New game" );
        }
        return true;
    }

    private bool _OnDeleteSaveData2()
    {
        if( SceneManager.Instance != null )
        {
            SceneManager.Instance.SetCurrentSceneChild<NotificationScene>( NotificationScene.NotificationType.SINGLE, 
                                                                           "CONFIRM", 
                                                                           "Are you sure you want to delete the save data in slot 2?",
                                                                           new TapButton.TapDelegate( _DeleteSaveData2 ) );
            return true;
        }
        else
        {
            if( m_save2Text != null )
            {
                ResourceLib.ChangeText( m_save2Text, "New game" );
            }
            return false;
        }
    }

    /// <summary>
    /// Mirrors _DeleteSaveData1 for slot 2 and its "Delete2 Button" child.
    /// </summary>
    private bool _DeleteSaveData2()
    {
        if( DataManager.Instance == null )
            return false;

        DataManager.Instance.DeleteData( 2 );

        if( m_saveSlotRoot != null )
        {
            Transform ss2Trans  = m_saveSlotRoot.transform.FindChild( "SaveSlot2 Button" );
            if( ss2Trans != null )
            {
                Transform text2Trans  = ss2Trans.FindChild( "Text" );
                if( text2Trans != null )
                {
                    text2Trans.gameObject.SetActive( true );
                    Transform del2Trans = ss2Trans.FindChild( "Delete2 Button" );
                    if( del2Trans != null )
                    {
                        del2Trans.gameObject.SetActive( false );
                    }
                }
            }
        }

        SceneManager.Instance.ExitCurrentScene();

        if( m_save2Text != null )
        {
            ResourceLib.ChangeText( m_save2Text, "New game" );
        }

        return true;
    }


    //For auto save
    private bool _OnSaveSlotAutoButtonEnd()
    {
        if( m_scaleAnim != null )
        {
            if( GameManager.Instance != null )
            {
                GameManager.Instance.CurrentSaveSlot = 0;
                // If slot 0 holds no data, the tap returns false without switching scene, although
                // CurrentSaveSlot has already been set to 0.
                if( DataManager.Instance != null && DataManager.Instance.HasSaveDataInSlot( 0 ) == false )
                    return false;
            }

            if( Main.Instance != null )
                Main.Instance.LoadSaveObject = ResourceLoader.GetResource( PrefabID.LoadingSaveFile ); 

            m_scaleAnim.StartScaleDownAnimation( _GoToGameScene );
        }
        else
            _GoToGameScene();

        return true;
    }


    private void _GoToGameScene()
    {
        // The scene switch happens only when both SceneManager and DataManager instances exist.
        if( SceneManager.Instance != null && DataManager.Instance != null )
        {
            SceneManager.Instance.ReplaceCurrentScene<GameScene>();
        }
    }

    private void _GoToTitleScene()
    {
        // The type check makes a late animation callback do nothing once another scene has become
        // current.
        if( SceneManager.Instance != null && SceneManager.Instance.CurrentScene is SaveslotScene )
        {
            SceneManager.Instance.ReplaceCurrentScene<TitleScene>();
        }
    }

    /// <summary>
    /// Escape handler: returns to the title screen, through the scale-down animation when it
    /// exists.
    /// </summary>
    private void _OnBackButtonTap()
    {
        if( m_scaleAnim != null )
        {
            //Animate
            m_scaleAnim.StartScaleDownAnimation( _GoToTitleScene );
        }
        else
        {
            //Exit
            _GoToTitleScene();
        }
    }
}
