/*
 * Draws a 3D arrow model above a friendly player, as seen by the local player. The owner and
 * target come from the manager and the constructor. Draw then scales the arrow by their distance,
 * places it 20 units above the target, and turns it by the target's roll plus a quarter turn. It
 * tints the arrow with the target's colour and renders each mesh with the given camera. Bone
 * transforms are copied once at construction and reused on every frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OD_Online.Game;

namespace OD_Online.User
{
    public class Friend_Marker
    {
        //Friend Marker Location
        public Single xPositionOffset { get; set; }
        public Single yPositionOffset { get; set; }
        public Single zPositionOffset { get; set; }
        public Vector3 MyPositionOffset
        {
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set { xPositionOffset = value.X; yPositionOffset = value.Y; zPositionOffset = value.Z; }
        }
        //Friend Marker Rotation
        public Single xRotationOffset { get; set; }
        public Single yRotationOffset { get; set; }
        public Single zRotationOffset { get; set; }
        public Vector3 MyRotationOffset
        {
            get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); }
            set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; }
        }
        //Friend Marker Scale
        public Single xScale { get; set; }
        public Single yScale { get; set; }
        public Single zScale { get; set; }
        public Vector3 MyScale
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
        }

        //Model Storage
        public Model MyModel { get; set; }
        Matrix[] ModelTransforms { get; set; }

        //Player Locator Storage
        public Game_Player MyGamePlayer { get; set; }
        public Game_Player MyTarget { get; set; }

        //Color Change Storage
        AmbientDiffuseColor markerColor { get; set; }

        Vector3 baseScale = new Vector3(5);

        public Friend_Marker(Friend_Marker_Manager manager, Game_Player target)
        {
            MyTarget = target;
            MyGamePlayer = manager.MyGamePlayer;

            //Load and prepare model
            MyModel = Program.MyOutpostDefender.Content.Load<Model>("Models/Props/arrow");
            // Absolute bone transforms are cached once here; Draw reuses them every frame rather
            // than recomputing them.
            ModelTransforms = new Matrix[MyModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

            //Set Scale
            MyScale = new Vector3(5);
            xPositionOffset = 0;
            yPositionOffset = 20;
            zPositionOffset = 0;
            markerColor = new AmbientDiffuseColor(Color.White, Color.White);
        }
        
        //Get PlayerPosition
        public Single xPosition
        {
            // These positions are the owner's position plus the offset, which puts them 20 units
            // above the owner. Draw measures distance from here, not from where the arrow is
            // drawn.
            get { return MyGamePlayer.xPosition + xPositionOffset; }
        }
        public Single yPosition
        {
            get { return MyGamePlayer.yPosition + yPositionOffset; }
        }
        public Single zPosition
        {
            get { return MyGamePlayer.zPosition + zPositionOffset; }
        }
        public Vector3 MyPosition
        {
            get { return new Vector3(xPosition, yPosition, zPosition); }
        }

        //Draw Model
        public void Draw(Camera camera)
        {
            Single distance = Vector3.Distance(MyTarget.MyPosition, MyPosition);

            // Scale is 3 plus one per 100 units of distance; for example, 500 units gives 3 + 5 =
            // 8 on every axis.
            MyScale = new Vector3(3 + (distance / 100)); 

            //Raise Marker above Target
            Vector3 adjustedPosition = MyTarget.MyPosition;
            adjustedPosition.Y = adjustedPosition.Y + 20;

            Vector3 adjustedRotation = MyTarget.MyRotation;
            // Only the target's Z rotation is used, offset by 90 degrees and applied as roll. Yaw
            // and pitch are passed as zero, so the arrow does not follow the target's heading.
            adjustedRotation.Z = adjustedRotation.Z + MathHelper.ToRadians(90);

            //Calculate World Matrix for Marker
             Matrix worldMatrix = Matrix.CreateScale(MyScale) *
                                  Matrix.CreateFromYawPitchRoll(0, 0, adjustedRotation.Z) *
                                  Matrix.CreateTranslation(adjustedPosition);

            // The colour is replaced only when the target has one, so a null colour keeps the last
            // colour used, starting with white.
            if(MyTarget.MyAmbientDiffuseColor != null) {markerColor = MyTarget.MyAmbientDiffuseColor;}

            //Draw Marker
            foreach (ModelMesh modelMesh in MyModel.Meshes)
            {
                Matrix localWorld = ModelTransforms[modelMesh.ParentBone.Index] * worldMatrix;

                // The cast requires every mesh part of the arrow model to use a BasicEffect; any
                // other effect type throws an InvalidCastException.
                foreach (ModelMeshPart meshPart in modelMesh.MeshParts)
                {

                    //Apply World and Camera Settings
                    ((BasicEffect)meshPart.Effect).World = localWorld;
                    ((BasicEffect)meshPart.Effect).View = camera.View;
                    ((BasicEffect)meshPart.Effect).Projection = camera.Projection;
                    ((BasicEffect)meshPart.Effect).EnableDefaultLighting();
                    ((BasicEffect)meshPart.Effect).AmbientLightColor = markerColor.Ambient.ToVector3();
                    ((BasicEffect)meshPart.Effect).DiffuseColor = markerColor.Diffuse.ToVector3();
                }
                modelMesh.Draw();
            }
        }
    }
}
