using System.Collections.Generic;
using System.Linq;
using OD_Online.Resources;
using OD_Online.User;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using OD_Online.Resources.Shapes;
using OD_Online.Game_Pieces;
using OD_Online.Npcs;

using OD_Online;

namespace OD_Online.Collision_Detection
{
    /// <summary>
    /// Box-shaped collision volume attached to one owner: a player, a scene piece or an NPC.
    /// Corner, side and comparison indices below are fixed positions into its arrays, so they must
    /// stay in step with the corner order in Program.CuboidRawVertexData and the face and edge
    /// tables.
    /// </summary>
    public class Cuboid_Singularity
    {
        /// <summary>
        /// The TopSide index defines the Top Side of the Cuboid.  It is used
        /// to index all six sides of the cuboid.
        /// </summary>
        public const int TopSide = 0;
        /// <summary>
        /// The RightSide index defines the Right Side of the Cuboid.  It is used
        /// to index all six sides of the cuboid.
        /// </summary>
        public const int RightSide = 1;
        /// <summary>
        /// The Back Side index defines the Back Side of the Cuboid.  It is used
        /// to index all six sides of the cuboid.
        /// </summary>
        public const int BackSide = 2;
        /// <summary>
        /// The Left Side index defines the Left Side of the Cuboid.  It is used
        /// to index all six sides of the cuboid.
        /// </summary>
        public const int LeftSide = 3;
        /// <summary>
        /// The Front Side index defines the Front Side of the Cuboid.  It is used
        /// to index all six sides of the cuboid.
        /// </summary>
        public const int FrontSide = 4;
        /// <summary>
        /// The Bottom Side index defines the Bottom Side of the Cuboid.  It is used
        /// to index all six sides of the cuboid.
        /// </summary>
        public const int BottomSide = 5;
        /// <summary>
        /// The NumberSides constant defines the number of sides on a cube, so
        /// it can be used for looping through faces.  It is also used to index distances.
        /// </summary>
        public const int NumberSides = 6;
        /// <summary>
        /// The rightUpBack index defines the rightUpBack corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int rightUpBack = 0;
        /// <summary>
        /// The rightDownBack index defines the rightDownBack corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int rightDownBack = 1;
        /// <summary>
        /// The leftDownBack index defines the leftDownBack corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int leftDownBack = 2;
        /// <summary>
        /// The leftUpBack index defines the leftUpBack corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int leftUpBack = 3;
        /// <summary>
        /// The rightUpFront index defines the rightUpFront corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int rightUpFront = 4;
        /// <summary>
        /// The rightDownFront index defines the rightDownFront corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int rightDownFront = 5;
        /// <summary>
        /// The leftDownFront index defines the leftDownFront corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int leftDownFront = 6;
        /// <summary>
        /// The leftUpFront index defines the leftUpFront corner of the cuboid.  It is used
        /// to index all eight corners of the cuboid.
        /// </summary>
        public const int leftUpFront = 7;
        /// <summary>
        /// The NumberCorners constant defines the number of corners on a cuboid, so
        /// it can be used for looping through corners.  It is also used to index how far away
        /// each corner is from each side.
        /// </summary>
        public const int NumberCorners = 8;
        /// <summary>
        /// Represents the top and bottom comparison.  It is used to index the distance arrays.
        /// </summary>
        public const int TopBottomIndex = 0;
        /// <summary>
        /// Represents the left and right comparison.  It is used to index the distance arrays.
        /// </summary>
        public const int LeftRightIndex = 1;
        /// <summary>
        /// Represents the back and front comparison.  It is used to index the distance arrays.
        /// </summary>
        public const int FrontBackIndex = 2;
        /// <summary>
        /// Represents the number of surface comparisons.  It is used to index the distance arrays
        /// and loop the collision detection algorithm.
        /// </summary>
        public const int NumberSideComparisons = 3;
        
        /// <summary>
        /// Twelve edges, matching the twelve pairs in EdgeIndices. It is also the first dimension
        /// of EdgeDistances.
        /// </summary>
        public const int NumberEdges = 12;

        /// <summary>
        /// Specifies the distance to allow the cuboids to penetrate in the beginning of the
        /// collision detection algorithm.
        /// </summary>
        public static float CollisionDetectionDistance = 1.0f;
        /// <summary>
        /// Gets or sets the MyGamePlayer value.
        /// </summary>
        /// <value>The MyGamePlayer value.</value>
        public Game_Player MyGamePlayer
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the MyGamePiece value.
        /// </summary>
        /// <value>The MyGamePiece value.</value>
        public Game_Piece_Singularity MyGamePiece
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the MyNpc value.
        /// </summary>
        /// <value>The MyNpc value.</value>
        public Npc_Singularity MyNpc
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the MyName value.
        /// </summary>
        /// <value>The MyName value.</value>
        public string MyName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Center value.
        /// </summary>
        /// <value>The Center value.</value>
        public Vector3 Center
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the xPosition value.
        /// </summary>
        /// <value>The xPosition value.</value>
        public float xPosition
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the yPosition value.
        /// </summary>
        /// <value>The yPosition value.</value>
        public float yPosition
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the zPosition value.
        /// </summary>
        /// <value>The zPosition value.</value>
        public float zPosition
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the MyPosition value.
        /// </summary>
        /// <value>The MyPosition value.</value>
        public Vector3 MyPosition
        {
            get
            {
                return new Vector3(xPosition, yPosition, zPosition);
            }
            set
            {
                xPosition = value.X;
                yPosition = value.Y;
                zPosition = value.Z;
            }
        }
        /// <summary>
        /// Gets or sets the xRotation value.
        /// </summary>
        /// <value>The xRotation value.</value>
        public float xRotation
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the yRotation value.
        /// </summary>
        /// <value>The yRotation value.</value>
        public float yRotation
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the zRotation value.
        /// </summary>
        /// <value>The zRotation value.</value>
        public float zRotation
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the MyRotation value.
        /// </summary>
        /// <value>The MyRotation value.</value>
        public Vector3 MyRotation
        {
            get
            {
                return new Vector3(xRotation, yRotation, zRotation);
            }
            set
            {
                xRotation = value.X;
                yRotation = value.Y;
                zRotation = value.Z;
            }
        }
        /// <summary>
        /// Gets or sets the xScale value.
        /// </summary>
        /// <value>The xScale value.</value>
        public float xScale
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the yScale value.
        /// </summary>
        /// <value>The yScale value.</value>
        public float yScale
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the zScale value.
        /// </summary>
        /// <value>The zScale value.</value>
        public float zScale
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the MyScale value.
        /// </summary>
        /// <value>The MyScale value.</value>
        public Vector3 MyScale
        {
            get
            {
                return new Vector3(xScale, yScale, zScale);
            }
            set
            {
                xScale = value.X;
                yScale = value.Y;
                zScale = value.Z;
            }
        }
        /// <summary>
        /// Gets or sets the Locations value.
        /// </summary>
        /// <value>The Locations value.</value>
        public List<Vector3> Locations
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Faces value.
        /// </summary>
        /// <value>The Faces value.</value>
        public CoPlane[] Faces
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the EdgeIndices value.
        /// </summary>
        /// <value>The EdgeIndices value.</value>
        public List<VertexIndexPair> EdgeIndices
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Edges value.
        /// </summary>
        /// <value>The Edges value.</value>
        public List<LineSegment3D> Edges
        {
            get;
            set;
        }        

        /// <summary>
        /// Gets or sets the Distances value.
        /// </summary>
        /// <value>The Distances value.</value>
        public float[,] Distances
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the ReferenceDistances value.
        /// </summary>
        /// <value>The ReferenceDistances value.</value>
        public float[] ReferenceDistances
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the ParallelSideDistances value.
        /// </summary>
        /// <value>The ParallelSideDistances value.</value>
        public float[,] ParallelSideDistances
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the EdgeDistances value.
        /// </summary>
        /// <value>The EdgeDistances value.</value>
        public float[,,] EdgeDistances
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the SelectedPosition value.  Depending on the owning object,
        /// this variable will change.
        /// </summary>
        /// <value>The SelectedPosition value.</value>
        public Vector3 SelectedPosition
        {
            // Owner priority is player, then game piece, then NPC. With no owner the box sits at
            // the world origin, offset only by MyPosition.
            get
            {
                if (MyGamePlayer != null)
                {
                    return MyGamePlayer.MyPosition;
                }
                else if (MyGamePiece != null)
                {
                    return MyGamePiece.MyPosition;
                }
                else if (MyNpc != null)
                {
                    return MyNpc.MyPathPointManager.CurrentPosition;
                }
                else
                {
                    return Vector3.Zero;
                }
            }
        }
        /// <summary>
        /// Gets the SelectedRotation value.  Depending on the owning object,
        /// this variable will change.
        /// </summary>
        /// <value>The SelectedRotation value.</value>
        public Vector3 SelectedRotation
        {
            // Same priority as SelectedPosition. With no owner, only the cuboid's own rotation
            // applies.
            get
            {
                if (MyGamePlayer != null)
                {
                    return MyGamePlayer.MyRotation;
                }
                else if (MyGamePiece != null)
                {
                    return MyGamePiece.MyRotation;
                }
                else if (MyNpc != null)
                {
                    return MyNpc.MyPathPointManager.CurrentRotation;
                }
                else
                {
                    return Vector3.Zero;
                }
            }
        }
        
        /// <summary>
        /// Used to refresh the faces if the aircraft is perform a collision, and we
        /// can't wait for the aircraft to update its faces later.
        /// </summary>
        public void RefreshFaces()
        {
            // Locations is rebuilt from scratch on every call. Any earlier corner list is dropped,
            // including the one the constructors build.
            Locations = new List<Vector3>();
            // The owner's rotation and the cuboid's own rotation are added per axis before the
            // matrix is built, so both turn the box about its centre.
            Vector3 localRotation = SelectedRotation + MyRotation;

            // Yaw comes from Y, pitch from X and roll from Z. Swapping the arguments would turn
            // the box about the wrong axes.
            Matrix localRotationMatrix = Matrix.CreateFromYawPitchRoll(localRotation.Y, localRotation.X, localRotation.Z);

            for (int v = 0; v < Program.CuboidRawVertexData.Length; v++)
            {
                // The local offset is rotated with the owner alone. This keeps a box placed beside
                // the owner in the same place relative to it as the owner turns.
                Vector3 localTranslation = SelectedPosition + Vector3.Transform(MyPosition, Matrix.CreateFromYawPitchRoll(SelectedRotation.Y, SelectedRotation.X, SelectedRotation.Z));
                // Scale is applied first, then rotation, then translation. Changing this order
                // would stretch the box along world axes and move it by a scaled offset.
                Locations.Add(
                    Vector3.Transform(Program.CuboidRawVertexData[v],
                    Matrix.CreateScale(MyScale)
                    *
                    localRotationMatrix *
                    Matrix.CreateTranslation(localTranslation)));
            }

            // Face slots follow the side constants: 0 Top, 1 Right, 2 Back, 3 Left, 4 Front, 5
            // Bottom. Each face takes three corners from that side, so the corner indices must
            // match the raw vertex order.
            Faces[TopSide] = new CoPlane(Locations[rightUpBack], Locations[leftUpBack], Locations[rightUpFront]);
            Faces[RightSide] = new CoPlane(Locations[rightUpBack], Locations[rightDownBack], Locations[rightUpFront]);
            Faces[BackSide] = new CoPlane(Locations[leftDownBack], Locations[rightDownBack], Locations[rightUpBack]);
            Faces[LeftSide] = new CoPlane(Locations[leftUpBack], Locations[leftDownBack], Locations[leftUpFront]);
            Faces[FrontSide] = new CoPlane(Locations[leftDownFront], Locations[rightDownFront], Locations[rightUpFront]);
            Faces[BottomSide] = new CoPlane(Locations[rightDownBack], Locations[leftDownBack], Locations[rightDownFront]);

            // One length for each comparison axis: TopBottom, LeftRight, FrontBack. With no
            // rotation, each one equals the raw corner spacing on that axis times the matching
            // scale.
            ReferenceDistances = new float[NumberSideComparisons];
            
            //rightUpBack => rightDownBack
            ReferenceDistances[TopBottomIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightDownBack]);
            //rightUpBack => leftUpBack
            ReferenceDistances[LeftRightIndex] = Vector3.Distance(Locations[rightUpBack], Locations[leftUpBack]);
            //rightUpBack => rightUpFront
            ReferenceDistances[FrontBackIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightUpFront]);

        }
        /// <summary>
        /// Initializes a new instance of the Cuboid class.
        /// </summary>
        /// <param name="gamePlayer">Game player.</param>
        public Cuboid_Singularity(Game_Player gamePlayer)
        {
            // Only the player is set here, so SelectedPosition and SelectedRotation take their
            // values from this player.
            MyGamePlayer = gamePlayer;

            // The script supplies, in order: the name, 2 skipped entries, 3 position values, 2
            // skipped, 3 rotation values in degrees, 2 skipped, then 3 scale values. That is 15
            // entries, and the shared index moves past all of them, so the next reader starts at
            // the following record.
            MyName = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
            Program.Script.IdxGamePlayerDirectives += 2;
            xPosition = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
            yPosition = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
            zPosition = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
            Program.Script.IdxGamePlayerDirectives += 2;
            // The script gives degrees, and the stored value is radians. For example, 90 becomes
            // about 1.5708.
            xRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
            yRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
            zRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]));
            Program.Script.IdxGamePlayerDirectives += 2;
            xScale = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
            yScale = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
            zScale = xMath.ToFloat(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);

            Locations = new List<Vector3>();

            // A null owner skips this loop only. RefreshFaces below still places the box, using
            // the zero position and rotation.
            if (gamePlayer != null)
            {
                for (int v = 0; v < Program.CuboidRawVertexData.Length; v++)
                {
                    Locations.Add(
                        Vector3.Transform(Program.CuboidRawVertexData[v] * MyScale,
                        Matrix.CreateRotationX(gamePlayer.xRotation + xRotation) *
                        Matrix.CreateRotationY(gamePlayer.yRotation + yRotation) *
                        Matrix.CreateRotationZ(gamePlayer.zRotation + zRotation) *
                        Matrix.CreateTranslation(gamePlayer.MyPosition + MyPosition)));
                }
            }
            // The array must exist before RefreshFaces, because RefreshFaces writes into it by
            // index.
            Faces = new CoPlane[NumberSides];
            // After this call, Locations holds the corners RefreshFaces builds. All the lengths
            // and edges below are taken from these.
            RefreshFaces();

            //All Corners
            Distances = new float[NumberCorners, NumberSides];
            // One row per corner and one column per comparison axis.
            ParallelSideDistances = new float[NumberCorners, NumberSideComparisons];
            
            ReferenceDistances = new float[NumberSideComparisons];
            //rightUpBack => rightDownBack 
            ReferenceDistances[TopBottomIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightDownBack]);
            //rightUpBack => leftUpBack
            ReferenceDistances[LeftRightIndex] = Vector3.Distance(Locations[rightUpBack], Locations[leftUpBack]);
            //rightUpBack => rightUpFront
            ReferenceDistances[FrontBackIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightUpFront]);

            //To save memory, get the edges in a single container
            EdgeIndices = new List<VertexIndexPair> {
                new VertexIndexPair(0,1),
                new VertexIndexPair(0,3),
                new VertexIndexPair(0,4),
                
                new VertexIndexPair(1,2),
                new VertexIndexPair(1,5),
                
                new VertexIndexPair(2,3),
                new VertexIndexPair(2,6),
                
                new VertexIndexPair(3,7),
                
                new VertexIndexPair(4,5),
                new VertexIndexPair(4,7),
                
                new VertexIndexPair(5,6),
                
                new VertexIndexPair(6,7) };

            // Indexed by edge, then by side, with two values for each pair.
            EdgeDistances = new float[NumberEdges, NumberSides, 2];
            // Edges are built once, from the corners as they are at this point. RefreshFaces does
            // not rebuild them.
            Edges = new List<LineSegment3D>(NumberEdges);
            for (int e = 0; e < NumberEdges; e++)
            {
                // Each corner index appears in exactly three pairs, which covers the twelve edges
                // of a box.
                Edges.Add(new LineSegment3D(Locations[EdgeIndices[e].StartVertexIndex], Locations[EdgeIndices[e].DirectionVertexIndex]));
            }

        }

        /// <summary>
        /// Same script layout and build steps as the player constructor, but reads from the scene
        /// directives and their own index.
        /// </summary>
        public Cuboid_Singularity(Game_Piece_Singularity gamePiece)
        {
            MyGamePiece = gamePiece;

            MyName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];
            Program.Script.IdxSceneDirectives += 2;
            xPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            yPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            zPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            Program.Script.IdxSceneDirectives += 2;
            xRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            yRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            zRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            Program.Script.IdxSceneDirectives += 2;
            xScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            yScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            zScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            Locations = new List<Vector3>();

            // A null game piece skips this loop only. RefreshFaces still places the box, using the
            // zero position and rotation.
            if (gamePiece != null)
            {
                for (int v = 0; v < Program.CuboidRawVertexData.Length; v++)
                {
                    Locations.Add(
                        Vector3.Transform(Program.CuboidRawVertexData[v] * MyScale,
                        Matrix.CreateRotationX(gamePiece.xRotation + xRotation) *
                        Matrix.CreateRotationY(gamePiece.yRotation + yRotation) *
                        Matrix.CreateRotationZ(gamePiece.zRotation + zRotation) *
                        Matrix.CreateTranslation(gamePiece.MyPosition + MyPosition)));
                }
            }
            // Must be allocated before RefreshFaces writes to it.
            Faces = new CoPlane[NumberSides];
            RefreshFaces();
            
            //All Corners
            Distances = new float[NumberCorners, NumberSides];
            ParallelSideDistances = new float[NumberCorners, NumberSideComparisons];
            
            ReferenceDistances = new float[NumberSideComparisons];
            //rightUpBack => rightDownBack 
            ReferenceDistances[TopBottomIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightDownBack]);
            //rightUpBack => leftUpBack
            ReferenceDistances[LeftRightIndex] = Vector3.Distance(Locations[rightUpBack], Locations[leftUpBack]);
            //rightUpBack => rightUpFront
            ReferenceDistances[FrontBackIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightUpFront]);

            //To save memory, get the edges in a single container
            EdgeIndices = new List<VertexIndexPair> {
                new VertexIndexPair(0,1),
                new VertexIndexPair(0,3),
                new VertexIndexPair(0,4),
                
                new VertexIndexPair(1,2),
                new VertexIndexPair(1,5),
                
                new VertexIndexPair(2,3),
                new VertexIndexPair(2,6),
                
                new VertexIndexPair(3,7),
                
                new VertexIndexPair(4,5),
                new VertexIndexPair(4,7),
                
                new VertexIndexPair(5,6),
                
                new VertexIndexPair(6,7) };

            // Indexed by edge, then by side, with two values for each pair.
            EdgeDistances = new float[NumberEdges, NumberSides, 2];
            Edges = new List<LineSegment3D>(NumberEdges);
            // Edges come from the corners present now. They do not follow later calls to
            // RefreshFaces.
            for (int e = 0; e < NumberEdges; e++)
            {
                Edges.Add(new LineSegment3D(Locations[EdgeIndices[e].StartVertexIndex], Locations[EdgeIndices[e].DirectionVertexIndex]));
            }

        }

        /// <summary>
        /// Same script layout as the other constructors, read from the NPC directives. Position and
        /// rotation come from the NPC's path point manager.
        /// </summary>
        public Cuboid_Singularity(Npc_Singularity npc)
        {
            MyNpc = npc;

            MyName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
            Program.Script.IdxNpcDirectives += 2;
            xPosition = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            yPosition = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            zPosition = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            Program.Script.IdxNpcDirectives += 2;
            xRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]));
            yRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]));
            zRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]));
            Program.Script.IdxNpcDirectives += 2;
            xScale = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            yScale = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            zScale = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);

            Locations = new List<Vector3>();

            // A null NPC skips this loop only. RefreshFaces still places the box, using the zero
            // position and rotation.
            if (npc != null)
            {
                for (int v = 0; v < Program.CuboidRawVertexData.Length; v++)
                {
                    Locations.Add(
                        Vector3.Transform(Program.CuboidRawVertexData[v] * MyScale,
                        Matrix.CreateRotationX(npc.MyPathPointManager.xCurrentRotation + xRotation) *
                        Matrix.CreateRotationY(npc.MyPathPointManager.yCurrentRotation + yRotation) *
                        Matrix.CreateRotationZ(npc.MyPathPointManager.zCurrentRotation + zRotation) *
                        Matrix.CreateTranslation(npc.MyPathPointManager.CurrentPosition + MyPosition)));
                }
            }
            // Must be allocated before RefreshFaces writes to it.
            Faces = new CoPlane[NumberSides];
            RefreshFaces();

            //All Corners
            Distances = new float[NumberCorners, NumberSides];
            ParallelSideDistances = new float[NumberCorners, NumberSideComparisons];

            ReferenceDistances = new float[NumberSideComparisons];
            //rightUpBack => rightDownBack 
            ReferenceDistances[TopBottomIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightDownBack]);
            //rightUpBack => leftUpBack
            ReferenceDistances[LeftRightIndex] = Vector3.Distance(Locations[rightUpBack], Locations[leftUpBack]);
            //rightUpBack => rightUpFront
            ReferenceDistances[FrontBackIndex] = Vector3.Distance(Locations[rightUpBack], Locations[rightUpFront]);

            //To save memory, get the edges in a single container
            EdgeIndices = new List<VertexIndexPair> {
                new VertexIndexPair(0,1),
                new VertexIndexPair(0,3),
                new VertexIndexPair(0,4),
                
                new VertexIndexPair(1,2),
                new VertexIndexPair(1,5),
                
                new VertexIndexPair(2,3),
                new VertexIndexPair(2,6),
                
                new VertexIndexPair(3,7),
                
                new VertexIndexPair(4,5),
                new VertexIndexPair(4,7),
                
                new VertexIndexPair(5,6),
                
                new VertexIndexPair(6,7) };

            // Indexed by edge, then by side, with two values for each pair.
            EdgeDistances = new float[NumberEdges, NumberSides, 2];
            Edges = new List<LineSegment3D>(NumberEdges);
            // Edges come from the corners present now. They do not follow later calls to
            // RefreshFaces.
            for (int e = 0; e < NumberEdges; e++)
            {
                Edges.Add(new LineSegment3D(Locations[EdgeIndices[e].StartVertexIndex], Locations[EdgeIndices[e].DirectionVertexIndex]));
            }

        }
    }
}
