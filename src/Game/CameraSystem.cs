using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace OD_Online.Game
{
    /// <summary>
    /// Mutable holder for a position. PositionV3 packs and unpacks the three components, so a
    /// returned vector is a copy and editing it does not change the model.
    /// </summary>
    public class CameraPositionModel
    {
        public float xPosition { get; set; }
        public float yPosition { get; set; }
        public float zPosition { get; set; }

        public Vector3 PositionV3
        {
            get { return new Vector3(xPosition, yPosition, zPosition); }
            set {
                xPosition = value.X;
                yPosition = value.Y;
                zPosition = value.Z;
            }
        }

        public CameraPositionModel(Vector3 positionV3)
        {
            PositionV3 = positionV3;
        }
    }

    /// <summary>
    /// Mutable holder for a rotation stored as three angles. RotationV3 returns a new vector each
    /// time.
    /// </summary>
    public class CameraRotationModel
    {
        public float xRotation { get; set; }
        public float yRotation { get; set; }
        public float zRotation { get; set; }

        public Vector3 RotationV3
        {
            get { return new Vector3(xRotation, yRotation, zRotation); }
            set
            {
                xRotation = value.X;
                yRotation = value.Y;
                zRotation = value.Z;
            }
        }

        public CameraRotationModel(Vector3 rotationV3)
        {
            RotationV3 = rotationV3;
        }
    }

    /// <summary>
    /// Base camera class contains the data shared between different camera types
    /// and handles the generation of the Frustum.
    /// </summary>
    public abstract class Camera
    {
        #region [-- Fields and Properties--]


        /// <summary>
        /// The projection Matrix of the camera
        /// </summary>
        private Matrix projection;
        /// <summary>
        /// Each assignment rebuilds Frustum from View * Projection, so culling always matches the
        /// latest pair of matrices.
        /// </summary>
        public Matrix Projection
        {
            get { return projection; }
            protected set
            {
                projection = value;
                generateFrustum();
            }
        }

        /// <summary>
        /// The View or Camera Matrix
        /// </summary>
        private Matrix view;
        /// <summary>
        /// As with Projection, setting the view rebuilds the frustum. Frustum reflects the camera
        /// pose only once RunUpdate has assigned View.
        /// </summary>
        public Matrix View
        {
            get { return view; }
            protected set
            {
                view = value;
                generateFrustum();
            }
        }


        public CameraPositionModel MyViewTargetLocationModel { get; set; }

        public CameraPositionModel MyPositionModel { get; set; }

        /// <summary>
        /// Reads and writes through MyPositionModel, which must be assigned first. ChaseCamera
        /// assigns it in its constructors.
        /// </summary>
        public float xPosition
        {
            get{
                return MyPositionModel.xPosition;
            }
            set{
                MyPositionModel.xPosition = value;
            }
        }

        public Vector3 MyPosition
        {
            get
            {
                return MyPositionModel.PositionV3;
            }
            set
            {
                MyPositionModel.PositionV3 = value;
            }
        }

        /// <summary>
        /// Used for position the camera relative to its target
        /// </summary>
        public CameraPositionModel MyPositionOffsetModel { get; set; }

        /// <summary>
        /// X-axis location offset
        /// </summary>
        public float xPositionOffset
        {
            get { return MyPositionOffsetModel.xPosition; }
            set
            {
                MyPositionOffsetModel.xPosition = value;
            }
        }

        /// <summary>
        /// Y-axis location offset
        /// </summary>
        public float yPositionOffset
        {
            get { return MyPositionOffsetModel.yPosition; }
            set
            {
                MyPositionOffsetModel.yPosition = value;
            }
        }

        /// <summary>
        /// Z-axis location offset
        /// </summary>
        public float zPositionOffset
        {
            get { return MyPositionOffsetModel.zPosition; }
            set
            {
                MyPositionOffsetModel.zPosition = value;
            }
        }

        /// <summary>
        /// Read-only. Set the individual x, y and z offsets to change it.
        /// </summary>
        public Vector3 PositionOffset
        {
            get{
                return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset);
            }
        }


        /// <summary>
        /// Used for determining where the camera should look to relative to its target
        /// </summary>
        public CameraPositionModel MyFollowTargetPositionOffsetModel { get; set; }

        /// <summary>
        /// Target location for x-axis offset
        /// </summary>
        public float xTargetOffset
        {
            get { return MyFollowTargetPositionOffsetModel.xPosition; }
            set
            {
                MyFollowTargetPositionOffsetModel.xPosition = value;
            }
        }

        /// <summary>
        /// Target location for Y-axis offset
        /// </summary>
        public float yTargetOffset
        {
            get { return MyFollowTargetPositionOffsetModel.yPosition; }
            set
            {
                MyFollowTargetPositionOffsetModel.yPosition = value;
            }
        }

        /// <summary>
        /// Target location for z-axis offset
        /// </summary>
        public float zTargetOffset
        {
            get { return MyFollowTargetPositionOffsetModel.zPosition; }
            set
            {
                MyFollowTargetPositionOffsetModel.zPosition = value;
            }
        }

        /// <summary>
        /// The point the camera looks at, expressed in the target's rotated frame before it is
        /// added to the follow target position.
        /// </summary>
        public Vector3 TargetOffset
        {
            get
            {
                return MyFollowTargetPositionOffsetModel.PositionV3;
            }
            set
            {
                MyFollowTargetPositionOffsetModel.PositionV3 = value;
            }
        }



        public CameraRotationModel MyRelativeTargetRotationModel { get; set; }

        /// <summary>
        /// Added to the follow target's rotation in RunUpdate, so these tilt the camera relative to
        /// the target rather than in world space.
        /// </summary>
        public float xRelativeCameraRotation
        {
            get { return MyRelativeTargetRotationModel.xRotation; }
            set
            {
                MyRelativeTargetRotationModel.xRotation = value;
            }
        }

        public float yRelativeCameraRotation
        {
            get { return MyRelativeTargetRotationModel.yRotation; }
            set
            {
                MyRelativeTargetRotationModel.yRotation = value;
            }
        }

        public float zRelativeCameraRotation
        {
            get { return MyRelativeTargetRotationModel.zRotation; }
            set
            {
                MyRelativeTargetRotationModel.zRotation = value;
            }
        }

        public Vector3 RelativeCameraRotation
        {
            get
            {
                return MyRelativeTargetRotationModel.RotationV3;
            }
            set
            {
                MyRelativeTargetRotationModel.RotationV3 = value;
            }
        }


        public CameraPositionModel MyFollowTargetPositionModel { get; set; }

        public Vector3 FollowTargetPosition
        {
            get
            {
                return MyFollowTargetPositionModel.PositionV3;
            }
            set
            {
                MyFollowTargetPositionModel.PositionV3 = value;
            }
        }

        /// <summary>
        /// Rotation of our follow target as yaw, pitch and roll angles
        /// </summary>
        public CameraRotationModel MyFollowTargetRotationModel { get; set; }

        /// <summary>
        /// Angles are consumed in RunUpdate with Y as yaw, X as pitch and Z as roll.
        /// </summary>
        public Vector3 FollowTargetRotation
        {
            get
            {
                return MyFollowTargetRotationModel.RotationV3;
            }
            set
            {
                MyFollowTargetRotationModel.RotationV3 = value;
            }
        }
        

        #endregion

        /// <summary>
        /// Sizes the projection for one of two viewports stacked vertically, each using half the
        /// back-buffer height. A 1280x720 buffer gives 1280 / 360, about 3.56.
        /// </summary>
        public void SetDualPlayerAspectRatio()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            // The divisor is integer arithmetic before the float division, so an odd back-buffer
            // height loses its half pixel.
            float aspectRatio = (float)pp.BackBufferWidth / (pp.BackBufferHeight / 2);

            Projection = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(45f),
                    aspectRatio,
                    0.1f,
                    100000.0f);
        }

        /// <summary>
        /// Sizes the projection for the full back buffer, with a far plane ten times that of the
        /// split-screen version. A 1280x720 buffer gives about 1.78.
        /// </summary>
        public void SetSinglePlayerAspectRatio()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            float aspectRatio = (float)pp.BackBufferWidth / (pp.BackBufferHeight);

            Projection = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(45f),
                    aspectRatio,
                    0.1f,
                    1000000.0f);
        }
        /// <summary>
        /// Boundary frustum generated from Projection and View Matrices
        /// </summary>
        public BoundingFrustum Frustum { get; private set; }

        protected GraphicsDevice GraphicsDevice { get; set; }
        #region [-- Methods --]

        /// <summary>
        /// Called from the base constructor before any subclass fields exist. It touches only
        /// GraphicsDevice, which must already be set.
        /// </summary>
        private void generatePerspectiveProjectionMatrix(float FieldOfView)
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            float aspectRatio = (float)pp.BackBufferWidth / (pp.BackBufferHeight);

            Projection = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(45f),
                    aspectRatio,
                    0.1f,
                    80000.0f);
        }


        /// <summary>
        /// Class constructor
        /// </summary>
        public Camera(GraphicsDevice graphicsDevice)
        {
            // Must be assigned before the projection is built, because the projection reads the
            // device's presentation parameters.
            GraphicsDevice = graphicsDevice;
            //Default value for field of view is 45 degrees
            generatePerspectiveProjectionMatrix(MathHelper.ToRadians(45));
        }

        /// <summary>
        /// Moves the camera along with its follow target.  
        /// </summary>
        /// <param name="NewFollowTargetPosition">The next position to move to</param>
        /// <param name="NewFollowTargetRotation">The new rotation</param>
        public void Move(Vector3 NewFollowTargetPosition, Vector3 NewFollowTargetRotation)
        {
            FollowTargetPosition = NewFollowTargetPosition;
            FollowTargetRotation = NewFollowTargetRotation;
        }


        public virtual void Update()
        {
        }

        /// <summary>
        /// Rebuilds the camera pose from the follow target. The position offset and the look-at
        /// offset are both rotated by the combined target and relative rotation, then added to the
        /// target position.
        /// </summary>
        public void RunUpdate()
        {
            //
            // update the camera view
            //
            // position is the playership
            // we want to keep the camera framing a constant distance from the tankship
            Vector3 rotation2 = FollowTargetRotation + RelativeCameraRotation;
            // CreateFromYawPitchRoll takes yaw, pitch, roll in that order, so the Y, X, Z
            // components map to those angles.
            Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(rotation2.Y, rotation2.X, rotation2.Z);

            // Example: target at (0,0,0) with no rotation and an offset of (0,10,30) puts the
            // camera at (0,10,30). A 90 degree yaw swings it around the target.
            Vector3 pos1 = FollowTargetPosition + Vector3.Transform(PositionOffset, rotationMatrix);
            MyPosition = Vector3.Lerp(MyPosition, pos1, SpringyNuss);
            MyPosition = pos1;
            Vector3 targetPosition2 = FollowTargetPosition + Vector3.Transform(TargetOffset, rotationMatrix);

            // cameraUp = "up" would be any vector which is pointing away from the "ceiling" of the tankship   
            Vector3 cameraUp = Vector3.Transform(Vector3.Up, rotationMatrix);

            // aaaand compute the View matrix out of these three information cameraPositionModel, cameraTarget and cameraUp
            View = Matrix.CreateLookAt(MyPosition, targetPosition2, cameraUp);
        }

        #region spring camera utilities

        /// <summary>
        /// Backed by the game player rather than per camera, so all cameras share one value. Writes
        /// are clamped to between 0 and 20.
        /// </summary>
        public float SpringyNuss
        {
            get { return Program.GamePlayer.SpringyNuss; }
            set { Program.GamePlayer.SpringyNuss = MathHelper.Clamp(value, 0f, 20f); 
            }
        }
        #endregion

        /// <summary>
        /// Generates a boundary frustum
        /// </summary>
        private void generateFrustum()
        {
            // The XNA frustum is built from the combined view-projection matrix, so View must come
            // first in the product.
            Matrix viewProjectionMatrix = View * Projection;
            Frustum = new BoundingFrustum(viewProjectionMatrix);
        }

        /// <summary>
        /// Does a frustum check against a boundary sphere
        /// </summary>
        /// <param name="sphere"></param>
        /// <returns>True if within frustum</returns>
        public bool BoundingVolumeIsInView(BoundingSphere sphere)
        {
            // Intersecting counts as in view; only a fully outside sphere returns false.
            return (Frustum.Contains(sphere) != ContainmentType.Disjoint);
        }

        /// <summary>
        /// Does a frustum check against a boundary box
        /// </summary>
        /// <param name="box"></param>
        /// <returns>True if within frustum</returns>
        public bool BoundingVolumeIsInView(BoundingBox box)
        {
            // Intersecting counts as in view; only a fully outside box returns false.
            return (Frustum.Contains(box) != ContainmentType.Disjoint);
        }
        #endregion
    }

    /// <summary>
    /// Chase camera follows a target, placing and orienting itself 
    /// relative to the target through position, rotation and target offsets.
    /// </summary>
    public class ChaseCamera : Camera
    {
        #region [-- Constructor --]
        /// <summary>
        /// Offsets are copied into new models, so later changes to the passed vectors do not move
        /// the camera.
        /// </summary>
        public ChaseCamera(OutpostDefender thisApplication, Vector3 positionOffset, Vector3 rotationOffset, Vector3 targetOffset)
            : base(thisApplication.GraphicsDevice)
        {
            MyPositionOffsetModel = new CameraPositionModel(positionOffset);
            MyRelativeTargetRotationModel = new CameraRotationModel(rotationOffset);
            MyFollowTargetPositionOffsetModel = new CameraPositionModel(targetOffset);

            MyPositionModel = new CameraPositionModel(Vector3.Zero);

            // This overload starts the view-target model at (0,0,-40), while the GraphicsDevice
            // overload starts it at zero.
            MyViewTargetLocationModel = new CameraPositionModel(new Vector3(0, 0, -40));

            MyFollowTargetPositionModel = new CameraPositionModel(Vector3.Zero);
            MyFollowTargetRotationModel = new CameraRotationModel(Vector3.Zero);
        }

        public ChaseCamera(GraphicsDevice graphicsDevice, Vector3 positionOffset, Vector3 rotationOffset, Vector3 targetOffset)
            : base(graphicsDevice)
        {
            MyPositionOffsetModel = new CameraPositionModel(positionOffset);
            MyRelativeTargetRotationModel = new CameraRotationModel(rotationOffset);
            MyFollowTargetPositionOffsetModel = new CameraPositionModel(targetOffset);

            MyPositionModel = new CameraPositionModel(Vector3.Zero);

            MyViewTargetLocationModel = new CameraPositionModel(Vector3.Zero);

            MyFollowTargetPositionModel = new CameraPositionModel(Vector3.Zero);
            MyFollowTargetRotationModel = new CameraRotationModel(Vector3.Zero);
        }
        #endregion
    }
}
