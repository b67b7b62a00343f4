/*
 * Holds Inspector-assigned Transform references for a gather panel. These cover the scrollable
 * list and its buttons, a hero readout with three stat texts and a turns counter, a requirements
 * panel with race icons and stat texts, and a rewards panel with gatherable icons and stat texts.
 * Other code reads them through getters that return the live scene objects, or null for unfilled
 * slots. Two of the references are arrays rather than single Transforms.
 */
using UnityEngine;

public class GatherPanelProperties : MonoBehaviour
{
    [SerializeField] private Transform m_centerTransform;
    [SerializeField] private Transform m_sliderTransform;
    [SerializeField] private Transform m_scrollUpTransform;
    [SerializeField] private Transform m_scrollDownTransform;
    [SerializeField] private Transform m_reqPanelTransform;
    [SerializeField] private Transform m_rewPanelTransform;
    [SerializeField] private Transform m_gatherButtonTransform;
    [SerializeField] private Transform m_heroIconTransform;
    [SerializeField] private Transform m_heroNameTransform;
    /// <summary>
    /// The hero, requirement and reward fields each come as an ABL, STA and KNW text triple. The
    /// properties drop the Text part of the field names, so HeroABLTransform reads
    /// m_heroABLTextTransform.
    /// </summary>
    [SerializeField] private Transform m_heroABLTextTransform;
    [SerializeField] private Transform m_heroSTATextTransform;
    [SerializeField] private Transform m_heroKNWTextTransform;
    [SerializeField] private Transform m_turnsTextTransform;
    /// <summary>
    /// The initializer gives a newly added component four empty slots, but Unity then replaces the
    /// array with the one saved in the Inspector. Its length is therefore whatever was serialized,
    /// so callers should check Length rather than assume four.
    /// </summary>
    [SerializeField] private Transform[] m_raceIconsTransforms = new Transform[4];
    [SerializeField] private Transform m_reqABLTextTransform;
    [SerializeField] private Transform m_reqSTATextTransform;
    [SerializeField] private Transform m_reqKNWTextTransform;
    /// <summary>
    /// Sized to four in the same way as the race icons. The two arrays are independent, and nothing
    /// here keeps their lengths equal.
    /// </summary>
    [SerializeField] private Transform[] m_gatherableIconTransforms = new Transform[4];
    [SerializeField] private Transform m_rewABLTextTransform;
    [SerializeField] private Transform m_rewSTATextTransform;
    [SerializeField] private Transform m_rewKNWTextTransform;
    [SerializeField] private Transform m_leftBorderTransform;
    [SerializeField] private Transform m_rightBorderTransform;
    [SerializeField] private Transform m_topBorderTransform;
    [SerializeField] private Transform m_backButtonTransform;

    public Transform CenterTransform
    {
        get { return this.m_centerTransform; }
    }

    public Transform SliderTransform
    {
        get { return this.m_sliderTransform; }
    }

    public Transform ScrollUpButtonTransform
    {
        get { return this.m_scrollUpTransform; }
    }

    public Transform ScrollDownButtonTransform
    {
        get { return this.m_scrollDownTransform; }
    }

    public Transform ReqPanelTransform
    {
        get { return this.m_reqPanelTransform; }
    }

    public Transform RewPanelTransform
    {
        get { return this.m_rewPanelTransform; }
    }

    public Transform GatherButtonTransform
    {
        get { return this.m_gatherButtonTransform; }
    }

    public Transform HeroIconTransform
    {
        get { return this.m_heroIconTransform; }
    }

    public Transform HeroNameTransform
    {
        get { return this.m_heroNameTransform; }
    }

    public Transform HeroABLTransform
    {
        get { return this.m_heroABLTextTransform; }
    }

    public Transform HeroSTATransform
    {
        get { return this.m_heroSTATextTransform; }
    }

    public Transform HeroKNWTransform
    {
        get { return this.m_heroKNWTextTransform; }
    }

    public Transform TurnsTextTransform
    {
        get { return this.m_turnsTextTransform; }
    }

    /// <summary>
    /// Returns the array itself, not a copy, so writing an element from outside changes the
    /// component's array. The same holds for GatherableIconsTransforms.
    /// </summary>
    public Transform[] RaceIconsTransforms
    {
        get { return this.m_raceIconsTransforms; }
    }

    public Transform ReqABLTransform
    {
        get { return this.m_reqABLTextTransform; }
    }

    public Transform ReqSTATransform
    {
        get { return this.m_reqSTATextTransform; }
    }

    public Transform ReqKNWTransform
    {
        get { return this.m_reqKNWTextTransform; }
    }

    public Transform[] GatherableIconsTransforms
    {
        get { return this.m_gatherableIconTransforms; }
    }

    public Transform RewABLTransform
    {
        get { return this.m_rewABLTextTransform; }
    }

    public Transform RewSTATransform
    {
        get { return this.m_rewSTATextTransform; }
    }

    public Transform RewKNWTransform
    {
        get { return this.m_rewKNWTextTransform; }
    }

    public Transform LeftBorderTransform
    {
        get { return this.m_leftBorderTransform; }
    }

    public Transform RightBorderTransform
    {
        get { return this.m_rightBorderTransform; }
    }

    public Transform TopBorderTransform
    {
        get { return this.m_topBorderTransform; }
    }

    public Transform BackButtonTransform
    {
        get { return this.m_backButtonTransform; }
    }
}
