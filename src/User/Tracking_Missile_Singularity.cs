/*
 * Simulates one homing missile that a player fires at either an NPC or a rival player, from launch
 * through flight to its shrapnel burst. Fire places the missile at the shooter's crosshair,
 * records the target and turns on the in-flight flag. Each frame, Update turns the missile toward
 * the target and moves it one step. It then tests the missile's box against game pieces, the world
 * bounds, every live NPC and the target player. StartExplosion moves the missile from flight into
 * exploding, and from then on the shrapnel manager runs until it reports expiry. Draw reads the
 * same flags to render either the model or the shrapnel, and it can also switch the missile into
 * exploding when the target player is already exploding.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using System;
using System.Xml.Serialization;


using OD_Online.Materials;
using OD_Online.Npcs;
using OD_Online.Game_Pieces;

using OD_Online.Collision_Detection;
using OD_Online.Game;

namespace OD_Online.User
{
    /// <summary>
    /// The state flags are checked in a fixed order: expired first, then exploding, then in flight.
    /// A missile that is neither in flight nor exploding is idle, and neither Update nor Draw does
    /// anything with it.
    /// </summary>
    public class Tracking_Missile_Singularity
    {
        /// <summary>
        /// Only the indexed constructor sets this; with the other constructor it stays 0.
        /// </summary>
        private int myIndex = 0;

        private bool canFire = false;
        private bool inFlight = false;


        private bool isExpired = false;
        private bool isExploding = false;

        /// <summary>
        /// Counts the in-flight updates since construction and is compared with lifeTime; nothing
        /// in this class resets it.
        /// </summary>
        private int age = 0;

        /// <summary>
        /// The missile's collision box is a cube whose half-size is DetonationRadius, centred on
        /// InFlightPosition. Every in-flight Update rebuilds it before any collision test runs.
        /// </summary>
        private float xMinSelf = 0.0f;
        private float xMaxSelf = 0.0f;
        private float yMinSelf = 0.0f;
        private float yMaxSelf = 0.0f;
        private float zMinSelf = 0.0f;
        private float zMaxSelf = 0.0f;

        /// <summary>
        /// Scratch bounds shared by every NPC sphere and cuboid test in Update, overwritten for
        /// each test and left holding the last one.
        /// </summary>
        private float xMinNpc = 0.0f;
        private float xMaxNpc = 0.0f;
        private float yMinNpc = 0.0f;
        private float yMaxNpc = 0.0f;
        private float zMinNpc = 0.0f;
        private float zMaxNpc = 0.0f;

        /// <summary>
        /// Set by both Fire overloads; only SourceID and this reference record who launched the
        /// missile.
        /// </summary>
        public Game_Player MyGamePlayerSource { get; set; }

        /// <summary>
        /// Set only by the player-target Fire; while it is non-null, PointAndMove steers toward the
        /// player, and TargetPosition and the distance test use it.
        /// </summary>
        public Game_Player MyGamePlayerTarget { get; set; }


        public Tracking_Missile_Manager MyTrackingMissileManager { get; set; }

        public eModel MyEModel { get; set; }

        public Shrapnel_Manager MyShrapnelManager { get; set; }

        /// <summary>
        /// Set only by the NPC-target Fire. If both targets are set, PointAndMove moves toward the
        /// NPC first and then toward the player in the same step.
        /// </summary>
        public Npc_Singularity MyNpcTarget { get; set; }


        // Missile Characteristics

        // Position Offset
        public float xPositionOffset { get; set; }
        public float yPositionOffset { get; set; }
        public float zPositionOffset { get; set; }
        /// <summary>
        /// Added to the crosshair position at launch; both constructors set it to (0, -20, 20).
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

        // Rotation Offset
        public float xRotationOffset { get; set; }
        public float yRotationOffset { get; set; }
        public float zRotationOffset { get; set; }
        /// <summary>
        /// Besides its starting value, this is where PointAndMove writes its steering angles each
        /// step; updatePosition then copies the x and y parts into InFlightRotation.
        /// </summary>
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

        // Initial Scale
        public float xInitialScale { get; set; }
        public float yInitialScale { get; set; }
        public float zInitialScale { get; set; }
        /// <summary>
        /// Used as the launch scale only for NPC targets; the player-target Fire uses a fixed 160
        /// instead.
        /// </summary>
        public Vector3 MyInitialScale
        {
            get { return new Vector3(xInitialScale, yInitialScale, zInitialScale); }
            set
            {
                xInitialScale = value.X;
                yInitialScale = value.Y;
                zInitialScale = value.Z;
            }
        }

        /// <summary>
        /// Added to each scale axis on every updatePosition call, so a missile starting at 120
        /// reaches 125 after 50 updates.
        /// </summary>
        private float scalarChange = 0.1f;

        /// <summary>
        /// Half the edge of the collision cube; with 20 the cube is 40 units across.
        /// </summary>
        private float detonationRadius = 20.0f;

        /// <summary>
        /// Negative because the direction from RotateTowardsMatrix points from the target back to
        /// the missile, so multiplying by -50 moves 50 units toward the target. The player-target
        /// Fire replaces it according to difficulty.
        /// </summary>
        private float forwardVelocity = -50.0f;


        /// <summary>
        /// Three values passed to the launch sound's Play call when sound effects are on.
        /// </summary>
        private Vector3 hmCharacteristics = new Vector3(0.7f, 0.0f, 0.0f);

        /// <summary>
        /// Number of in-flight updates allowed before Update starts the explosion on its own.
        /// </summary>
        private int lifeTime = 1200;

        /// <summary>
        /// Three values passed to the explosion sound's Play call in StartExplosion.
        /// </summary>
        public Vector3 hmeCharacteristics = new Vector3(0.3f, 0.5f, 0.0f);


        /// <summary>
        /// Creates the model and shrapnel helpers with this missile as their owner. It sets the
        /// default launch offset, a -90 degree yaw and a uniform scale of 120, and stores the
        /// index.
        /// </summary>
        public Tracking_Missile_Singularity(Tracking_Missile_Manager manager, int idx)
        {
            MyTrackingMissileManager = manager;

            MyEModel = new eModel(this);

            myIndex = idx;

            MyShrapnelManager = new Shrapnel_Manager(this);



            MyPositionOffset = new Vector3(0, -20f, 20);

            xRotationOffset = 0.0f;
            yRotationOffset = MathHelper.ToRadians(-90);
            zRotationOffset = 0.0f;

            MyInitialScale = new Vector3(120);

            scalarChange = 0.1f;
        }


        /// <summary>
        /// Same setup as the indexed constructor, except that the index keeps its default of 0.
        /// </summary>
        public Tracking_Missile_Singularity(Tracking_Missile_Manager manager)
        {
            MyTrackingMissileManager = manager;

            MyEModel = new eModel(this);

            MyShrapnelManager = new Shrapnel_Manager(this);



            MyPositionOffset = new Vector3(0, -20f, 20);

            xRotationOffset = 0.0f;
            yRotationOffset = MathHelper.ToRadians(-90);
            zRotationOffset = 0.0f;

            MyInitialScale = new Vector3(120);

            scalarChange = 0.1f;
        }


        public bool CanFire
        {
            get { return canFire; }
            set { canFire = value; }
        }

        // In-Flight Attributes
        public float xInFlightPosition { get; set; }
        public float yInFlightPosition { get; set; }
        public float zInFlightPosition { get; set; }
        public Vector3 InFlightPosition
        {
            get { return new Vector3(xInFlightPosition, yInFlightPosition, zInFlightPosition); }
            set
            {
                xInFlightPosition = value.X;
                yInFlightPosition = value.Y;
                zInFlightPosition = value.Z;
            }
        }

        public float xInFlightRotation { get; set; }
        public float yInFlightRotation { get; set; }
        public float zInFlightRotation { get; set; }
        public Vector3 InFlightRotation
        {
            get { return new Vector3(xInFlightRotation, yInFlightRotation, zInFlightRotation); }
            set
            {
                xInFlightRotation = value.X;
                yInFlightRotation = value.Y;
                zInFlightRotation = value.Z;
            }
        }

        public float xInFlightScale { get; set; }
        public float yInFlightScale { get; set; }
        public float zInFlightScale { get; set; }
        public Vector3 InFlightScale
        {
            get { return new Vector3(xInFlightScale, yInFlightScale, zInFlightScale); }
            set
            {
                xInFlightScale = value.X;
                yInFlightScale = value.Y;
                zInFlightScale = value.Z;
            }
        }

        /// <summary>
        /// Sizes the box used against game pieces, world bounds and NPCs. The target-player hit
        /// instead uses the GamePlayer's TrackingMissileDetonationRadius distance.
        /// </summary>
        public float DetonationRadius
        {
            get { return detonationRadius; }
            set { detonationRadius = value; }
        }


        public bool InFlight
        {
            get { return inFlight; }
            set { inFlight = value; }
        }

        public bool IsExpired
        {
            get { return isExpired; }
            set { isExpired = value; }
        }

        public bool IsExploding
        {
            get { return isExploding; }
            set { isExploding = value; }
        }

        public float ForwardVelocity
        {
            get { return forwardVelocity; }
            set { forwardVelocity = value; }
        }

        public short SourceID { get; set; }


        /// <summary>
        /// Turns a quaternion into three angles using the standard atan2/asin conversion. X holds
        /// the heading, Z the attitude and Y the bank.
        /// </summary>
        public Vector3 RotationVectorFromQuaternion(Quaternion dq)
        {
            Vector3 dv = Vector3.Zero;

            dv.X = (float)Math.Atan2((2 * dq.Y * dq.W) - (2 * dq.X * dq.Z), 1 - (2 * Math.Pow(dq.Y, 2)) - (2 * Math.Pow(dq.Z, 2)));
            dv.Z = (float)Math.Asin((2 * dq.X * dq.Y) + (2 * dq.Z * dq.W));
            dv.Y = (float)Math.Atan2((2 * dq.X * dq.W) - (2 * dq.Y * dq.Z), 1 - (2 * Math.Pow(dq.X, 2)) - (2 * Math.Pow(dq.Z, 2)));

            // When xy + zw is exactly ±0.5 the attitude is at a pole (±90 degrees) and the bank
            // cannot be separated from the heading. In that case the heading is taken from x and w
            // alone and the bank is set to 0.
            if (((dq.X * dq.Y) + (dq.Z * dq.W)) == 0.5)
            {
                dv.X = (float)(2 * Math.Atan2(dq.X, dq.W));
                dv.Y = 0;
            }
            else if (((dq.X * dq.Y) + (dq.Z * dq.W)) == -0.5)
            {
                dv.X = (float)(-2 * Math.Atan2(dq.X, dq.W));
                dv.Y = 0;
            }

            return dv;
        }       

        /// <summary>
        /// Builds only the rotation rows, with Forward being the unit vector from the target to the
        /// current position. The translation row and M44 stay zero, so transforming a direction
        /// gives pure rotation. For example, with the missile at the origin and the target at (0,
        /// 0, -100), Forward is (0, 0, 1).
        /// </summary>
        public Matrix RotateTowardsMatrix(Vector3 targetPosition, Vector3 currentPosition)
        {
            Matrix m = new Matrix();

            m.Forward = Vector3.Normalize(currentPosition - targetPosition);
            m.Right = Vector3.Normalize(Vector3.Cross(m.Forward, Vector3.Up));
            m.Up = Vector3.Normalize(Vector3.Cross(m.Right, m.Forward));

            return m;
        }






        /// <summary>
        /// Turns the missile toward its target and advances it by forwardVelocity along that line.
        /// It stores the derived angles in the rotation offsets, which updatePosition then copies
        /// into InFlightRotation.
        /// </summary>
        private void PointAndMove()
        {
            if (MyNpcTarget != null)
            {
                Matrix newM = RotateTowardsMatrix(MyNpcTarget.MyPathPointManager.CurrentPosition, InFlightPosition);

                Quaternion dq = Quaternion.CreateFromRotationMatrix(newM);

                Vector3 drv = RotationVectorFromQuaternion(dq);


                // Pitch comes from the bank angle and yaw from the heading plus π. Adding π turns
                // the model around, because the matrix's Forward faces away from the target.
                xRotationOffset = -drv.Y;
                yRotationOffset = drv.X + (float)Math.PI;
                zRotationOffset = 0.0f;





                // Vector3.Forward transformed by this matrix comes out as the matrix's Forward
                // row. With the example above, (0, 0, 1) times -50 gives a step of (0, 0, -50), so
                // the missile moves to (0, 0, -50).
                Vector3 tmv = Vector3.Transform(Vector3.Forward, newM) * forwardVelocity;


                Vector3 nv = InFlightPosition + tmv;


                InFlightPosition = nv;
            }

            // Uses the player's MyPosition. Unlike the NPC branch, it does not jump the full step.
            if (MyGamePlayerTarget != null)
            {
                Matrix newM = RotateTowardsMatrix(MyGamePlayerTarget.MyPosition, InFlightPosition);

                Quaternion dq = Quaternion.CreateFromRotationMatrix(newM);

                Vector3 drv = RotationVectorFromQuaternion(dq);



                xRotationOffset = -drv.Y;
                yRotationOffset = drv.X + (float)Math.PI;
                zRotationOffset = 0.0f;





                Vector3 tmv = Vector3.Transform(Vector3.Forward, newM) * forwardVelocity;


                Vector3 nv = InFlightPosition + tmv;



                // Moves only 80% of the way toward the full step, so at the default -50 the
                // missile closes 40 units per update.
                InFlightPosition = Vector3.Lerp(InFlightPosition, nv, 0.8f);

            }



        }



        /// <summary>
        /// Runs the steering step and copies the x and y rotation offsets into the in-flight
        /// rotation; the z rotation keeps its value from launch. The scale grows by scalarChange on
        /// every call.
        /// </summary>
        private void updatePosition()
        {
            PointAndMove();
            xInFlightRotation = xRotationOffset;
            yInFlightRotation = yRotationOffset;

            InFlightScale += new Vector3(scalarChange);
        }


        /// <summary>
        /// Launches at an NPC. npcTarget must be non-null because its MyID is read. CanFire is
        /// cleared here.
        /// </summary>
        public void Fire(Game_Player gamePlayerSource, Npc_Singularity npcTarget)
        {
            CanFire = false;
            InFlight = true;

            if (Program.Sounds.PlaySoundEffects)
            {
                Program.Sounds.HumanMissileLaunch.Play(
                hmCharacteristics.X, hmCharacteristics.Y, hmCharacteristics.Z);
            }

            // The start point is the shooter's crosshair shifted by the launch offset, and the
            // start rotation is the crosshair's selected rotation.
            InFlightPosition = gamePlayerSource.MyCrossHair.CrossHairPosition + MyPositionOffset;
            InFlightRotation = gamePlayerSource.MyCrossHair.SelectedRotation;



            MyNpcTarget = npcTarget;
            gamePlayerSource.FiredTrackingMissileAtNpcTargetID = npcTarget.MyID;


            // This first step already moves the missile and replaces the x and y rotation with
            // steering angles. Its scale increase is thrown away by the assignment that follows.
            updatePosition();



            InFlightScale = MyInitialScale;
            SourceID = gamePlayerSource.MyID;

            MyGamePlayerSource = gamePlayerSource;
        }


        /// <summary>
        /// Launches at a rival player. Unlike the NPC overload, it leaves CanFire unchanged and
        /// sets the speed from the NPC difficulty level.
        /// </summary>
        public void Fire(Game_Player gamePlayerSource, Game_Player gamePlayerTarget)
        {




            inFlight = true;



            if (Program.Sounds.PlaySoundEffects)
            {
                Program.Sounds.HumanMissileLaunch.Play(hmCharacteristics.X, hmCharacteristics.Y, hmCharacteristics.Z);
            }




            InFlightPosition = gamePlayerSource.MyCrossHair.CrossHairPosition + MyPositionOffset;
            InFlightRotation = gamePlayerSource.MyCrossHair.SelectedRotation;





            MyGamePlayerTarget = gamePlayerTarget;
            gamePlayerSource.FiredTrackingMissileAtGamePlayerTargetID = MyGamePlayerTarget.MyID;

            updatePosition();
            // A fixed launch scale that ignores MyInitialScale.
            InFlightScale = new Vector3(160);
            SourceID = gamePlayerSource.MyID;

            MyGamePlayerSource = gamePlayerSource;





            // The speed is set after the first updatePosition, so the launch step uses the
            // velocity held before this call. Each level adds 2 units per step; Rookie gives -44,
            // which is 35.2 units per step after the 0.8 lerp. A level not listed keeps the
            // current value.
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
            {
                forwardVelocity = -42.0f;
            }
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
            {
                forwardVelocity = -44.0f;
            }
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
            {
                forwardVelocity = -46.0f;
            }
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
            {
                forwardVelocity = -48.0f;
            }
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
            {
                forwardVelocity = -50.0f;
            }
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
            {
                forwardVelocity = -52.0f;
            }

        }


        /// <summary>
        /// Ends flight and hands control to the shrapnel manager, with both expired flags cleared
        /// so the burst plays until the manager reports expiry. Update can call this more than once
        /// in one frame, and each call plays the sound again if effects are on.
        /// </summary>
        public void StartExplosion()
        {
            inFlight = false;
            IsExploding = true;
            MyShrapnelManager.IsExploding = true;



            if (Program.Sounds.PlaySoundEffects)
            {
                Program.Sounds.HumanMissileExplosion.Play(hmeCharacteristics.X, hmeCharacteristics.Y, hmeCharacteristics.Z);
            }


            isExpired = false;
            MyShrapnelManager.IsExpired = false;
        }

        /// <summary>
        /// A player target takes precedence over an NPC target; with neither set the result is
        /// Vector3.Zero.
        /// </summary>
        public Vector3 TargetPosition
        {
            get
            {
                if (MyGamePlayerTarget != null)
                {
                    return MyGamePlayerTarget.MyPosition;
                }


                if (MyNpcTarget != null)
                {
                    return MyNpcTarget.MyPathPointManager.CurrentPosition;
                }

                return Vector3.Zero;
            }
        }
        



        /// <summary>
        /// One frame of simulation. While exploding, only the shrapnel advances. While in flight,
        /// the lifetime, target and collision checks all run in order. Any of them may start the
        /// explosion, but only the player-hit branch returns early.
        /// </summary>
        public void Update()
        {
            if (isExpired == false)
            {

                if (isExploding == false)
                {
                    if (inFlight == true)
                    {


                        // The post-increment compares the old value: age is 1201 on the 1202nd
                        // in-flight update, which is the first time this is true. The remaining
                        // steps still run in that frame.
                        if (age++ > lifeTime)
                        {
                            StartExplosion();
                        }

                        // If the NPC target has expired, the missile bursts instead of chasing a
                        // target that no longer exists.
                        if (MyNpcTarget != null && MyNpcTarget.IsExpired == true)
                        {
                            StartExplosion();
                        }


                        if (MyGamePlayerTarget != null)
                        {
                            // On the machine where the target player is local, each in-flight
                            // update adds the missile's speed to that player's SubScore, for
                            // example 50 per frame at -50.
                            if(this.MyGamePlayerTarget.MyNetworkGamer.IsLocal == true) this.MyGamePlayerTarget.SubScore += forwardVelocity * -1;
                        }




                        updatePosition();


                        // With the missile at (100, 50, -300) and a radius of 20, the box spans x
                        // 80..120, y 30..70 and z -320..-280.
                        xMinSelf = InFlightPosition.X - DetonationRadius;
                        xMaxSelf = InFlightPosition.X + DetonationRadius;

                        yMinSelf = InFlightPosition.Y - DetonationRadius;
                        yMaxSelf = InFlightPosition.Y + DetonationRadius;

                        zMinSelf = InFlightPosition.Z - DetonationRadius;
                        zMaxSelf = InFlightPosition.Z + DetonationRadius;



                        // Any game-piece collision volume can stop the missile. Every volume is
                        // still tested after a hit, so StartExplosion may run several times in one
                        // frame.
                        if (Program.MyScene.MyGamePieceManager != null)
                        {
                            int GpmTotal = Program.MyScene.MyGamePieceManager.MyGamePieces.Count;

                            for (int g = 0; g < GpmTotal; g++)
                            {
                                Game_Piece_Singularity itemG = Program.MyScene.MyGamePieceManager.MyGamePieces[g];

                                int cdvmTotal = itemG.MyCdVolumeManager.MyCdVolumes.Count;

                                for (int c = 0; c < cdvmTotal; c++)
                                {
                                    // A hit counts only when the missile box's minimum corner or
                                    // its maximum corner lies strictly inside the volume on all
                                    // three axes. A corner lying exactly on a face does not count.
                                    CD_Volume_Singularity itemC = itemG.MyCdVolumeManager.MyCdVolumes[c];

                                    // Self piece is inside enemy piece
                                    if ((xMinSelf > itemC.xMin && xMinSelf < itemC.xMax && yMinSelf > itemC.yMin && yMinSelf < itemC.yMax && zMinSelf > itemC.zMin && zMinSelf < itemC.zMax) ||
                                        (xMaxSelf > itemC.xMin && xMaxSelf < itemC.xMax && yMaxSelf > itemC.yMin && yMaxSelf < itemC.yMax && zMaxSelf > itemC.zMin && zMaxSelf < itemC.zMax))
                                    {
                                        StartExplosion();
                                    }
                                }
                            }
                        }



                        // Explodes when the box crosses the player area's x or z limits or its top
                        // y limit, or when its bottom goes below the ground collision height.
                        if (xMinSelf < Program.GamePlayer.xMin ||
                                xMaxSelf > Program.GamePlayer.xMax ||
                                yMinSelf < Program.GroundCollisionHeight ||
                                yMaxSelf < Program.GroundCollisionHeight ||
                                yMaxSelf > Program.GamePlayer.yMax ||
                                zMinSelf < Program.GamePlayer.zMin ||
                                zMaxSelf > Program.GamePlayer.zMax)
                        {
                            StartExplosion();
                        }




                        // Npc Detection
                        if (Program.MyScene.MyNpcManager != null)
                        {
                            // Every NPC that is neither expired nor exploding is tested, not only
                            // the target. The first test uses a box around its radius; the second
                            // uses each of its cuboids.
                            int NpcTotal = Program.MyScene.MyNpcManager.MyNpcs.Count;

                            for (int n = 0; n < NpcTotal; n++)
                            {
                                Npc_Singularity npcSingularity = Program.MyScene.MyNpcManager.MyNpcs[n];

                                float radius = npcSingularity.MyRadius;

                                if (!npcSingularity.IsExpired && !npcSingularity.IsExploding)
                                {
                                    Spheroid_Singularity tmpSpheroid = npcSingularity.MySpheroidManager.MySpheroids[0];

                                    Vector3 npcPosition = npcSingularity.MyPathPointManager.CurrentPosition;

                                    // Treats the NPC's radius as a cube around its current path
                                    // position, so a radius of 30 at x = 200 gives x 170..230.
                                    xMinNpc = npcPosition.X - radius;
                                    xMaxNpc = npcPosition.X + radius;

                                    yMinNpc = npcPosition.Y - radius;
                                    yMaxNpc = npcPosition.Y + radius;

                                    zMinNpc = npcPosition.Z - radius;
                                    zMaxNpc = npcPosition.Z + radius;


                                    // Self piece is inside enemy piece
                                    if ((xMinSelf > xMinNpc && xMinSelf < xMaxNpc && yMinSelf > yMinNpc && yMinSelf < yMaxNpc && zMinSelf > zMinNpc && zMinSelf < zMaxNpc) ||
                                        (xMaxSelf > xMinNpc && xMaxSelf < xMaxNpc && yMaxSelf > yMinNpc && yMaxSelf < yMaxNpc && zMaxSelf > zMinNpc && zMaxSelf < zMaxNpc))
                                    {
                                        // Both the NPC and the missile explode. PointsWereGranted
                                        // makes sure an NPC gives its kill points only once, even
                                        // if several tests or missiles hit it.
                                        npcSingularity.StartExplosion(true);
                                        this.StartExplosion();



                                        if (npcSingularity.PointsWereGranted == false)
                                        {
                                            npcSingularity.PointsWereGranted = true;
                                            // The points go to the player that owns the missile
                                            // manager, not to MyGamePlayerSource.
                                            MyTrackingMissileManager.MyGamePlayer.MyScore += npcSingularity.PointsForKill;
                                        }
                                    }


                                    // Check the cuboids of the NPC
                                    Cuboid_Singularity csm;
                                    // RefreshFaces is called before reading Locations so the
                                    // corner positions match the cuboid's current placement. The
                                    // infinite seeds make sure the first corner sets every bound.
                                    int csmTotal = npcSingularity.MyCuboidManager.MyCuboids.Count;

                                    for (int csmI = 0; csmI < csmTotal; csmI++)
                                    {
                                        // The bounds are reset for each cuboid, so each test uses
                                        // that cuboid's own box.
                                        xMinNpc = float.PositiveInfinity;
                                        xMaxNpc = float.NegativeInfinity;

                                        yMinNpc = float.PositiveInfinity;
                                        yMaxNpc = float.NegativeInfinity;

                                        zMinNpc = float.PositiveInfinity;
                                        zMaxNpc = float.NegativeInfinity;

                                        csm = npcSingularity.MyCuboidManager.MyCuboids[csmI];

                                        // Check the faces of the cuboid
                                        csm.RefreshFaces();



                                        // Try to test it as existing with 8 entries
                                        int len = 8;
                                        // Reads Locations[0] to Locations[7], so each cuboid must
                                        // expose at least eight corner entries. The min and max
                                        // over them form an axis-aligned box.
                                        for (int c = 0; c < len; c++)
                                        {
                                            if (xMinNpc > csm.Locations[c].X)
                                            {
                                                xMinNpc = csm.Locations[c].X;
                                            }

                                            if (xMaxNpc < csm.Locations[c].X)
                                            {
                                                xMaxNpc = csm.Locations[c].X;
                                            }


                                            if (yMinNpc > csm.Locations[c].Y)
                                            {
                                                yMinNpc = csm.Locations[c].Y;
                                            }

                                            if (yMaxNpc < csm.Locations[c].Y)
                                            {
                                                yMaxNpc = csm.Locations[c].Y;
                                            }



                                            if (zMinNpc > csm.Locations[c].Z)
                                            {
                                                zMinNpc = csm.Locations[c].Z;
                                            }

                                            if (zMaxNpc < csm.Locations[c].Z)
                                            {
                                                zMaxNpc = csm.Locations[c].Z;
                                            }
                                        } // end for


                                        // Self piece is inside enemy piece
                                        if ((xMinSelf > xMinNpc && xMinSelf < xMaxNpc && yMinSelf > yMinNpc && yMinSelf < yMaxNpc && zMinSelf > zMinNpc && zMinSelf < zMaxNpc) ||
                                            (xMaxSelf > xMinNpc && xMaxSelf < xMaxNpc && yMaxSelf > yMinNpc && yMaxSelf < yMaxNpc && zMaxSelf > zMinNpc && zMaxSelf < zMaxNpc))
                                        {
                                            // Same outcome as the sphere-box hit: both explode,
                                            // and points are granted at most once per NPC.
                                            npcSingularity.StartExplosion(true);
                                            this.StartExplosion();



                                            if (npcSingularity.PointsWereGranted == false)
                                            {
                                                npcSingularity.PointsWereGranted = true;
                                                MyTrackingMissileManager.MyGamePlayer.MyScore += npcSingularity.PointsForKill;
                                            }
                                        }
                                    }






                                }
                            }
                        }





                        // GamePlayer Detection
                        if (MyGamePlayerTarget != null)
                        {
                            if (!MyGamePlayerTarget.IsExpired && !MyGamePlayerTarget.IsExploding)
                            {
                                // Plain distance between centres, compared with the shared
                                // tracking-missile radius rather than this missile's box.
                                float dist = xMath.abs(Vector3.Distance(InFlightPosition, MyGamePlayerTarget.MyPosition));

                                if (dist < Program.GamePlayer.TrackingMissileDetonationRadius)
                                {
                                    // A defeat is recorded only once. It needs the target's
                                    // shrapnel to be not yet exploding and no mission failure yet.
                                    // Otherwise the missile keeps flying.
                                    if (MyGamePlayerTarget.MyShrapnelManager.IsExploding == false)
                                    {
                                        MyGamePlayerTarget.MyShrapnelManager.IsExploding = true;


                                        if (MyGamePlayerTarget.MyMissionFailure == MissionFailureType.None)
                                        {
                                            MyGamePlayerTarget.MyMissionFailure = MissionFailureType.DefeatByRival;

                                            MyGamePlayerTarget.HitByTrackingMissileGamePlayerSourceID = this.SourceID;

                                            StartExplosion();

                                            return;
                                        }
                                    }
                                }
                            }
                        }


                    }
                }
                else
                {
                    // While exploding, the missile mirrors the shrapnel manager's expiry. Once
                    // that flag is true, Update and Draw stop doing anything.
                    MyShrapnelManager.Update();
                    isExpired = MyShrapnelManager.IsExpired;
                }
            }
        }


        /// <summary>
        /// Renders the model while in flight and the shrapnel while exploding. The target-player
        /// check can also change state here, outside Update.
        /// </summary>
        public void Draw(Camera camera)
        {
            if (IsExpired == false)
            {
                if (IsExploding == false)
                {
                    if (InFlight == true)
                    {
                        #region Update status
                        if (MyGamePlayerTarget != null)
                        {
                            // If the target player is already exploding, both exploding flags are
                            // set here directly. inFlight stays true and no explosion sound plays.
                            if (MyGamePlayerTarget.IsExploding == true)
                            {
                                isExploding = true;
                                MyShrapnelManager.IsExploding = true;
                            }
                        }
                        #endregion



                        // Absolute transform.
                        Vector3 IfRotation = InFlightRotation;

                        // Scale first, then yaw from Y, pitch from X and roll from Z, then
                        // translation to the in-flight position, which is the usual
                        // scale-rotate-translate world order.
                        Matrix absoluteTransform = Matrix.CreateScale(InFlightScale) *
                            Matrix.CreateFromYawPitchRoll(
                            IfRotation.Y,
                            IfRotation.X,
                            IfRotation.Z) *
                            Matrix.CreateTranslation(InFlightPosition);
                        #region Draw


                        for (int j = 0; j < MyEModel.MyMeshes.Count; j++)
                        {
                            eMesh item = MyEModel.MyMeshes[j];

                            // Each mesh uses its parent bone's model transform before the world
                            // transform, so parts keep their places relative to one another.
                            Matrix transforms = MyEModel.ModelTransforms[item.MyBaseMesh.ParentBone.Index] * absoluteTransform;

                            item.Draw(transforms, camera);

                        }



                        #endregion
                    }
                }

                // Checked after the in-flight block, so when the target check above has just set
                // the exploding flag, this call draws both the model and the shrapnel.
                if (IsExploding == true)
                {
                    MyShrapnelManager.Draw(camera);
                }
            }
        }
    }

}
