/*
 * Adds a route of the given distance from first to second and registers both planets with
 * RouteMaker.
 */
using UnityEngine;

public class RouteBuilder
{
	public RouteBuilder()
	{
	}

	public static void AddRoute(NewPlanet first, NewPlanet second, int distance)
	{
		if (first == null || second == null) return;

		first.AddRouteTo(second, distance);

		RouteMaker.CreateRouteClass(first, second);
	}
}
