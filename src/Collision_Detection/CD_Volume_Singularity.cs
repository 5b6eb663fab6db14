using System.Collections.Generic;
using Microsoft.Xna.Framework;
using OD_Online.Game;
using OD_Online.Game_Pieces;

namespace OD_Online.Collision_Detection
{
    /// <summary>
    /// Axis-aligned bounding box for one collision volume of a persistent world piece, built once
    /// from scene script values and never recomputed if the piece or offsets change later.
    /// </summary>
    public class CD_Volume_Singularity
    {
        #region Enums

        #endregion

        #region Structs

        #endregion

        #region Properties

        /// <summary>
        /// The Persistent World Piece this object is attached to.
        /// </summary>
        public Game_Piece_Singularity MyPersistentGamePiece { get; set; }

        /// <summary>
        /// The parent of this object.
        /// </summary>
        public CD_Volume_Manager MyCdVolumeManager { get; set; }

        /// <summary>
        /// The name or nametag for this object.
        /// </summary>
        public string MyName { get; set; }

        /// <summary>
        /// The index of this object in its container class.
        /// </summary>
        public int MyIndex { get; set; }

        /// <summary>
        /// The x-axis component of the Position vector of this object.
        /// </summary>
        public float xPosition { get; set; }

        /// <summary>
        /// The y-axis component of the Position vector of this object.
        /// </summary>
        public float yPosition { get; set; }

        /// <summary>
        /// The z-axis component of the Position vector of this object.
        /// </summary>
        public float zPosition { get; set; }

        /// <summary>
        /// The Position vector of this object.
        /// </summary>
        public Vector3 MyPosition
        {
           get	{ return new Vector3(xPosition, yPosition, zPosition); }       
           set { xPosition = value.X; yPosition = value.Y; zPosition = value.Z; }
        }

        /// <summary>
        /// The x-axis component of the Rotation vector of this object.
        /// </summary>
        public float xRotation { get; set; }

        /// <summary>
        /// The y-axis component of the Rotation vector of this object.
        /// </summary>
        public float yRotation { get; set; }

        /// <summary>
        /// The z-axis component of the Rotation vector of this object.
        /// </summary>
        public float zRotation { get; set; }

        /// <summary>
        /// The Rotation vector of this object.
        /// </summary>
        public Vector3 MyRotation
        {
           get	{ return new Vector3(xRotation, yRotation, zRotation); }       
           set { xRotation = value.X; yRotation = value.Y; zRotation = value.Z; }
        }

        /// <summary>
        /// The x-axis component of the Scale vector of this object.
        /// </summary>
        public float xScale { get; set; }

        /// <summary>
        /// The y-axis component of the Scale vector of this object.
        /// </summary>
        public float yScale { get; set; }

        /// <summary>
        /// The z-axis component of the Scale vector of this object.
        /// </summary>
        public float zScale { get; set; }

        /// <summary>
        /// The Scale of this object.
        /// </summary>
        public Vector3 MyScale
        {
           get	{ return new Vector3(xScale, yScale, zScale); }       
           set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
        }

        /// <summary>
        /// List containing the 8 coordinates for the cuboid 
        /// representation of the persistent world piece object.
        /// </summary>
        public List<Vector3> Locations { get; set; }

        /// <summary>
        /// The smallest x-axis coordinate found in Locations.
        /// </summary>
        public float xMin { get; set; }

        /// <summary>
        /// The smallest y-axis coordinate found in Locations.
        /// </summary>
        public float yMin { get; set; }

        /// <summary>
        /// The smallest z-axis coordinate found in Locations.
        /// </summary>
        public float zMin { get; set; }

        /// <summary>
        /// The largest x-axis coordinate found in Locations.
        /// </summary>
        public float xMax { get; set; }

        /// <summary>
        /// The largest y-axis coordinate found in Locations.
        /// </summary>
        public float yMax { get; set; }

        /// <summary>
        /// The largest z-axis coordinate found in Locations.
        /// </summary>
        public float zMax { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The class constructor method.
        /// </summary>
        public CD_Volume_Singularity(CD_Volume_Manager manager)
        {
            MyCdVolumeManager = manager;
            MyPersistentGamePiece = manager.MyPersistentGamePiece;

            Locations = new List<Vector3>();
            // With no game piece on the manager, Locations stays empty here.
            if (MyPersistentGamePiece != null)
            {
                for (int d = 0; d < Program.CuboidRawVertexData.Length; d++)
                {
                    // Each unit cuboid vertex is scaled, then rotated X, Y, Z about its own
                    // origin, then moved to piece position plus local offset. Piece and local
                    // rotations are summed per axis, not composed as separate matrices.
                    Locations.Add(Vector3.Transform(Program.CuboidRawVertexData[d] * MyScale, 
                        Matrix.CreateRotationX(MyPersistentGamePiece.xRotation + this.xRotation) *                         
                        Matrix.CreateRotationY(MyPersistentGamePiece.yRotation + this.yRotation) *
                        Matrix.CreateRotationZ(MyPersistentGamePiece.zRotation + this.zRotation) *
                        Matrix.CreateTranslation(MyPersistentGamePiece.MyPosition + this.MyPosition)));
                }
            }

            // Mins start at float.MaxValue and maxes at float.MinValue so the first vertex
            // replaces all six; with no vertices they stay inverted (min greater than max).
            xMin = float.MaxValue;
            yMin = float.MaxValue;
            zMin = float.MaxValue;

            xMax = float.MinValue;
            yMax = float.MinValue;
            zMax = float.MinValue;

            for (int e = 0; e < Locations.Count; e++)
            {
                if (xMin > Locations[e].X) xMin = Locations[e].X;
                if (yMin > Locations[e].Y) yMin = Locations[e].Y;
                if (zMin > Locations[e].Z) zMin = Locations[e].Z;

                if (xMax < Locations[e].X) xMax = Locations[e].X;
                if (yMax < Locations[e].Y) yMax = Locations[e].Y;
                if (zMax < Locations[e].Z) zMax = Locations[e].Z;
            }
        }

        /// <summary>
        /// Reads this volume's fields from the scene script in a fixed order, advancing the shared
        /// cursor; it must match the script layout exactly or every later read shifts.
        /// </summary>
        public CD_Volume_Singularity(CD_Volume_Manager manager, int idx)
        {
            MyCdVolumeManager = manager;
            MyPersistentGamePiece = manager.MyPersistentGamePiece;
            MyIndex = idx;

            // The name token is consumed first, at the cursor's current position.
            MyName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];

            // Skips two tokens before each triple of values; the triples are read as position,
            // rotation, scale.
            Program.Script.IdxSceneDirectives += 2;
            xPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            yPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            zPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            Program.Script.IdxSceneDirectives += 2;
            // Script rotations are read as degrees and stored as radians.
            xRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            yRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            zRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));

            Program.Script.IdxSceneDirectives += 2;
            // Scale multiplies the raw cuboid vertices componentwise, so a zero component flattens
            // the box on that axis.
            xScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            yScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            zScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            Locations = new List<Vector3>();
            // With a null piece there are no vertices and the bounds keep their sentinel values.
            if (MyPersistentGamePiece != null)
            {
                for (int d = 0; d < Program.CuboidRawVertexData.Length; d++)
                {
                    // Same transform as the other constructor; keep the two in step if the order
                    // changes.
                    Locations.Add(Vector3.Transform(Program.CuboidRawVertexData[d] * MyScale,
                        Matrix.CreateRotationX(MyPersistentGamePiece.xRotation + this.xRotation) *
                        Matrix.CreateRotationY(MyPersistentGamePiece.yRotation + this.yRotation) *
                        Matrix.CreateRotationZ(MyPersistentGamePiece.zRotation + this.zRotation) *
                        Matrix.CreateTranslation(MyPersistentGamePiece.MyPosition + this.MyPosition)));
                }
            }

            xMin = float.MaxValue;
            yMin = float.MaxValue;
            zMin = float.MaxValue;                    

            xMax = float.MinValue;
            yMax = float.MinValue;
            zMax = float.MinValue;

            // Bounds are scanned over the transformed corners, so rotation enlarges the box, e.g.
            // a 1x1 square turned 45 degrees spans about 1.414 on each axis.
            for (int e = 0; e < Locations.Count; e++)
            {
                if (xMin > Locations[e].X) xMin = Locations[e].X;
                if (yMin > Locations[e].Y) yMin = Locations[e].Y;
                if (zMin > Locations[e].Z) zMin = Locations[e].Z;

                if (xMax < Locations[e].X) xMax = Locations[e].X;
                if (yMax < Locations[e].Y) yMax = Locations[e].Y;
                if (zMax < Locations[e].Z) zMax = Locations[e].Z;
            }            
        }        
        
        #endregion

        #region Methods

        #endregion
    }
}
