/*
 * Drives one alien missile through a state machine, from riding on its launching NPC to flying at
 * a player and exploding. While Arming or Targeting, its position and rotation are offsets added
 * to the NPC's path point, and Targeting locks onto the first living player within FiringDistance.
 * From then on the missile flies on its own InFlightPosition. Update advances one step per call:
 * ClearingBarrel and Hunting both call PointAndMove, which uses RotateTowardsMatrix and
 * RotationVectorFromQuaternion to turn and step toward the target. Hunting also tests cube
 * overlaps with game pieces, NPCs and the play area, and any hit leads to StartExplosion.
 * Exploding waits for the shrapnel to expire, Reset returns the missile to Dormant, and Draw
 * renders it only while targeting or in flight.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;

using OD_Online.User;
using OD_Online.Collision_Detection;
using OD_Online.Game;
using OD_Online.Game_Pieces;
using OD_Online.Materials;


namespace OD_Online.Npcs
{
    public class Alien_Missile_Singularity
    {
        #region Private members

        /// <summary>
        /// Counts down once per ClearingBarrel update and is set back by Reset, so every launch
        /// gets the full clearance.
        /// </summary>
        private int BarrelClearanceTime = 60;
        /// <summary>
        /// Set at launch and cleared by Reset.
        /// </summary>
        private bool fired;
        /// <summary>
        /// Launch range compared with DistanceToTarget while Targeting; it is replaced by
        /// Program.Npc.MaxActivationDistance once Program.Npc.LeftProtectedAirSpace is set.
        /// </summary>
        private float firingDistance = 1000;
        private bool isVisible;
        private bool justFired;
        /// <summary>
        /// Multiplies the unit vector that points from the target to the missile, so a negative
        /// value closes in: at -5 each PointAndMove brings the missile 5 units nearer. It is also
        /// the base of the per-update chase bonus in Hunting.
        /// </summary>
        public float ForwardSpeed = -5.0f;
        
        /// <summary>
        /// Its X, Y and Z are passed, in that order, as the three arguments of the explosion
        /// sound's Play call.
        /// </summary>
        Vector3 ameCharacteristics = new Vector3(0.3f, 0, 0);
        /// <summary>
        /// Added once to the target player's MyScore by StartExplosion.
        /// </summary>
        Int32 explosionPoints = 100;
        /// <summary>
        /// Used like ameCharacteristics, but for the launch sound.
        /// </summary>
        Vector3 amlCharacteristics = new Vector3(0.99f, 0, 0);

        /// <summary>
        /// Cube of half-width detonationRadius around the missile, rebuilt on each Hunting update
        /// before the overlap tests.
        /// </summary>
        private float xMinSelf;
        private float xMaxSelf;
        private float yMinSelf;
        private float yMaxSelf;
        private float zMinSelf;
        private float zMaxSelf;

        /// <summary>
        /// Scratch bounds reused for each NPC's own cube and then for each of its cuboids in turn.
        /// </summary>
        private float xMinNpc;
        private float xMaxNpc;
        private float yMinNpc;
        private float yMaxNpc;
        private float zMinNpc;
        private float zMaxNpc;

        #endregion

        #region Public properties

        #region Position, Rotation, Scale,

        public float xPositionOffset { get; set; }
        public float yPositionOffset { get; set; }
        public float zPositionOffset { get; set; }
        /// <summary>
        /// Offset from the NPC's path position while the missile is attached.
        /// </summary>
        public Vector3 MyPositionOffset 
        {
            get
            {
                return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset);
            }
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
        public Vector3 MyRotationOffset { get { return new Vector3(xRotationOffset, yRotationOffset, zRotationOffset); } set { xRotationOffset = value.X; yRotationOffset = value.Y; zRotationOffset = value.Z; } }
        
        /// <summary>
        /// World position once launched: set from CurrentPosition at lock-on and advanced by
        /// PointAndMove.
        /// </summary>
        public float xInFlightPosition { get; set; }
        public float yInFlightPosition { get; set; }
        public float zInFlightPosition { get; set; }
        public Vector3 InFlightPosition { get { return new Vector3(xInFlightPosition, yInFlightPosition, zInFlightPosition); } set { xInFlightPosition = value.X; yInFlightPosition = value.Y; zInFlightPosition = value.Z; } }

        /// <summary>
        /// While Arming or Targeting, the missile rides on its NPC: offset plus the NPC's path
        /// position, so offset 20 and NPC X 100 give 120, and with no NPC the value is 0. In every
        /// other state it reads the stored in-flight value; y and z work the same way.
        /// </summary>
        public float xCurrentPosition { get { float xPosition = 0; if (MyMissileState == MissileState.Arming || MyMissileState == MissileState.Targeting) { if (MyAlienMissileManager.MyNpc != null) { xPosition = xPositionOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.CurrentPosition.X; } } else { xPosition = xInFlightPosition; }return xPosition; } }
        public float yCurrentPosition { get { float yPosition = 0; if (MyMissileState == MissileState.Arming || MyMissileState == MissileState.Targeting) { if (MyAlienMissileManager.MyNpc != null) { yPosition = yPositionOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.CurrentPosition.Y; } } else { yPosition = yInFlightPosition; }return yPosition; } }
        public float zCurrentPosition { get { float zPosition = 0; if (MyMissileState == MissileState.Arming || MyMissileState == MissileState.Targeting) { if (MyAlienMissileManager.MyNpc != null) { zPosition = zPositionOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.CurrentPosition.Z; } } else { zPosition = zInFlightPosition; } return zPosition; } }
        public Vector3 CurrentPosition { get { return new Vector3(xCurrentPosition, yCurrentPosition, zCurrentPosition); } }

        /// <summary>
        /// While attached, the NPC's rotation is added to the offset; in flight the offsets alone
        /// are the rotation, since PointAndMove writes them on every step.
        /// </summary>
        public float xCurrentRotation { get { float xRotation = 0; if (MyMissileState == MissileState.Arming || MyMissileState == MissileState.Targeting) { if (MyAlienMissileManager.MyNpc != null) { xRotation = xRotationOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.xCurrentRotation; } } else { xRotation = xRotationOffset; }return xRotation; } }
        public float yCurrentRotation { get { float yRotation = 0; if (MyMissileState == MissileState.Arming || MyMissileState == MissileState.Targeting) { if (MyAlienMissileManager.MyNpc != null) { yRotation = yRotationOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.yCurrentRotation; } } else { yRotation = yRotationOffset; }return yRotation; } }
        public float zCurrentRotation { get { float zRotation = 0; if (MyMissileState == MissileState.Arming || MyMissileState == MissileState.Targeting) { if (MyAlienMissileManager.MyNpc != null) { zRotation = zRotationOffset + MyAlienMissileManager.MyNpc.MyPathPointManager.zCurrentRotation; } } else { zRotation = zRotationOffset; }return zRotation; } }
        public Vector3 CurrentRotation { get { return new Vector3(xCurrentRotation, yCurrentRotation, zCurrentRotation); } }

        public float xScale { get; set; }
        public float yScale { get; set; }
        public float zScale { get; set; }
        public Vector3 MyScale { get { return new Vector3(xScale, yScale, zScale); } set { xScale = value.X; yScale = value.Y; zScale = value.Z; } }
        
        #endregion

        #region Objects

        /// <summary>
        /// Dormant after Reset; Update moves it along Arming, Targeting, ClearingBarrel, Hunting,
        /// Exploding and finally Expired.
        /// </summary>
        public MissileState MyMissileState { get; set; }
        public Alien_Missile_Manager MyAlienMissileManager { get; set; }
        public eModel MyEModel { get; set; }
        public Shrapnel_Manager MyShrapnelManager { get; set; }
        public Spheroid_Manager MySpheroidManager { get; set; }

        /// <summary>
        /// Null until Targeting locks onto a player; flight, scoring and explosion code read it
        /// from then on.
        /// </summary>
        public Game_Player MyGamePlayerTarget { get; set; }
        /// <summary>
        /// Last measured distance, written during lock-on and on each ClearingBarrel step.
        /// </summary>
        public float DistanceToTarget { get; set; }
        
        #endregion

        #region Status

        public bool Fired {
            get { return fired; }
            set { fired = value; }
        }

        public float FiringDistance {
            get { return firingDistance; }
            set { firingDistance = value; }
        }

        /// <summary>
        /// Set on entering Targeting and cleared while Exploding; Draw decides by state rather than
        /// by this flag.
        /// </summary>
        public bool IsVisible {
            get { return isVisible; }
            set { isVisible = value; }
        }
        
        public bool JustFired
        {
            get { return justFired; }
            set { justFired = value; }
        }
        
        /// <summary>
        /// Arming countdown, decremented once per Update while the NPC is alive and not exploding.
        /// </summary>
        public Int32 TimeToRearm { get; set; }

        #endregion

        public Int32 ExplosionPoints
        {
            get { return explosionPoints; }
            set { explosionPoints = value; }
        }

        #endregion

        /// <summary>
        /// Each manager receives this missile, and one spheroid is registered with
        /// AlienMissileParent. The offsets place the missile at (20, 40, 60) from its NPC with a
        /// -90 degree Z rotation and a uniform scale of 40.
        /// </summary>
        public Alien_Missile_Singularity(Alien_Missile_Manager manager)
        {
            MyAlienMissileManager = manager;
            MyEModel = new eModel(this);
            MyShrapnelManager = new Shrapnel_Manager(this);
            MySpheroidManager = new Spheroid_Manager(this);
            Spheroid_Singularity spheroid = new Spheroid_Singularity(MySpheroidManager, Spheroid_Singularity.AlienMissileParent);
            MySpheroidManager.MySpheroids.Add(spheroid);

            MyPositionOffset = new Vector3(20, 40, 60);
            xRotationOffset = 0;
            yRotationOffset = 0;
            zRotationOffset = MathHelper.ToRadians(-90); // pitch
            MyScale = new Vector3(40);
        }

        /// <summary>
        /// Returns the missile to Dormant, where Update does nothing, clears the target and
        /// restores the 60-step barrel clearance. timeAlive needs no reset here, because it is
        /// zeroed whenever clearance ends.
        /// </summary>
        public void Reset()
        {
            MyGamePlayerTarget = null;
            MyMissileState = MissileState.Dormant;
            BarrelClearanceTime = 60;
            justFired = false;
            fired = false;
            MyShrapnelManager.Reset();
        }

        /// <summary>
        /// Builds a rotation whose Forward is the unit vector from the target to the missile, with
        /// Right and Up completed by cross products against Vector3.Up. The two points must not lie
        /// on one vertical line, or the first cross product is zero. The translation row stays
        /// zero, so the matrix only rotates.
        /// </summary>
        public Matrix RotateTowardsMatrix(Vector3 targetPosition, Vector3 currentPosition)
        {
            Matrix rot = new Matrix();

            rot.Forward = Vector3.Normalize(currentPosition - targetPosition);
            rot.Right = Vector3.Normalize(Vector3.Cross(rot.Forward, Vector3.Up));
            rot.Up = Vector3.Normalize(Vector3.Cross(rot.Right, rot.Forward));

            return rot;
        }

        /// <summary>
        /// Turns the quaternion into three angles: the atan2 of the Y/W and X/Z terms goes to X,
        /// the asin term to Z, and the atan2 of the X/W and Y/Z terms to Y.
        /// </summary>
        public Vector3 RotationVectorFromQuaternion(Quaternion dq)
        {
            Vector3 euler = Vector3.Zero;

            euler.X = (float)Math.Atan2(2f * dq.Y * dq.W - 2f * dq.X * dq.Z, 1 - 2 * Math.Pow(dq.Y, 2) - 2 * Math.Pow(dq.Z, 2));
            euler.Z = (float)Math.Asin(2f * dq.X * dq.Y + 2f * dq.Z * dq.W);
            euler.Y = (float)Math.Atan2(2f * dq.X * dq.W - 2f * dq.Y * dq.Z, 1 - 2 * Math.Pow(dq.X, 2) - 2 * Math.Pow(dq.Z, 2));

            // Only a test value of exactly 0.5 or -0.5 takes a pole branch, which rebuilds X as
            // plus or minus 2·atan2(X, W) and sets Y to zero; any other value keeps the general
            // results.
            if (dq.X * dq.Y + dq.Z * dq.W == 0.5) // North pole singularity
            {
                euler.X = (float)(2 * Math.Atan2(dq.X, dq.W));
                euler.Y = 0;
            }
            else if (dq.X * dq.Y + dq.Z * dq.W == -0.5) // South pole singularity
            {
                euler.X = (float)(-2 * Math.Atan2(dq.X, dq.W));
                euler.Y = 0;
            }

            return euler;
        }

        /// <summary>
        /// Turns the missile toward MyGamePlayerTarget and steps it, so the target must be set.
        /// Because Forward points from target to missile, transforming Vector3.Forward yields that
        /// same unit vector, and a negative ForwardSpeed reverses it: a missile at (0, 0, 100) with
        /// the target at the origin and speed -5 moves to (0, 0, 95).
        /// </summary>
        private void PointAndMove()
        {
            Matrix rot = RotateTowardsMatrix(MyGamePlayerTarget.MyPosition, CurrentPosition);
            // Going through a quaternion lets RotationVectorFromQuaternion turn the matrix into
            // angles.
            Quaternion dq = Quaternion.CreateFromRotationMatrix(rot);
            Vector3 euler = RotationVectorFromQuaternion(dq);

            float pi = (float)Math.PI;
            float spinStep = 0.2f;
            // The angle in euler.X, plus a half turn, becomes the yaw offset, and the negated
            // euler.Y becomes the pitch offset; Draw reads them back through yCurrentRotation and
            // xCurrentRotation.
            xRotationOffset = -euler.Y;
            yRotationOffset = euler.X + pi;
            // Roll grows by 0.2 radians on each step, spinning the missile, and is never wrapped.
            zRotationOffset += spinStep;

            Vector3 mom = Vector3.Transform(Vector3.Forward, rot) * ForwardSpeed;
            InFlightPosition += mom;
        }

        /// <summary>
        /// Runs once per flight: a missile already exploding, for example after an earlier
        /// overlapping volume in the same update, is left as it is. It dereferences
        /// MyGamePlayerTarget without a null check.
        /// </summary>
        public void StartExplosion()
        {
            if (MyMissileState == MissileState.Exploding) { return; }
            MyMissileState = MissileState.Exploding;
            MyShrapnelManager.IsExploding = true;
            MyShrapnelManager.IsExpired = false;
            MyGamePlayerTarget.MyScore += explosionPoints;
            if (Program.Sounds.PlaySoundEffects) { Program.Sounds.AlienMissileExplosion.Play(ameCharacteristics.X, ameCharacteristics.Y, ameCharacteristics.Z); }
        }

        #region Max time alive

        /// <summary>
        /// Hunting lifetime counted in Update calls: 1800 on NewRecruit, rising by 600 per
        /// difficulty level to 4800 on Valiant. A mission success makes it 0, and any other level
        /// falls back to 1800.
        /// </summary>
        private Int32 maxTimeAlive
        {
            get
            {
                if (Program.MyLocalGamePlayer.MissionSuccess == true) { return 0; }
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit) { return 30 * 60; } // 1800
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie) { return 40 * 60; } // 2400
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced) { return 50 * 60; } // 3000
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept) { return 60 * 60; } // 3600
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite) { return 70 * 60; } // 4200
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant) { return 80 * 60; } // 4800
                else { return 30 * 60; }
            }
        }

        #endregion
        
        /// <summary>
        /// Half-width of the missile's collision cube and its proximity range to the target: 40 on
        /// NewRecruit, rising by 2 per level to 50 on Valiant, and 200 for any other level.
        /// </summary>
        Int32 detonationRadius
        {
            get
            {

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit) { return 40; }
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie) { return 42; }
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced) { return 44; }
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept) { return 46; }
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite) { return 48; }
                else if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant) { return 50; }
                else { return 200; }
            }
        }
        /// <summary>
        /// Hunting updates so far, zeroed when barrel clearance ends.
        /// </summary>
        Int32 timeAlive;

        /// <summary>
        /// Advances the missile one step for the given NPC. Arming and lock-on run only while that
        /// NPC is alive and not exploding, but flight, collisions and the explosion below run
        /// regardless, so a launched missile keeps going after its NPC is gone. The state blocks
        /// are separate ifs, so a state entered in one block is processed by the next block in the
        /// same call.
        /// </summary>
        public void Update(Npc_Singularity myNpc)
        {
            if (MyMissileState == MissileState.Dormant) { return; }
            if (MyMissileState == MissileState.Expired) { return; }

            if (myNpc.IsExpired == false && myNpc.IsExploding == false)
            {
                #region Update status

                if (MyMissileState == MissileState.Targeting)
                {
                    IsVisible = true;
                    // Check firing distance
                    if (MyGamePlayerTarget == null)
                    {
                        // Locks onto the first living player within FiringDistance, in collection
                        // order, and stops looking.
                        for (Int32 i = 0; i < Program.MyGamePlayerCollection.Count; i++)
                        {
                            Game_Player player = Program.MyGamePlayerCollection[i];
                            if (player.IsExpired == false && player.IsExploding == false)
                            {
                                // Measured for each living candidate in turn; if nobody is in
                                // range, the last player's distance stays here.
                                DistanceToTarget = xMath.abs(Vector3.Distance(CurrentPosition, player.MyPosition));

                                // Once Program.Npc has left protected airspace, its range and
                                // missile speed replace the defaults before the comparison below.
                                if (Program.Npc.LeftProtectedAirSpace)
                                {
                                    FiringDistance = Program.Npc.MaxActivationDistance;
                                    ForwardSpeed = Program.Npc.MaxMissileSpeed;
                                }

                                if (DistanceToTarget < FiringDistance)
                                {
                                    // Captures the ship-relative position while the state is still
                                    // Targeting; once the state changes, CurrentPosition reads
                                    // InFlightPosition instead, so this must come first.
                                    InFlightPosition = CurrentPosition;
                                    MyMissileState = MissileState.ClearingBarrel;
                                    Fired = true;
                                    JustFired = true;
                                    MyGamePlayerTarget = player;
                                    if (Program.Sounds.PlaySoundEffects) { Program.Sounds.AlienMissileLaunch.Play(amlCharacteristics.X, amlCharacteristics.Y, amlCharacteristics.Z); }
                                    break;
                                }
                            }
                        }
                    }
                }

                else if (MyMissileState == MissileState.Arming)
                {
                    TimeToRearm -= 1;
                    // Only an exact zero switches state, so TimeToRearm must start above zero; a
                    // count of 5 reaches Targeting after 5 such updates.
                    if (TimeToRearm == 0) { MyMissileState = MissileState.Targeting; }
                }

                #endregion
            }

            #region Update collision detection

            // No overlap tests run during clearance, so the missile cannot hit game pieces, NPCs
            // or the bounds while leaving the barrel.
            if (MyMissileState == MissileState.ClearingBarrel)
            {
                // Starting from 60, the count drops below zero after 61 clearance updates, and the
                // missile then turns to Hunting.
                BarrelClearanceTime--;

                #region Update position + rotation

                PointAndMove();

                // The distance is taken again after each step, so the target is hit only while the
                // missile is really that close.
                DistanceToTarget = xMath.abs(Vector3.Distance(CurrentPosition, MyGamePlayerTarget.MyPosition));
                if (DistanceToTarget < detonationRadius)
                {
                    // In range during clearance, the player is set exploding and given
                    // DefeatByAlien unless a failure is already recorded. The missile's own
                    // explosion follows in Hunting, whose checks see the exploding target.
                    MyGamePlayerTarget.IsExploding = true;
                    MyGamePlayerTarget.MyShrapnelManager.IsExploding = true;
                    if (MyGamePlayerTarget.MyMissionFailure == MissionFailureType.None) { MyGamePlayerTarget.MyMissionFailure = MissionFailureType.DefeatByAlien; }
                }

                #endregion

                if (BarrelClearanceTime < 0)
                {
                    // Hunting runs later in this same call, so on that update the missile moves
                    // twice.
                    MyMissileState = MissileState.Hunting;
                    timeAlive = 0;
                }
            }

            // The post-increment compares the old count: with the NewRecruit limit of 1800, the
            // 1802nd Hunting update is the first to call StartExplosion, and with a limit of 0 the
            // second one is.
            if (MyMissileState == MissileState.Hunting)
            {
                // start exploding if it's been flying forever
                if (timeAlive++ > maxTimeAlive) { StartExplosion(); }

                #region Check target aliveness

                if (MyGamePlayerTarget != null && MyGamePlayerTarget.IsExpired == true) { StartExplosion(); }

                #endregion

                // Scoring chase bonus

                #region Scores

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit) { MyGamePlayerTarget.SubScore += ForwardSpeed * -3; } // 300
                // The chase bonus is added to SubScore on every Hunting update, with a multiplier
                // that falls as the level rises. At ForwardSpeed -5 it adds 15 on NewRecruit and
                // 13 on Rookie; a faster speed set at lock-on raises it.
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie) { MyGamePlayerTarget.SubScore += ForwardSpeed * -2.6f; } // 360
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced) { MyGamePlayerTarget.SubScore += ForwardSpeed * -2.2f; } // 420
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept) { MyGamePlayerTarget.SubScore += ForwardSpeed * -1.8f; } // 480
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite) { MyGamePlayerTarget.SubScore += ForwardSpeed * -1.4f; } // 540
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant) { MyGamePlayerTarget.SubScore += ForwardSpeed * -1.0f; } // 600


                #endregion

                // Collision Detection

                #region Update position + rotation

                PointAndMove();

                #endregion


                #region Collision Detection (4)

                #region Self

                // Axis-aligned cube of half-width detonationRadius: at (0, 100, 0) on NewRecruit
                // it spans -40 to 40 on X and Z and 60 to 140 on Y.
                xMinSelf = CurrentPosition.X - detonationRadius;
                xMaxSelf = CurrentPosition.X + detonationRadius;
                yMinSelf = CurrentPosition.Y - detonationRadius;
                yMaxSelf = CurrentPosition.Y + detonationRadius;
                zMinSelf = CurrentPosition.Z - detonationRadius;
                zMaxSelf = CurrentPosition.Z + detonationRadius;

                #endregion


                #region Bounding boxes (cd volumes) to find if something touched the alien missile

                // Every volume of every game piece is tested; the loops do not stop at the first
                // hit.
                if (Program.MyScene.MyGamePieceManager != null)
                {
                    int gamePieceCount = Program.MyScene.MyGamePieceManager.MyGamePieces.Count;
                    for (Int32 i = 0; i < gamePieceCount; i++)
                    {
                        Game_Piece_Singularity gamePiece = Program.MyScene.MyGamePieceManager.MyGamePieces[i];

                        int cdVolumeCount = gamePiece.MyCdVolumeManager.MyCdVolumes.Count;
                        for (Int32 j = 0; j < cdVolumeCount; j++)
                        {
                            CD_Volume_Singularity cd = gamePiece.MyCdVolumeManager.MyCdVolumes[j];

                            // The cube and the volume overlap on all three axes, including a
                            // volume lying wholly inside the cube.
                            if (xMinSelf < cd.xMax && xMaxSelf > cd.xMin && yMinSelf < cd.yMax && yMaxSelf > cd.yMin && zMinSelf < cd.zMax && zMaxSelf > cd.zMin)
                            { StartExplosion(); }
                        }
                    }
                }

                #endregion


                #region Ground or box hit

                // The missile also explodes when its cube leaves the bounds read from
                // Program.GamePlayer or reaches below Program.GroundCollisionHeight.
                if (xMinSelf < Program.GamePlayer.xMin || xMaxSelf > Program.GamePlayer.xMax || yMinSelf < Program.GroundCollisionHeight || yMaxSelf < Program.GroundCollisionHeight || yMaxSelf > Program.GamePlayer.yMax || zMinSelf < Program.GamePlayer.zMin || zMaxSelf > Program.GamePlayer.zMax) { StartExplosion(); }

                #endregion


                #region NPC

                if (Program.MyScene.MyNpcManager != null)
                {
                    int npcCount = Program.MyScene.MyNpcManager.MyNpcs.Count;
                    for (Int32 i = 0; i < npcCount; i++)
                    {
                        Npc_Singularity npc = Program.MyScene.MyNpcManager.MyNpcs[i];
                        float npcOtherRadius = npc.MyRadius;

                        // Expired or exploding NPCs are skipped for both the cube and the cuboid
                        // tests.
                        if (npc.IsExpired == false && npc.IsExploding == false)
                        {

                            // Cube around the ship's centre with half-width MyRadius, tested with
                            // the same overlap rule.
                            Vector3 area = npc.MyPathPointManager.CurrentPosition;

                            xMinNpc = area.X - npcOtherRadius;
                            xMaxNpc = area.X + npcOtherRadius;
                            yMinNpc = area.Y - npcOtherRadius;
                            yMaxNpc = area.Y + npcOtherRadius;
                            zMinNpc = area.Z - npcOtherRadius;
                            zMaxNpc = area.Z + npcOtherRadius;

                            if (xMinSelf < xMaxNpc && xMaxSelf > xMinNpc && yMinSelf < yMaxNpc && yMaxSelf > yMinNpc && zMinSelf < zMaxNpc && zMaxSelf > zMinNpc)
                            {
                                // A hit explodes both the NPC and the missile. PointsWereGranted
                                // makes the kill pay the missile's target twice PointsForKill only
                                // once, on top of the 100 from the first StartExplosion, so
                                // PointsForKill 50 gives 200.
                                npc.StartExplosion(true);
                                StartExplosion();
                                if (npc.PointsWereGranted == false)
                                {
                                    npc.PointsWereGranted = true;
                                    MyGamePlayerTarget.MyScore += 2 * npc.PointsForKill;
                                }
                            }
                            #region Npc cuboids

                            // Each cuboid is reduced to the axis-aligned box around its corners
                            // and tested with the same overlap rule.
                            Int32 count = npc.MyCuboidManager.MyCuboids.Count;

                            for (Int32 j = 0; j < count; j++)
                            {
                                // Starts each cuboid from the infinities so that its first vertex
                                // sets its own bounds. Without RefreshFaces, Locations could hold
                                // stale corners.
                                xMinNpc = float.PositiveInfinity;
                                xMaxNpc = float.NegativeInfinity;
                                yMinNpc = float.PositiveInfinity;
                                yMaxNpc = float.NegativeInfinity;
                                zMinNpc = float.PositiveInfinity;
                                zMaxNpc = float.NegativeInfinity;
                                Cuboid_Singularity cuboid = npc.MyCuboidManager.MyCuboids[j];
                                cuboid.RefreshFaces();

                                Int32 vertexCount = Cuboid_Singularity.NumberCorners;
                                for (Int32 e = 0; e < vertexCount; e++)
                                {
                                    if (xMinNpc > cuboid.Locations[e].X) { xMinNpc = cuboid.Locations[e].X; }
                                    if (xMaxNpc < cuboid.Locations[e].X) { xMaxNpc = cuboid.Locations[e].X; }
                                    if (yMinNpc > cuboid.Locations[e].Y) { yMinNpc = cuboid.Locations[e].Y; }
                                    if (yMaxNpc < cuboid.Locations[e].Y) { yMaxNpc = cuboid.Locations[e].Y; }
                                    if (zMinNpc > cuboid.Locations[e].Z) { zMinNpc = cuboid.Locations[e].Z; }
                                    if (zMaxNpc < cuboid.Locations[e].Z) { zMaxNpc = cuboid.Locations[e].Z; }
                                }

                                if (xMinSelf < xMaxNpc && xMaxSelf > xMinNpc && yMinSelf < yMaxNpc && yMaxSelf > yMinNpc && zMinSelf < zMaxNpc && zMaxSelf > zMinNpc)
                                {
                                    npc.StartExplosion(true);
                                    StartExplosion();
                                    if (npc.PointsWereGranted == false)
                                    {
                                        npc.PointsWereGranted = true;
                                        MyGamePlayerTarget.MyScore += 2 * npc.PointsForKill;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }

                #endregion

                #endregion

                // Collision Detection

                #region Possible explosion from other goals

                if (MyGamePlayerTarget.IsExploding == true || MyGamePlayerTarget.IsExpired == true) { StartExplosion(); }

                // Nearness to a target that is still alive and not exploding, measured from
                // InFlightPosition, sets its shrapnel exploding. Only when no failure is recorded
                // yet does it set DefeatByAlien, take a 200 to 700 penalty by level and explode
                // the missile: on Adept the player loses 500 and StartExplosion adds back 100, a
                // net loss of 400.
                if (MyGamePlayerTarget != null && MyGamePlayerTarget.IsExpired == false && MyGamePlayerTarget.IsExploding == false)
                {
                    float distanceToTarget = xMath.abs(Vector3.Distance(InFlightPosition, MyGamePlayerTarget.MyPosition)); // if closer
                    if (distanceToTarget < detonationRadius&& MyGamePlayerTarget.MyShrapnelManager.IsExploding == false)
                    {
                        MyGamePlayerTarget.MyShrapnelManager.IsExploding = true;
                        if (MyGamePlayerTarget.MyMissionFailure == MissionFailureType.None)
                        {
                            MyGamePlayerTarget.MyMissionFailure = MissionFailureType.DefeatByAlien;
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit) { MyGamePlayerTarget.MyScore -= 200f; }
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie) { MyGamePlayerTarget.MyScore -= 300f; }
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced) { MyGamePlayerTarget.MyScore -= 400f; }
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept) { MyGamePlayerTarget.MyScore -= 500f; }
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite) { MyGamePlayerTarget.MyScore -= 600f; }
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant) { MyGamePlayerTarget.MyScore -= 700f; }
                            StartExplosion();
                        }
                    }
                }
                #endregion
            }

            // Hidden while exploding; the shrapnel runs until it reports expired, then the missile
            // becomes Expired and later Updates ignore it.
            if (MyMissileState == MissileState.Exploding)
            {
                IsVisible = false;
                if (MyShrapnelManager.IsExpired == true)
                {
                    // Returning here skips the shrapnel update once it has expired.
                    MyMissileState = MissileState.Expired;
                    return;
                }
                InFlightPosition = CurrentPosition;
                MyShrapnelManager.Update();
            }
            #endregion
        }

        /// <summary>
        /// Drawn only while Targeting, ClearingBarrel or Hunting, so a missile that is Arming on
        /// its NPC stays hidden. The model is scaled first, then rotated with the Y angle as yaw, X
        /// as pitch and Z as roll, then translated to CurrentPosition.
        /// </summary>
        public void Draw(Camera camera)
        {
            if (MyMissileState == MissileState.Targeting || MyMissileState == MissileState.ClearingBarrel || MyMissileState == MissileState.Hunting)
            {
                Matrix worldTransform = Matrix.CreateScale(MyScale) * Matrix.CreateFromYawPitchRoll(yCurrentRotation, xCurrentRotation, zCurrentRotation) * Matrix.CreateTranslation(CurrentPosition);
                
                // Draw the model
                for (int i = 0; i < MyEModel.MyMeshes.Count; i++)
                {
                    eMesh mesh = MyEModel.MyMeshes[i];
                    // Each mesh is first placed by its parent bone's transform in the model and
                    // then by the world transform.
                    Matrix localWorld = MyEModel.ModelTransforms[mesh.MyBaseMesh.ParentBone.Index] * worldTransform;
                    mesh.Draw(localWorld, camera);
                }
            }
        }
    }
}
