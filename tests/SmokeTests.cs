using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Builds() { Assert.True(true); }
    }
}
