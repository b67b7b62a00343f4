/*
 * Builds a faded copy of a hero's UI icon to stand for a hero reserved at a planet, and can later
 * move the hero there. The constructor clones the icon that GameUIManager returns for the hero,
 * makes the clone a child of the original, hides the clone's border and fades its unit image.
 * Replace passes the hero and the planet's idle area to NewMediator.
 */
using UnityEngine;

public class Ghost
{
    private const string BORDER_PATH = "Icon/Border";
    private const string UNIT_ICON_PATH = "Icon/UnitIcon";
    protected NewHero m_hero;
    protected NewPlanet m_location;
    protected GameObject m_icon;

    public Ghost(NewHero hero, NewPlanet reservation)
    {
        m_hero = hero;
        m_location = reservation;

        // With no icon found the constructor stops here, so Icon stays null while ID, Location and
        // Replace still work.
        UnitIcon animator = GameUIManager.Instance.GrabIcon(hero.ID);
        if (animator == null)
        {
            Debug.Log("no icon");
            return;
        }
        GameObject template = animator.gameObject;
        if (template != null)
        {
            //create the ghost;
            m_icon = Object.Instantiate(template) as GameObject;
            //set the name
            m_icon.name = "Ghost of " + hero.Name;
            //child the ghost to the original icon
            m_icon.transform.parent = template.transform;
            Transform border = m_icon.transform.FindChild(BORDER_PATH);
            if (border != null)
            {
                border.gameObject.SetActive(false);
            }
            Transform fac = m_icon.transform.FindChild(UNIT_ICON_PATH);
            if (fac != null)
            {
                // A white tint keeps the texture's own colours and only lowers opacity to 40%.
                fac.renderer.material.color = new Color(1, 1, 1, .4f);
            }
        }
    }
    public HeroID ID
    {
        get
        {
            return m_hero.ID;
        }
    }
    public GameObject Icon
    {
        get
        {
            return m_icon;
        }
    }

    public NewPlanet Location
    {
        get
        {
            return m_location;
        }
    }
    public bool Replace()
    {
        // Returns whatever NewMediator.SetLocation reports; the ghost icon is not removed here.
        return NewMediator.SetLocation(m_hero, m_location.IdleArea);
    }
}
