/*
 * Unit tests check how xMath parses numeric strings and measures the angle between vectors in
 * degrees, using xUnit equality with rounding.
 */
using Microsoft.Xna.Framework;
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
            // The 4 makes xUnit round both values to four decimal places before comparing.
            Assert.Equal(expected, xMath.ToFloat(text), 4);
        }

        [Fact]
        public void TheAngleBetweenParallelOrOppositeVectorsIsZeroOr180()
        {
            // Normalized, (2, 3, 6) dotted with itself rounds to just over 1.
            Vector3 v = new Vector3(2, 3, 6);
            Assert.Equal(0, xMath.angleBetween(v, v), 2);
            Assert.Equal(180, xMath.angleBetween(v, -v), 2);
        }
    }
}
