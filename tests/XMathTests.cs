using Xunit;

namespace OD_Online.Tests
{
    public class XMathTests
    {
        [Theory]
        [InlineData("-600", -600f)]
        [InlineData("1.25", 1.25f)]
        [InlineData("-0.5", -0.5f)]
        public void ToFloatReadsTheNumberFormsOfTheDataFiles(string text, float expected)
        {
            Assert.Equal(expected, xMath.ToFloat(text), 4);
        }
    }
}
