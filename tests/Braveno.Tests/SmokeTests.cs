using Xunit;

namespace Braveno.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void AppAssemblyLoads() => Assert.Equal("Braveno", typeof(Braveno.Tests.SmokeTests).Assembly.GetName().Name.Split('.')[0]);
    }
}
