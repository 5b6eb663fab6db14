using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using OD_Online.Game;
using OD_Online.Resources.Shapes;

namespace OD_Online.Collision_Detection
{
    #region Random Data Objects For CollisionDetection.TrailingObject

    public class LineSegment3D
    {
        #region Declaration Section

        #endregion

        #region Accessors

        public Vector3 P0 { get; set; }
        public Vector3 P1 { get; set; }

        #endregion

        #region Constructor

        public LineSegment3D(Vector3 startPoint, Vector3 endPoint)
        {
            this.P0 = startPoint;
            this.P1 = endPoint;
        }

        #endregion
    }

    public class VertexIndexPair
    {
        public int StartVertexIndex { get; set; }
        public int DirectionVertexIndex { get; set; }

        #region Constructor

        public VertexIndexPair(int startVertexIndex, int directionVertexIndex)
        {
            StartVertexIndex = startVertexIndex;
            DirectionVertexIndex = directionVertexIndex;
        }

        #endregion
    }

    #endregion

    public class CollisionDetection
    {
        #region Random Helpers

        #region CollisionDetection Dependencies
        public static List<int> FirstPointIndices = new List<int> { 0, 2, 5, 7 };
        #endregion

        /// <summary>
        /// Must run after any change to scale, rotation or position, because the faces and
        /// distances below are built from the rebuilt Locations.
        /// </summary>
        public static void RefreshFaces(Cuboid_Singularity cuboid)
        {
            cuboid.Locations = new List<Vector3>();
            // The box is scaled first, then rotated, then moved, because XNA multiplies row
            // vectors left to right; a different order would rotate around the wrong origin.
            for (int j = 0; j < Program.CuboidRawVertexData.Length; j++)
                cuboid.Locations.Add(Vector3.Transform(Program.CuboidRawVertexData[j], (Matrix.CreateScale(cuboid.MyScale) * Matrix.CreateFromYawPitchRoll(cuboid.yRotation, cuboid.xRotation, cuboid.zRotation) * Matrix.CreateTranslation(cuboid.MyPosition))));

            // Create the Faces with the Locations
            // index 0 is position, index 1 is length, and index 2 is depth.
            //OrientationPlane od Cuboid where point 0 touches floor and Z axis is NOT up (the depth is up)
            cuboid.Faces[0] = new CoPlane(cuboid.Locations[0], cuboid.Locations[3], cuboid.Locations[4]);//Facewith Z axis   dcba
            // Every face is built from three corners, and the corner order fixes which way the
            // plane normal points, which in turn sets the sign of later distances.
            cuboid.Faces[1] = new CoPlane(cuboid.Locations[0], cuboid.Locations[1], cuboid.Locations[4]);//FaceWith X axis   dacf
            cuboid.Faces[2] = new CoPlane(cuboid.Locations[0], cuboid.Locations[1], cuboid.Locations[2]);//Face with floor    adbc
            cuboid.Faces[3] = new CoPlane(cuboid.Locations[3], cuboid.Locations[2], cuboid.Locations[7]);//top of cuboid       dbeh
            cuboid.Faces[4] = new CoPlane(cuboid.Locations[4], cuboid.Locations[5], cuboid.Locations[6]);//other side of X     gfhe
            cuboid.Faces[5] = new CoPlane(cuboid.Locations[1], cuboid.Locations[2], cuboid.Locations[5]);//other side of Z     bgec

            // Determine three untested reference distances (x, y, and z)
            cuboid.ReferenceDistances = new float[3];
            // Corner 0 to corners 1, 3 and 4 gives the three edge lengths, which assumes those
            // corners are the neighbours of corner 0 in CuboidRawVertexData.
            cuboid.ReferenceDistances[0] = Vector3.Distance(cuboid.Locations[0], cuboid.Locations[1]);
            cuboid.ReferenceDistances[1] = Vector3.Distance(cuboid.Locations[0], cuboid.Locations[3]);
            cuboid.ReferenceDistances[2] = Vector3.Distance(cuboid.Locations[0], cuboid.Locations[4]);
        }

        /// <summary>
        /// Fills master.Distances[corner, face] with the signed distance from each of the master's
        /// 8 corners to each of the slave's 6 faces, so both boxes need RefreshFaces first.
        /// </summary>
        public static void UpdateDistancesToSlave(Cuboid_Singularity master, Cuboid_Singularity slave)
        {
            for (int j = 0; j < Cuboid_Singularity.NumberCorners; j++)
                for (int k = 0; k < Cuboid_Singularity.NumberSides; k++)
                    master.Distances[j, k] = slave.Faces[k].PointPlaneSignedDistance(master.Locations[j]);
        }

        /// <summary>
        /// Gives the three neighbouring corner indices for each entry of FirstPointIndices; for
        /// example, 0 gives 3, 4, 1.
        /// </summary>
        public static List<int> Indices(int firstPointIndex)
        {
            List<int> values = new List<int>();

            // these indices are relative to the master point [A] regardless of which corner [A, B, C, or D]
            if (firstPointIndex == 0) // [A]
            {
                // start at 0: 3, 4, 1
                values.Add(3);
                values.Add(4);
                values.Add(1);
                return values;
            }

            if (firstPointIndex == 2) // [b]
            {
                // start at 2: 6, 3, 1
                values.Add(6);
                values.Add(3);
                values.Add(1);
                return values;
            }

            if (firstPointIndex == 5) // [C]
            {
                // start at 5: 1, 6, 4
                values.Add(1);
                values.Add(6);
                values.Add(4);
                return values;
            }
            // Any index other than 0, 2, 5 or 7 falls through and gets an empty list.
            if (firstPointIndex == 7) // [D]
            {
                // start at 7: 6, 3, 4
                values.Add(6);
                values.Add(3);
                values.Add(4);
                return values;
            }

            // compiler complained about a missing return statement in this code if the final return wasn't 
            // here. normally the compliler would not know this all possibilities were exhausted since values is declared above.
            // but this is alot of contingencies.
            return values;
            
        }


        #endregion
    }
}
