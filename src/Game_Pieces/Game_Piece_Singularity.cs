/*
 * Builds one placed scene model from the shared scene script and draws it. The constructor reads
 * the script through the global cursor Program.Script.IdxSceneDirectives in a fixed order: it
 * steps over entries it does not read, creates the eModel, then takes three position values, three
 * rotation values given in degrees and stored as radians, and three scale values, leaving the
 * cursor just past zScale. The collision and effect managers are built last, each given this
 * piece, so the transform is already set when they are created. Draw combines the stored transform
 * with each mesh's bone transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OD_Online;
using OD_Online.Collision_Detection;
using OD_Online.Game;
using OD_Online.Materials;
using OD_Online.User;
namespace OD_Online.Game_Pieces
{
    public class Game_Piece_Singularity
    {
        
        #region Platform Tranform Keyframe
        public float xPosition { get; set; }
        public float yPosition { get; set; }
        public float zPosition { get; set; }

        /// <summary>
        /// Packs or unpacks the three position floats; the getter builds a new Vector3 on each
        /// call, so changing a component of the returned struct does not move the piece.
        /// </summary>
        public Vector3 MyPosition
        {
            get { return new Vector3(xPosition, yPosition, zPosition); }
            set {
                xPosition = value.X;
                yPosition = value.Y;
                zPosition = value.Z;
            }
        }

        public float xRotation { get; set; }
        public float yRotation { get; set; }
        public float zRotation { get; set; }

        /// <summary>
        /// Components are in radians, because the constructor converts the script's degree values
        /// before storing them.
        /// </summary>
        public Vector3 MyRotation
        {
            get { return new Vector3(xRotation, yRotation, zRotation); }
            set {
                xRotation = value.X;
                yRotation = value.Y;
                zRotation = value.Z;
            }
        }


        public float xScale { get; set; }
        public float yScale { get; set; }
        public float zScale { get; set; }
        public Vector3 MyScale
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set {
                xScale = value.X;
                yScale = value.Y;
                zScale = value.Z;
            }
        }

        public Game_Piece_Manager MyGamePieceManager { get; set; }
        public CD_Volume_Manager MyCdVolumeManager { get; set; }
        public Cuboid_Manager MyCuboidManager { get; set; }
        public Spheroid_Manager MySpheroidManager { get; set; }
        public eModel MyEModel { get; set; }
        public Shrapnel_Manager MyShrapnelManager { get; set; }
        
        public int MyIndex{get;set;}

        #endregion

        public Game_Piece_Singularity(Game_Piece_Manager manager, int idx)
        {
            MyGamePieceManager = manager;
            MyIndex = idx;
            // Every read below advances the shared cursor, so the counts skipped here and between
            // groups must match the script layout exactly or every later value lands in the wrong
            // field.
            Program.Script.IdxSceneDirectives++;
            MyEModel = new eModel(this); 
            Program.Script.IdxSceneDirectives+=2;
            xPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            yPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            zPosition = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            Program.Script.IdxSceneDirectives+=2;
            xRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            yRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            zRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]));
            Program.Script.IdxSceneDirectives+=2;
            xScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            yScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            zScale = xMath.ToFloat(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);
            MyCuboidManager = new Cuboid_Manager(this);
            MySpheroidManager = new Spheroid_Manager(this);
            MyShrapnelManager = new Shrapnel_Manager(this);
            MyCdVolumeManager = new CD_Volume_Manager(this); 
        }


        public void Draw(Camera camera)
        {
            Vector3 r = MyRotation;
            // Scale, then rotation, then translation, so the piece is scaled and turned about its
            // own origin before being moved; yaw uses yRotation, pitch xRotation and roll
            // zRotation.
            Matrix w = Matrix.CreateScale(MyScale) * 
                Matrix.CreateFromYawPitchRoll(r.Y, r.X, r.Z) * 
                Matrix.CreateTranslation(MyPosition);

            for (int i = 0; i < MyEModel.MyMeshes.Count; i++)
            {
                eMesh mesh = MyEModel.MyMeshes[i];
                // The model's bone transform goes first, placing the mesh within the model, and
                // the piece's matrix w then places the whole model in the world.
                Matrix world = MyEModel.ModelTransforms[mesh.MyBaseMesh.ParentBone.Index] * w;
                mesh.Draw(world, camera);
            }
        }
    }
}
