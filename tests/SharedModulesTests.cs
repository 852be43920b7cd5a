/*
 * Tests the shared route, waypoint, selection, voyage and track handlers directly, with no chart
 * or UI, on instances this class wires together itself. xUnit creates a new class instance for
 * each test, so each test gets a fresh set of handlers. The constructor builds routes on waypoints
 * and selection, the voyage on routes, and tracks on the voyage. Routes are made with CreateRoute
 * followed by FinishEditRoute. The NMEA tests write sentences to a temporary file, replay them
 * through NMEAReader into the voyage, and delete the file in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class SharedModulesTests
    {
        private readonly UserObjectHandler _Waypoints = new UserObjectHandler();
        private readonly SelectionHandler _Selection = new SelectionHandler();
        private readonly RouteHandler _Routes;
        private readonly VoyageHandler _Voyage;
        private readonly TrackHandler _Tracks;

        public SharedModulesTests()
        {
            // Order matters, because each handler takes the one built before it.
            _Routes = new RouteHandler(_Waypoints, _Selection);
            _Voyage = new VoyageHandler(_Routes);
            _Tracks = new TrackHandler(_Voyage);
        }

        /// <summary>
        /// Builds a position from degrees of latitude and longitude.
        /// </summary>
        private static GlobePoint At(double lat, double lon)
        {
            return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
        }

        /// <summary>
        /// Makes a finished route named name. With waypoints, it gets one linked point per waypoint
        /// at that waypoint's position. Without, it gets three unlinked points 0.01° of latitude
        /// apart on longitude 10. The point-ID array is left at its defaults.
        /// </summary>
        private Route NewRoute(string name, params Guid[] waypoints)
        {
            Guid id = _Routes.CreateRoute(name);
            // n is the number of waypoints, or 3 when none are given.
            int n = waypoints.Length > 0 ? waypoints.Length : 3;
            GlobePoint[] positions = Enumerable.Range(0, n)
                .Select(i => waypoints.Length > 0 ? _Waypoints.UserObject(waypoints[i]).Position : At(59 + i * 0.01, 10)).ToArray();
            _Routes.FinishEditRoute(id, new Guid[n], positions, waypoints.Length > 0 ? waypoints : new Guid[n], null);
            return _Routes.Route(id);
        }

        [Fact]
        public void GeneratedNamesTakeTheLowestFreeNumberOverRoutesAndWaypoints()
        {
            // GenerateName counts routes and waypoints alike. A route under the first name, then a
            // waypoint under the second, each push the next name on, and renaming the route frees
            // the first name again.
            string first = _Routes.GenerateName("_PrefixRoute");
            Route route = NewRoute(first);
            string second = _Routes.GenerateName("_PrefixRoute");
            Assert.NotEqual(first, second);
            _Waypoints.Create(At(59, 10), second);
            string third = _Routes.GenerateName("_PrefixRoute");
            Assert.NotEqual(second, third);
            _Routes.ChangeRouteName(route.ID, "Renamed");
            Assert.Equal(first, _Routes.GenerateName("_PrefixRoute"));
        }

        [Fact]
        public void ReverseCopySwapAndDeleteKeepPointsAndWaypointReferences()
        {
            Guid w0 = _Waypoints.Create(At(59, 10), "W0");
            Guid w1 = _Waypoints.Create(At(59.1, 10), "W1");
            Guid w2 = _Waypoints.Create(At(59.2, 10.1), "W2");
            Route route = NewRoute("R", w0, w1, w2);
            // The point IDs in order, kept to check that reversing reorders the same points rather
            // than making new ones.
            Guid[] ids = Enumerable.Range(0, 3).Select(i => route.Point(i).ID).ToArray();

            Assert.True(_Routes.ReverseRoute(route.ID));
            Assert.Equal(ids.Reverse(), Enumerable.Range(0, 3).Select(i => route.Point(i).ID));
            Assert.Equal(w2, route.Point(0).WaypointID);

            // Swapping the ends of the reversed route puts w0 back first. Index 3 is past the last
            // of three points, so that swap is refused.
            Assert.True(_Routes.SwapRoutePoints(route, 0, 2));
            Assert.Equal(w0, route.Point(0).WaypointID);
            Assert.False(_Routes.SwapRoutePoints(route, 0, 3));

            // R is taken, so the copy is named R 2. It has the same points and length but new
            // point IDs, and w1 is now referenced by both routes.
            Guid copyID = _Routes.CopyRoute(route.ID, "R");
            Route copy = _Routes.Route(copyID);
            Assert.Equal("R 2", copy.Name);
            Assert.Equal(3, copy.Count);
            Assert.Equal(route.TotalDistance().InMeters, copy.TotalDistance().InMeters, 3);
            Assert.DoesNotContain(copy.Point(1).ID, ids);
            Assert.Equal(2, _Routes.CountWaypointReferences(w1));

            // The copy's middle point is replaced by an unlinked one. Selecting it and asking for
            // the selected user object with true creates a waypoint for it, marked AutoDelete and
            // linked to the point.
            _Selection.Select(copyID, Guid.Empty, Guid.Empty);
            _Routes.DeleteRoutePoint(copyID, copy.Point(1).ID);
            _Routes.InsertRoutePoint(copyID, 1, At(59.15, 10), Guid.Empty);
            _Selection.SelectedRoutePoint = copy.Point(1).ID;
            Guid auto = _Selection.GetSelectedUserObject(true).ID;
            Assert.True(_Waypoints.UserObject(auto).AutoDelete);
            Assert.Equal(auto, copy.Point(1).WaypointID);

            // Deleting the copy removes its auto-delete waypoint but not w1, which the original
            // route still references.
            Assert.True(_Routes.DeleteRoute(copyID, true));
            Assert.Null(_Routes.Route(copyID));
            Assert.Null(_Waypoints.UserObject(auto));
            Assert.NotNull(_Waypoints.UserObject(w1));
            Assert.Equal(1, _Routes.CountWaypointReferences(w1));
        }

        /// <summary>
        /// Zero points give Error and keep nothing. One point gives a waypoint, whose ID comes back
        /// in info.ID. Three points give a passage route under the edited ID.
        /// </summary>
        [Theory]
        [InlineData(0, RouteType.Error)]
        [InlineData(1, RouteType.Waypoint)]
        [InlineData(3, RouteType.Passage)]
        public void FinishingAnEditLeavesARouteAWaypointOrNothing(int points, RouteType expected)
        {
            Guid id = _Routes.CreateRoute("Edited");
            // CreateRoute marks the new route as the one being edited, and a second CreateRoute
            // during that edit returns Guid.Empty.
            Assert.Equal(id, _Selection.Edited);
            Assert.Equal(Guid.Empty, _Routes.CreateRoute("Other"));
            GlobePoint[] positions = Enumerable.Range(0, points).Select(i => At(59, 10 + i * 0.01)).ToArray();
            RouteSaveInfo info = _Routes.FinishEditRoute(id, new Guid[points], positions, new Guid[points], null);
            Assert.Equal(expected, info.RouteType);
            // Finishing ends the edit whatever the outcome.
            Assert.Equal(Guid.Empty, _Selection.Edited);
            Assert.Equal(expected == RouteType.Passage, _Routes.Route(id) != null);
            Assert.Equal(expected == RouteType.Waypoint, _Waypoints.UserObject(info.ID) != null);
        }

        [Fact]
        public void TheRouteBeingFollowedIsNotDeleted()
        {
            Route route = NewRoute("Passage");
            // DeleteRoute refuses a route that is being followed: it returns false and the route
            // stays cached.
            _Voyage.FollowRoute(route.ID, Guid.Empty);
            Assert.False(_Routes.DeleteRoute(route.ID, false));
            Assert.NotNull(_Routes.Route(route.ID));
        }

        [Fact]
        public void GoToMakesAOnePointRouteThatLastsAsLongAsTheGoTo()
        {
            Route passage = NewRoute("Passage");
            // GoToPosition makes a temporary one-point route at the target and follows it.
            // GetCachedRouteIDs(false) leaves that route out and lists only the passage.
            _Voyage.GoToPosition(At(60, 5));
            Route first = _Routes.Route(_Voyage.CurrentRouteID);
            Assert.True(first.IsTemporary);
            Assert.Equal(1, first.Count);
            Assert.True(first.Point(0).Position.ExactlyEquals(At(60, 5)));
            Assert.Equal(new[] { passage.ID }, _Routes.GetCachedRouteIDs(false));

            // The temporary route is removed when the next go-to replaces it, when another route
            // is followed, and when the voyage is aborted.
            _Voyage.GoToPosition(At(61, 5));
            Assert.Null(_Routes.Route(first.ID));
            Guid second = _Voyage.CurrentRouteID;
            _Voyage.FollowRoute(passage.ID, passage.Point(1).ID);
            Assert.Null(_Routes.Route(second));

            _Voyage.GoToPosition(At(62, 5));
            second = _Voyage.CurrentRouteID;
            _Voyage.AbortVoyage();
            Assert.False(_Voyage.HasActiveRoute);
            Assert.Null(_Routes.Route(second));
        }

        [Fact]
        public void ReferencingPointsFollowTheirWaypointAndLetGoWhenItIsDeleted()
        {
            Guid w = _Waypoints.Create(At(59, 10), "Mark");
            Guid other = _Waypoints.Create(At(59.2, 10), "Other");
            // w is the first point of A and the second point of B, so it has two references.
            Route a = NewRoute("A", w, other);
            Route b = NewRoute("B", other, w);
            Assert.Equal(2, _Routes.CountWaypointReferences(w));

            // Moving A's linked point moves the waypoint itself, and B's point linked to that
            // waypoint follows.
            _Routes.MoveRoutePoint(a.ID, a.Point(0).ID, At(59.05, 10));
            Assert.True(_Waypoints.UserObject(w).Position.ExactlyEquals(At(59.05, 10)));
            Assert.True(b.Point(1).Position.ExactlyEquals(At(59.05, 10)));

            // Deleting the waypoint unlinks both points instead of removing them. The points keep
            // their last position, and looking up the user object of A's first point now gives
            // null.
            _Waypoints.Delete(w);
            Assert.Equal(0, _Routes.CountWaypointReferences(w));
            Assert.Equal(2, a.Count);
            Assert.Equal(Guid.Empty, b.Point(1).WaypointID);
            Assert.True(b.Point(1).Position.ExactlyEquals(At(59.05, 10)));
            Assert.Null(_Waypoints.UserObject(a.Point(0)));
        }

        [Fact]
        public void TheTrackRecordsReplayedPositionsThatMovedFarEnough()
        {
            string path = Path.GetTempFileName();
            // The sentences replay a boat moving north along one meridian. They include a heading
            // sentence after the first fix, two sentences that differ only in their checksum, and
            // a final sentence with void status.
            File.WriteAllLines(path, new[]
            {
                "$GPRMC,120000,A,4807.000,N,01131.000,E,5.0,000.0,230394,,*1D",
                "$HEHDT,274.5,T*2B",
                "$GPRMC,120001,A,4807.010,N,01131.000,E,5.0,000.0,230394,,*1D",
                "$GPRMC,120002,A,4807.013,N,01131.000,E,5.0,000.0,230394,,*1D",
                "$GPRMC,120003,A,4807.030,N,01131.000,E,5.0,000.0,230394,,*1C",
                "$GPRMC,120003,A,4807.030,N,01131.000,E,5.0,000.0,230394,,*1D",
                "$GPRMC,120004,V,,,,,,,230394,,*39"
            });
            try
            {
                NMEAReader reader = new NMEAReader(path);
                // Four replays, each returning true for a fix.
                for (int i = 0; i < 4; i++)
                {
                    Assert.True(reader.ReplayNext(_Voyage));
                }
                TrackLocal track = _Tracks.Track(_Voyage.CurrentTrackID);
                // Latitude rises from 4807.000 to 4807.030, a change of 0.030 minutes along one
                // meridian, about 55.6 m at 1852 m per minute. The track keeps three points, so
                // one accepted fix was not recorded.
                Assert.Equal(3, track.TotalCount);
                Assert.Equal(55.6, track.TotalDistance.InMeters, 1);
                // The HDT sentence supplies the 274.5° heading.
                Assert.True(_Voyage.HasReliableHeading());
                Assert.Equal(274.5, _Voyage.Heading.InDeg);
                Assert.True(_Voyage.Underway);

                // The void-status fix marks the position unreliable but leaves it at the last
                // track point.
                Assert.True(reader.ReplayNext(_Voyage));
                Assert.False(_Voyage.HasReliablePosition());
                Assert.True(_Voyage.Position.ExactlyEquals(track.Points[2]));

                // CreateTrack starts a new, empty current track.
                _Tracks.CreateTrack();
                Assert.NotEqual(track.ID, _Voyage.CurrentTrackID);
                Assert.Equal(0, _Tracks.Track(_Voyage.CurrentTrackID).TotalCount);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Only the first sentence is valid. The others change the checksum, drop it, drop the
        /// leading $, use X as the hemisphere, put 67 in the minutes field, empty the latitude, or
        /// carry only a heading, and none of them gives a reliable position.
        /// </summary>
        [Theory]
        [InlineData("$GPRMC,120000,A,4807.000,N,01131.000,E,5.0,000.0,230394,,*1D", true)]
        [InlineData("$GPRMC,120000,A,4807.000,N,01131.000,E,5.0,000.0,230394,,*1E", false)]
        [InlineData("$GPRMC,120000,A,4807.000,N,01131.000,E,5.0,000.0,230394,,", false)]
        [InlineData("GPRMC,120000,A,4807.000,N,01131.000,E,5.0,000.0,230394,,*1D", false)]
        [InlineData("$GPRMC,120000,A,4807.000,X,01131.000,E,5.0,000.0,230394,,*0B", false)]
        [InlineData("$GPRMC,120000,A,4867.000,N,01131.000,E,5.0,000.0,230394,,*1B", false)]
        [InlineData("$GPRMC,120000,A,,N,01131.000,E,5.0,000.0,230394,,*08", false)]
        [InlineData("$HEHDT,274.5,T*2B", false)]
        public void OnlyWellFormedSentencesWithTheirChecksumGiveAFix(string sentence, bool fix)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, sentence);
            try
            {
                // The result of ReplayNext and the voyage's position state must agree.
                Assert.Equal(fix, new NMEAReader(path).ReplayNext(_Voyage));
                Assert.Equal(fix, _Voyage.HasReliablePosition());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
