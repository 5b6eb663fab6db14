/*
 * Draws a crosshair model a fixed distance ahead of a game player, turned with that player's view.
 * For a local player it uses the chase camera's position and FollowTargetRotation, and for a
 * remote player the player's own position and rotation; CrossHairPosition adds the offset rotated
 * by those angles. Draw renders only for local players, setting each part's BasicEffect to the
 * camera and fixed lighting.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using OD_Online.Game;

namespace OD_Online.User
{
    public class Cross_Hair
    {
        public Game_Player MyGamePlayer { get; set; }
        public Model MyModel { get; set; }
        /// <summary>
        /// Absolute bone transforms copied once in the constructor and reused by every Draw.
        /// </summary>
        private Matrix[] ModelTransforms { get; set; }

        public float pxCrossHairOffset { get; set; }
        public float pyCrossHairOffset { get; set; }
        public float pzCrossHairOffset { get; set; }
        public Vector3 CrossHairPositionOffset { get { return new Vector3(pxCrossHairOffset, pyCrossHairOffset, pzCrossHairOffset); } set { pxCrossHairOffset = value.X; pyCrossHairOffset = value.Y; pzCrossHairOffset = value.Z; } }

        public float sxCrossHairXScale { get; set; }
        public float syCrossHairYScale { get; set; }
        public float szCrossHairZScale { get; set; }
        public Vector3 CrossHairScale { get { return new Vector3(sxCrossHairXScale, syCrossHairYScale, szCrossHairZScale); } set { sxCrossHairXScale = value.X; syCrossHairYScale = value.Y; szCrossHairZScale = value.Z; } }

        /// <summary>
        /// Read only by the constructor, which copies it into the offset properties; changing it
        /// later does not move the crosshair.
        /// </summary>
        public Vector3 CrossHairOffset = new Vector3(0, 0, -160);

        public Cross_Hair(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            // Loaded through the game's content manager, so the model must exist as a content
            // asset at this path.
            MyModel = Program.MyOutpostDefender.Content.Load<Model>("Models\\Props\\Crosshair");
            ModelTransforms = new Matrix[MyModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);
            CrossHairScale = new Vector3(3);
            pxCrossHairOffset = CrossHairOffset.X;
            pyCrossHairOffset = CrossHairOffset.Y;
            pzCrossHairOffset = CrossHairOffset.Z;
        }

        /// <summary>
        /// Local players aim from the chase camera; all others from their own position.
        /// </summary>
        public Vector3 SelectedPosition
        {
            get
            {
                if (MyGamePlayer.MyNetworkGamer.IsLocal) { return MyGamePlayer.MyChaseCam.MyPosition; }
                else { return MyGamePlayer.MyPosition; }
            }
        }
        public float ySelectedRotation
        {
            get 
            {
                if (MyGamePlayer.MyNetworkGamer.IsLocal) { return MyGamePlayer.MyChaseCam.FollowTargetRotation.Y; }
                else { return MyGamePlayer.yRotation; }
            }
        }
        public float xSelectedRotation
        {
            get 
            {
                if (MyGamePlayer.MyNetworkGamer.IsLocal) { return MyGamePlayer.MyChaseCam.FollowTargetRotation.X; }
                else { return MyGamePlayer.xRotation; }
            }
        }
        public float zSelectedRotation
        {
            get
            {
                if (MyGamePlayer.MyNetworkGamer.IsLocal) { return MyGamePlayer.MyChaseCam.FollowTargetRotation.Z; }
                else { return MyGamePlayer.zRotation; }
            }
        }
        public Vector3 SelectedRotation { get { return new Vector3(xSelectedRotation, ySelectedRotation, zSelectedRotation); } }

        /// <summary>
        /// Yaw comes from Y, pitch from X and roll from Z; CrossHairPosition and Draw both use this
        /// same matrix.
        /// </summary>
        Matrix crossHairRotationMatrix { get { return Matrix.CreateFromYawPitchRoll(ySelectedRotation, xSelectedRotation, zSelectedRotation); } }

        public Vector3 CrossHairPosition
        {
            get
            {
                // The offset (0, 0, -160) is rotated by the selected angles, so with all angles at
                // zero the crosshair sits 160 units along -Z from the selected position.
                return SelectedPosition + Vector3.Transform(CrossHairPositionOffset, crossHairRotationMatrix);
            }
        }

        public void Draw(Camera camera)
        {
            if (MyGamePlayer.MyNetworkGamer.IsLocal)
            {
                Vector3 position = CrossHairPosition;
                Matrix worldTransform = Matrix.CreateScale(CrossHairScale) * crossHairRotationMatrix * Matrix.CreateTranslation(position);
                foreach (ModelMesh mesh in MyModel.Meshes)
                {
                    Matrix localWorld = ModelTransforms[mesh.ParentBone.Index] * worldTransform;
                    foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                        // The cast requires every mesh part of the loaded model to use a
                        // BasicEffect.
                        BasicEffect effect = (BasicEffect)meshPart.Effect;
                        effect.World = localWorld;
                        effect.View = camera.View;
                        effect.Projection = camera.Projection;

                        // Default lighting is turned on first, then its ambient light is raised to
                        // 0.9 and the diffuse colour is set to white.
                        effect.EnableDefaultLighting();
                        effect.AmbientLightColor = new Vector3(0.9f);
                        effect.DiffuseColor = new Vector3(1f);
                    }
                    mesh.Draw();
                }
            }
        }
    }
}
