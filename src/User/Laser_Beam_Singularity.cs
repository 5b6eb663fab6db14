/*
 * Runs one laser shot from a player's cross hair. Fire casts a ray from the cross hair along the
 * selected rotation and remembers the nearest player or NPC the ray crosses, with its distance.
 * Each Update then moves the beam end 300 units and stretches the beam from its start. It tests a
 * padded box around the latest step against the play-area limits, game-piece volumes and NPC
 * bounds, and checks whether the travelled length has passed the remembered distance. Any hit
 * calls StartExplosion, after which Update only runs the shrapnel manager until it reports expiry.
 * Draw shows the stretched beam in flight and shrapnel while exploding.
 */
#region Using Statements

using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
#endregion

namespace OD_Online.User
{
    public class Laser_Beam_Singularity
    {
        public Game_Player MyGamePlayerParent { get; set; }
        public Game_Player MyGamePlayerTarget { get; set; }
        public Laser_Beam_Manager MyLaserBeamManager { get; set; }

        public OD_Online.Materials.eModel MyEModel { get; set; }
        public OD_Online.Materials.Shrapnel_Manager MyShrapnelManager { get; set; }

        public OD_Online.Npcs.Npc_Singularity MyNpcTarget { get; set; }

        /// <summary>
        /// Lifecycle flags. Fire sets inFlight, StartExplosion sets isExploding, and isExpired
        /// follows the shrapnel manager once exploding. Update does nothing until inFlight is set.
        /// </summary>
        bool canFire = false;
        bool inFlight = false;
        bool isExpired = false;
        bool isExploding = false;

        /// <summary>
        /// Scratch values reused by Fire for each candidate target's sphere and the ray test
        /// against it.
        /// </summary>
        BoundingSphere sphere = new BoundingSphere(Vector3.Zero, 1f);
        Ray ray = new Ray(Vector3.Zero, Vector3.Zero);
        float? rayIntersectDistance = null;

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

        public float xInitialScale { get; set; }
        public float yInitialScale { get; set; }
        public float zInitialScale { get; set; }

        public Vector3 MyInitialScale
        {
            get { return new Vector3(xInitialScale, yInitialScale, zInitialScale); }
            set { xInitialScale = value.X; yInitialScale = value.Y; zInitialScale = value.Z; }
        }

        public float xInFlightPosition { get; set; }
        public float yInFlightPosition { get; set; }
        public float zInFlightPosition { get; set; }

        public Vector3 InFlightPosition
        {
            get { return new Vector3(xInFlightPosition, yInFlightPosition, zInFlightPosition); }
            set { xInFlightPosition = value.X; yInFlightPosition = value.Y; zInFlightPosition = value.Z; }
        }

        public float xInFlightRotation { get; set; }
        public float yInFlightRotation { get; set; }
        public float zInFlightRotation { get; set; }

        public Vector3 InFlightRotation
        {
            get { return new Vector3(xInFlightRotation, yInFlightRotation, zInFlightRotation); }
            set { xInFlightRotation = value.X; yInFlightRotation = value.Y; zInFlightRotation = value.Z; }
        }

        public float xInFlightScale { get; set; }
        public float yInFlightScale { get; set; }
        public float zInFlightScale { get; set; }

        public Vector3 InFlightScale
        {
            get { return new Vector3(xInFlightScale, yInFlightScale, zInFlightScale); }
            set { xInFlightScale = value.X; yInFlightScale = value.Y; zInFlightScale = value.Z; }
        }

        /// <summary>
        /// Defaults copied into the public offset and scale properties by the constructor. Fire
        /// adds the position offset straight to the cross-hair position, putting the beam start 5
        /// lower on Y and 5 lower on Z.
        /// </summary>
        Vector3 PositionOffset = new Vector3(0, -5, -5);
        Vector3 RotationOffset = new Vector3(MathHelper.ToRadians(-90), 0, 0);
        Vector3 InitialScale = new Vector3(5);

        /// <summary>
        /// InitialPosition stays at the launch point. LastPosition and FinalPosition are the start
        /// and end of the latest step in Update.
        /// </summary>
        public Vector3 InitialPosition = Vector3.Zero;
        public Vector3 LastPosition = Vector3.Zero;
        public Vector3 FinalPosition = Vector3.Zero;

        Vector3 direction = Vector3.Zero;
        /// <summary>
        /// Counted in Update calls while in flight. Because age is tested before it is incremented,
        /// the lifetime explosion starts on the 62nd update.
        /// </summary>
        int lifeTime = 60;

        public bool CanFire { get { return canFire; } set { canFire = value; } }
        /// <summary>
        /// Pads the step box in Update. It falls by 2 per difficulty level, from 20 at NewRecruit
        /// to 10 at Valiant, and gives 20 for any other level.
        /// </summary>
        public float DetonationRadius
        {
            get
            {
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit) { return 20; }
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie) { return 18; }
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced) { return 16; }
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept) { return 14; }
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite) { return 12; }
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant) { return 10; }
                return 20;
            }
        }

        /// <summary>
        /// Distance moved per Update. Fire multiplies it by a unit direction, so each step is
        /// exactly this long.
        /// </summary>
        private float forwardVelocity = 300f;
        public float ForwardVelocity { get { return forwardVelocity; } set { forwardVelocity = value; } }

        public bool InFlight { get { return inFlight; } set { inFlight = value; } }
        public bool IsExpired { get { return isExpired; } set { isExpired = value; } }
        public bool IsExploding { get { return isExploding; } set { isExploding = value; } }

        private Int16 SourceID { get { return MyLaserBeamManager.MyGamePlayer.MyID; } }

        /// <summary>
        /// The model and shrapnel manager are given this beam as their owner. The default offsets
        /// and scale are copied into the public properties.
        /// </summary>
        public Laser_Beam_Singularity (Laser_Beam_Manager manager)
        {
            MyLaserBeamManager = manager;
            MyGamePlayerParent = manager.MyGamePlayer;

            MyEModel = new OD_Online.Materials.eModel(this);
            MyShrapnelManager = new OD_Online.Materials.Shrapnel_Manager(this);

            MyPositionOffset = PositionOffset;
            MyRotationOffset = RotationOffset;
            MyInitialScale = InitialScale;
        }

        private Vector3 ForwardTranslation { get; set; }

        /// <summary>
        /// Pass original as true only for a shot made by the parent itself. Only then is
        /// FiredLaserBeam set and firedByParent recorded, and firedByParent gates every score award
        /// in Update.
        /// </summary>
        public void Fire(bool original)
        {

            canFire = false;
            inFlight = true;

            InFlightPosition = MyGamePlayerParent.MyCrossHair.CrossHairPosition + MyPositionOffset;
            InFlightRotation = MyGamePlayerParent.MyCrossHair.SelectedRotation;
            // The pitch offset is read from the RotationOffset field, so changing MyRotationOffset
            // does not change the fired pitch.
            xInFlightRotation += RotationOffset.X;
            InFlightScale = MyInitialScale;

            InitialPosition = InFlightPosition;
            LastPosition = InitialPosition;
            FinalPosition = InitialPosition;

            // Yaw comes from Y, pitch from X and roll from Z. The beam travels along the model's
            // rotated Left axis, a unit vector.
            Matrix laserRotation = Matrix.CreateFromYawPitchRoll(yInFlightRotation, xInFlightRotation, zInFlightRotation);
            Vector3 forwardTranslation = Vector3.Transform(Vector3.Left, laserRotation);
            ForwardTranslation = forwardTranslation * forwardVelocity;

            // The ray uses the unit direction, so its hit distances are in the same units as
            // length in Update.
            ray = new Ray(InFlightPosition, forwardTranslation);
            // With no target found this stays at float.MaxValue. Length never reaches that value,
            // so the target branch in Update never runs.
            MyDetonationDistance = float.MaxValue;

            for (int i = 0; i < Program.MyGamePlayerCollection.Count; i++)
            {
                Game_Player gp = Program.MyGamePlayerCollection[i];
                if (gp != this.MyGamePlayerParent)
                {
                    // Every other player is a sphere of the shared player detonation radius around
                    // its position. The nearest crossing wins.
                    sphere = new BoundingSphere(gp.MyPosition, Program.GamePlayer.LaserBeamDetonationRadius);
                    rayIntersectDistance = ray.Intersects(sphere);
                    if (rayIntersectDistance != null && rayIntersectDistance.Value < MyDetonationDistance)
                    {
                        // Crossings at the detonation radius or closer are ignored, for player and
                        // NPC spheres alike, even though NPC spheres use their own radius.
                        if (rayIntersectDistance > Program.GamePlayer.LaserBeamDetonationRadius)
                        {
                            MyGamePlayerTarget = gp;
                            MyDetonationDistance = rayIntersectDistance.Value;
                        }
                    }
                }
            }

            // NPCs take part in the same nearest-hit test, so a closer NPC replaces, and clears, a
            // player target chosen above. The reverse does not happen, because the player scan
            // runs first.
            for (int i = 0; i < Program.MyScene.MyNpcManager.MyNpcs.Count; i++)
            {
                OD_Online.Npcs.Npc_Singularity npc = Program.MyScene.MyNpcManager.MyNpcs[i];
                sphere = new BoundingSphere(npc.MyPathPointManager.CurrentPosition, npc.MyRadius);
                rayIntersectDistance = ray.Intersects(sphere);
                if (rayIntersectDistance != null && rayIntersectDistance.Value < MyDetonationDistance)
                {
                    if (rayIntersectDistance > Program.GamePlayer.LaserBeamDetonationRadius)
                    {
                        MyNpcTarget = npc;
                        MyGamePlayerTarget = null;
                        MyDetonationDistance = rayIntersectDistance.Value;
                    }
                }
            }

            if (original)
            {
                MyGamePlayerParent.FiredLaserBeam = true;
                firedByParent = true;
            }

            // Plays only when sound effects are enabled, whether or not the shot is original.
            if (Program.Sounds.PlaySoundEffects)
            {
                Program.Sounds.LaserBeamFiring.Play(0.7f, 0, 0);
            }
        }

        /// <summary>
        /// Clearing both expired flags lets the shrapnel manager run from this point. The explosion
        /// sound plays only when both the caller asks for it and sound effects are on.
        /// </summary>
        public void StartExplosion(bool explosionSound)
        {
            isExploding = true;
            MyShrapnelManager.IsExploding = true;

            if (Program.Sounds.PlaySoundEffects)
            {
                if (explosionSound)
                {
                    Program.Sounds.HumanMissileExplosion.Play(.3f, .5f, 0);
                }
            }

            isExpired = false;
            MyShrapnelManager.IsExpired = false; 
        }

        /// <summary>
        /// Only the target-distance branch in Update sets this. Explosions from the bounds,
        /// game-piece or NPC box checks show no shrapnel in Draw.
        /// </summary>
        bool drawShrapnel = false;

        /// <summary>
        /// Each hit branch sets this point, but the lifetime expiry does not.
        /// </summary>
        public Vector3 DetonationPoint { get; set; }

        int age = 0;

        /// <summary>
        /// Once exploding, each call only advances the shrapnel. Once expired, nothing happens at
        /// all.
        /// </summary>
        public void Update()
        {
            if (!IsExpired)
            {
                if (!isExploding)
                {
                    if (inFlight)
                    {
                        // Starting the explosion here does not stop this update. The step and
                        // every check below still run once more.
                        if (age++ > lifeTime)
                        {
                            StartExplosion(false);
                        }

                        // InFlightPosition never moves; the beam grows from the launch point
                        // instead. After three steps length is 900, giving an X scale of 450.
                        LastPosition = FinalPosition;
                        FinalPosition += this.ForwardTranslation;
                        length = xMath.abs(Vector3.Distance(FinalPosition, InitialPosition));
                        InFlightScale = new Vector3(.5f * length, 1f, 1f);

                        detonationRadius = (int)DetonationRadius;

                        // Box around the latest step, padded on every side. With LastPosition.X
                        // 100, FinalPosition.X 400 and radius 14, it spans 86 to 414.
                        xMinSelf = xMath.Min(LastPosition.X, FinalPosition.X) - detonationRadius;
                        xMaxSelf = xMath.Max(LastPosition.X, FinalPosition.X) + detonationRadius;

                        yMinSelf = xMath.Min(LastPosition.Y, FinalPosition.Y) - detonationRadius;
                        yMaxSelf = xMath.Max(LastPosition.Y, FinalPosition.Y) + detonationRadius;

                        zMinSelf = xMath.Min(LastPosition.Z, FinalPosition.Z) - detonationRadius;
                        zMaxSelf = xMath.Max(LastPosition.Z, FinalPosition.Z) + detonationRadius;

                        // The beam stops when its box leaves the player limits on any axis or
                        // reaches the ground height. Detonation is placed at the middle of the
                        // step: 250 for the example above.
                        if (xMinSelf < Program.GamePlayer.xMin || xMaxSelf > Program.GamePlayer.xMax ||
                            yMinSelf < Program.GroundCollisionHeight || yMaxSelf < Program.GroundCollisionHeight || yMaxSelf > Program.GamePlayer.yMax ||
                            zMinSelf < Program.GamePlayer.zMin || zMaxSelf > Program.GamePlayer.zMax)
                        {
                            StartExplosion(false);
                            DetonationPoint = FinalPosition - (FinalPosition - LastPosition) / 2f;
                        }

                        // With no game-piece manager the count is 0 and the loop is skipped.
                        int gamePieceCount = Program.MyScene.MyGamePieceManager != null ? Program.MyScene.MyGamePieceManager.MyGamePieces.Count : 0;
                        for (int i = 0; i < gamePieceCount; i++)
                        {
                            OD_Online.Game_Pieces.Game_Piece_Singularity gamePiece = Program.MyScene.MyGamePieceManager.MyGamePieces[i];
                            int cdVolumeCount = gamePiece.MyCdVolumeManager.MyCdVolumes.Count;
                            for (int j = 0; j < cdVolumeCount; j++)
                            {
                                OD_Online.Collision_Detection.CD_Volume_Singularity cdVolume = gamePiece.MyCdVolumeManager.MyCdVolumes[j];
                                // A hit needs the box's minimum corner or its maximum corner
                                // strictly inside the volume on all three axes. Other overlaps do
                                // not count.
                                if ((xMinSelf > cdVolume.xMin && xMinSelf < cdVolume.xMax && yMinSelf > cdVolume.yMin && yMinSelf < cdVolume.yMax && zMinSelf > cdVolume.zMin && zMinSelf < cdVolume.zMax)
                                    || (xMaxSelf > cdVolume.xMin && xMaxSelf < cdVolume.xMax && yMaxSelf > cdVolume.yMin && yMaxSelf < cdVolume.yMax && zMaxSelf > cdVolume.zMin && zMaxSelf < cdVolume.zMax))
                                {
                                    // A quarter of the step back from the end: with 100 and 400,
                                    // this is 325.
                                    DetonationPoint = FinalPosition - (FinalPosition - LastPosition) / 4f;
                                    StartExplosion(false);
                                }
                            }
                        }

                        // These checks also run in an update where an explosion already started
                        // above, so they can overwrite DetonationPoint and score a kill.
                        bool checkGamePlayer = true;

                        // The beam has travelled past the distance to the target chosen in Fire,
                        // so that target is hit. Rival players are never hit in a cooperative game, and
                        // in team deathmatch players 0 and 1 and players 2 and 3 cannot hit their
                        // own teammates.
                        if (length > MyDetonationDistance)
                        {
                            if (Program.MyGameType == GameType.Cooperative)
                            {
                                checkGamePlayer = false;
                            }
                            if (checkGamePlayer && MyGamePlayerTarget != null)
                            {
                                if (Program.MyGameType == GameType.TeamDeathMatch)
                                {
                                    if (MyGamePlayerParent.MyIndex == 0 || MyGamePlayerParent.MyIndex == 1)
                                    {
                                        if (MyGamePlayerTarget.MyIndex == 0 || MyGamePlayerTarget.MyIndex == 1)
                                        {
                                            checkGamePlayer = false;
                                        }
                                    }
                                    if (MyGamePlayerParent.MyIndex == 2 || MyGamePlayerParent.MyIndex == 3)
                                    {
                                        if (MyGamePlayerTarget.MyIndex == 2 || MyGamePlayerTarget.MyIndex == 3)
                                        {
                                            checkGamePlayer = false;
                                        }
                                    }
                                }
                                if (checkGamePlayer)
                                {
                                    MyGamePlayerTarget.IsExploding = true;
                                    MyGamePlayerTarget.MyShrapnelManager.IsExploding = true;
                                    // The target explodes either way, but the defeat and the
                                    // shooter's ID are recorded only if the target has not already
                                    // failed its mission.
                                    if (MyGamePlayerTarget.MyMissionFailure == MissionFailureType.None)
                                    {
                                        MyGamePlayerTarget.HitByLaserBeamGamePlayerSourceID = this.MyGamePlayerParent.MyID;
                                        MyGamePlayerTarget.MyMissionFailure = MissionFailureType.DefeatByRival;
                                        DetonationPoint = MyGamePlayerTarget.MyPosition;
                                        drawShrapnel = true;
                                    }

                                }
                            }
                            // Skipped if the NPC is already expired or exploding.
                            // PointsWereGranted makes sure one NPC gives points only once across
                            // all beams.
                            if (MyNpcTarget != null)
                            {
                                {
                                    if (!MyNpcTarget.IsExpired && !MyNpcTarget.IsExploding)
                                    {
                                        MyNpcTarget.IsExploding = true;
                                        MyNpcTarget.MyShrapnelManager.IsExploding = true;
                                        MyGamePlayerParent.KilledNpcID = MyNpcTarget.MyID;
                                        DetonationPoint = MyNpcTarget.MyPathPointManager.CurrentPosition;
                                        MyNpcTarget.StartExplosion(true);
                                        if (!MyNpcTarget.PointsWereGranted)
                                        {
                                            // This branch credits the local player, while the box
                                            // checks below credit the manager's player.
                                            if (firedByParent) { Program.MyLocalGamePlayer.MyScore += MyNpcTarget.PointsForKill; }
                                            MyNpcTarget.PointsWereGranted = true;
                                        }
                                    }
                                }
                            }
                            // Reached whenever length passes the target distance, so the beam
                            // explodes even when the team rules spared the player target.
                            drawShrapnel = true;
                            StartExplosion(false);
                        }

                    
                    
                        // Every live NPC is also tested against the step box, whether or not it
                        // was the target chosen in Fire.
                        if (Program.MyScene.MyNpcManager != null)
                        {
                            int npcCount = Program.MyScene.MyNpcManager.MyNpcs.Count;
                            int cdVolumeCount = 0;
                            for (int i = 0; i < npcCount; i++)
                            {
                                OD_Online.Npcs.Npc_Singularity npc = Program.MyScene.MyNpcManager.MyNpcs[i];
                                if (!npc.IsExpired && !npc.IsExploding)
                                {
                                    OD_Online.Collision_Detection.Spheroid_Singularity spheroid = npc.MySpheroidManager.MySpheroids[0];
                                    float radius = npc.MyRadius;

                                    // A cube with half-side equal to the NPC radius: centre X 500
                                    // and radius 30 give 470 to 530.
                                    xMinNpc = npc.MyPathPointManager.CurrentPosition.X - radius;
                                    xMaxNpc = npc.MyPathPointManager.CurrentPosition.X + radius;

                                    yMinNpc = npc.MyPathPointManager.CurrentPosition.Y - radius;
                                    yMaxNpc = npc.MyPathPointManager.CurrentPosition.Y + radius;
                                    
                                    zMinNpc = npc.MyPathPointManager.CurrentPosition.Z - radius;
                                    zMaxNpc = npc.MyPathPointManager.CurrentPosition.Z + radius;

                                    if ((xMinSelf > xMinNpc && xMinSelf < xMaxNpc && yMinSelf > yMinNpc && yMinSelf < yMaxNpc 
                                        && zMinSelf > zMinNpc && zMinSelf < zMaxNpc) ||

                                        (xMaxSelf > xMinNpc && xMaxSelf < xMaxNpc && yMaxSelf > yMinNpc && yMaxSelf < yMaxNpc 
                                        && zMaxSelf > zMinNpc && zMaxSelf < zMaxNpc))
                                    {
                                        npc.StartExplosion(true);
                                        StartExplosion(true);
                                        DetonationPoint = npc.MyPathPointManager.CurrentPosition;
                                        // The flag is set before the score is added, so a later
                                        // check in the same update cannot add the points again.
                                        if (!npc.PointsWereGranted)
                                        {
                                            npc.PointsWereGranted = true;
                                            if (firedByParent) { MyLaserBeamManager.MyGamePlayer.MyScore += npc.PointsForKill; }
                                        }
                                    }

                                    // Each cuboid is tested even if the cube test above already
                                    // exploded this NPC. The points guard keeps the score from
                                    // doubling.
                                    cdVolumeCount = npc.MyCuboidManager.MyCuboids.Count;

                                    for (int j = 0; j < cdVolumeCount; j++)
                                    {
                                        // Reset to infinities so the first corner of each cuboid
                                        // sets that cuboid's own bounds.
                                        xMinNpc = float.PositiveInfinity;
                                        xMaxNpc = float.NegativeInfinity;

                                        yMinNpc = float.PositiveInfinity;
                                        yMaxNpc = float.NegativeInfinity;

                                        zMinNpc = float.PositiveInfinity;
                                        zMaxNpc = float.NegativeInfinity;

                                        OD_Online.Collision_Detection.Cuboid_Singularity cuboid = npc.MyCuboidManager.MyCuboids[j];
                                        // Called before the eight corner locations are read.
                                        cuboid.RefreshFaces();
                                        // Folding the eight corners gives the smallest
                                        // axis-aligned box that encloses this cuboid.
                                        int limit = 8;
                                        for (int k = 0; k < limit; k++)
                                        {
                                            if (xMinNpc > cuboid.Locations[k].X) { xMinNpc = cuboid.Locations[k].X; }
                                            if (xMaxNpc < cuboid.Locations[k].X) { xMaxNpc = cuboid.Locations[k].X; }
                                            if (yMinNpc > cuboid.Locations[k].Y) { yMinNpc = cuboid.Locations[k].Y; }
                                            if (yMaxNpc < cuboid.Locations[k].Y) { yMaxNpc = cuboid.Locations[k].Y; }
                                            if (zMinNpc > cuboid.Locations[k].Z) { zMinNpc = cuboid.Locations[k].Z; }
                                            if (zMaxNpc < cuboid.Locations[k].Z) { zMaxNpc = cuboid.Locations[k].Z; }
                                        }

                                        if ((xMinSelf > xMinNpc && xMinSelf < xMaxNpc && yMinSelf > yMinNpc && yMinSelf < yMaxNpc 
                                            && zMinSelf > zMinNpc && zMinSelf < zMaxNpc) ||

                                            (xMaxSelf > xMinNpc && xMaxSelf < xMaxNpc && yMaxSelf > yMinNpc && yMaxSelf < yMaxNpc
                                            && zMaxSelf > zMinNpc && zMaxSelf < zMaxNpc)
                                            )
                                        {
                                            // Unlike the cube hit, which uses the NPC centre, a
                                            // cuboid hit places the detonation at the middle of
                                            // the step.
                                            DetonationPoint = FinalPosition - (FinalPosition - LastPosition) / 2f;
                                            npc.StartExplosion(true);
                                            StartExplosion(true);
                                            if (!npc.PointsWereGranted)
                                            {
                                                npc.PointsWereGranted = true;
                                                if (firedByParent) { MyLaserBeamManager.MyGamePlayer.MyScore += npc.PointsForKill; }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    {
                        // The beam expires only when its shrapnel manager reports that it has
                        // expired.
                        MyShrapnelManager.Update();
                        isExpired = MyShrapnelManager.IsExpired;
                    }
                }
            }
        }

        /// <summary>
        /// detonationRadius, length and the Self bounds are recomputed on every in-flight update.
        /// The Npc bounds are scratch values reused for each NPC and cuboid.
        /// </summary>
        private int detonationRadius;

        /// <summary>
        /// Set only by Fire: the ray distance to the chosen target.
        /// </summary>
        private float MyDetonationDistance { get; set; }
        private float length;
        /// <summary>
        /// Set only by an original Fire, and never cleared here.
        /// </summary>
        private bool firedByParent = false;

        float xMinSelf;
        float xMaxSelf;

        float yMinSelf;
        float yMaxSelf;

        float zMinSelf;
        float zMaxSelf;

        float xMinNpc;
        float xMaxNpc;

        float yMinNpc;
        float yMaxNpc;

        float zMinNpc;
        float zMaxNpc;

        /// <summary>
        /// Nothing is drawn before Fire or after expiry. Each mesh is drawn with its parent-bone
        /// transform under the scale, rotation and launch-point translation. Shrapnel is drawn only
        /// when the target branch set drawShrapnel.
        /// </summary>
        public void Draw(OD_Online.Game.Camera camera)
        {
            if (!IsExpired)
            {
                if (!IsExploding && InFlight)
                {
                    Vector3 rotation = InFlightRotation;
                    Matrix transform = Matrix.CreateScale(InFlightScale) * Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.CreateTranslation(InFlightPosition);

                    for (int i = 0; i < MyEModel.MyMeshes.Count; i++)
                    {
                        OD_Online.Materials.eMesh eMesh = MyEModel.MyMeshes[i];
                        Matrix finalTransform = MyEModel.ModelTransforms[eMesh.MyBaseMesh.ParentBone.Index] * transform;
                        eMesh.Draw(finalTransform, camera);
                    }
                }

                if (IsExploding && drawShrapnel)
                {
                    MyShrapnelManager.Draw(camera);
                }
            }
        }
    }
}
