/*
 * Models one refilling sphere for the local player, drawn as a faint coloured sphere. Each Update
 * checks the player's distance to it. Inside the activation radius, with enough score, it sets the
 * global laser or missile flag when that stock is below its maximum. If this zone's CanRefill
 * entry is armed, it also performs the refill, deducts its cost and disarms the entry. The entry
 * is re-armed when the player moves beyond the enable radius or presses B. Position, size, colour
 * and cost come from the zone type.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace OD_Online.Refilling_Zones
{
    public class Refilling_Zone_Singularity
    {
        public Refilling_Zone_Singularity(Refilling_Zone_Manager manager, RefillingZoneType refillingZoneType)
        {
            MyRefillingZoneType = refillingZoneType;
            // The player reference is taken once, so the zone keeps the player that
            // Program.MyLocalGamePlayer held at construction.
            MyGamePlayer = Program.MyLocalGamePlayer;
            MyModel = Program.MyOutpostDefender.Content.Load<Model>("Models/Cuboids/SphereRedTransparent");
            // Bone transforms are copied once; Draw combines each mesh's parent-bone transform
            // with the world matrix.
            ModelTransforms = new Matrix[MyModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

            if (refillingZoneType == RefillingZoneType.Fuel)
            {
                MyPosition = new Vector3(-10000, 3200, -5000);
                MyRotation = Vector3.Zero;
                MyScale = new Vector3(700);
                MyColor = Color.DarkBlue.ToVector3();
                pointsToRefill = 600;
            }

            if (refillingZoneType == RefillingZoneType.LaserBeam)
            {
                MyPosition = new Vector3(-18000, 3200, 10000);
                MyRotation = Vector3.Zero;
                MyScale = new Vector3(700);
                MyColor = Color.Red.ToVector3();
                pointsToRefill = 600;
            }

            if (refillingZoneType == RefillingZoneType.TrackingMissile)
            {
                MyPosition = new Vector3(10000, 3200, 5000);
                MyRotation = Vector3.Zero;
                MyScale = new Vector3(700);
                MyColor = Color.Yellow.ToVector3();
                pointsToRefill = 400;
            }

            if (refillingZoneType == RefillingZoneType.Health)
            {
                MyPosition = new Vector3(-10000, 1500, -10000);
                MyRotation = Vector3.Zero;
                MyScale = new Vector3(1000);
                MyColor = Color.Green.ToVector3();
                pointsToRefill = 6000;
            }

            // Both radii follow the scale. 700 gives an enable radius of 1400 and an activation
            // radius of 630, and the Health scale of 1000 gives 2000 and 900. A type matching no
            // branch leaves the scale at zero and both radii at 0.
            refillEnableDistance = (int)MyScale.X * 2;
            refillActivationDistance = (int)(MyScale.X * 0.9f);
        }

        private float alpha = 0.1f;

        private int refillEnableDistance;
        private int refillActivationDistance;
        private int pointsToRefill;

        private GamePadState MyGamePadState { get; set; }

        /// <summary>
        /// Previous B state for edge detection. It starts as Released, so a B already held on the
        /// first Update counts as a press.
        /// </summary>
        private ButtonState bButton;
        private ButtonState lastBButton;
        public RefillingZoneType MyRefillingZoneType { get; set; }
        public Vector3 MyPosition { get; set; }
        private Vector3 MyRotation { get; set; }
        private Vector3 MyScale { get; set; }
        private Vector3 MyColor { get; set; }
        public Model MyModel { get; set; }
        private Matrix[] ModelTransforms { get; set; }
        public OD_Online.User.Game_Player MyGamePlayer { get; set; }

        public void Update()
        {
            if (MyGamePlayer.IsExpired == false)
            {
                float worldDistance = xMath.abs(Vector3.Distance(MyPosition, MyGamePlayer.MyPosition));

                // Leaving beyond the enable radius re-arms this zone's entry. Between the two
                // radii nothing changes, so the player must leave and come back for another
                // refill.
                if (worldDistance > refillEnableDistance)
                {
                    MyGamePlayer.CanRefill[(int)MyRefillingZoneType] = true;
                }

                // Example: at the fuel zone with score 650, the player is refuelled to
                // InitialFuelLevel and left with 50; with score 599, nothing happens.
                if (worldDistance < refillActivationDistance && MyGamePlayer.MyScore >= pointsToRefill)
                {
                    // These flags only report that a refill is possible, and the manager clears
                    // them each frame before any zone runs.
                    if (MyRefillingZoneType == RefillingZoneType.LaserBeam)
                    {
                        if (MyGamePlayer.MyLaserBeamManager.LaserBeamsRemaining < MyGamePlayer.MyLaserBeamManager.MaxLaserBeamsAllowed)
                        {
                            Program.RefillingZones.CanReLaser = true;
                        }
                    }

                    if (MyRefillingZoneType == RefillingZoneType.TrackingMissile)
                    {
                        if (MyGamePlayer.MyTrackingMissileManager.MissilesRemaining < MyGamePlayer.MyTrackingMissileManager.MaxMissilesAllowed)
                        {
                            Program.RefillingZones.CanReMissile = true;
                        }
                    }

                    if (MyGamePlayer.CanRefill[(int)MyRefillingZoneType])
                    {
                        // Fuel is refilled whatever the current level. The laser and missile
                        // branches charge only when stock is below its maximum, adding 5 beams or
                        // 1 missile.
                        if (MyRefillingZoneType == RefillingZoneType.Fuel)
                        {
                            MyGamePlayer.MyFuelLevel = Program.GamePlayer.InitialFuelLevel;
                            MyGamePlayer.MyScore -= pointsToRefill;
                            MyGamePlayer.CanRefill[(int)MyRefillingZoneType] = false;
                        }
                        if (MyRefillingZoneType == RefillingZoneType.LaserBeam)
                        {
                            if (MyGamePlayer.MyLaserBeamManager.LaserBeamsRemaining < MyGamePlayer.MyLaserBeamManager.MaxLaserBeamsAllowed)
                            {
                                MyGamePlayer.MyLaserBeamManager.AddLaserBeams(5);
                                MyGamePlayer.MyScore -= pointsToRefill;
                                MyGamePlayer.CanRefill[(int)MyRefillingZoneType] = false;
                            }
                        }

                        if (MyRefillingZoneType == RefillingZoneType.TrackingMissile)
                        {
                            if (MyGamePlayer.MyTrackingMissileManager.MissilesRemaining < MyGamePlayer.MyTrackingMissileManager.MaxMissilesAllowed)
                            {
                                MyGamePlayer.MyTrackingMissileManager.AddMissiles(1);
                                MyGamePlayer.MyScore -= pointsToRefill;
                                MyGamePlayer.CanRefill[(int)MyRefillingZoneType] = false;
                            }
                        }
                        if (MyRefillingZoneType == RefillingZoneType.Health)
                        {
                            MyGamePlayer.MyScore -= pointsToRefill;
                            MyGamePlayer.CanRefill[(int)MyRefillingZoneType] = false;
                        }
                    }
                }

                // This is used to give refilling back to a user with their B Button.
                MyGamePadState = GamePad.GetState(Program.ActivePlayerIndex);
                // Reads the pad at Program.ActivePlayerIndex, which the selection menu sets from
                // the pad used there. Each zone keeps its own lastBButton, so one press re-arms
                // every zone's entry.
                bButton = MyGamePadState.Buttons.B;
                if (bButton != lastBButton)
                {
                    if (bButton == ButtonState.Pressed)
                    {
                        MyGamePlayer.CanRefill[(int)MyRefillingZoneType] = true;
                    }
                }
                lastBButton = bButton;
            }
        }

        public void Draw(OD_Online.Game.Camera camera)
        {
            // Scale, then rotation, then translation, so the sphere is sized about its own origin
            // before it is placed at MyPosition.
            Matrix world = Matrix.CreateScale(MyScale) * Matrix.CreateFromYawPitchRoll(MyRotation.Y, MyRotation.X, MyRotation.Z) * Matrix.CreateTranslation(MyPosition);
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                Matrix worldMesh = ModelTransforms[mesh.ParentBone.Index] * world;
                // foreach casts each effect to BasicEffect. An alpha of 0.1 makes the sphere
                // mostly see-through, tinted by the type's colour through the ambient light.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = worldMesh;
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                    effect.EnableDefaultLighting();
                    effect.Alpha = alpha;
                    effect.AmbientLightColor = MyColor;
                    effect.DiffuseColor = new Vector3(1);
                }
                mesh.Draw();
            }
        }
    }
}
