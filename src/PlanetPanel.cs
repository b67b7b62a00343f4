/*
 * Keeps the planet shown by a UI panel. Initialize(planet) stores it before the inherited
 * parameterless Initialize runs, and SetPlanet swaps it without re-initializing.
 */
using UnityEngine;

public class PlanetPanel : UIPanel
{
    // Private variables
    private NewPlanet m_planet = null;

    //--------------------------------------------------------
    // Public Accessors
    //--------------------------------------------------------

    public NewPlanet Planet
    {
        get
        {
            return m_planet;
        }
    }

    //--------------------------------------------------------
    // Private Functions
    //--------------------------------------------------------

    private void _SetPlanet(NewPlanet planet)
    {
        m_planet = planet;
    }

    //--------------------------------------------------------
    // Public Functions
    //--------------------------------------------------------

    public void SetPlanet(NewPlanet planet)
    {
        _SetPlanet(planet);
    }

    public void Initialize(NewPlanet planet)
    {
        _SetPlanet(planet);
        // The planet is set first, so the parameterless Initialize can already read it through
        // Planet.
        Initialize();
    }

    private void _Initialize(NewPlanet planet)
    {
    }
}
