/*
 * Checks the geodesy and formatting groundwork: GlobeCalc lengths, courses and moves on each curve
 * type, Angle normalisation, the nautical format provider, distance, speed and duration
 * arithmetic, Loran TD conversion, the translation lookup and the trace filter. P builds positions
 * from degrees, and lengths are compared in nautical miles by dividing meters by Nm. Most tests
 * are pure calculations; the trace test changes the shared switch level and listener collection
 * and restores both in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Logging;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Meters in one international nautical mile.
        /// </summary>
        private const double Nm = 1852.0;

        private static GlobePoint P(double lat, double lon)
        {
            return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
        }

        [Theory]
        [InlineData(Curve.GreatCircle, 40, -10, 40, -50, 1822.671, 283.168)]
        [InlineData(Curve.Rhumb, 40, -10, 40, -50, 1838.507, 270.0)]
        [InlineData(Curve.Loxodrome, 0, 0, 10, 10, 846.371, 44.854)]
        [InlineData(Curve.Rhumb, 0, 179.5, 0, -179.5, 60.0, 90.0)]
        public void LengthAndCourseAlongEachCurve(Curve curve, double lat1, double lon1, double lat2, double lon2, double nm, double course)
        {
            GlobeCalc calc = GlobeCalc.Instance(curve);
            Assert.Equal(nm, calc.Length(P(lat1, lon1), P(lat2, lon2)).InMeters / Nm, 2);
            Assert.Equal(course, calc.Course(P(lat1, lon1), P(lat2, lon2)).InDeg, 2);
        }

        [Theory]
        [InlineData(Curve.GreatCircle)]
        [InlineData(Curve.Rhumb)]
        public void MoveArrivesWhereLengthAndCourseLead(Curve curve)
        {
            GlobeCalc calc = GlobeCalc.Instance(curve);
            // Moves 300 nm on course 230, then requires Length and Course to recover both values
            // to six decimals, which ties Move to the two inverse calculations.
            GlobePoint from = P(50, -4), to = calc.Move(from, Angle.Deg(230), Distance.Meters(300 * Nm));
            Assert.Equal(300.0, calc.Length(from, to).InMeters / Nm, 6);
            Assert.Equal(230.0, calc.Course(from, to).InDeg, 6);
        }

        [Theory]
        [InlineData(-90, 270, -90)]
        [InlineData(-180, 180, 180)]
        public void AngleNormalisation(double deg, double to360, double to180)
        {
            // To360 and To180 change the Angle in place, so each range gets its own copy; -180
            // becomes +180 in the To180 range.
            Angle a = Angle.Deg(deg), b = Angle.Deg(deg);
            a.To360();
            b.To180();
            Assert.Equal(to360, a.InDeg, 9);
            Assert.Equal(to180, b.InDeg, 9);
        }

        [Theory]
        [InlineData("{0:ns.Latitude}", 10.99999999, "11°00.000'N")]
        [InlineData("{0:ns.Longitude}", -0.5, "000°30.000'W")]
        [InlineData("{0:ns.Bearing.Var.Pos+u[000]}", -10.0, "350°")]
        [InlineData("{0:ns.Bearing.Var.Pos+u[000]}", 359.7, "000°")]
        [InlineData("{0:ns.Speed.+u[0.0]}", 5.144444, "10.0 kn")]
        [InlineData("{0:00000.0}", 26969.93, "26969.9")]
        public void NauticalFormats(string format, double value, string expected)
        {
            Assert.Equal(expected, string.Format(NauticalFormatProvider.Instance, format, value));
        }

        [Fact]
        public void UnknownQuantityIsAFormatError()
        {
            Assert.Throws<FormatException>(() => string.Format(NauticalFormatProvider.Instance, "{0:ns.Volume.+u}", 1.0));
        }

        [Theory]
        [InlineData(100.0, "100 m")]
        [InlineData(2.5 * Nm, "2.50 nm")]
        [InlineData(25.26 * Nm, "25.3 nm")]
        [InlineData(250.4 * Nm, "250 nm")]
        public void DistFmtChoosesUnitAndDecimalsBySize(double meters, string expected)
        {
            Assert.Equal(expected, string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(meters), meters));
        }

        [Fact]
        public void DurationFromDistanceAndSpeed()
        {
            // 2 nm at 10 kn is 12 minutes; 65 nm at 60 kn is 65 minutes, shown as 1h 05m; zero
            // speed gives "--" instead of an endless duration; one hour at one knot is one
            // nautical mile.
            Assert.Equal("12m", (Distance.Meters(2 * Nm) / Speed.Knots(10)).ToShortString());
            Assert.Equal("1h 05m", (Distance.Meters(65 * Nm) / Speed.Knots(60)).ToShortString());
            Assert.Equal("--", (Distance.Meters(Nm) / Speed.Knots(0)).ToShortString());
            Assert.Equal(Nm, (Duration.Seconds(3600) * Speed.Knots(1)).InMeters, 9);
        }

        [Theory]
        [InlineData(0, 9960, 41.0, -71.0, "XY")]
        [InlineData(2, 9940, 37.0, -123.5, "WX")]
        public void TDsRoundTripToPosition(short gri, int griNumber, double lat, double lon, string tds)
        {
            Assert.Equal(griNumber, PhantomLoranCalc.GRI(gri));
            // The TD string chooses the station pair; the pair must be valid before it is
            // converted back.
            TDPair pair = new TDPair(gri, P(lat, lon), tds);
            Assert.False(pair.IsNull);
            // The conversion back starts from a guess 0.4 degrees north and 0.6 degrees west of
            // the true point and must converge on it to six decimals.
            GlobePoint back = pair.ToPosition(gri, P(lat + 0.4, lon - 0.6));
            Assert.Equal(lat, back.LatDeg, 6);
            Assert.Equal(lon, back.LonDeg, 6);
        }

        [Fact]
        public void TDsAddTheEmissionDelays()
        {
            double a, b, rawA, rawB;
            // The last argument turns the emission delays on, so subtracting the raw run leaves
            // exactly the delay added to each TD.
            PhantomLoranCalc.TDs(0, Angle.Deg(41), Angle.Deg(-71), out a, out b, "XY", true);
            PhantomLoranCalc.TDs(0, Angle.Deg(41), Angle.Deg(-71), out rawA, out rawB, "XY", false);
            Assert.Equal(26969.93, a - rawA, 6);
            Assert.Equal(42221.65, b - rawB, 6);
        }

        [Fact]
        public void UnderscoreKeysWithoutATextAreAnError()
        {
            // A key starting with an underscore that has no text must throw instead of returning a
            // default.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => LT.Get("_noSuchText"));
        }

        [Fact]
        public void TraceIsFilteredByTheSwitchLevel()
        {
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            // The switch and Trace.Listeners are shared by the whole process, so both are restored
            // in finally.
            TraceSwitch traceSwitch = TraceLogFilter.Default.TraceSwitch;
            TraceLevel level = traceSwitch.Level;
            Trace.Listeners.Add(listener);
            try
            {
                traceSwitch.Level = TraceLevel.Warning;
                TraceLogFilter.Default.WriteLine(TraceLevel.Info, "hidden {0}", 1);
                TraceLogFilter.Default.WriteLine(TraceLevel.Error, "shown {0}", 2);
                traceSwitch.Level = TraceLevel.Off;
                // Off silences even the overload that takes no level.
                TraceLogFilter.Default.WriteLine("silenced");
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                traceSwitch.Level = level;
            }
            string text = output.ToString();
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("shown 2", text);
            Assert.DoesNotContain("silenced", text);
        }
    }
}
