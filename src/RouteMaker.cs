/*
 * Builds and caches travel routes between planets. CreateRouteClass records each linked pair in a
 * shared 51-by-51 adjacency matrix and stores evenly spaced dots between the two planets' world
 * positions. GetRouteDots finds those dots in either direction, PathCollective chains them along a
 * multi-leg path, and GetUnlockedAdjacentPlanets reads the matrix for travellable neighbours.
 * CreateLines draws one line per path leg. All state is static, so lookups find nothing until
 * routes have been created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RouteMaker
{
    /// <summary>
    /// The static cache of created routes. A repeated origin and destination pair adds a second
    /// entry, and lookups return the first match.
    /// </summary>
    private static List<RouteClass> m_routeClassList = new List<RouteClass>();
    /// <summary>
    /// Stays null until the first route is created. Each cell holds a step count, with 0 meaning no
    /// link, and planet IDs must be below 51 to index it.
    /// </summary>
    private static int[,] m_adjMat = null;

    /// <summary>
    /// Replaces only the route list. The adjacency matrix keeps its entries, so
    /// GetUnlockedAdjacentPlanets still reports the earlier links.
    /// </summary>
    public static void ResetClassList()
    {
        m_routeClassList = new List<RouteClass>();
    }

    /// <summary>
    /// Returns a list of adjacent unlocked planets of the given planet.
    /// </summary>
    public static NewPlanet[] GetUnlockedAdjacentPlanets(PlanetID pID)
    {
        if(m_adjMat == null)
        {
            return null;
        }

        List<NewPlanet> reqList = new List<NewPlanet>();

        // Scans the whole row for pID. Each nonzero cell marks a neighbour, which is kept only if
        // PlanetBuilder returns it and it is travellable.
        for(int i = 0; i < 51; i++)
        {
            if(m_adjMat[(int)pID,i] != 0)
            {
                NewPlanet cPlanet = PlanetBuilder.GetPlanet((PlanetID)i);
                if(cPlanet != null && cPlanet.IsTravellable)
                {
                    reqList.Add(cPlanet);
                }
            }
        }

        return reqList.ToArray();
    }

    public static void CreateRouteClass(NewPlanet origin, NewPlanet destination)
    {
        // The is-checks are false for null, so a null origin or destination ends the call with
        // nothing recorded.
        if (!(origin is NewPlanet) || !(destination is NewPlanet))
            return;

        if (DatabaseManager.Instance == null)
            return;

        NewPlanet cOrigin = origin;
        NewPlanet cDestination = destination;

        // An int.MaxValue result from CheckRouteTo is treated as unreachable, so neither the
        // matrix nor the list changes.
        int count = origin.CheckRouteTo(destination);
        if (count == int.MaxValue)
            return;

        //CREATES ADJACENCY MATRIX
        if(m_adjMat == null)
        {
            m_adjMat = new int[51,51];
        }
        int cOriginInt = (int)cOrigin.ID;
        int cDestinationInt = (int)cDestination.ID;
        // The count is written both ways so the matrix stays symmetric and each planet sees the
        // other as adjacent. A count of 0 would read as no link.
        m_adjMat[cOriginInt, cDestinationInt] = count;
        m_adjMat[cDestinationInt, cOriginInt] = count;

        //CREATES ROUTE DOTS
        List<Vector3> routeDots = new List<Vector3>();
        Vector3 dot = Vector3.zero;
        // The loop makes count + 1 dots, with t running from 0 to 1, so both endpoints are
        // included. For example, with a count of 4, t takes the values 0, 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < count + 1; i++)
        {
            Vector3 cTempPos = (Vector3)DatabaseManager.Instance.GetPlanetWorldPos(cOrigin.ID);
            Vector3 cNextPos = (Vector3)DatabaseManager.Instance.GetPlanetWorldPos(cDestination.ID);

            dot = Vector3.Lerp(cTempPos, cNextPos, (1.0f / count) * i );

            routeDots.Add(dot);
        }

        //CREATES ROUTECLASS
        m_routeClassList.Add(new RouteClass(origin, destination, routeDots));
    }

    /// <summary>
    /// Returns the route dots between the two given planets.
    /// </summary>
    public static List<Vector3> GetRouteDots(NewPlanet origin, NewPlanet destination)
    {
        for (int i = 0; i < m_routeClassList.Count; i++)
        {
            // A forward match returns the cached list itself, so callers that edit it change the
            // stored route. A reverse match instead returns a reversed copy, leaving the cached
            // order intact.
            if (m_routeClassList[i].Origin == origin && m_routeClassList[i].Destination == destination)
            {
                return m_routeClassList[i].Dots;
            }
            else if (m_routeClassList[i].Origin == destination && m_routeClassList[i].Destination == origin)
            {
                List<Vector3> temp = m_routeClassList[i].Dots.ToList();
                temp.Reverse();
                return temp;
            }
        }

        Debug.Log("NO SUCH COMBINATION EXISTS | " + origin.Name + ", " + destination.Name);
        // Returns null when no route exists, and PathCollective then returns null as well.
        return null;
    }

    /// <summary>
    /// Returns collective route dots from the given path.
    /// </summary>
    public static List<Vector3> PathCollective(NewPathFinder.Path path)
    {
        if (path.origin  == null || path.destination == null)
            return null;

        List<Vector3> temp = new List<Vector3>();

        for (int i = 0; i < path.path.Count; i ++)
        {
            // Leg i runs from the previous path node, or from the origin for the first leg, to
            // path.path[i]. One missing leg makes the whole result null.
            if (GetRouteDots(i == 0 ? path.origin : path.path[i - 1], path.path[i]) == null)
                return null;

            if(i == 0)
            {
                foreach (Vector3 vector in GetRouteDots(path.origin, path.path[i]))
                {
                    temp.Add(vector);
                }
            }
            else
            {
                foreach (Vector3 vector in GetRouteDots(path.path[i - 1], path.path[i]))
                {
                    temp.Add(vector);
                }
            }

        }

        // Dots are appended leg after leg, so each junction planet appears twice: as the end of
        // one leg and the start of the next. An empty path list yields an empty list.
        return temp;
    }

    public static List<GameObject> CreateLines(NewPathFinder.Path path, Color color, Transform lineParent)
    {
        if (path.origin == null || path.destination == null)
            return null;

        List<GameObject> tempList = new List<GameObject>();
        Vector2 tempPos = Vector2.zero;
        Vector2 nextPos = Vector2.zero;

        for (int i = 0; i < path.path.Count; i++)
        {
            GameObject tempObj = null;
            if (i == 0)
            {
                tempObj = GameManager.Instance.GetPlanetObj(path.origin);
            }
            else
            {
                tempObj = GameManager.Instance.GetPlanetObj(path.path[i - 1]);
            }

            // A missing planet object ends the whole call with null, so none of the lines made for
            // earlier legs are returned.
            if (tempObj == null)
                return null;
            // Positions are cut to Vector2, so SetPosition receives each point with z set to 0.
            tempPos = (Vector2)tempObj.transform.position;

            GameObject nextObj = GameManager.Instance.GetPlanetObj(path.path[i]);
            if (nextObj == null)
                return null;
            nextPos = (Vector2)nextObj.transform.position;

            GameObject ret = ResourceLoader.GetResource(PrefabID.Line);
            LineRenderer lineRenderer = ret.GetComponent<LineRenderer>();
            lineRenderer.SetPosition(0, tempPos);
            lineRenderer.SetPosition(1, nextPos);
            lineRenderer.SetWidth(30f, 30f);
            // color is a struct parameter, so forcing alpha to 0.5 changes only this local copy,
            // not the caller's value.
            color.a = 0.5f;
            lineRenderer.SetColors(color, color);
            ret.transform.parent = lineParent;

            tempList.Add(ret);
        }

        return tempList;
    }
}
