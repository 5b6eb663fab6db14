/*
 * Draws a spinning marker model above a refilling zone, chosen by the zone's type. The constructor
 * loads the model, sets its color and base scale, and caches its bone transforms once. Each Draw
 * grows the marker with its distance from the player, lifts it above the zone and turns it
 * slightly. It then sets fixed-function lighting on every mesh part.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using OD_Online.Game;
using OD_Online.Refilling_Zones;

namespace OD_Online.User
{
    public class Filling_Station_Marker
    {
        public float xPositionOffset { get; set; }
        public float yPositionOffset { get; set; }
        public float zPositionOffset { get; set; }
        /// <summary>
        /// The getter builds a new Vector3 from the three per-axis fields, so changing the returned
        /// value does not move the marker. Assign the whole property to update it.
        /// </summary>
        public Vector3 MyPositionOffset
        {
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set
            {
                xPositionOffset = value.X;
                yPositionOffset = value.Y;
                zPositionOffset = value.Z;
            }
        }

        public float xRotationOffset { get; set; }
        public float yRotationOffset { get; set; }
        public float zRotationOffset { get; set; }
        public Vector3 MyRotationOffset
        {
            get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); }
            set
            {
                xRotationOffset = value.X;
                yRotationOffset = value.Y;
                zRotationOffset = value.Z;
            }
        }

        public float xScale { get; set; }
        public float yScale { get; set; }
        public float zScale { get; set; }
        public Vector3 MyScale
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set
            {
                xScale = value.X;
                yScale = value.Y;
                zScale = value.Z;
            }
        }

        private Model MyModel { get; set; }
        private Matrix[] ModelTransforms { get; set; }
        public Game_Player MyGamePlayer { get; set; }
        public Refilling_Zone_Singularity MyRefillingZone { get; set; }
        /// <summary>
        /// Fuel and LaserBeam raise this to 5. TrackingMissile keeps 3.
        /// </summary>
        private float baseScale = 3.0f;
        private AmbientDiffuseColor markerColor { get; set; }

        public Filling_Station_Marker(Filling_Station_Marker_Manager manager, Refilling_Zone_Singularity refillingZone)
        {
            MyGamePlayer = manager.MyGamePlayer;
            MyRefillingZone = refillingZone;

            // For a zone type not listed here, MyModel stays null and the bone count read below
            // throws.
            switch (refillingZone.MyRefillingZoneType)
            {
                case RefillingZoneType.Fuel:
                    MyModel = Program.MyOutpostDefender.Content.Load<Model>(@"Models/Refilling Zones/Gas Pump");
                    markerColor = new AmbientDiffuseColor(Color.White, Color.White);
                    baseScale = 5.0f;
                    break;
                case RefillingZoneType.LaserBeam:
                    MyModel = Program.MyOutpostDefender.Content.Load<Model>(@"Models/Refilling Zones/Ronald Ray Gun");
                    markerColor = new AmbientDiffuseColor(Color.White, Color.White);
                    baseScale = 5.0f;
                    break;
                case RefillingZoneType.TrackingMissile:
                    MyModel = Program.MyOutpostDefender.Content.Load<Model>(@"Models/Refilling Zones/Rocket");
                    markerColor = new AmbientDiffuseColor(Color.LightGray, Color.LightGray);

                    xPositionOffset = -500.0f;
                    break;
            }

            // Absolute bone transforms are copied once and reused on each Draw to place each mesh
            // relative to the model root.
            ModelTransforms = new Matrix[MyModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

            // Draw replaces MyScale on every call, so this value is overwritten before the first
            // frame.
            MyScale = new Vector3(2.0f);
            yPositionOffset += 50.0f;
        }

        public void Draw(Camera camera)
        {
            Vector3 modelPos = MyRefillingZone.MyPosition;
            // Yaw grows by 0.01 radians per Draw call, so the spin speed follows the draw rate.
            yRotationOffset += 0.01f;
            Vector3 playerPos = MyGamePlayer.MyPosition;
           
            float distanceScale = Vector3.Distance(modelPos, playerPos);

            // The scale grows by one unit per 200 units of distance. For example, with baseScale 5
            // and a player 1000 units away, the scale is 5 + 1000 / 200 = 10 on every axis.
            MyScale = new Vector3(baseScale + (distanceScale/200.0f));

            // Vector3 is a struct, so modelPos is a copy. Raising it by 450 does not move the zone
            // itself.
            modelPos.Y += 450.0f;

            // With XNA's row-vector matrices, the mesh is scaled first, then rotated about its own
            // origin, then moved to the raised zone position. The y field drives yaw, x drives
            // pitch and z drives roll.
            Matrix localWorld = Matrix.CreateScale(MyScale) *
                                Matrix.CreateFromYawPitchRoll(yRotationOffset, xRotationOffset, zRotationOffset) *
                                Matrix.CreateTranslation(modelPos);

            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                // The cached bone transform is applied before the marker's world matrix, so each
                // mesh keeps its place within the model.
                Matrix newWorld = ModelTransforms[mesh.ParentBone.Index] * localWorld;
                // Each part's effect is cast to BasicEffect, so the loaded model must use
                // BasicEffect. Default lighting is enabled first, and the ambient and diffuse
                // colors set after it take precedence.
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    ((BasicEffect)part.Effect).World = newWorld;
                    ((BasicEffect)part.Effect).View = camera.View;
                    ((BasicEffect)part.Effect).Projection = camera.Projection;
                    ((BasicEffect)part.Effect).EnableDefaultLighting();
                    ((BasicEffect)part.Effect).AmbientLightColor = markerColor.Ambient.ToVector3();
                    ((BasicEffect)part.Effect).DiffuseColor = markerColor.Diffuse.ToVector3();
                }

                mesh.Draw();
            }

        }


    }
}
