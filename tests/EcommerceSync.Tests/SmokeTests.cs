using Xunit;

namespace EcommerceSync.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Builds() => Assert.True(true);
    }
}
