using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One route of the star chart as RouteMaker records it: the two planets and the dots drawn
/// between them, from origin to destination.
/// </summary>
public class RouteClass
{
	private NewPlanet		m_origin;
	private NewPlanet		m_destination;
	private List<Vector3>	m_dots;

	public RouteClass(NewPlanet origin, NewPlanet destination, List<Vector3> dots)
	{
		m_origin = origin;
		m_destination = destination;
		m_dots = dots;
	}

	public NewPlanet Origin { get { return m_origin; } }
	public NewPlanet Destination { get { return m_destination; } }
	public List<Vector3> Dots { get { return m_dots; } }
}
