using System;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

public static partial class Path
{
    [ReflectedDefinition]
    public static partial class Calc
    {
        // ExtendPath actually calculates the tour. It takes a graph of located & connected places (the distMap, effectively),
        // the tour so far (most recent place first), and a set of places we have seen (visited).
        internal static FSharpList<string> ExtendPath(FSharpMap<string, Tuple<string, double>[]> graph, FSharpList<string> tour, FSharpSet<string> sDone)
        {
            // The loop runs only while the tour has a head; shortestPath always passes a one-place
            // tour, and the tour only grows from there.
            while (tour.TailOrNull != null)
            {
                // The head - the first item in the list. This is what we are interested in
                var head = tour.HeadOrDefault;
                // Map the head to it's related items (places it is connected to), we get an array of them
                // (none when the head is the only place)
                var related = graph.ContainsKey(head) ? graph[head] : new Tuple<string, double>[0];
                // Capture the current set for the closure, because sDone is rebound to a new set
                // at the end of each pass.
                var visited = sDone;
                // Pick the nearest related place that has not been visited yet
                var next = ArrayModule.TryPick(
                    FSharpFunc<Tuple<string, double>, FSharpOption<string>>.FromConverter(tuple =>
                        SetModule.Contains(tuple.Item1, visited) ? null : FSharpOption<string>.Some(tuple.Item1)),
                    related);
                // The related array is sorted by ascending distance, so the first unvisited entry
                // is the nearest one. None means every place connected to the head has been seen.
                // The graph links every pair of places, so at that point the tour is complete.
                if (next == null)
                {
                    // The tour was built newest-first, so reverse it to start from the first
                    // point. For example, [C; B; A] becomes [A; B; C].
                    return ListModule.Reverse(tour);
                }
                // Unwrap the picked label; this is safe because the None case returned above.
                var item = next.Value;
                // Prepend the place so it becomes the head, making it the place the next pass
                // searches from.
                var extended = FSharpList<string>.Cons(item, tour);
                // FSharpSet is immutable, so Add returns a new set and this must be reassigned.
                // Without it the same place would be picked again and the loop would never end.
                sDone = sDone.Add(item);
                // Continue calculating the tour from the newly added place
                tour = extended;
            }
            // This is reached only when the tour passed in is empty, which shortestPath never
            // does.
            throw new MatchFailureException("C:\\Users\\developer\\Documents\\Visual Studio 2012\\Projects\\MobiFLW\\MobiFLW\\Website\\PathCalc.fs", 49, 24);
        }

        /// Find the shortest path for a set of points, with called locations
        /// This returns a list of locations with longitude and latitude, in the order
        /// that an efficient path should travel
        /// This is not neccessarily the most efficient path possible
        public static FSharpList<Tuple<string, Tuple<double, double>>> shortestPath(Tuple<string, Tuple<double, double>>[] points)
        {
            // Find distance from every point to every other point (in both directions)
            var locToLocDistances = SeqModule.ToList(
                from outerIndex in Operators.OperatorIntrinsics.RangeInt32(0, 1, points.Length - 1)
                from innerIndex in Operators.OperatorIntrinsics.RangeInt32(outerIndex + 1, 1, points.Length - 1)
                let firstName = points[outerIndex].Item1
                let firstCoords = points[outerIndex].Item2
                let secondName = points[innerIndex].Item1
                let secondCoords = points[innerIndex].Item2
                let dist = calcDist(firstCoords.Item1, firstCoords.Item2, secondCoords.Item1, secondCoords.Item2)
                from pair in new[]
                {
                    Tuple.Create(firstName, Tuple.Create(secondName, dist)),
                    Tuple.Create(secondName, Tuple.Create(firstName, dist))
                }
                select pair);

            // Pairs of location strings (labels) and locations with coordinates
            var latLong = MapModule.OfArray(points);

            // Transform the distance list into a map with location label (`string`) key and a sorted array of location label (`string`) and distance to that location (`float`) values
            var distMap = MapModule.OfSeq(
                from z in locToLocDistances.GroupBy(item => item.Item1)
                select Tuple.Create(
                    z.Key,
                    ArrayModule.SortBy(
                        FSharpFunc<Tuple<string, double>, double>.FromConverter(item => item.Item2),
                        z.Select(item => item.Item2).ToArray())));

            // This function returns a place in latLong with the given label (z), with that label (string) as key
            var locLookup = FSharpFunc<string, Tuple<string, Tuple<double, double>>>.FromConverter(
                z => Tuple.Create(z, latLong[z]));

            // The tour starts with the first point
            var startTour = FSharpList<string>.Cons(points[0].Item1, FSharpList<string>.Empty);

            // The places visited so far - the first one, where we start the tour
            var seen = new FSharpSet<string>(startTour);

            // This calculates the tour over the graph, starting from the first point, and looks up the coordinates of each place
            return ListModule.Map(locLookup, ExtendPath(distMap, startTour, seen));
        }
    }
}
