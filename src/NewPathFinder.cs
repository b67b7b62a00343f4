/*
 * Finds the cheapest chain of direct planet-to-planet routes between two planets, using Dijkstra's
 * algorithm with route lengths taken from CheckRouteTo. The result is a Path holding the origin
 * and the ordered planets after it, with the total distance and final planet computed on demand.
 */
using System.Linq;
using System.Collections.Generic;

//  Dijkstra's shortest path algorithm implementation
//  Source http://www.geeksforgeeks.org/greedy-algorithms-set-6-dijkstras-shortest-path-algorithm/
public class NewPathFinder 
{
    /// <summary>
    /// The list excludes the origin and ends with the destination.
    /// </summary>
    public struct Path
    {
        public NewPlanet origin;
        public List<NewPlanet> path;

        /// <summary>
        /// Sums each hop from the previous planet. Example: origin A with path [B, C], where A to B
        /// is 3 and B to C is 2, gives 5.
        /// </summary>
        public int distance
        {
            get
            {
                NewPlanet last = origin;
                int distance = 0;
                if (path != null)
                {
                    foreach (var p in path)
                    {
                        distance += last.CheckRouteTo(p);
                        last = p;
                    }
                }
                return distance;
            }
        }

        public NewPlanet destination
        {
            get
            {
                // A null list means no route was found and gives null. An empty list means the
                // origin is itself the destination.
                return path == null ? null : (path.Count == 0 ? origin : path.Last());
            }
        }

    }
    /// <summary>
    /// A search node whose prev links lead back to the origin. The origin's node has prev null.
    /// </summary>
    private class Route
    {
        public Route prev;
        public int dist;
        public NewPlanet curr;

        public Route(Route prev, NewPlanet curr, int dist)
        {
            this.prev = prev;
            this.curr = curr;
            this.dist = dist;
        }
    }

    public static Path BuildPath(NewPlanet origin, NewPlanet destination)
    {
        return _ShortestPath(origin, destination);
    }

    /// <summary>
    /// Each round scans the whole open list for the smallest known distance. Routes are keyed by
    /// planet ID, so two planets sharing an ID would share one entry.
    /// </summary>
    private static Path _ShortestPath(NewPlanet origin, NewPlanet destination)
    {
        List<NewPlanet> queue = new List<NewPlanet>();
        Dictionary<int, Route> routes= new Dictionary<int, Route>();

        queue.Add(origin);
        routes.Add(_GetID(origin), new Route(null, origin, 0)); //0 for origin                

        Route shortest = null;
        while (queue.Count > 0)
        {
            // Find next closest structure that has not been walked
            NewPlanet next = queue.OrderBy((s) => routes[_GetID(s)].dist).First();

            int next_id = _GetID(next);

            //We found the shortest path already
            if (next == destination)
            {
                if (routes.ContainsKey(next_id))
                {
                    shortest = routes[next_id];
                }
                break;
            }

            queue.Remove(next);

            foreach (NewPlanet connection in next.Connections)
            {
                int neighbor_id = _GetID(connection);

                // Only planets in the route map are walked, so CheckRouteTo returns a stored
                // distance for each of them.
                int neighborDist = (routes[next_id].dist + next.CheckRouteTo(connection));
                if (!routes.ContainsKey(neighbor_id))
                {
                    routes.Add(neighbor_id, new Route(routes[next_id], connection, neighborDist));
                    queue.Add(connection);
                }
                else
                {
                    // A shorter way to a known planet rewrites its node in place, so later nodes
                    // built on it follow the better chain. Example: A to C direct is 10, but A to
                    // B is 3 and B to C is 2, so C is rewritten to 5 with B as its prev.
                    if (neighborDist < routes[neighbor_id].dist)
                    {
                        Route current = routes[neighbor_id];
                        current.prev = routes[next_id];
                        current.curr = connection;
                        current.dist = neighborDist;
                    }
                }
            }
        }

        // An unreachable destination gives a default Path with a null list.
        if (shortest == null) return new Path();

        Stack<NewPlanet> stack = new Stack<NewPlanet>();

        // The origin node has prev null and is never pushed. When origin and destination are the
        // same, the list is empty and the distance is 0.
        while (shortest.prev != null)
        {
            stack.Push(shortest.curr);
            shortest = shortest.prev;
        }

        Path finalPath = new Path();
        finalPath.origin = origin;
        finalPath.path = new List<NewPlanet>();
        while (stack.Count != 0)
        {
            finalPath.path.Add( stack.Pop() );
        }
        return finalPath;
    }

    private static int _GetID(NewPlanet structure)
    {
        NewPlanet s = structure;
        // A null planet maps to PlanetID.Size.
        return s == null ? (int)PlanetID.Size : (int)s.ID;
    }
}
