using Microsoft.Xna.Framework;

namespace OD_Online.Resources.Shapes
{
    /// <summary>
    /// The plane through three points, as one face of a cuboid. The order of the points sets the
    /// normal, (b - a) x (c - a), and so the sign of the distances.
    /// </summary>
    public class CoPlane
    {
        Plane MyPlane { get; set; }

        public CoPlane(Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 normal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
            MyPlane = new Plane(normal, -Vector3.Dot(normal, a));
        }

        /// <summary>Distance from the plane, positive on the side the normal points to.</summary>
        public float PointPlaneSignedDistance(Vector3 point)
        {
            return MyPlane.DotCoordinate(point);
        }
    }
}
