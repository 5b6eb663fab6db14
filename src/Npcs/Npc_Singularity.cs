/*
 * Builds and runs one enemy NPC. The constructor picks its radius, kill points and missile
 * activation distances from the scene, the model name and the global difficulty level. It owns a
 * set of helper managers, each created with a reference back to this NPC, and passes per-frame
 * work to them. Update advances missiles every frame and moves the NPC along its path until a
 * collision is flagged, then runs the shrapnel explosion until it expires. Draw shows the model
 * only before that collision, then any shrapnel and missiles. StartExplosion and Reset move the
 * NPC between its living and exploding states by setting the shared flags.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using OD_Online.Collision_Detection;
using OD_Online.Game;
using OD_Online.Materials;
using Program = OD_Online.Program;

namespace OD_Online.Npcs
{
    public class Npc_Singularity
    {
        #region Declarations

        /// <summary>
        /// Starts at -1 until the constructor stores the index it is given; the cast to short wraps
        /// any index above short.MaxValue.
        /// </summary>
        private short myID = -1;
        private int alienMissilesInactive;
        /// <summary>
        /// Defaults of 1000 and 200 that the constructor may overwrite; this class only stores them
        /// and exposes them through properties.
        /// </summary>
        private float initialActivationDistance = 1000f;
        private float activationDistanceIncrement = 200f;
        /// <summary>
        /// Switch between the living and exploding states: once true, Update stops path movement
        /// and Draw stops drawing the model.
        /// </summary>
        private bool collisionOccurred;
        /// <summary>
        /// Cleared only by Reset here; other code sets it through PointsWereGranted.
        /// </summary>
        private bool pointsWereGranted;

        /// <summary>
        /// Default that the constructor replaces for each recognised model name.
        /// </summary>
        private int pointsForKill = 500;

        #endregion

        #region Properties

        public Npc_Manager MyNpcManager { get; set; }
        public Path_Point_Manager MyPathPointManager { get; set; }
        public Alien_Missile_Manager MyAlienMissileManager { get; set; }
        public Spheroid_Manager MySpheroidManager { get; set; }
        public Cuboid_Manager MyCuboidManager { get; set; }
        public eModel MyEModel { get; set; }
        public Shrapnel_Manager MyShrapnelManager { get; set; }

        public short MyID
        {
            get { return myID; }
            set { myID = value; }
        }

        public float MyRadius { get; set; }

        /// <summary>
        /// Read-through values from the missile manager; they depend on that manager being set,
        /// which the constructor always does.
        /// </summary>
        public int AlienMissilesFired
        {
            get { return MyAlienMissileManager.MissilesFired; }
        }

        public int AlienMissilesHunting
        {
            get { return MyAlienMissileManager.MissilesHunting; }
        }

        public float AlienMissileScore
        {
            get { return MyAlienMissileManager.MissileScore; }
        }

        /// <summary>
        /// Unlike its neighbours, this count is a plain stored value and is not read from the
        /// missile manager.
        /// </summary>
        public int AlienMissilesInactive
        {
            get { return alienMissilesInactive; }
            set { alienMissilesInactive = value; }
        }

        public bool CollisionOccurred
        {
            get { return collisionOccurred; }
            set { collisionOccurred = value; }
        }

        public float InitialActivationDistance
        {
            get { return initialActivationDistance; }
            set { initialActivationDistance = value; }
        }

        public float ActivationDistanceIncrement
        {
            get { return activationDistanceIncrement; }
            set { activationDistanceIncrement = value; }
        }

        /// <summary>
        /// Both flags live in the shrapnel manager, so this NPC and its explosion always agree on
        /// them.
        /// </summary>
        public bool IsExploding
        {
            get { return MyShrapnelManager.IsExploding; }
            set { MyShrapnelManager.IsExploding = value; }
        }

        public bool IsExpired
        {
            get { return MyShrapnelManager.IsExpired; }
            set { MyShrapnelManager.IsExpired = value; }
        }

        public bool PointsWereGranted
        {
            get { return pointsWereGranted; }
            set { pointsWereGranted = value; }
        }

        public int PointsForKill
        {
            get { return pointsForKill; }
            set { pointsForKill = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Later settings override earlier ones: for example, a Destroyer in IslandCity at Elite
        /// ends with 6000 and 500, not the scene's 50 and 250. Any other model name keeps radius
        /// 20, 500 points and the scene or default distances, and a difficulty level not tested
        /// below keeps the values set before it.
        /// </summary>
        public Npc_Singularity(Npc_Manager manager, int idx)
        {
            MyNpcManager = manager;
            myID = (short) idx;

            // Advances the global directive index once for each NPC constructed.
            Program.Script.IdxNpcDirectives += 1;

            if (MyNpcManager.MyScene.MyName == Program.Scenes.ID.IslandCity)
            {
                // IslandCity values: 50 for the initial distance and 250 for the increment.
                initialActivationDistance = 0.5f * 100.0f;
                activationDistanceIncrement = 2.5f * 100.0f;
            }

            // The model is created first because the shrapnel manager needs MyEModel.MyName, and
            // the model-name checks below read it too.
            MyEModel = new eModel(this);
            MyPathPointManager = new Path_Point_Manager(this);
            MyCuboidManager = new Cuboid_Manager(this);
            MySpheroidManager = new Spheroid_Manager(this);
            MyShrapnelManager = new Shrapnel_Manager(this, MyEModel.MyName);
            MyAlienMissileManager = new Alien_Missile_Manager(this);

            // Fallback radius, used when none of the model names below match.
            MyRadius = 20.0f;

            // Initial distance rises by 1000 per difficulty step, from 2000 at NewRecruit to 7000
            // at Valiant; the increment rises from 100 to 600. For example, Rookie gives 3000 and
            // 200.
            if (MyEModel.MyName == "Destroyer")
            {
                MyRadius = 4.0f*100.0f;

                pointsForKill = 500;

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                {
                    initialActivationDistance = 20.0f*100.0f;
                    activationDistanceIncrement = 1f*100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                {
                    initialActivationDistance = 30.0f * 100.0f;
                    activationDistanceIncrement = 2f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                {
                    initialActivationDistance = 40.0f * 100.0f;
                    activationDistanceIncrement = 3f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                {
                    initialActivationDistance = 50.0f * 100.0f;
                    activationDistanceIncrement = 4f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                {
                    initialActivationDistance = 60.0f * 100.0f;
                    activationDistanceIncrement = 5f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                {
                    initialActivationDistance = 70.0f * 100.0f;
                    activationDistanceIncrement = 6f * 100.0f;
                }
            }

            // Initial distance rises by 200 per step, from 1000 at NewRecruit to 2000 at Valiant,
            // with the same increments of 100 to 600 as the Destroyer.
            if (MyEModel.MyName == "AlienSpaceShip")
            {
                MyRadius = 1.0f*100.0f;

                pointsForKill = 1000;

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                {
                    initialActivationDistance = 10f*100.0f;
                    activationDistanceIncrement = 1f*100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                {
                    initialActivationDistance = 12f * 100.0f;
                    activationDistanceIncrement = 2f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                {
                    initialActivationDistance = 14f * 100.0f;
                    activationDistanceIncrement = 3f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                {
                    initialActivationDistance = 16f * 100.0f;
                    activationDistanceIncrement = 4f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                {
                    initialActivationDistance = 18f * 100.0f;
                    activationDistanceIncrement = 5f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                {
                    initialActivationDistance = 20f * 100.0f;
                    activationDistanceIncrement = 6f * 100.0f;
                }
            }

            // Uses the same distance table as AlienSpaceShip, but with a radius of 90 and 750
            // points.
            if (MyEModel.MyName == "Tank3")
            {
                MyRadius = 0.9f*100.0f;

                pointsForKill = 750;

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                {
                    initialActivationDistance = 10f*100.0f;
                    activationDistanceIncrement = 1f*100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                {
                    initialActivationDistance = 12f * 100.0f;
                    activationDistanceIncrement = 2f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                {
                    initialActivationDistance = 14f * 100.0f;
                    activationDistanceIncrement = 3f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                {
                    initialActivationDistance = 16f * 100.0f;
                    activationDistanceIncrement = 4f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                {
                    initialActivationDistance = 18f * 100.0f;
                    activationDistanceIncrement = 5f * 100.0f;
                }

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                {
                    initialActivationDistance = 20f * 100.0f;
                    activationDistanceIncrement = 6f * 100.0f;
                }
            }

            RefreshEnemyMarkers();
        }

        #endregion

        /// <summary>
        /// Acts only during PlayingGame, where it clears the local player's enemy marker manager;
        /// in any other state it does nothing.
        /// </summary>
        private void RefreshEnemyMarkers()
        {
            if (Program.MyGameState == GameState.PlayingGame)
                Program.MyLocalGamePlayer.MyEnemyMarkerManager = null;
        }

        /// <summary>
        /// Setting collisionOccurred makes the next Update skip path movement and run the shrapnel,
        /// and makes Draw stop drawing the model.
        /// </summary>
        public void StartExplosion(bool original)
        {
            IsExploding = true;
            IsExpired = false;
            MyShrapnelManager.IsExploding = true;
            collisionOccurred = true;

            RefreshEnemyMarkers();

            // When original is false, only the state changes and no kill is recorded for the local
            // player.
            if (original)
                Program.MyLocalGamePlayer.KilledNpcID = myID;
        }

        /// <summary>
        /// Returns the NPC to its living state and restarts its missiles with the given speed and
        /// activation distance.
        /// </summary>
        public void Reset(float missile0Speed, float activationDistance)
        {
            collisionOccurred = false;
            IsExpired = false;
            IsExploding = false;
            pointsWereGranted = false;

            MyShrapnelManager.Reset();
            MyAlienMissileManager.Reset(missile0Speed, activationDistance);
            // Set after the manager's own Reset, so the flag ends up true whatever that Reset
            // leaves it as.
            MyAlienMissileManager.armNextMissile = true;
        }

        public void Update()
        {
            #region AlienMissileManager

            // Missiles update every frame, including during and after the explosion.
            if (MyAlienMissileManager != null)
                MyAlienMissileManager.Update();

            #endregion

            #region PathPointManager

            // Once a collision is flagged, path updates stop, so the position stays where the hit
            // happened for the shrapnel and for drawing.
            if (!collisionOccurred)
                if (MyPathPointManager != null)
                    MyPathPointManager.Update();

            #endregion

            #region Npc_Explosion

            if (collisionOccurred)
            {
                // Shrapnel advances only while it is exploding and not yet expired.
                if (!MyShrapnelManager.IsExpired)
                    if (MyShrapnelManager.IsExploding)
                        MyShrapnelManager.Update();

                IsExpired = MyShrapnelManager.IsExpired;
            }

            #endregion
        }


        public void Draw(Camera camera)
        {
            if (!collisionOccurred)
            {
                // Scale is applied first, then yaw-pitch-roll rotation, then translation, so the
                // model is sized and turned about its own origin before it is moved to the path
                // position.
                if (MyEModel != null)
                {
                    // objectWorldMatrix

                    Matrix objectWorldMatrix =
                          Matrix.CreateScale(MyPathPointManager.CurrentScale)
                        * Matrix.CreateFromYawPitchRoll(MyPathPointManager.yCurrentRotation,
                            MyPathPointManager.xCurrentRotation, MyPathPointManager.zCurrentRotation)
                        * Matrix.CreateTranslation(MyPathPointManager.CurrentPosition);

                    // pass transformation to the eMeshes

                    for (int i = 0; i < MyEModel.MyMeshes.Count; i++)
                    {
                        eMesh mesh = MyEModel.MyMeshes[i];

                        // Each mesh's parent-bone transform comes before the object matrix, so
                        // mesh offsets are applied in model space before the whole model is
                        // placed.
                        Matrix worldTransform = MyEModel.ModelTransforms[mesh.MyBaseMesh.ParentBone.Index] * objectWorldMatrix;

                        mesh.Draw(worldTransform, camera);
                    }
                }
            }

            // Does not check collisionOccurred; it depends only on the explosion flags, which
            // Reset clears.
            if (MyShrapnelManager != null)
                if (!MyShrapnelManager.IsExpired)
                    if (MyShrapnelManager.IsExploding)
                        MyShrapnelManager.Draw(camera);

            // Missiles are drawn whatever the NPC's state, so missiles already fired stay visible
            // after it explodes.
            if (MyAlienMissileManager != null)
                MyAlienMissileManager.Draw(camera);
        }
    }
}
