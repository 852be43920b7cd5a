using Torrimex.Obdatra.Geo;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheChartPaneWithTheMainSoftKeys()
        {
            using (ChartDriver d = new ChartDriver())
            {
                Assert.Equal("V101", d.ViewId);
                Assert.Equal("MainPanel", d.Menu.CurrentPanel.Name);
                Assert.NotNull(d.Canvas.GetLayer("Vessel"));
            }
        }
    }
}
