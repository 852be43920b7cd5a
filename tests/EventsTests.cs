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

            [EventHandler(typeof(LocalMultipleInstancesResponseEventArgs))]
            private void Response(Type type, bool response, bool timeout, string request)
            {
                Calls.Add("base " + type.Name + " " + response + " " + timeout + " " + request);
            }
        }

        private class Subscriber : BaseSubscriber
        {
            [EventHandler(typeof(LocalMultipleInstancesResponseEventArgs))]
            public void Throws(Type type, bool response, bool timeout, string request)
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

            [EventHandler(typeof(LocalMultipleInstancesResponseEventArgs), true)]
            private void Response(Type type, bool response, bool timeout, string request)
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
                EventMediatorFacade.Publish(new LocalMultipleInstancesResponseEventArgs(typeof(string), true, false, "ev-r1"));
                EventMediatorFacade.Publish(new LocalRouteEventArgs(Guid.NewGuid(), LocalRouteEventTypeEnum.Saved, "ev-s1"));
            }
            finally
            {
                EventMediatorFacade.Unsubscribe(subscriber);
            }
            EventMediatorFacade.Publish(new LocalRouteEventArgs(Guid.NewGuid(), LocalRouteEventTypeEnum.Saved, "ev-s2"));

            Assert.Equal(new[] { "base String True False ev-r1", "route ev-s1" }, subscriber.Calls.FindAll(c => c.Contains("ev-")));
        }

        [Fact]
        public void UIThreadHandlerRunsOnTheControlsThread()
        {
            var subscriber = new UISubscriber();
            subscriber.CreateControl();
            IntPtr handle = subscriber.Handle;
            EventMediatorFacade.Subscribe(subscriber, false);
            try
            {
                var publisher = new Thread(() => EventMediatorFacade.Publish(new LocalMultipleInstancesResponseEventArgs(typeof(int), false, true, "ui")));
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

        [Theory]
        [InlineData(typeof(RadarStatusEnum), 0, "Off")]
        [InlineData(typeof(RadarStatusEnum), 1, "StandBy")]
        [InlineData(typeof(RadarStatusEnum), 2, "Transmit")]
        [InlineData(typeof(SeaModeEnum), 1, "Auto Offshore")]
        [InlineData(typeof(SeaModeEnum), 2, "Auto Harbor")]
        [InlineData(typeof(SeaModeEnum), 3, "Manual")]
        [InlineData(typeof(SeaModeEnum), 4, "Range Rider")]
        [InlineData(typeof(GainModeEnum), 1, "Auto")]
        [InlineData(typeof(GainModeEnum), 3, "Manual")]
        [InlineData(typeof(GainModeEnum), 4, "Range Rider")]
        public void EnumNamesAreTheButtonValues(Type type, int value, string buttonValue)
        {
            Assert.Equal(buttonValue, Enum.GetName(type, value).Replace('_', ' '));
            Assert.Equal(buttonValue, ((Enum)Enum.ToObject(type, value)).ToString("G").Replace('_', ' '));
        }

        [Theory]
        [InlineData(false, true, true)]
        [InlineData(false, false, true)]
        [InlineData(true, true, true)]
        [InlineData(true, false, false)]
        public void OfflineWrapperCallsHandlerUnlessOnlineOnlyAndOffline(bool onlineOnly, bool online, bool called)
        {
            int calls = 0;
            MultiChangedEventHandler handler = new OfflineHandlingMultiChangedEventHandler((s, e) => calls++, onlineOnly).EventHandler;
            FieldInfo field = typeof(NodeStatusRegister).GetField("<Online>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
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
            return new AISRemoteShipInfo(id, name, At(lat, 0), Angle.Zero, default(Speed));
        }

        [Fact]
        public void ShipReportsUpdateInPlaceKeepingHistoryWhileOn()
        {
            var ais = new AISHandler();
            ais.Update(Ship("1", "A", 50));
            ais.Update(Ship("1", "A", 51));
            ais.TrackingHistoryOn = true;
            ais.Update(Ship("1", "A", 52));
            AISRemoteShipInfo ship = ais.Find("1");

            Assert.Equal(1, ais.AISObjectsCount);
            Assert.Equal(52, ship.Position.Value.LatDeg, 6);
            Assert.Equal(51, Assert.Single(ship.History).LatDeg, 6);
            ais.SelectedAISSourceKey = "1";
            ais.ClearHistoryForSelectedAISSource();
            Assert.Empty(ship.History);
            Assert.Null(ais.Find("2"));
            Assert.Null(ais.Find((string)null));
        }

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

        [Theory]
        [InlineData(3, "1")]
        [InlineData(13, "2")]
        [InlineData(30, null)]
        public void FindByPositionGivesTheNearestShipWithinTheHitRadius(double lat, string id)
        {
            var ais = new AISHandler();
            ais.Update(Ship("1", "A", 0));
            ais.Update(Ship("2", "B", 15));
            Assert.Equal(id, ais.Find(new Context(), At(lat, 0))?.ID);
        }

        [Theory]
        [InlineData(AISDataSort.Name, "2,3,1")]
        [InlineData(AISDataSort.MMSI, "1,2,3")]
        public void ShipListSortOrders(AISDataSort sort, string keys)
        {
            var ais = new AISHandler { ShipListSortBy = sort };
            ais.Update(Ship("1", "charlie", 0));
            ais.Update(Ship("2", "Alpha", 0));
            ais.Update(Ship("3", "bravo", 0));
            Assert.Equal(keys, string.Join(",", Array.ConvertAll(ais.GetSortedAISSourcesStrings(), r => r[0])));
        }

        [Theory]
        [InlineData(AISMessageSort.Time, "3,2,1")]
        [InlineData(AISMessageSort.Source, "3,1,2")]
        public void MessageListSortOrders(AISMessageSort sort, string keys)
        {
            var ais = new AISHandler { SafetyMessagesListSortBy = sort };
            var t = new DateTime(2020, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            ais.AddMessage(new AISSafetyMessage(200, t, "a"));
            ais.AddMessage(new AISSafetyMessage(300, t.AddMinutes(1), "b"));
            ais.AddMessage(new AISSafetyMessage(200, t.AddMinutes(2), "c"));
            Assert.Equal(keys, string.Join(",", Array.ConvertAll(ais.GetSortedAISMessagesStrings(), r => r[0])));
            Assert.Equal("b", ais.GetMessage("2").Text);
            ais.ClearMessages();
            Assert.Equal(0, ais.AISMsgCount);
        }
    }
}
