/*
 * Provides float-based math helpers and a small holder for position, rotation and scale vectors.
 * Most xMath members wrap System.Math or XNA MathHelper calls and cast the double results to
 * float. The rest add tolerance tests, degree folding, the angle between two vectors, and a
 * hand-written string-to-float parser that reads the scene script's numbers.
 */
using System;
using Microsoft.Xna.Framework;

namespace OD_Online
{
    public class ModelPositionParameters
    {
        public Vector3 Position { get; set; }
        public Vector3 Rotation { get; set; }
        public Vector3 Scale { get; set; }
    

        public ModelPositionParameters(Vector3 position, Vector3 rotation, Vector3 scale)
        {
            Position = position;
            Rotation = rotation;
            Scale = scale;
        }

        /// <summary>
        /// Default placement: origin, no rotation, and a uniform scale of 20.
        /// </summary>
        public ModelPositionParameters()
        {
            Position = Vector3.Zero;
            Rotation = Vector3.Zero;
            Scale = new Vector3(20.0f);
        }
    }

    public class xMath
    {
        /// <summary>
        /// Tolerance for isCloseTo: two values count as equal when they differ by less than 0.1.
        /// </summary>
        public static float epsilon = 0.1f;

        public static float cos(float angle)
        {
            return (float)Math.Cos(angle);
        }

        public static float sin(float angle)
        {
            return (float)Math.Sin(angle);
        }

        public static float sqrt(float value)
        {
            return (float)Math.Sqrt(value);
        }

        /// <summary>
        /// Converts radians to degrees and folds the result into -360..360, both ends included: a
        /// value that converts to 450 gives 90, while exactly 360 stays 360.
        /// </summary>
        public static float degrees(float value)
        {
            float d = MathHelper.ToDegrees(value);

            // This will ensure the value is always less than 360f

            while (d > 360f)
            {
                d -= 360f;
            }

            while (d < -360f)
            {
                d += 360f;
            }

            return d;
        }

        public static float degrees(double value)
        {
            return xMath.degrees((float)value);
        }

        public static Vector3 degrees(Vector3 value)
        {
            return new Vector3(xMath.degrees(value.X), xMath.degrees(value.Y), xMath.degrees(value.Z));
        }

        public static float acos(float value)
        {
            return (float)Math.Acos(value);
        }

        public static float asin(float value)
        {
            return (float)Math.Asin(value);
        }

        public static float atan(float value)
        {
            return (float)Math.Atan(value);
        }

        public static float abs(float value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// True when b lies in [c, a], with both ends included: isBetween(5, 3, 1) is true and
        /// isBetween(5, 6, 1) is false.
        /// </summary>
        public static bool isBetween(float a, float b, float c)
        {
            if (a < b) return false;
            if (c > b) return false;

            return true;
        }

        public static bool isCloseTo(float a, float b)
        {
            if (abs(a - b) < xMath.epsilon)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the unsigned angle in degrees, 0..180, from the dot product of the two
        /// normalized vectors; perpendicular axes give 90.
        /// </summary>
        public static float angleBetween(Vector3 v1, Vector3 v2)
        {
            Vector3 n1 = v1;
            n1.Normalize();
            Vector3 n2 = v2;
            n2.Normalize();
            // Rounding can take the dot of two parallel unit vectors just past 1 or -1, where acos
            // has no value.
            float dot = MathHelper.Clamp(Vector3.Dot(n1, n2), -1f, 1f);
            float angle = acos(dot);
            float degrees = angle * 180f / (float)Math.PI;
            return degrees;
        }

        /// <summary>
        /// Euclidean length, computed the same way as Vector3.Length.
        /// </summary>
        public static float Modulus(Vector3 vector3)
        {
            return xMath.sqrt(vector3.X * vector3.X + vector3.Y * vector3.Y + vector3.Z * vector3.Z);
        }

        public static float Max(float value1, float value2)
        {
            return Math.Max(value1, value2);
        }

        public static float Min(float value1, float value2)
        {
            return Math.Min(value1, value2);
        }

        /// <summary>
        /// Any character other than '1' to '9', including '0', '.' and '-', counts as 0.
        /// </summary>
        private static int digitVal(char ch)
        {
            if (ch == '1') return 1;
            else if (ch == '2') return 2;
            else if (ch == '3') return 3;
            else if (ch == '4') return 4;
            else if (ch == '5') return 5;
            else if (ch == '6') return 6;
            else if (ch == '7') return 7;
            else if (ch == '8') return 8;
            else if (ch == '9') return 9;
            else return 0;
        }

        /// <summary>
        /// Parses one character at a time. Before a '.', each character shifts num up one decimal
        /// place and adds its digit. The '.' itself adds 0 and moves divisor to 0.1 for the next
        /// digit. For "12.5" num goes 1, 12, then 12 + 0.1 × 5 = 12.5. A '-' anywhere in the string
        /// makes the result negative.
        /// </summary>
        public static float ToFloat(string s)
        {
            float num = 0.0f;
            int place = 0;
            float divisor = 1.0f;
            bool foundDecimalPoint = false;
            bool isNegative = false;

            while (place < s.Length)
            {
                char c = s[place++];
                if (c == '.') { foundDecimalPoint = true; }
                if (c=='-') { isNegative = true; }

                int digit = digitVal(c);
                if (!foundDecimalPoint)
                {
                    num = 10 * num + digit;
                }
                if (foundDecimalPoint)
                {
                    num = num + divisor * digit;
                    divisor = divisor / 10.0f;
                }
            }
            if (isNegative)
            {
                return num * -1.0f;
            }
            else
            {
                return num;
            }
        }
    }
}
