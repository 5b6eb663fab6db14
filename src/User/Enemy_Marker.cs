/*
 * Draws a yellow arrow model above one NPC, for the player taken from the marker manager. The
 * constructor loads the arrow, caches its absolute bone transforms once and raises the marker for
 * a few named NPC models. Draw follows the NPC's current path position each frame. It also grows
 * the arrow with the NPC's distance from the player, so the arrow stays visible from far away.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using OD_Online;
using OD_Online.Npcs;
#endregion

namespace OD_Online.User
{
    public class Enemy_Marker
    {
        public float xPositionOffset { get; set; }
        public float yPositionOffset { get; set; }
        public float zPositionOffset { get; set; }

        public Vector3 MyPositionOffset
        {
            get { return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset); }
            set { xPositionOffset = value.X; yPositionOffset = value.Y; zPositionOffset = value.Z; }
        }

        public float xRotationOffset { get; set; }
        public float yRotationOffset { get; set; }
        public float zRotationOffset { get; set; }

        public Vector3 MyRotationOffset
        {
            get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); }
            set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; }
        }

        public float xScale { get; set; }
        public float yScale { get; set; }
        public float zScale { get; set; }

        public Vector3 MyScale
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
        }

        private Model MyModel { get; set; }
        private Matrix[] ModelTransforms { get; set; }
        public Game_Player MyGamePlayer { get; set; }
        public Npc_Singularity MyNpcTarget { get; set; }

        /// <summary>
        /// Used as both the ambient and the diffuse light colour of every mesh part in Draw.
        /// </summary>
        private AmbientDiffuseColor markerColor { get; set; }

        /// <summary>
        /// Only the manager's player is taken from the manager. The marker keeps no other link to
        /// it.
        /// </summary>
        public Enemy_Marker(Enemy_Marker_Manager manager, Npc_Singularity npc)
        {
            MyGamePlayer = manager.MyGamePlayer;
            MyNpcTarget = npc;

            MyModel = Program.MyOutpostDefender.Content.Load<Model>("Models/Props/arrow");
            // Filled once here and reused by Draw, which multiplies each mesh's parent-bone
            // transform by the world matrix.
            ModelTransforms = new Matrix[MyModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

            // Draw replaces this scale every frame from the distance, so it only matters before
            // the first Draw.
            MyScale = new Vector3(2);
            
            // Taller NPC models get extra height on top of any existing offset, matched by model
            // name: 500 for Destroyer, 20 for AlienSpaceShip and 50 for Tank3. Any other name gets
            // none.
            if(npc.MyEModel.MyName == "Destroyer"){
                this.yPositionOffset += 500;
            }
            if (npc.MyEModel.MyName == "AlienSpaceShip")
            {
                this.yPositionOffset += 20;
            }
            if (npc.MyEModel.MyName == "Tank3")
            {
                this.yPositionOffset += 50;
            }

            markerColor = new AmbientDiffuseColor(Color.Yellow, Color.Yellow);
        }

        public void Draw (OD_Online.Game.Camera camera)
        {
            // The position offset is added before the distance is measured, so a raised marker
            // measures from its raised point.
            Vector3 npcPosition = MyNpcTarget.MyPathPointManager.CurrentPosition + MyPositionOffset;
            Vector3 markerRotation = new Vector3(0, 0, 0);
            markerRotation += MyRotationOffset;

            Vector3 gamePlayerPosition = MyGamePlayer.MyPosition;
            float distance = Vector3.Distance(npcPosition, gamePlayerPosition);
            // The scale grows by 1 for every 100 units between the marker point and the player. At
            // distance 500 it is 3 + 5 = 8 on every axis.
            MyScale = new Vector3(3 + (distance / 100f));

            // The extra 20 in height is added after the distance is measured, so it does not
            // change the scale.
            npcPosition.Y = npcPosition.Y + 20;
            // Only the Z rotation offset reaches the world matrix, as roll. Yaw and pitch are
            // always zero.
            Matrix myWorld = Matrix.CreateScale(MyScale) * Matrix.CreateFromYawPitchRoll(0, 0, markerRotation.Z) * Matrix.CreateTranslation(npcPosition);
            Matrix finalTransform;
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                finalTransform = ModelTransforms[mesh.ParentBone.Index] * myWorld;
                // Each part's effect is cast to BasicEffect, so the arrow model must use that
                // effect. Default lighting is switched on first, and the ambient and diffuse
                // colours are then set to yellow over it.
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    ((BasicEffect)meshPart.Effect).World = finalTransform;
                    ((BasicEffect)meshPart.Effect).View = camera.View;
                    ((BasicEffect)meshPart.Effect).Projection = camera.Projection;
                    ((BasicEffect)meshPart.Effect).EnableDefaultLighting();
                    ((BasicEffect)meshPart.Effect).AmbientLightColor = markerColor.Ambient.ToVector3();
                    ((BasicEffect)meshPart.Effect).DiffuseColor = markerColor.Diffuse.ToVector3();
                }
                mesh.Draw();
            }
        }
    }
}
