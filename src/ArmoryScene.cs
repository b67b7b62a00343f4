/*
 * Runs one scene in two layouts, chosen by whether a NewHero arrives in the parameters. With a
 * hero it loads the equip prefab, lists weapons or armor, marks which ones the hero can take, and
 * applies the chosen pair on the way out. Without one it loads the armory prefab and only displays
 * unlocked heroes and owned items. _Initialize parses the parameters, loads the root, wires
 * buttons through ArmoryPanelProperties, builds the info and list panels and starts the opening
 * scale animation. After that animation, each frame services the slider, list, Escape key and
 * double-tap. Tab and panel taps rebuild or re-render from the shared dictionaries and hold
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ArmoryScene : WindowedScene
{
    /// <summary> To get around having to use a string ID we will
    /// instead used an enumerated type </summary>
    private enum TabType
    {
        /// <summary>
        /// Size follows the three real tabs, so its value 3 equals their count; it is not a
        /// selectable tab and has no case in the switches.
        /// </summary>
        Weapons, Armor, Units, Size
    }

    // Constants
    private const string MANAGER_NAME_ANIM = "Animation Manager";
    // Player Variables
    private GameObject m_equipRoot;
    private GameObject m_armoryRoot;
    /// <summary>
    /// Taken from whichever root loaded; if it is null, _Initialize returns before any buttons or
    /// panels are wired.
    /// </summary>
    private ArmoryPanelProperties m_props;
    /// <summary>
    /// Null when the layout has no Center transform; callers then skip the opening wait and close
    /// without animation.
    /// </summary>
    private ScaleAnimation m_scaleAnim;

    /// <summary>
    /// Its presence selects the equip layout, and almost every method tests it to tell the two
    /// modes apart.
    /// </summary>
    private NewHero m_hero;
    /// <summary>
    /// May come from the parameters, but _PopulateList replaces it with a fresh copy of the
    /// unlocked heroes whenever the Units tab is listed.
    /// </summary>
    private List<NewHero> m_heroList;
    // Item Variables
    private List<Weapon> m_weaponList;
    private List<Armor> m_armorList;

    /// <summary>
    /// Keyed by each list panel's GameObject; the weapon/armor map and the hero map are recreated
    /// on every _PopulateList so tap handlers never find panels from a previous list.
    /// </summary>
    private Dictionary<GameObject, Item> m_itemToObjDict;
    private Dictionary<GameObject, NewHero> m_heroToObjDict;

    /// <summary>
    /// Pending weapon and armor on the equip layout, seeded from the hero's current equipment and
    /// replaced by panel taps; _OnSelectItemEquip renders them and _EquipItems applies them.
    /// </summary>
    private Weapon m_weaponHold;
    private Armor m_armorHold;

    /// <summary>
    /// Last item tapped; the armory handler keeps showing it when a tapped panel has no item entry.
    /// </summary>
    private Item m_itemHold;

    // Tab
    private TabType m_tabSelected;

    // Information Panel Variables
    private TextMesh m_heroName;
    private SpriteRenderer m_heroRend;

    /// <summary>
    /// Description panels for the weapon and armor on the primary info screen, with their "Text"
    /// child meshes cached for fast updates.
    /// </summary>
    private UIPanel m_weapDesc;
    private TextMesh m_weapDescMesh;
    private UIPanel m_armoDesc;
    private TextMesh m_armoDescMesh;

    /// <summary>
    /// Spec and description panels on the alternate info screen, created only on the armory layout.
    /// </summary>
    private UIPanel m_selectedSpec;
    private TextMesh m_selectedSpecMesh;
    private UIPanel m_selectedDesc;
    private TextMesh m_selectedDescMesh;

    // Panel Variables
    private UISlider m_slider;
    /// <summary>
    /// Created only when the slider transform exists, so whenever this container exists m_slider
    /// exists too, which _PopulateList relies on.
    /// </summary>
    private UIPanelContainer m_panelContainer;
    private UIElement m_upButton;
    private UIElement m_downButton;

    /// <summary>
    /// Scroll-bar background sprites: the untapped one is read from the prefab, the tapped one
    /// loaded; _UpdateSliderButtons swaps between them.
    /// </summary>
    private Sprite m_tappedSprite;
    private Sprite m_unTappedSprite;
    private SpriteRenderer m_scrollBarRenderer;

    // Other
    private UIPanel m_previousPanelTapped;


    public ArmoryScene() : base()
    {
    }

    public override void Initialize(params object[] param)
    {
        // The base Initialize runs before any layout work.
        base.Initialize(param);

        this._Initialize(param);
    }

    public override void UpdateManager(float dt)
    {
        this._UpdateManager(dt);
    }

    public override void PauseManager()
    {
    }

    public override void UnpauseManager()
    {
        this._UnpauseManager();
    }

    public override void DisposeManager()
    {
        this._DisposeManager();
    }

    public override bool HasInitialized()
    {
        return this._HasInitialized();
    }

    #region ArmoryScene Functions

    private void _Initialize(params object[] param)
    {
        // Runs before the parameter parsing, so the animation manager exists even when parsing
        // fails and the scene exits.
        this._CreateAnimationManager();

        try
        {
            // Parameters are matched by runtime type, so their order does not matter; a later
            // value of the same type replaces an earlier one, and other types are ignored.
            if (param.Length > 0)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    if (param[i] is NewHero)
                    {
                        m_hero = (NewHero)param[i];
                    }
                    else if(param[i] is List<NewHero>)
                    {
                        m_heroList = (List<NewHero>)param[i];
                    }
                    else if (param[i] is List<Weapon>)
                    {
                        m_weaponList = (List<Weapon>)param[i];
                    }
                    else if (param[i] is List<Armor>)
                    {
                        m_armorList = (List<Armor>)param[i];
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // On an exception the error is logged and the scene exits before any root is loaded,
            // so _HasInitialized reports false.
            Debug.LogError(e);

            if (SceneManager.Instance != null)
            {
                SceneManager.Instance.ExitCurrentScene();
            }

            return;
        }

        // No hero selects the armory layout, which opens on the Units tab; a hero selects the
        // equip layout, which keeps the default Weapons tab.
        if (m_hero == null)
        {
            m_armoryRoot = ResourceLoader.GetResource(PrefabID.ArmoryScene); //armory root...
            if (m_armoryRoot != null)
            {
                m_props = m_armoryRoot.GetComponent<ArmoryPanelProperties>();
            }

            m_tabSelected = TabType.Units;
        }
        else
        {
            m_equipRoot = ResourceLoader.GetResource(PrefabID.EquipScene);
            if (m_equipRoot != null)
            {
                m_props = m_equipRoot.GetComponent<ArmoryPanelProperties>();
            }
        }
            
        // Neither prefab loaded, so nothing is wired and _HasInitialized stays false.
        if (m_equipRoot == null && m_armoryRoot == null)
        {
            return;
        }

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayEquipSound();
        }

        if (m_props == null)
        {
            return;
        }

        if (m_equipRoot != null)
        {
            // The root needs a child named "Center"; a UIElement is added there only when it
            // already carries a BoxCollider2D.
            if (m_equipRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null)
            {
                UIElement element = m_equipRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
                element.InitializeCollider();
            }

            // Parenting the root under this scene object keeps the layout with the scene;
            // _DisposeManager still destroys the root itself.
            m_equipRoot.transform.parent = this.transform;
            Transform equipTrans = m_props.EquipButtonTransform;
            if (equipTrans != null)
            {
                // Equip and remove get clicked sprites but no start delegate, unlike the tab
                // buttons, whose start delegates check the selected tab.
                this._InitializeButton(equipTrans, ResourceLoader.GetResource(SpriteID.EquipClicked), this._OnEquipButtonTap, null);
            }

            Transform removeTrans = m_props.RemoveButtonTransform;
            if (removeTrans != null)
            {
                this._InitializeButton(removeTrans, ResourceLoader.GetResource(SpriteID.RemoveClicked), this._OnRemoveButtonTap, null);
            }
        }
        else if (m_armoryRoot != null)
        {
            if (m_armoryRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null)
            {
                UIElement element = m_armoryRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
                element.InitializeCollider();
            }

            m_armoryRoot.transform.parent = this.transform;
            Transform unitTrans = m_props.UnitTabTransform;
            if (unitTrans != null)
            {
                // Only the armory layout gets a Units tab; on the equip layout the scene never
                // switches to Units.
                this._InitializeButton(unitTrans, null, this._OnUnitTabTap, this._IsUnitTabTappable);
            }
        }

        Transform backTrans = m_props.BackButtonTransform;
        if (backTrans != null)
        {
            // The back button uses TRANSITION_IN_APP, while every button wired through
            // _InitializeButton uses NONE.
            TapButton backButton = backTrans.gameObject.AddComponent<TapButton>();
            backButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
            backButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
            backButton.SetEndDelegate(this._OnBackButtonTap);
        }

        Transform weaponTrans = m_props.WeaponTabTransform;
        if (weaponTrans != null)
        {
            this._InitializeButton(weaponTrans, null, this._OnWeaponTabTap, this._IsWeaponTabTappable);
        }

        Transform armorTrans = m_props.ArmorTabTransform;
        if (armorTrans != null)
        {
            this._InitializeButton(armorTrans, null, this._OnArmorTabTap, this._IsArmorTabTappable);
        }

        // Panels must be built before positioning, the opening animation and the tab sprites,
        // because the information panel and list read m_props, m_hero and the cached meshes.
        this._InitializePanels();
        this._PositionObjects();

        Transform centerTrans = m_props.CenterTransform;
        if (centerTrans != null)
        {
            // Without a Center transform there is no animation, so _UpdateManager never waits and
            // back or equip act at once.
            m_scaleAnim = centerTrans.gameObject.AddComponent<ScaleAnimation>();
            m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
        }

        this._ChangeTabSprites();
    }

    private void _UpdateManager(float deltaTime)
    {
        // This returns on every frame until the opening animation is done, so panel scrolling, the
        // Escape key and double-tap are handled only after it plays.
        if (m_scaleAnim != null && m_scaleAnim.IsOpeningDone == false)
        {
            return;
        }

        this._UpdatePanel(deltaTime);

        // Escape takes the same path as the back button, including the closing animation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this._OnBackButtonTap();
        }

        // Managers in m_listManagers advance with the same frame delta after the panel update.
        for (int i = 0; i < m_listManagers.Count; i++)
        {
            m_listManagers[i].UpdateManager(deltaTime);
        }

        // Tab sprites and the select label are refreshed every frame after input handling.
        this._CheckDoubleTap();
        this._ChangeTabSprites();
    }

    public override void _CheckDoubleTap()
    {
        // Double-tap handling is skipped while the shared WindowedScene.s_enabled flag is false.
        if (WindowedScene.s_enabled == false)
        {
            return;
        }
        if (InputManager.Instance.OnDoubleTapSuccess() == true)
        {
            // A double-tap that lands on a UI element is left to that element; only one on empty
            // space goes back.
            if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos) == true)
            {
                return;
            }
            this._OnBackButtonTap();
        }
    }

    private void _UnpauseManager()
    {
    }

    private void _DisposeManager()
    {
        // The base dispose runs first, then the loaded layout root is destroyed.
        base.DisposeManager();

        if (m_equipRoot != null)
        {
            GameObject.Destroy(m_equipRoot);
        }

        if (m_armoryRoot != null)
        {
            GameObject.Destroy(m_armoryRoot);
        }
    }

    /// <summary>
    /// This reports true once either the equip or the armory layout has been loaded.
    /// </summary>
    private bool _HasInitialized()
    {
        // Both stay null after a parsing failure or a failed prefab load.
        if (m_equipRoot == null && m_armoryRoot == null)
        {
            return false;
        }
        
        return true;
    }

    private void _PositionObjects()
    {
        // Anchors the back button and borders to screen corners, stretches the top border and time
        // bar to the screen width, then centres the Center transform.
        if (m_equipRoot != null || m_armoryRoot != null)
        {
            if (UIManager.Instance != null)
            {
                UIManager.PositionOnScreen(m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);
                UIManager.PositionOnScreen(m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
                UIManager.PositionOnScreen(m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);

                Transform topBorder = m_props.TopBorderTransform;
                if (topBorder != null)
                {
                    UIManager.PositionOnScreen(topBorder, UIManager.ScreenPosition.UPPER_CENTER);

                    // Detaching first makes localScale the world scale; reassigning the parent
                    // keeps that world scale, so the computed factor applies in world space.
                    Transform parentTransform = topBorder.parent;
                    topBorder.parent = null;

                    Vector3 modScale = topBorder.localScale;
                    // For example, with a screen width of 1024 and a parent lossyScale.x of 1, x =
                    // (1024 − 724) / 300 = 1; a width of 1324 gives 2.
                    modScale.x = (Screen.width - 724 * parentTransform.lossyScale.x) / 300;
                    topBorder.localScale = modScale;

                    topBorder.parent = parentTransform;
                }

                Transform placeBar = m_props.PlaceTimeBarTransform;
                if (placeBar != null)
                {
                    Transform parentTransform = placeBar.parent;
                    placeBar.parent = null;

                    Vector3 modScale = placeBar.localScale;
                    // For example, with a screen width of 1024 and a parent lossyScale.x of 1, x =
                    // (1024 − 165) / 859 = 1.
                    modScale.x = (Screen.width - 165 * parentTransform.lossyScale.x) / 859;
                    placeBar.localScale = modScale;

                    placeBar.parent = parentTransform;
                }

                UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
            }
        }
    }

    private void _InitializeInformationPanel()
    {
        // Both layouts get weapon and armor description panels; each description box must have a
        // child named "Text".
        if (m_equipRoot != null || m_armoryRoot != null)
        {
            if (m_props.WeaponDescBoxTransform != null)
            {
                m_weapDesc = m_props.WeaponDescBoxTransform.gameObject.AddComponent<UIPanel>();
                m_weapDesc.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
                m_weapDescMesh = m_weapDesc.transform.FindChild("Text").GetComponent<TextMesh>();
            }

            if (m_props.ArmorDescBoxTransform != null)
            {
                m_armoDesc = m_props.ArmorDescBoxTransform.gameObject.AddComponent<UIPanel>();
                m_armoDesc.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
                m_armoDescMesh = m_armoDesc.transform.FindChild("Text").GetComponent<TextMesh>();
            }
        }

        // Equip layout: the hero's name and portrait are shown, and the holds start as the hero's
        // current equipment so the first render matches what is worn.
        if ((m_equipRoot != null) && (m_hero != null))
        {
            if (m_props.HeroNameTransform != null)
            {
                m_heroName = m_props.HeroNameTransform.GetComponent<TextMesh>();
                m_heroName.text = m_hero.Name;
            }

            if (m_props.HeroImageTransform != null)
            {
                m_heroRend = m_props.HeroImageTransform.GetComponent<SpriteRenderer>();
                m_heroRend.sprite = ResourceLoader.GetResource(m_hero.Icon);
            }

            m_weaponHold = m_hero.EquippedWeapon;
            m_armorHold = m_hero.EquippedArmor;

            // Renders from m_weaponHold and m_armorHold; the description meshes above must already
            // be cached.
            this._OnSelectItemEquip(null);
        }

        // Armory layout: spec and description panels are built for the item view, then the first
        // unlocked hero is shown.
        if (m_armoryRoot != null)
        {
            if (m_props.SpecBoxTransform != null)
            {
                m_selectedSpec = m_props.SpecBoxTransform.gameObject.AddComponent<UIPanel>();
                m_selectedSpec.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
                m_selectedSpecMesh = m_selectedSpec.transform.FindChild("Text").GetComponent<TextMesh>();
            }

            if (m_props.DescBoxTransform != null)
            {
                m_selectedDesc = m_props.DescBoxTransform.gameObject.AddComponent<UIPanel>();
                m_selectedDesc.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
                m_selectedDescMesh = m_selectedDesc.transform.FindChild("Text").GetComponent<TextMesh>();
            }

            // Requires at least one unlocked hero, because index 0 is read directly.
            this._OnSelectHeroArmory(UnitBuilder.GetUnlockedHeroList()[0]);
        }
    }

    private void _OnSelectItemEquip(Item item)
    {
        // Ability, stamina and knowledge multipliers start at 1 and are multiplied by each held
        // item's bonus; for example, a weapon at 1.2 and armor at 1.25 give 1.5.
        float[] bonusArray = { 1, 1, 1 };

        string weaponName = string.Empty;
        string weaponDescription = string.Empty;
        Sprite weaponImage = null;
        Sprite weaponElementImage = null;

        string armorName = string.Empty;
        string armorDescription = string.Empty;
        Sprite armorImage = null;
        Sprite armorElementImage = null;

        float weaponValue = 0;
        float armorValue = 0;

        if (m_weaponHold != null)
        {
            Weapon weapon = m_weaponHold;
            bonusArray[0] *= weapon.ABILITY_BONUS;
            bonusArray[1] *= weapon.STAMINA_BONUS;
            bonusArray[2] *= weapon.KNOWLEDGE_BONUS;
            weaponName = weapon.Name;
            // "__" is replaced before "_" so a double underscore becomes one space, not two;
            // "Iron__Long_Sword" becomes "Iron Long Sword".
            weaponName = weaponName.Replace("__", " ");
            weaponName = weaponName.Replace("_", " ");
            weaponDescription = weapon.Description;
            weaponImage = weapon.Icon;
            weaponElementImage = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(weapon.Element));

            weaponValue = weapon.Attack;
        }

        if (m_armorHold != null)
        {
            Armor armor = m_armorHold;
            bonusArray[0] *= armor.ABILITY_BONUS;
            bonusArray[1] *= armor.STAMINA_BONUS;
            bonusArray[2] *= armor.KNOWLEDGE_BONUS;
            armorName = armor.Name;
            armorName = armorName.Replace("__", " ");
            armorName = armorName.Replace("_", " ");
            armorDescription = armor.Description;
            armorImage = armor.Icon;
            armorElementImage = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(armor.Element));

            armorValue = armor.Defense;
        }

        TextMesh tempTextMesh = null;
        SpriteRenderer tempRend = null;

        tempTextMesh = m_props.ABLTextTransform.GetComponent<TextMesh>();
        if (tempTextMesh != null)
        {
            // The bonus part is base × (multiplier − 1) truncated to int: base 20 with 1.5 shows
            // "20 + 10"; a multiplier of 0.9 shows "20 + -2".
            tempTextMesh.text = m_hero.BASEABILITY.ToString() + " + " + ((int)(m_hero.BASEABILITY * (bonusArray[0] - 1))).ToString();
        }

        tempTextMesh = m_props.STATextTransform.GetComponent<TextMesh>();
        if (tempTextMesh != null)
        {
            tempTextMesh.text = m_hero.BASESTAMINA.ToString() + " + " + ((int)(m_hero.BASESTAMINA * (bonusArray[1] - 1))).ToString();
        }

        tempTextMesh = m_props.KNWTextTransform.GetComponent<TextMesh>();
        if (tempTextMesh != null)
        {
            tempTextMesh.text = m_hero.BASEKNOWLEDGE.ToString() + " + " + ((int)(m_hero.BASEKNOWLEDGE * (bonusArray[2] - 1))).ToString();
        }
        
        if (m_props.WeaponValueTransform != null)
        {
            tempTextMesh = m_props.WeaponValueTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                // The held weapon's Attack follows the prefix, and 0 shows when no weapon is held;
                // the armor line below works the same with Defense.
                tempTextMesh.text = "ATK: " + weaponValue;
            }
        }

        if (m_props.ArmorValueTransform != null)
        {
            tempTextMesh = m_props.ArmorValueTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                tempTextMesh.text = "DEF: " + armorValue;
            }
        }

        if (m_props.WeaponNameTransform.gameObject != null)
        {
            tempTextMesh = m_props.WeaponNameTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                tempTextMesh.text = weaponName;
            }

            tempRend = m_props.WeaponImageTransform.GetComponent<SpriteRenderer>();
            if (tempRend != null)
            {
                tempRend.sprite = weaponImage;
            }

            // The cached description mesh gets character size 10 before TextWrap is called on its
            // panel.
            m_weapDescMesh.text = weaponDescription;
            m_weapDescMesh.characterSize = 10;
            m_weapDesc.TextWrap();
        }

        if (m_props.WeaponElementIconTransform != null)
        {
            tempRend = m_props.WeaponElementIconTransform.GetComponent<SpriteRenderer>();
            if (tempRend != null)
            {
                tempRend.sprite = weaponElementImage;
            }
        }

        if (m_props.ArmorNameTransform.gameObject != null)
        {
            tempTextMesh = m_props.ArmorNameTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                tempTextMesh.text = armorName;
            }

            tempRend = m_props.ArmorImageTransform.GetComponent<SpriteRenderer>();
            if (tempRend != null)
            {
                tempRend.sprite = armorImage;
            }

            m_armoDescMesh.text = armorDescription;
            m_armoDescMesh.characterSize = 10;
            m_armoDesc.TextWrap();
        }

        if (m_props.ArmorElementIconTransform != null)
        {
            tempRend = m_props.ArmorElementIconTransform.GetComponent<SpriteRenderer>();
            if (tempRend != null)
            {
                tempRend.sprite = armorElementImage;
            }
        }
    }

    private void _OnSelectItemArmory(Item item)
    {
        // A null item clears the sprite, border, name, description and spec texts.
        if (item != null)
        {
            m_props.ItemSpriteTransform.GetComponent<SpriteRenderer>().sprite = item.Icon;
            // The border child's sprite marks the item as a weapon or armor.
            if (item is Weapon)
            {
                m_props.ItemSpriteTransform.FindChild("border").GetComponent<SpriteRenderer>().sprite = ResourceLoader.GetResource(SpriteID.WeaponIconBorder);
            }
            else if (item is Armor)
            {
                m_props.ItemSpriteTransform.FindChild("border").GetComponent<SpriteRenderer>().sprite = ResourceLoader.GetResource(SpriteID.ArmorIconBorder);
            }

            string itemName = item.Name;
            itemName = itemName.Replace("__", " ");
            itemName = itemName.Replace("_", " ");
            m_props.ItemNameTransform.GetComponent<TextMesh>().text = itemName;

            m_selectedDescMesh.text = item.Description;
            // The description uses character size 14 here, the spec text 13, and the equip screens
            // 10.
            m_selectedDescMesh.characterSize = 14;
            m_selectedDesc.TextWrap();

            if (m_selectedSpecMesh != null)
            {
                string weaponText = string.Empty;
                string elementText = string.Empty;

                string atkText = string.Empty;
                string defText = string.Empty;

                // The spec text is two lines: "ATK:" or "DEF:" with the value, then "Element:"
                // with the item's element.
                if (item is Weapon)
                {
                    atkText = "ATK: " + ((Weapon)item).Attack;
                    elementText = "Element: " + ((Weapon)item).Element;
                    weaponText = atkText + "\n" + elementText;
                }
                else if(item is Armor)
                {
                    defText = "DEF: " + ((Armor)item).Defense;
                    elementText = "Element: " + ((Armor)item).Element;
                    weaponText = defText + "\n" + elementText;
                }
                
                m_selectedSpecMesh.text = weaponText;
                m_selectedSpecMesh.characterSize = 13;
                m_selectedSpec.TextWrap();
            }
        }
        else
        {
            m_props.ItemSpriteTransform.GetComponent<SpriteRenderer>().sprite = null;
            m_props.ItemSpriteTransform.FindChild("border").GetComponent<SpriteRenderer>().sprite = null;
            m_props.ItemNameTransform.GetComponent<TextMesh>().text = string.Empty;

            m_selectedDescMesh.text = string.Empty;

            // The clearing branch writes m_selectedSpecMesh without the null check used above.
            m_selectedSpecMesh.text = string.Empty;
        }
        
    }

    private void _OnSelectHeroArmory(NewHero hero)
    {
        // Shares the weapon and armor description meshes with the equip view; a null hero leaves
        // every field unchanged.
        float[] bonusArray = { 1, 1, 1 };

        string weaponName = string.Empty;
        string weaponDescription = string.Empty;
        Sprite weaponImage = null;
        Sprite weaponElementImage = null;

        string armorName = string.Empty;
        string armorDescription = string.Empty;
        Sprite armorImage = null;
        Sprite armorElementImage = null;

        float weaponValue = 0;
        float armorValue = 0;

        if (hero != null)
        {
            if (hero.EquippedWeapon != null)
            {
                Weapon weapon = hero.EquippedWeapon;
                bonusArray[0] *= weapon.ABILITY_BONUS;
                bonusArray[1] *= weapon.STAMINA_BONUS;
                bonusArray[2] *= weapon.KNOWLEDGE_BONUS;
                weaponName = weapon.Name;
                weaponName = weaponName.Replace("__", " ");
                weaponName = weaponName.Replace("_", " ");
                weaponDescription = weapon.Description;
                weaponImage = weapon.Icon;
                weaponElementImage = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(weapon.Element));

                weaponValue = weapon.Attack;
            }
            
            if (hero.EquippedArmor != null)
            {
                Armor armor = hero.EquippedArmor;
                bonusArray[0] *= armor.ABILITY_BONUS;
                bonusArray[1] *= armor.STAMINA_BONUS;
                bonusArray[2] *= armor.KNOWLEDGE_BONUS;
                armorName = armor.Name;
                armorName = armorName.Replace("__", " ");
                armorName = armorName.Replace("_", " ");
                armorDescription = armor.Description;
                armorImage = armor.Icon;
                armorElementImage = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(armor.Element));

                armorValue = armor.Defense;
            }

            // A product of exactly 0 is reset to 1.
            if (bonusArray[0] == 0)
            {
                bonusArray[0] = 1;
            }
            if (bonusArray[1] == 0)
            {
                bonusArray[1] = 1;
            }
            if (bonusArray[2] == 0)
            {
                bonusArray[2] = 1;
            }

            m_props.HeroNameTransform.GetComponent<TextMesh>().text = hero.Name;

            m_props.HeroImageTransform.GetComponent<SpriteRenderer>().sprite = ResourceLoader.GetResource(hero.Icon);

            TextMesh tempTextMesh = null;
            SpriteRenderer tempRend = null;

            tempTextMesh = m_props.ABLTextTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                // Bonuses here are the hero's own totals minus base values: ABILITY 30 with
                // BASEABILITY 20 shows "20 + 10".
                tempTextMesh.text = hero.BASEABILITY.ToString() + " + " + (hero.ABILITY - hero.BASEABILITY).ToString();
            }

            tempTextMesh = m_props.STATextTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                tempTextMesh.text = hero.BASESTAMINA.ToString() + " + " + (hero.STAMINA - hero.BASESTAMINA).ToString();
            }

            tempTextMesh = m_props.KNWTextTransform.GetComponent<TextMesh>();
            if (tempTextMesh != null)
            {
                tempTextMesh.text = hero.BASEKNOWLEDGE.ToString() + " + " + (hero.KNOWLEDGE - hero.BASEKNOWLEDGE).ToString();
            }

            if (m_props.WeaponValueTransform != null)
            {
                tempTextMesh = m_props.WeaponValueTransform.GetComponent<TextMesh>();
                if (tempTextMesh != null)
                {
                    tempTextMesh.text = "ATK: " + weaponValue;
                }
            }

            if (m_props.ArmorValueTransform != null)
            {
                tempTextMesh = m_props.ArmorValueTransform.GetComponent<TextMesh>();
                if (tempTextMesh != null)
                {
                    tempTextMesh.text = "DEF: " + armorValue;
                }
            }

            if (m_props.WeaponNameTransform.gameObject != null)
            {
                tempTextMesh = m_props.WeaponNameTransform.gameObject.GetComponent<TextMesh>();
                if (tempTextMesh != null)
                {
                    tempTextMesh.text = weaponName;
                }

                tempRend = m_props.WeaponImageTransform.gameObject.GetComponent<SpriteRenderer>();
                if (tempRend != null)
                {
                    tempRend.sprite = weaponImage;
                }


                // Description meshes come from _InitializeInformationPanel, which must have run
                // for this layout.
                m_weapDescMesh.text = weaponDescription;
                m_weapDescMesh.characterSize = 10;
                m_weapDesc.TextWrap();
            }

            if (m_props.WeaponElementIconTransform != null)
            {
                tempRend = m_props.WeaponElementIconTransform.GetComponent<SpriteRenderer>();
                if (tempRend != null)
                {
                    tempRend.sprite = weaponElementImage;
                }
            }

            if (m_props.ArmorNameTransform.gameObject != null)
            {
                tempTextMesh = m_props.ArmorNameTransform.gameObject.GetComponent<TextMesh>();
                if (tempTextMesh != null)
                {
                    tempTextMesh.text = armorName;
                }

                tempRend = m_props.ArmorImageTransform.gameObject.GetComponent<SpriteRenderer>();
                if (tempRend != null)
                {
                    tempRend.sprite = armorImage;
                }

                m_armoDescMesh.text = armorDescription;
                m_armoDescMesh.characterSize = 10;
                m_armoDesc.TextWrap();
            }

            if (m_props.ArmorElementIconTransform != null)
            {
                tempRend = m_props.ArmorElementIconTransform.GetComponent<SpriteRenderer>();
                if (tempRend != null)
                {
                    tempRend.sprite = armorElementImage;
                }
            }
        }
    }

    private void _InitializePanels()
    {
        if (m_equipRoot != null || m_armoryRoot != null)
        {
            // The information panel is built first so the meshes exist before _PopulateList's
            // automatic first tap renders into them.
            this._InitializeInformationPanel();

            Transform sliderTrans = m_props.SliderTransform;
            if (sliderTrans != null)
            {
                Transform temp = m_props.SliderTransform;
                if (temp != null)
                {
                    m_slider = temp.gameObject.AddComponent<UISlider>();
                    // PositionPercentage starts at 1, and _PopulateList resets it to 1 for every
                    // new list.
                    m_slider.Initialize(0.825f);
                    m_slider.PositionPercentage = 1;

                    // The slider needs a "BG" child for its sprite swap; its prefab sprite is kept
                    // as the untapped look.
                    Transform tempTransform = temp.FindChild("BG");
                    if (tempTransform != null)
                    {
                        m_scrollBarRenderer = tempTransform.GetComponent<SpriteRenderer>();
                        if (m_scrollBarRenderer != null)
                        {
                            m_unTappedSprite = m_scrollBarRenderer.sprite;
                        }

                        m_tappedSprite = ResourceLoader.GetResource(SpriteID.SliderSelected);
                    }
                }

                Transform panelTransform = m_props.PanelTransform;
                if (panelTransform != null)
                {
                    // The vertical container is bound to the slider, and both scroll buttons get
                    // colliders so _UpdateSliderButtons can hit-test them.
                    m_panelContainer = panelTransform.gameObject.AddComponent<UIPanelContainer>();
                    m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                    m_panelContainer.Slider = m_slider;
                }

                Transform scrollUpTransform = m_props.ScrollUpButtonTransform;
                if (scrollUpTransform != null)
                {
                    m_upButton = scrollUpTransform.gameObject.AddComponent<UIElement>();
                    m_upButton.InitializeCollider();
                }

                Transform scrollDownTransform = m_props.ScrollDownButtonTransform;
                if (scrollDownTransform != null)
                {
                    m_downButton = scrollDownTransform.gameObject.AddComponent<UIElement>();
                    m_downButton.InitializeCollider();
                }
            }

            // Equip layout: writes the names and icons of the hero's equipped weapon and armor,
            // with underscores turned into spaces.
            if ((m_hero != null) && (m_props != null))
            {
                TextMesh tempTextMesh = null;
                SpriteRenderer tempRenderer = null;

                if (m_hero.EquippedWeapon != null)
                {
                    if (m_props.WeaponNameTransform.gameObject != null)
                    {
                        tempTextMesh = m_props.WeaponNameTransform.gameObject.GetComponent<TextMesh>();
                        if (tempTextMesh != null)
                        {
                            string tempString = m_hero.EquippedWeapon.Name;
                            tempString = tempString.Replace("__", " ");
                            tempString = tempString.Replace("_", " ");
                            tempTextMesh.text = tempString;
                        }

                        tempRenderer = m_props.WeaponImageTransform.gameObject.GetComponent<SpriteRenderer>();
                        if (tempRenderer != null)
                        {
                            tempRenderer.sprite = m_hero.EquippedWeapon.Icon;
                        }
                    }
                }

                if (m_hero.EquippedArmor != null)
                {
                    if (m_props.ArmorImageTransform.gameObject != null)
                    {
                        tempTextMesh = m_props.ArmorNameTransform.gameObject.GetComponent<TextMesh>();
                        if (tempTextMesh != null)
                        {
                            string tempString = m_hero.EquippedArmor.Name;
                            tempString = tempString.Replace("__", " ");
                            tempString = tempString.Replace("_", " ");
                            tempTextMesh.text = tempString;
                        }

                        tempRenderer = m_props.ArmorImageTransform.gameObject.GetComponent<SpriteRenderer>();
                        if (tempRenderer != null)
                        {
                            tempRenderer.sprite = m_hero.EquippedArmor.Icon;
                        }
                    }
                }
            }

            // The list is filled last, after the container and slider exist.
            this._PopulateList();
        }
    }

    private void _PopulateList()
    {
        if (m_panelContainer != null)
        {
            // Clears the old panels and resets the slider so each tab opens at the same scroll
            // position.
            m_panelContainer.ClearContainer();
            m_slider.PositionPercentage = 1;

            // New dictionaries drop entries for panels from the previous list.
            m_itemToObjDict = new Dictionary<GameObject, Item>();
            m_heroToObjDict = new Dictionary<GameObject, NewHero>();

            switch (m_tabSelected)
            {
                case TabType.Weapons:
                {
                    // Reads the inventory tab on every switch, so items returned by _UnequipItems
                    // appear after a repopulate.
                    m_weaponList = GameManager.Instance.Inventory.WeaponsTab;
                    if (m_weaponList != null)
                    {
                        for (int i = 0; i < m_weaponList.Count; i++)
                        {
                            m_panelContainer.AddPanel(this._CreatePanel(m_weaponList[i]));
                        }
                    }
                    break;
                }
                case TabType.Armor:
                {
                    m_armorList = GameManager.Instance.Inventory.ArmorsTab;
                    if (m_armorList != null)
                    {
                        for (int i = 0; i < m_armorList.Count; i++)
                        {
                            m_panelContainer.AddPanel(this._CreatePanel(m_armorList[i]));
                        }
                    }
                    break;
                }
                case TabType.Units:
                {
                    // ToList copies the unlocked heroes into the list field.
                    m_heroList = UnitBuilder.GetUnlockedHeroList().ToList();
                    if (m_heroList != null)
                    {
                        for (int i = 0; i < m_heroList.Count; i++)
                        {
                            m_panelContainer.AddPanel(this._CreatePanel(m_heroList[i]));
                        }
                    }
                    break;
                }
            }   

            // On the armory layout the first panel is selected automatically so the info screen is
            // never blank; the equip layout waits for a tap.
            if (m_panelContainer.PanelCount > 0 && m_hero == null)
            {
                this._OnPanelItemTapArmory(m_panelContainer.GetPanels()[0].gameObject, null);
            }

            // Text in the new panels gets the masked shader and GUI sorting layer.
            this._InitializeTexts(m_panelContainer.transform);

            // The slider is shown only when the list is long enough to scroll.
            this._SliderSetActive(m_panelContainer.IsPanelScrollable);
        }
    }

    private void _SliderSetActive(bool isActive)
    {
        if (m_slider == null || m_slider.gameObject == null)
        {
            return;
        }

        m_slider.gameObject.SetActive(isActive);

        // The down button's parent is hidden along with the slider.
        if (m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null)
        {
            return;
        }

        m_downButton.transform.parent.gameObject.SetActive(isActive);
    }

    private UIPanel _CreatePanel(Item item)
    {
        GameObject modelResource = ResourceLoader.GetResource(PrefabID.ItemPanelEquip);
        // A null prefab yields null, which AddPanel receives unchanged.
        if (modelResource != null)
        {
            modelResource.name = item.Name; 
            UIPanel uiPanel = modelResource.AddComponent<UIPanel>();
            uiPanel.Initialize();
            uiPanel.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.PanelResearchSelected), false);
            // Armory layout: every item panel is tappable.
            if (m_hero == null)
            {
                uiPanel.SetDelegate(this._OnPanelItemTapArmory);
            }

            Transform temp = modelResource.transform.FindChild("root");
            if (temp != null)
            {
                SpriteRenderer rend = temp.GetComponent<SpriteRenderer>();
                // Equip layout: only items the hero can equip get the clear background and a tap
                // delegate; the others get the not-clear background and no delegate.
                if (m_hero != null)
                {
                    // Items on these tabs are cast to Equipment to ask IsEquippableBy.
                    Equipment equip = (Equipment)item;
                    if (equip.IsEquippableBy(m_hero))
                    {
                        rend.sprite = ResourceLoader.GetResource(SpriteID.PanelClear);
                        uiPanel.SetDelegate(this._OnPanelItemTapEquip);
                    }
                    else
                    {
                        rend.sprite = ResourceLoader.GetResource(SpriteID.PanelNotClear);
                    }
                }
                else
                {
                    // On the armory layout, unit panels and item panels get different backgrounds.
                    if (m_tabSelected == TabType.Units)
                    {
                        rend.sprite = ResourceLoader.GetResource(SpriteID.Equ_UnitPanel);
                    }
                    else
                    {
                        rend.sprite = ResourceLoader.GetResource(SpriteID.Equ_BlankPanel);
                    }
                }
            }

            temp = modelResource.transform.FindChild("root/Item");
            if (temp != null)
            {
                SpriteRenderer spriteRend = temp.GetComponent<SpriteRenderer>();
                if (spriteRend != null)
                {
                    spriteRend.sprite = item.Icon;
                }
            }

            temp = modelResource.transform.FindChild("root/element");
            if (temp != null)
            {
                SpriteRenderer spriteRend = temp.GetComponent<SpriteRenderer>();
                if (spriteRend != null && item != null)
                {
                    if (item is Weapon)
                    {
                        // Weapons and armor each show their element as an affinity sprite; other
                        // item types leave that sprite unchanged.
                        spriteRend.sprite = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(((Weapon)item).Element));
                    }
                    else if (item is Armor)
                    {
                        spriteRend.sprite = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(((Armor)item).Element));
                    }
                }
            }

            temp = modelResource.transform.FindChild("root/Name");
            if (temp != null)
            {
                TextMesh textMesh = temp.GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    string tempString = item.Name;
                    tempString = tempString.Replace("__", " ");
                    tempString = tempString.Replace("_", " ");
                    textMesh.text = tempString;
                }
            }

            temp = modelResource.transform.FindChild("root/baseValue");
            if (temp != null)
            {
                TextMesh textMesh = temp.GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    if (item is Weapon)
                    {
                        Weapon weap = (Weapon)item;
                        textMesh.text = "ATK: " + weap.Attack;
                    }
                    else if (item is Armor)
                    {
                        Armor arm = (Armor)item;
                        textMesh.text = "DEF: " + arm.Defense;
                    }
                }
            }

            // Registered so a tap on this panel's GameObject can find its item.
            m_itemToObjDict.Add(modelResource, item);

            return uiPanel;
        }

        return null;
    }

    private UIPanel _CreatePanel(NewHero hero)
    {
        GameObject modelResource = ResourceLoader.GetResource(PrefabID.UnitPanel);
        if (modelResource != null)
        {
            modelResource.name = hero.Name;
            UIPanel uiPanel = modelResource.AddComponent<UIPanel>();
            uiPanel.Initialize();
            uiPanel.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.PanelResearchSelected), false);
            // Hero panels get the handler for the current layout.
            if (m_hero != null)
            {
                uiPanel.SetDelegate(this._OnPanelItemTapEquip);
            }
            else
            {
                uiPanel.SetDelegate(this._OnPanelItemTapArmory);
            }

            Transform temp = modelResource.transform.FindChild("root");
            if (temp != null)
            {
                SpriteRenderer rend = temp.GetComponent<SpriteRenderer>();
                if (m_tabSelected == TabType.Units)
                {
                    rend.sprite = ResourceLoader.GetResource(SpriteID.Equ_UnitPanel);
                }
            }

            temp = modelResource.transform.FindChild("root/Item");
            if (temp != null)
            {
                SpriteRenderer spriteRend = temp.GetComponent<SpriteRenderer>();
                if (spriteRend != null)
                {
                    spriteRend.sprite = ResourceLoader.GetResource(hero.Icon);
                }
            }

            temp = modelResource.transform.FindChild("root/Name");
            if (temp != null)
            {
                TextMesh textMesh = temp.GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    textMesh.text = hero.Name;
                }
            }

            temp = modelResource.transform.FindChild("root/weaponName");
            if (temp != null)
            {
                TextMesh textMesh = temp.GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    if (hero.EquippedWeapon != null)
                    {
                        string nameString = hero.EquippedWeapon.Name;
                        // In the weapon name only, "__" becomes a line break and "_" a space, so
                        // "Iron__Long_Sword" shows as "Iron" over "Long Sword"; the armor name
                        // uses spaces for both.
                        nameString = nameString.Replace("__", "\n");
                        nameString = nameString.Replace("_", " ");
                        textMesh.text = nameString;
                    }
                    else
                    {
                        // An empty slot shows "None".
                        textMesh.text = "None";
                    }
                }
            }

            temp = modelResource.transform.FindChild("root/armorName");
            if (temp != null)
            {
                TextMesh textMesh = temp.GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    if (hero.EquippedArmor != null)
                    {
                        string nameString = hero.EquippedArmor.Name;
                        nameString = nameString.Replace("__", " ");
                        nameString = nameString.Replace("_", " ");
                        textMesh.text = nameString;
                    }
                    else
                    {
                        textMesh.text = "None";
                    }
                }
            }

            // Registered so a tap on this panel can find its hero.
            m_heroToObjDict.Add(modelResource, hero);

            return uiPanel;
        }

        return null;
    }

    private void _OnPanelItemTapEquip(GameObject objTapped, string text)
    {
        UIPanel uiPanel = objTapped.GetComponent<UIPanel>();
        Transform temp = null;
        Item item = null;

        // The lookup leaves item null for a panel with no entry, and m_itemHold is then kept.
        m_itemToObjDict.TryGetValue(objTapped, out item);

        if (uiPanel != null)
        {
            // The previous panel's sprite and "root/overlay" child are reset before the new panel
            // is highlighted, so only one is shown as selected.
            if (m_previousPanelTapped != null)
            {
                m_previousPanelTapped.ResetSprite();

                temp = m_previousPanelTapped.transform.FindChild("root/overlay");
                if (temp != null && temp.gameObject != null)
                {
                    temp.gameObject.SetActive(false);
                }
            }

            uiPanel.SelectSprite();

            temp = objTapped.transform.FindChild("root/overlay");
            if (temp != null && temp.gameObject != null)
            {
                temp.gameObject.SetActive(true);
            }

            m_previousPanelTapped = uiPanel;
        }

        if (item != null)
        {
            m_itemHold = item;

            // Anything that is not a Weapon is cast to Armor, so only weapon or armor panels may
            // reach this handler.
            if (m_itemHold is Weapon)
            {
                m_weaponHold = (Weapon)m_itemHold;
            }
            else
            {
                m_armorHold = (Armor)m_itemHold;
            }
        }

        // Re-renders the held pair, so picking a weapon keeps the pending armor in the stats.
        this._OnSelectItemEquip(m_itemHold);
    }

    private void _OnPanelItemTapArmory(GameObject objTapped, string text)
    {
        UIPanel uiPanel = objTapped.GetComponent<UIPanel>();
        Transform temp = null;

        if (uiPanel != null)
        {
            if (m_previousPanelTapped != null)
            {
                m_previousPanelTapped.ResetSprite();

                temp = m_previousPanelTapped.transform.FindChild("root/overlay");
                if (temp != null && temp.gameObject != null)
                {
                    temp.gameObject.SetActive(false);
                }
            }

            uiPanel.SelectSprite();

            temp = objTapped.transform.FindChild("root/overlay");
            if (temp != null && temp.gameObject != null)
            {
                temp.gameObject.SetActive(true);
            }

            m_previousPanelTapped = uiPanel;
        }

        // Units tab: switch to the primary screen and show the tapped hero.
        if (m_tabSelected == TabType.Units)
        {
            m_props.AltInfoScreenTransform.gameObject.SetActive(false);
            m_props.PrimaryInfoScreenTransform.gameObject.SetActive(true);

            NewHero tempHero = null;
            m_heroToObjDict.TryGetValue(objTapped, out tempHero);
            this._OnSelectHeroArmory(tempHero);

            temp = objTapped.transform.FindChild("root/overlay");
            if (temp != null && temp.gameObject != null)
            {
                temp.gameObject.SetActive(true);
            }
        }
        else
        {
            // Item tabs: switch to the alternate screen; a panel with no entry keeps the last held
            // item on display.
            if (m_props.PrimaryInfoScreenTransform.gameObject != null)
            {
                m_props.PrimaryInfoScreenTransform.gameObject.SetActive(false);
            }
            if ((m_props.AltInfoScreenTransform.gameObject != null))
            {
                m_props.AltInfoScreenTransform.gameObject.SetActive(true);
            }
            Item tempItem = null;
            m_itemToObjDict.TryGetValue(objTapped, out tempItem);
            if (tempItem != null)
            {
                m_itemHold = tempItem;
            }
            this._OnSelectItemArmory(m_itemHold);
        }
    }

    private void _ChangeText(Transform textTrans, string newText)
    {
        // A missing transform or TextMesh leaves the text unchanged.
        if (textTrans != null)
        {
            TextMesh textMesh = textTrans.GetComponent<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = newText;
            }
        }
    }

    private void _InitializeTexts(Transform textRoot)
    {
        if (textRoot != null)
        {
            // Only renderers that also carry a TextMesh are changed.
            MeshRenderer[] renderers = textRoot.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                TextMesh textMesh = renderers[i].transform.GetComponent<TextMesh>();
                if (textMesh != null)
                {
                    // Reading renderer.material gives each text its own material instance before
                    // the shader is swapped; the shader is loaded from Resources under
                    // "Test/MaskedText".
                    renderers[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
                    ResourceLib.ChangeSortingLayer(renderers[i].transform, "3-GUI", 10);
                }
            }
        }
    }

    private void _UpdatePanel(float deltaTime)
    {
        if (m_slider != null)
        {
            // The slider updates first so _UpdateSliderButtons sees its current IsScrolling state
            // before the container moves.
            m_slider.UpdateSlider(deltaTime);

            this._UpdateSliderButtons();
        }

        if (m_panelContainer != null)
        {
            m_panelContainer.UpdateContainer(deltaTime);
        }
    }

    private void _UpdateSliderButtons()
    {
        if (m_slider != null)
        {
            if (m_slider.IsScrolling == false)
            {
                // With exactly one touch on the up or down button, that finger is handed to the
                // slider.
                if (TapHandler.TouchCount == 1)
                {
                    if (UIManager.Instance != null)
                    {
                        TapHandler.Touch tempTouch = TapHandler.GetTouch(0);

                        Vector3 worldPos = UIManager.Instance.ScreentoWorldPos(tempTouch.position);
                        // The scroll buttons are created together with the container, and this
                        // runs only when the slider exists.
                        if (m_upButton.IsHit(worldPos) == true || m_downButton.IsHit(worldPos) == true)
                        {
                            m_slider.SetTouchID(tempTouch.fingerId);
                        }
                    }
                }

                // The scroll bar shows the tapped sprite only while scrolling.
                if (m_scrollBarRenderer != null)
                {
                    m_scrollBarRenderer.sprite = m_unTappedSprite;
                }
            }
            else
            {
                if (m_scrollBarRenderer != null)
                {
                    m_scrollBarRenderer.sprite = m_tappedSprite;
                }
            }
        }
    }

    #endregion

    #region Button Functions

    private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg)
    {
        // The start delegate receives the tappability check and the end delegate the action; a
        // null clicked sprite is passed as is.
        if (buttonTrans != null)
        {
            TapButton button = buttonTrans.gameObject.AddComponent<TapButton>();
            button.Initialize(UIButton.ButtonTypes.NONE);
            button.UseSpriteChangeAnimation(clickedSprite);
            button.SetStartDelegate(startDeleg);
            button.SetEndDelegate(tDeleg);
        }
    }

    public bool _OnBackButtonTap()
    {
        // With an animation, the exit waits for the closing scale; otherwise the scene exits
        // immediately. True is returned either way.
        if (m_scaleAnim != null)
        {
            m_scaleAnim.StartScaleDownAnimation(this._ExitScene);
        }
        else
        {
            this._ExitScene();
        }

        return true;
    }

    private void _ExitScene()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }

    private bool _IsEquipTappable()
    {
        // True once any list panel has been highlighted.
        if (m_previousPanelTapped == null)
        {
            return false;
        }

        return true;
    }

    private bool _IsWeaponTabTappable()
    {
        // Each tab's start check is false while that tab is already selected.
        if (m_tabSelected == TabType.Weapons)
        {
            return false;
        }

        return true;
    }

    private bool _IsArmorTabTappable()
    {
        if (m_tabSelected == TabType.Armor)
        {
            return false;
        }

        return true;
    }

    private bool _IsUnitTabTappable()
    {
        if (m_tabSelected == TabType.Units)
        {
            return false;
        }

        return true;
    }

    private bool _OnEquipButtonTap()
    {
        // Equipping happens after the closing animation and ends by exiting the scene.
        if (m_scaleAnim != null)
        {
            m_scaleAnim.StartScaleDownAnimation(this._EquipItems);
        }
        else
        {
            this._EquipItems();
        }

        return true;
    }

    private bool _OnRemoveButtonTap()
    {
        // Items go back to the inventory before the holds are cleared; the view is then
        // re-rendered empty, and the list is rebuilt so returned items show.
        this._UnequipItems();

        m_itemHold = null;
        m_weaponHold = null;
        m_armorHold = null;

        this._OnSelectItemEquip(null);
        this._PopulateList();

        return true;
    }

    private bool _OnWeaponTabTap()
    {
        // Each tab tap sets the tab, refreshes the sprites and rebuilds the list.
        m_tabSelected = TabType.Weapons;

        this._ChangeTabSprites();
        this._PopulateList();

        return true;
    }

    private bool _OnArmorTabTap()
    {
        m_tabSelected = TabType.Armor;

        this._ChangeTabSprites();
        this._PopulateList();

        return true;
    }

    private bool _OnUnitTabTap()
    {
        m_tabSelected = TabType.Units;

        this._ChangeTabSprites();
        this._PopulateList();

        return true;
    }

    private void _EquipItems()
    {
        // Armory layout has no hero, so only the exit at the end runs.
        if (m_hero != null)
        {
            if (m_weaponHold != null)
            {
                // The Size member stands for "nothing equipped", so no old weapon is returned to
                // the inventory.
                WeaponID holdID = WeaponID.Size;
                bool isSameWeapon = false;

                if (m_hero.EquippedWeapon != null)
                {
                    holdID = m_hero.EquippedWeapon.ID;

                    // Holding the weapon already worn changes nothing; otherwise the current one
                    // is unequipped first.
                    if (holdID == m_weaponHold.ID)
                    {
                        isSameWeapon = true;
                    }
                    else
                    {
                        m_hero.UnequipWeapon();
                    }
                }

                // Example: the hero wears A and holds B, which the inventory contains. If
                // equipping B succeeds, one A is added back and one B removed.
                if (isSameWeapon == false && GameManager.Instance.Inventory.Contains(m_weaponHold.ID) == true)
                {
                    if (m_hero.Equip(m_weaponHold) == true)
                    {
                        if (holdID != WeaponID.Size)
                        {
                            GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(holdID, 1));
                        }
                        
                        GameManager.Instance.Inventory.RemoveItem(m_weaponHold.ID, 1);
                    } 
                }
            }

            // Armor follows the same steps as the weapon, with ArmorID.Size as the empty marker.
            if (m_armorHold != null)
            {
                ArmorID holdID = ArmorID.Size;
                bool isSameArmor = false;

                if (m_hero.EquippedArmor != null)
                {
                    holdID = m_hero.EquippedArmor.ID;

                    if (holdID == m_armorHold.ID)
                    {
                        isSameArmor = true;
                    }
                    else
                    {
                        m_hero.UnequipArmor();
                    }
                }

                if (isSameArmor == false && GameManager.Instance.Inventory.Contains(m_armorHold.ID) == true)
                {
                    if (m_hero.Equip(m_armorHold) == true)
                    {
                        if (holdID != ArmorID.Size)
                        {
                            GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(holdID, 1));
                        }
                        
                        GameManager.Instance.Inventory.RemoveItem(m_armorHold.ID, 1);
                    }     
                }
            }
        }

        // The scene exits whether or not anything was equipped.
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }

    private void _UnequipItems()
    {
        if (m_hero != null)
        {
            // Copies are returned by ID before unequipping, because the IDs are read from the
            // equipped items.
            if (m_hero.EquippedArmor != null)
            {
                GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(m_hero.EquippedArmor.ID, 1));
            }
            if (m_hero.EquippedWeapon != null)
            {
                GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(m_hero.EquippedWeapon.ID, 1));
            }

            m_hero.UnequipWeapon();
            m_hero.UnequipArmor();
        }
    }

    /// <summary>
    /// Also runs every frame once opening is done. The select label shows the tab enum name, and the
    /// Units tab is optional because the equip layout has none.
    /// </summary>
    private void _ChangeTabSprites()
    {
        if (m_props.SelectLabelTransform != null)
        {
            TextMesh textMesh = m_props.SelectLabelTransform.gameObject.GetComponent<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = m_tabSelected.ToString();
            }
        }

        // The label is set before this check; without both the weapon and armor tabs, no sprites
        // change.
        if (m_props.WeaponTabTransform == null || m_props.ArmorTabTransform == null)
        {
            return;
        }

        Sprite weaponSprite = null;
        Sprite armorSprite = null;
        Sprite unitSprite = null;

        // Exactly one tab gets its selected sprite; Size has no case and would leave all three
        // null.
        switch (m_tabSelected)
        {
            case TabType.Weapons:
                {
                    weaponSprite = ResourceLoader.GetResource(SpriteID.Equ_WeaponSelected);
                    armorSprite = ResourceLoader.GetResource(SpriteID.Equ_ArmorUnselected);
                    unitSprite = ResourceLoader.GetResource(SpriteID.Equ_UnitUnselected);
                    break;
                }
            case TabType.Armor:
                {
                    weaponSprite = ResourceLoader.GetResource(SpriteID.Equ_WeaponUnselected);
                    armorSprite = ResourceLoader.GetResource(SpriteID.Equ_ArmorSelected);
                    unitSprite = ResourceLoader.GetResource(SpriteID.Equ_UnitUnselected);
                    break;
                }
            case TabType.Units:
                {
                    weaponSprite = ResourceLoader.GetResource(SpriteID.Equ_WeaponUnselected);
                            armorSprite = ResourceLoader.GetResource(SpriteID.Equ_ArmorUnselected);
                    unitSprite = ResourceLoader.GetResource(SpriteID.Equ_UnitSelected);
                    break;
                }
        }

        SpriteRenderer spriteRend = null;

        spriteRend = m_props.WeaponTabTransform.GetComponent<SpriteRenderer>();
        if (spriteRend != null)
        {
            spriteRend.sprite = weaponSprite;
        }

        spriteRend = m_props.ArmorTabTransform.GetComponent<SpriteRenderer>();
        if (spriteRend != null)
        {
            spriteRend.sprite = armorSprite;
        }

        if (m_props.UnitTabTransform != null)
        {
            spriteRend = m_props.UnitTabTransform.GetComponent<SpriteRenderer>();
            if (spriteRend != null)
            {
                spriteRend.sprite = unitSprite;
            }
        }
    }

    #endregion

    #region Animation Manager

    protected void _CreateAnimationManager()
    {
        // The manager is created under the name in MANAGER_NAME_ANIM, registered with AddUnit and
        // then initialized; _Initialize calls this first.
        m_animManager = ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
        this.AddUnit(m_animManager);

        m_animManager.Initialize();
    }

    #endregion

}
