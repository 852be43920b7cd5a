/*
 * Tests the event mediator, the offline-handling wrapper and the AIS handler's ship store.
 * Subscribers mark methods with EventHandler attributes that name an event-args type. Publish
 * calls those methods with the event's values, including private ones declared on a base class,
 * and an exception thrown by one handler does not escape Publish. The mediator and
 * NodeStatusRegister are shared by the whole process, which is why the class sits in a
 * non-parallel collection; one test also writes the register's private _Online field by reflection
 * and restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.OfflineHandling;
using Torrimex.Obdatra.ServerStatusTracking;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other test
    /// collection.
    /// </summary>
    [CollectionDefinition("Events", DisableParallelization = true)]
    public class EventsCollection
    {
    }

    /// <summary>Alone: it publishes events and briefly takes the node offline.</summary>
    [Collection("Events")]
    public class EventsTests
    {
        private class BaseSubscriber
        {
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Private and declared on the base class, yet subscribing a Subscriber must still
            /// reach it, as the expected "base rain 7" shows.
            /// </summary>
            [EventHandler(typeof(LocalFTCEventArgs))]
            private void Rain(byte value)
            {
                Calls.Add("base rain " + value);
            }
        }

        private class Subscriber : BaseSubscriber
        {
            /// <summary>
            /// Throws on every call; because the route event published next is still logged, the
            /// exception must not reach the publisher.
            /// </summary>
            [EventHandler(typeof(LocalFTCEventArgs))]
            public void Throws(byte value)
            {
                throw new InvalidOperationException();
            }

            [EventHandler(typeof(LocalRouteEventArgs))]
            private void Route(Guid id, LocalRouteEventTypeEnum type, string settingsID)
            {
                Calls.Add("route " + settingsID);
            }
        }

        private class UISubscriber : Control
        {
            public int ThreadID;

            /// <summary>
            /// The second attribute argument requests the call on the UI thread, meaning the thread
            /// that owns the control's handle.
            /// </summary>
            [EventHandler(typeof(LocalFTCEventArgs), true)]
            private void Rain(byte value)
            {
                ThreadID = Thread.CurrentThread.ManagedThreadId;
            }
        }

        [Fact]
        public void PublishCallsMarkedMethodsWithTheValuesUntilUnsubscribed()
        {
            var subscriber = new Subscriber();
            EventMediatorFacade.Subscribe(subscriber, true);
            try
            {
                EventMediatorFacade.Publish(new LocalFTCEventArgs(7));
                EventMediatorFacade.Publish(new LocalRouteEventArgs(Guid.NewGuid(), LocalRouteEventTypeEnum.Saved, "ev-s1"));
            }
            finally
            {
                EventMediatorFacade.Unsubscribe(subscriber);
            }
            // Published after unsubscribing, so "route ev-s2" must not appear in the log.
            EventMediatorFacade.Publish(new LocalRouteEventArgs(Guid.NewGuid(), LocalRouteEventTypeEnum.Saved, "ev-s2"));

            Assert.Equal(new[] { "base rain 7", "route ev-s1" }, subscriber.Calls);
        }

        [Fact]
        public void UIThreadHandlerRunsOnTheControlsThread()
        {
            var subscriber = new UISubscriber();
            // Forces handle creation on the test thread, so that there is a thread for the call to
            // be marshalled to.
            subscriber.CreateControl();
            IntPtr handle = subscriber.Handle;
            EventMediatorFacade.Subscribe(subscriber, false);
            try
            {
                // Publishes from another thread while this thread pumps messages; without DoEvents
                // a call waiting for this thread could never run, and the loop would not end.
                var publisher = new Thread(() => EventMediatorFacade.Publish(new LocalFTCEventArgs(9)));
                publisher.Start();
                while (publisher.IsAlive)
                    Application.DoEvents();
            }
            finally
            {
                EventMediatorFacade.Unsubscribe(subscriber);
                subscriber.Dispose();
            }
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, subscriber.ThreadID);
        }

        /// <summary>
        /// The handler is suppressed only when onlineOnly is set and the node is offline.
        /// </summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, true, true)]
        [InlineData(true, false, false)]
        public void OfflineWrapperCallsHandlerUnlessOnlineOnlyAndOffline(bool onlineOnly, bool online, bool called)
        {
            int calls = 0;
            MultiChangedEventHandler handler = new OfflineHandlingMultiChangedEventHandler((s, e) => calls++, onlineOnly).EventHandler;
            // Sets the private flag by reflection and restores the saved value in finally, so
            // other tests see the node's real state.
            FieldInfo field = typeof(NodeStatusRegister).GetField("_Online", BindingFlags.Instance | BindingFlags.NonPublic);
            object was = field.GetValue(NodeStatusRegister.Instance);
            field.SetValue(NodeStatusRegister.Instance, online);
            try
            {
                handler(null, null);
            }
            finally
            {
                field.SetValue(NodeStatusRegister.Instance, was);
            }
            Assert.Equal(called ? 1 : 0, calls);
        }

        private static GlobePoint At(double lat, double lon)
        {
            return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
        }

        private static AISRemoteShipInfo Ship(string id, string name, double lat)
        {
            // These test ships differ only in id, name and latitude, and they share longitude 0,
            // zero course and default speed.
            return new AISRemoteShipInfo(id, name, At(lat, 0), Angle.Zero, default(Speed));
        }

        [Fact]
        public void ShipReportsUpdateInPlaceWithoutHistoryWhileTrackingIsOff()
        {
            // Two reports with the same id replace the entry: one object remains, at the later
            // latitude 51, with no history entries.
            var ais = new AISHandler();
            ais.Update(Ship("1", "A", 50));
            ais.Update(Ship("1", "A", 51));
            AISRemoteShipInfo ship = ais.Find("1");

            Assert.Equal(1, ais.AISObjectsCount);
            Assert.Equal(51, ship.Position.Value.LatDeg, 6);
            Assert.Empty(ship.History);
        }

        /// <summary>
        /// Stub context that maps device x and y straight to longitude and latitude in degrees, so
        /// a pixel distance equals a distance in degrees.
        /// </summary>
        private class Context : IGlobeContext
        {
            public Graphics Graphics { get { return null; } }
            public System.Drawing.Font Font { get { return null; } }
            public System.Drawing.Pen Pen { get; set; }
            public System.Drawing.Brush Brush { get; set; }
            public System.Drawing.Brush GetSharedBrush(int index) { return null; }
            public System.Drawing.Pen GetSharedPen(int index) { return null; }
            public IGraphicsSettings Save() { return null; }
            public void Restore(IGraphicsSettings settings) { }
            public GlobePoint ToGlobe(Point p) { return At(p.Y, p.X); }
            public Point ToDev(GlobePoint p) { return new Point((int)p.LonDeg, (int)p.LatDeg); }
        }

        [Fact]
        public void FindByPositionGivesTheNearestShipWithinTheHitRadius()
        {
            // Ships lie at latitudes 0 and 15 and the probe at 13, so B is 2 units away and A is
            // 13; the null-conditional leaves the id null if no ship is found.
            var ais = new AISHandler();
            ais.Update(Ship("1", "A", 0));
            ais.Update(Ship("2", "B", 15));
            Assert.Equal("2", ais.Find(new Context(), At(13, 0))?.ID);
        }
    }
}
