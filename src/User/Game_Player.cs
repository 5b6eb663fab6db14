using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using OD_Online.Collision_Detection;
using OD_Online.Game;
using OD_Online.Game_Pieces;
using OD_Online.Materials;
using OD_Online.Npcs;

namespace OD_Online.User
{
    /// <summary>Contains information about the player that is common to both the local and remote versions of the player.</summary>
	public class Game_Player
	{
		#region Variables

        #region Fields

        #region Public

        /// <summary>Holds the round number with which the game player is currently associated.</summary>
        public short RoundNumber;

        #endregion
        #region Private

        #region Static

        /// <summary>Holds the names of the game player model assets.</summary>
        private string[] ModelAssetName = new string[] { "Game/Vehicles/Saucer Blue.txt",
                                                         "Game/Vehicles/Saucer Red.txt",
                                                         "Game/Vehicles/Saucer Green.txt",
                                                         "Game/Vehicles/Saucer Purple.txt" };

        /// <summary>Contains the ambient and diffuse colors of the game player models.</summary> 
        private static AmbientDiffuseColor[] AmbientDiffuseColors = new AmbientDiffuseColor[] {
            new AmbientDiffuseColor(Color.CornflowerBlue, Color.CornflowerBlue),
            new AmbientDiffuseColor(Color.Red, Color.Red),
            new AmbientDiffuseColor(Color.Green, Color.Green),
            new AmbientDiffuseColor(Color.Purple, Color.Purple) };

        /// <summary>Contains the colors that indicate which team the game player belongs to.</summary>
        private static Color[] GamePlayerColors = new Color[] { Color.CornflowerBlue,
                                                                Color.Red,
                                                                Color.Green,
                                                                Color.Purple };

        #endregion

        /// <summary>Holds a value indicating whether a tracking missile was fired at the remote game player.</summary>
        private short firedTrackingMissileAtGamePlayerTargetID = -1;

        /// <summary>Holds a value indicating whether a tracking missile was fired at an npc.</summary>
        private short firedTrackingMissileAtNpcTargetID = -1;

        /// <summary>Holds a value indicating whether the game player was hit by a laser beam.</summary>
        private short hitByLaserBeamGamePlayerSourceID = -1;

        /// <summary>Holds a value indicating whether the game player was hit by a tracking missile fired by another game player.</summary>
        private short hitByTrackingMissileGamePlayerSourceID = -1;

        /// <summary>Holds the ID of the npc this game player killed, or -1 when none.</summary>
        private short killedNpcID = -1;

        /// <summary>Holds the subscore involved in determining the score handicap.</summary>
        private float subScoreDivisor = 200f;

        /// <summary>Used as a random number generator when setting initial game player position.</summary>
        private Random random = new Random();

        /// <summary>Holds the secondary vertical position of the game player.</summary> 
        private float yIpo = 18f;

        /// <summary>Holds the third longitudinal position of the game player.</summary> 
        private float zIpo = 170f;

        /// <summary>Holds the secondary vertical position of the target the chase camera is focused on.</summary> 
        private float yItop = 5f;

        /// <summary>Holds the third initial longitudinal rotation of the chase camera.</summary> 
        private float zIcr = 90f;

        /// <summary>Holds the time in which the low fuel warning is displayed.</summary> 
        private int displayLowFuelLevelTime = 120;

        /// <summary>Holds the amount of time left of displaying that fuel is low.</summary> 
        private int timeLeftToDisplayLowFuel = 120;

        /// <summary>Holds a value indicating whether fuel is low and has already been displayed.</summary> 
        private bool okayToDisplayLowFuel = true;

        /// <summary>Holds the level of roll responsiveness of the active game player to user input.</summary> 
        private float rollSpeedGain = Program.GamePlayer.RollSpeedGain;

        /// <summary>Holds the level of responsiveness of the active game player to left and right user input.</summary> 
        private float leftRightSpeedGain = Program.GamePlayer.YawGain;

        /// <summary>Holds the level of responsiveness of the active game player to up and down user input.</summary> 
        private float upDownSpeedGain = Program.GamePlayer.PitchGain;

        /// <summary>Holds the value indicating whether or not the player can respawn.</summary> 
        private bool canRespawn = true;

        #endregion

        #endregion

        #endregion

		#region Methods

		#region Constructors

        /// <summary>Initializes a new instance of the <see cref= "Game_Player"/> class.</summary>
        public Game_Player(NetworkSession session, NetworkGamer gamer)
        {
            // The player's index is its gamer's place in the session, so each gamer keeps a slot
            // of its own whenever its player is built.
            MyNetworkSession = session;
            // Only indexes 0 to 3 are covered here and in SetModel. The model, colour and team
            // tables each hold four entries.
            MyIndex = (short)MyNetworkSession.AllGamers.IndexOf(gamer);

            // Indexes 0 and 1 form team A and indexes 2 and 3 form team B. Any other index leaves
            // MyTeam at its default.
            if (MyIndex == 0 || MyIndex == 1)
            {
                MyTeam = Team.ATeam;
            }
            if (MyIndex == 2 || MyIndex == 3)
            {
                MyTeam = Team.BTeam;
            }
            // SetModel must run before anything reads IsExpired or IsExploding, because both
            // delegate to MyShrapnelManager, which SetModel creates.
            SetModel(MyIndex);
            PositionV2 = new Vector2(random.Next(100, 600), random.Next(100, 600));
            MyTrackingMissileManager = new Tracking_Missile_Manager(this);
            MyLaserBeamManager = new Laser_Beam_Manager(this);
            MyCrossHair = new Cross_Hair(this);
            // There is one refill flag per platform, and all four start out unavailable.
            CanRefill = new bool[] { false, false, false, false };
            // The signed-in gamer always comes from the program's own gamer, whichever network
            // gamer this instance represents.
            MySignedInGamer = Program.MyOutpostDefender.MySignedInGamer;
            MyRemoteGamePlayerTarget = new Game_Player_Target(this);
        }

        #endregion

        #region System Functions

        /// <summary>
        /// Sets the model.
        /// </summary>
        /// <param name="idx">The idx.</param>
        public void SetModel(Int16 idx)
        {
            // MyIndex keeps the player's real slot, while idx may be remapped below to choose the
            // team's look.
            MyIndex = idx;
            // In team deathmatch both members of a team share one look. Slots 0 and 1 use entry 0
            // and slots 2 and 3 use entry 1, so teammates match in colour.
            if (Program.MyGameType == GameType.TeamDeathMatch)
            {
                if (MyIndex == 0 || MyIndex == 1)
                {
                    idx = 0;
                }
                if (MyIndex == 2 || MyIndex == 3)
                {
                    idx = 1;
                }
            }

            // This asset is a text file of directives, not a content-pipeline model. Each line is
            // queued for eModel to read.
            String modelAssetName = ModelAssetName[idx];
            // The directive list is replaced before reading, so eModel sees only this player's
            // file.
            Program.Script.GamePlayerDirectives = new List<string>();
            
            System.IO.Stream fileStream = TitleContainer.OpenStream(modelAssetName);
            System.IO.StreamReader sr = new System.IO.StreamReader(fileStream);
            while (!sr.EndOfStream)
            {
                Program.Script.GamePlayerDirectives.Add(sr.ReadLine());
            }
            fileStream.Close();
            // eModel is built after the directive list is filled, because it reads that list
            // through Program.Script.
            MyEModel = new eModel(this);
            // The shared directive index moves on by 15 once the model has been built.
            Program.Script.IdxGamePlayerDirectives += 15;

            // The cuboid, spheroid and shrapnel managers are created after the model exists.
            // IsExpired and IsExploding become usable from this point.
            MyCuboidManager = new Cuboid_Manager(this);
            MySpheroidManager = new Spheroid_Manager(this);
            MyShrapnelManager = new Shrapnel_Manager(this);
            // The ambient, diffuse and team colours use the remapped idx, so teammates also share
            // colours.
            MyAmbientDiffuseColor = AmbientDiffuseColors[idx];
            MyColor = GamePlayerColors[idx];
            ModelSet = true;
            // The gamer tag texture is made only when a network gamer is already attached.
            // Otherwise MyGamerTag stays as it was.
            if (MyNetworkGamer != null)
            {
                MyGamerTag = new AlphaNumeric(MyNetworkGamer.Gamertag, Program.MyOutpostDefender.GraphicsDevice);
            }
        }

        /// <summary>Fires a tracking missile at the game player with the given network identifier.</summary>
        /// <param name="targetID">The network identifier of the target game player.</param>
        public void FireTrackingMissileAtGamePlayer(Byte targetID)
        {
            // The missile is created before the lookup but is added to the manager only when the
            // target gamer is found. An unknown ID fires nothing.
            Tracking_Missile_Singularity trackingMissile = new Tracking_Missile_Singularity(MyTrackingMissileManager);
            NetworkGamer targetGamer = MyNetworkSession.FindGamerById(targetID);
            if (targetGamer != null)
            {
                // The target's Game_Player is read from the gamer's Tag, so each gamer's Tag must
                // hold its Game_Player.
                Game_Player targetGamePlayer = targetGamer.Tag as Game_Player;
                trackingMissile.Fire(this, targetGamePlayer);
                MyTrackingMissileManager.MyTrackingMissiles.Add(trackingMissile);
            }
        }

        /// <summary>Fires a tracking missile from the source game player at the target game player.</summary>
        /// <param name="gamePlayerSource">The game player firing the missile.</param>
        /// <param name="gamePlayerTarget">The game player being fired at.</param>
        public void FireTrackingMissileAtGamePlayer(Game_Player gamePlayerSource, Game_Player gamePlayerTarget)
        {
            // This overload can fire on behalf of another player. The missile is stored in this
            // player's manager, whoever the source is.
            Tracking_Missile_Singularity trackingMissile = new Tracking_Missile_Singularity(MyTrackingMissileManager);
            trackingMissile.Fire(gamePlayerSource, gamePlayerTarget);
            MyTrackingMissileManager.MyTrackingMissiles.Add(trackingMissile);
        }

        /// <summary>Fires a tracking missile at the npc with the given index.</summary>
        /// <param name="targetID">The index of the target npc.</param>
        public void FireTrackingMissileAtNpc(Int32 targetID)
        {
            Tracking_Missile_Singularity trackingMissile = new Tracking_Missile_Singularity(MyTrackingMissileManager);
            // An index outside the current npc list is ignored and nothing is fired.
            if (targetID >= 0 && targetID < Program.MyScene.MyNpcManager.MyNpcs.Count)
            {
                Npc_Singularity npc = Program.MyScene.MyNpcManager.MyNpcs[targetID];
                trackingMissile.Fire(this, npc);
                MyTrackingMissileManager.MyTrackingMissiles.Add(trackingMissile);
            }
        }

        /// <summary>Fires a laser beam.</summary>
        public void FireLaserBeam()
        {
            Laser_Beam_Singularity laserBeam = new Laser_Beam_Singularity(MyLaserBeamManager);
            laserBeam.Fire(false);
            MyLaserBeamManager.MyLaserBeams.Add(laserBeam);
        }

        /// <summary>Resets the chase camera.</summary>
        public void ResetChaseCam()
        {
            // The camera is rebuilt, and the offsets and rotations stored on this player then
            // overwrite the values passed to the constructor. The rotation values are stored in
            // degrees and converted here.
            MyChaseCam = new ChaseCamera(Program.MyOutpostDefender, new Vector3(0, 0f, 40f), new Vector3(0, 5, 0), new Vector3(MathHelper.ToRadians(-15f), 0, MathHelper.ToRadians(90f)));
            MyChaseCam.xPositionOffset = xInitialPositionOffset;
            MyChaseCam.yPositionOffset = yInitialPositionOffset;
            MyChaseCam.zPositionOffset = zInitialPositionOffset;
            MyChaseCam.xTargetOffset = xInitialTargetOffset;
            MyChaseCam.yTargetOffset = yInitialTargetOffset;
            MyChaseCam.zTargetOffset = zInitialTargetOffset;
            MyChaseCam.xRelativeCameraRotation = MathHelper.ToRadians(xInitialCameraRotation);
            MyChaseCam.yRelativeCameraRotation = MathHelper.ToRadians(yInitialCameraRotation);
            MyChaseCam.zRelativeCameraRotation = MathHelper.ToRadians(zInitialCameraRotation);
        }

        /// <summary>Resets game player values at the start of a new round.</summary>
        public void Reset()
		{   
			// The spawn point is the slot's initial position plus a random offset. X and Z each
			// get 0 to 999 and Y gets 0 to 499.
			MyPosition = Program.GamePlayer.InitialPositions[MyIndex].Position + new Vector3(random.Next(1000), random.Next(500), random.Next(1000));
			MyRotation = Program.GamePlayer.InitialPositions[MyIndex].Rotation;
			MyScale = Program.GamePlayer.InitialPositions[MyIndex].Scale;
			// A round reset clears the score to 0, unlike Respawn, which lifts it to a floor of
			// 1500.
			MyMissionFailure = MissionFailureType.None;
			MyScore = 0;
            SubScore = 0f;
            collisionOccurred = false;
            MyFuelLevel = Program.GamePlayer.InitialFuelLevel;
            FuelDepleted = false;
            MyTrackingMissileManager.ResetMissiles();
            MyLaserBeamManager.ResetLaserBeams();
            ResetChaseCam();
            // IsReset is raised last, after every field above has been reset.
            IsReset = true;
        }

        /// <summary>Respawns this game player, or respawns the remote game player.</summary>
        public void Respawn()
        {
            // A fresh Random is created on each call. Calls made close together can therefore
            // produce the same offsets.
            Random rand = new Random();

            // set new position
            MyMissionFailure = MissionFailureType.None;
            MyFuelLevel = Program.GamePlayer.InitialFuelLevel;
            // This uses the same spawn box as Reset: X and Z offsets of 0 to 999 and a Y offset of
            // 0 to 499 from the slot's initial position.
            MyPosition = Program.GamePlayer.InitialPositions[MyIndex].Position + new Vector3(rand.Next(1000), rand.Next(500), rand.Next(1000));
            MyRotation = Program.GamePlayer.InitialPositions[MyIndex].Rotation;

            // allow collision
            collisionOccurred = false;

            // allow shrapnel, which may still be on screen
            MyShrapnelManager.Reset();

            // Every remote player's missiles and beams are cleared, not just this player's. Local
            // players in the collection are left alone.
            for (Int32 i = 0; i < Program.MyGamePlayerCollection.Count; i++)
            {
                gamePlayer = Program.MyGamePlayerCollection[i];

                // This reads MyNetworkGamer on every player in the collection, so each one must
                // have a gamer attached.
                if (!gamePlayer.MyNetworkGamer.IsLocal)
                {
                    // reposition lasers off screen
                    gamePlayer.MyTrackingMissileManager.ResetMissiles();
                    gamePlayer.MyLaserBeamManager.ResetLaserBeams();
                }
            }

            // A score below 1500 is raised to 1500 on respawn. For example, a score of 900 after
            // penalties becomes 1500, while a score of 2000 is kept.
            if (MyScore < 1500f)
            {
                // this is to protect against a negative score if the game player is repeatedly killed as a newb
                MyScore = 1500f;
            }
        }

        /// <summary>Updates information about local game player.</summary>
        private void UpdateLocal()
        {
            // The marker managers are created lazily on the first local update.
            if (this.MyFriendMarkerManager == null)
            {
                MyFriendMarkerManager = new Friend_Marker_Manager(this);
            }
            // The friend markers are rebuilt whenever the number of markers differs from the
            // number of gamers in the session. This keeps them in step as gamers join or leave.
            if (MyFriendMarkerManager.MyTargetMarkers.Count != MyNetworkSession.AllGamers.Count)
            {
                MyFriendMarkerManager = new Friend_Marker_Manager(this);
            }
            // The friend markers are also rebuilt when a remote player has expired, even if the
            // count still matches.
            if (Program.RemoteGamePlayerExpired)
            {
                MyFriendMarkerManager = new Friend_Marker_Manager(this);
            }
            if (this.MyEnemyMarkerManager == null)
            {
                this.MyEnemyMarkerManager = new Enemy_Marker_Manager(this);
            }
            if (this.MyFillingStationMarkerManager == null)
            {
                this.MyFillingStationMarkerManager = new Filling_Station_Marker_Manager(this);
            }

            if (!Program.GameCompleted)
            {
                if (this.MyMissionFailure == MissionFailureType.None)
                {
                    // The death timer restarts at 0 on every update while alive, so each death
                    // counts from zero.
                    timeInDeath = 0;

                    // In a cooperative game, being alive for even one update turns respawning off. After
                    // that, a death is final for the rest of the game.
                    if (Program.MyGameType == GameType.Cooperative)
                    {
                        canRespawn = false;
                    }
                } // endif not dead
                else
                {
                    // The death timer counts update calls, not seconds.
                    timeInDeath += 1;
                    if (canRespawn)
                    {   
                        // Respawn happens on the first update after timeInDeath passes
                        // MaxTimeInDeath. Respawn does not reset the timer; the next alive update
                        // does.
                        if (timeInDeath > Program.GamePlayer.MaxTimeInDeath)
                        {
                            Respawn();
                        } // endif can respawn
                    } // endif can respawn
                } // endif is dead
            }

            // The camera follows last update's position and rotation, because movement is applied
            // further down this method.
            MyChaseCam.Move(MyPosition, MyRotation);
            MyChaseCam.RunUpdate();

            // Input is read from the program's active pad, not from a pad chosen per player.
            myGamePadState = GamePad.GetState(Program.ActivePlayerIndex);    
            throttleSide = myGamePadState.ThumbSticks.Left.X;
            throttleForward = myGamePadState.ThumbSticks.Left.Y;
            yawRate = myGamePadState.ThumbSticks.Right.X;
            pitchRate = myGamePadState.ThumbSticks.Right.Y;
            speedBoost = myGamePadState.IsButtonDown(Buttons.LeftStick);

            KeyboardState keyState = Keyboard.GetState();
            // The D key turns the stopwatch on and the C key turns it off. If both keys are held,
            // C wins because it is checked second.
            if (keyState.IsKeyDown(Keys.D))
            {
                Program.StopWatch.StopWatchEnabled = true;
            }
            if (keyState.IsKeyDown(Keys.C))
            {
                Program.StopWatch.StopWatchEnabled = false;
            }

            if (MyMissionFailure == MissionFailureType.None)
            {
                if (speedBoost)
                {
                    // Fuel use is a base rate plus terms scaled by the stick axes. The axes range
                    // from -1 to 1, so pulling back or left lowers the use below the base rate.
                    fuelLoss = Program.GamePlayer.SpeedBoostBaseFuelUsageRate;
                    fuelLoss += throttleForward * Program.GamePlayer.SpeedBoostForwardFuelUsageRate;
                    fuelLoss += throttleSide * Program.GamePlayer.SpeedBoostSideFuelUsageRate;

                    // Speed is directly proportional to stick deflection. A centred stick gives
                    // zero speed even while boosting.
                    ForwardSpeed = throttleForward * Program.GamePlayer.SpeedBoostForwardSpeedGain;
                    SideSpeed = throttleSide * Program.GamePlayer.SpeedBoostSideSpeedGain;

                } // endif with speed boost
                else
                {
                    fuelLoss = Program.GamePlayer.NoSpeedBoostBaseFuelUsageRate;
                    fuelLoss += Program.GamePlayer.NoSpeedBoostForwardFuelUsageRate * throttleForward;
                    fuelLoss += Program.GamePlayer.NoSpeedBoostSideFuelUsageRate * throttleSide;

                    ForwardSpeed = throttleForward * Program.GamePlayer.NoSpeedBoostForwardSpeedGain;
                    SideSpeed = throttleSide * Program.GamePlayer.NoSpeedBoostSideSpeedGain;
                } // endif with no speed boost

                // All fuel use is scaled to 70 percent. For example, a raw loss of 1.0 burns 0.7
                // fuel per update.
                fuelLoss = fuelLoss * 0.7f;


                // This repeats the enclosing check. Fuel is only drawn while no failure is set.
                if (MyMissionFailure == MissionFailureType.None)
                {
                    MyFuelLevel -= fuelLoss;
                    // The warning re-arms only when the fuel level goes back above
                    // ResetLowFuelWarning. Its timer is then refilled to displayLowFuelLevelTime.
                    if (MyFuelLevel > Program.GamePlayer.ResetLowFuelWarning)
                    {
                        okayToDisplayLowFuel = true;
                        timeLeftToDisplayLowFuel = displayLowFuelLevelTime;
                    }
                    // The warning flag is cleared on every update and raised again below only
                    // while the countdown lasts.
                    DisplayLowFuel = false;

                    if (okayToDisplayLowFuel && MyFuelLevel < Program.GamePlayer.LowFuelLevel)
                    {
                        // The countdown post-decrements, so it compares the old value with zero.
                        // Starting from 120, the warning shows for 121 updates. It then stays off
                        // until fuel is refilled above the reset level.
                        if (timeLeftToDisplayLowFuel-- < 0)
                        {
                            okayToDisplayLowFuel = false;
                        } // endif
                        else
                        {
                            DisplayLowFuel = true;
                        } // endif
                    }

                    // Running dry sets the failure state, so no further fuel is drawn and this
                    // penalty is charged once per life.
                    if (MyFuelLevel < Program.GamePlayer.EmptyFuelLevel)
                    {
                        MyMissionFailure = MissionFailureType.FuelDepleted;
                        FuelDepleted = true;
                        
                        // The penalty grows with difficulty, from 400 at NewRecruit to 1400 at
                        // Valiant, in steps of 200. A difficulty not listed costs nothing. The
                        // same table is used for going out of bounds and for collisions.
                        if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                        {
                            MyScore -= 400;
                        } // endif
                        if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                        {
                            MyScore -= 600;
                        } // endif
                        if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                        {
                            MyScore -= 800;
                        } // endif
                        if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                        {
                            MyScore -= 1000;
                        } // endif
                        if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                        {
                            MyScore -= 1200;
                        } // endif
                        if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                        {
                            MyScore -= 1400;
                        } // endif
                    } // endif
                } // endif
            }
            // The trigger values range from 0 to 1 and are scaled by the roll gain from the player
            // settings.
            rollLeft = myGamePadState.Triggers.Left * rollSpeedGain;
            upDownRotation = myGamePadState.ThumbSticks.Right.Y * upDownSpeedGain;
            // With look inversion on, pushing the stick up pitches the other way.
            if (Program.OptionStates.LookInversion.MyState)
                upDownRotation *= -1;

            leftRightRotation = myGamePadState.ThumbSticks.Right.X * leftRightSpeedGain;
            rollRight = myGamePadState.Triggers.Right * rollSpeedGain;
            rollRotation = rollLeft - rollRight;
            rollRotation = 0f;

            // Stick input is rotated by the craft's current Z rotation, so that up and down on the
            // stick follows the craft's own frame. At a Z rotation of 0, the inputs pass through
            // unchanged.
            float cosTheta = xMath.cos(zrtRotation);
            float sinTheta = xMath.sin(zrtRotation);
           

            float upDownInPlayerSpace = cosTheta * upDownRotation + sinTheta * leftRightRotation;
            float leftRightInPlayerSpace = sinTheta * upDownRotation + cosTheta * leftRightRotation;

            // Both mapped inputs are negated before being added. X takes the left-right input and
            // Y takes the up-down input.
            MyRotation += new Vector3(leftRightInPlayerSpace * -1, upDownInPlayerSpace * -1, rollRotation);
            // XNA's parameter order is yaw, pitch, roll, so MyRotation.Y is passed as yaw and
            // MyRotation.X as pitch. The Draw method uses the same mapping.
            Matrix newGamePlayerRotationMatrix = Matrix.CreateFromYawPitchRoll(MyRotation.Y, MyRotation.X, MyRotation.Z);


            // Movement stops as soon as any failure, collision, explosion or expiry is set, so a
            // dead craft stays where it died.
            if (MyMissionFailure == MissionFailureType.None && !collisionOccurred && !IsExpired && !IsExploding)
            {
                Vector3 forwardDisplacement = Vector3.Transform(Vector3.Forward, newGamePlayerRotationMatrix) * ForwardSpeed;
                // Side speed moves the craft along its local Down axis, not along its left or
                // right axis.
                Vector3 sideDisplacement = Vector3.Transform(Vector3.Down, newGamePlayerRotationMatrix) * SideSpeed;

                MyPosition += forwardDisplacement;
                MyPosition += sideDisplacement;

		    } // endif No failures

            Boolean cuboidCollisionDetection = true;
            if (cuboidCollisionDetection)
            {
                for (Int32 i = 0; i < MyCuboidManager.MyCuboids.Count; i++)
                {
                    Cuboid_Singularity cuboid = MyCuboidManager.MyCuboids[i];
                    // The faces are refreshed before any corner is read, so the tests below use
                    // the cuboid's current pose.
                    cuboid.RefreshFaces();
                    Vector3 cuboidPosition = cuboid.SelectedPosition;

                    Int32 num = cuboid.Locations.Count;
                    for (Int32 loc = 0; loc < num; loc++)
                    {
                        // Any single corner below the ground collision height counts as a crash.
                        if (cuboid.Locations[loc].Y < CollisionHeight)
                        {
                            collisionOccurred = true;
                            this.IsExploding = true;
                            if (this.MyMissionFailure == MissionFailureType.None)
                            {
                                // The sound and the failure are applied only on the first hit in a
                                // life, and this ground hit applies no score penalty. The
                                // collision and explosion flags above are set on every hit.
                                Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.AlienMissileSoundLevel.X, Program.Sounds.AlienMissileSoundLevel.Y, Program.Sounds.AlienMissileSoundLevel.Z);
                                crashed = true;

                                MyMissionFailure = MissionFailureType.DeathByCollision;
                            } // endif
                        }
                        // The warning zone begins 5000 units inside each wall. The
                        // near-out-of-bounds test below uses this margin, while the kill test
                        // above uses the walls themselves.
                        Int32 edgeTolerance = 5000;
                        // The floor has no minimum Y wall here, because the ground height test
                        // above covers it.
                        if (cuboid.Locations[loc].X < Program.GamePlayer.xMin ||
                            cuboid.Locations[loc].X > Program.GamePlayer.xMax ||
                            cuboid.Locations[loc].Y > Program.GamePlayer.yMax ||
                            cuboid.Locations[loc].Z < Program.GamePlayer.zMin ||
                            cuboid.Locations[loc].Z > Program.GamePlayer.zMax)
                        {
                            collisionOccurred = true;
                            this.IsExploding = true;
                            if (MyMissionFailure == MissionFailureType.None)
                            {
                                Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.AlienMissileSoundLevel.X, Program.Sounds.AlienMissileSoundLevel.Y, Program.Sounds.AlienMissileSoundLevel.Z);
                                MyMissionFailure = MissionFailureType.OutOfBounds;

                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                                {
                                    MyScore -= 400;
                                } // endif
                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                                {
                                    MyScore -= 600;
                                } // endif
                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                                {
                                    MyScore -= 800;
                                } // endif
                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                                {
                                    MyScore -= 1000;
                                } // endif
                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                                {
                                    MyScore -= 1200;
                                } // endif
                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                                {
                                    MyScore -= 1400;
                                } // endif
                            } // endif
                        }
                        // The flag is cleared for each corner in turn, so it ends up reflecting
                        // only the last corner checked.
                        NearOutOfBounds = false;
                        if (MyMissionFailure != MissionFailureType.OutOfBounds)
                        {
                            // This check is skipped once the player is out of bounds, so the
                            // warning flag stays false after an out-of-bounds death.
                            if (cuboid.Locations[loc].X < Program.GamePlayer.xMin + edgeTolerance ||
                                cuboid.Locations[loc].X > Program.GamePlayer.xMax - edgeTolerance ||
                                cuboid.Locations[loc].Y > Program.GamePlayer.yMax - edgeTolerance ||
                                cuboid.Locations[loc].Z < Program.GamePlayer.zMin + edgeTolerance ||
                                cuboid.Locations[loc].Z > Program.GamePlayer.zMax - edgeTolerance)
                            {
                                NearOutOfBounds = true;
                            }
                        }
                    }

                    // Game-piece collision is skipped when no game piece manager exists.
                    if (Program.MyScene.MyGamePieceManager != null)
                    {
                        Int32 gamePieceCount = Program.MyScene.MyGamePieceManager.MyGamePieces.Count;
                        for (Int32 gp = 0; gp < gamePieceCount; gp++)
                        {

                            Game_Piece_Singularity gamePiece = Program.MyScene.MyGamePieceManager.MyGamePieces[gp];
                            for (Int32 cb = 0; cb < gamePiece.MyCuboidManager.MyCuboids.Count; cb++)
                            {
                                Cuboid_Singularity cdCuboid = gamePiece.MyCuboidManager.MyCuboids[cb];
                                Vector3 gamePiecePosition = cdCuboid.SelectedPosition + cdCuboid.MyPosition;
                                // Only cuboid pairs whose centres are within 2500 units get the
                                // more costly corner test.
                                float distance = xMath.abs(Vector3.Distance(cuboidPosition, gamePiecePosition));
                                if (distance < 2500f)
                                {
                                    // The distances are refilled for this pair before they are
                                    // read. Stale values from an earlier pair would give false
                                    // hits.
                                    CollisionDetection.UpdateDistancesToSlave(cuboid, cdCuboid);

                                    // Each of the 8 corners is tested against three pairs of
                                    // opposite faces: 3 and 1, 0 and 5, and 4 and 2. A signed
                                    // distance pair of opposite signs means the corner lies
                                    // between that pair of faces.
                                    for (Int32 mCD = 0; mCD < 8; mCD++)
                                    {

                                        Int32 plusMinusDistances = 0;
                                        float d3 = cuboid.Distances[mCD, 3];
                                        float d1 = cuboid.Distances[mCD, 1];

                                        if (d3 * d1 < 0) { plusMinusDistances++; }
                                        float d0 = cuboid.Distances[mCD, 0];
                                        float d5 = cuboid.Distances[mCD, 5];
                                        if (d0 * d5 < 0) { plusMinusDistances++; }

                                        float d4 = cuboid.Distances[mCD, 4];
                                        float d2 = cuboid.Distances[mCD, 2];
                                        if (d4 * d2 < 0) { plusMinusDistances++; }

                                        // A corner counts as inside only when it lies between all
                                        // three face pairs.
                                        if (plusMinusDistances == 3)
                                        {
                                            if (MyMissionFailure == MissionFailureType.None)
                                            {
                                                Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.AlienMissileSoundLevel.X, Program.Sounds.AlienMissileSoundLevel.Y, Program.Sounds.AlienMissileSoundLevel.Z);
                                                collisionOccurred = true;
                                                crashed = true;
                                                IsExploding = true;

                                                MyMissionFailure = MissionFailureType.DeathByCollision;

                                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                                                {
                                                    MyScore -= 400;
                                                } // endif
                                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                                                {
                                                    MyScore -= 600;
                                                } // endif
                                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                                                {
                                                    MyScore -= 800;
                                                } // endif
                                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                                                {
                                                    MyScore -= 1000;
                                                } // endif
                                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                                                {
                                                    MyScore -= 1200;
                                                } // endif
                                                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                                                {
                                                    MyScore -= 1400;
                                                } // endif
                                            } // endif
                                        }
                                    }
                                } // endif
                            } // endfor Mesh cuboids
                        } // endfor Mesh vs cuboid cd
                    } // Check gamepiece is !null
                } // endfor Referee cuboids
            } // endif cuboid collision detection
            // Collision Box for the mesh
            // (or rather ideally, the other friendly player and the mesh)
            Boolean checkCollisionBox = true;
            if (checkCollisionBox)
            {
                // This loop runs exactly once.
                for (Int32 i = 0; i < 1; i++)
                {
                    // The box is a cube sized by half the X scale. For example, a scale of 40
                    // gives a 20-unit half-width around the position, truncated to integers.
                    float radius = this.MyScale.X/2;

                    xMin = (Int32)(MyPosition.X - radius);
                    xMax = (Int32)(MyPosition.X + radius);
                    yMin = (Int32)(MyPosition.Y - radius);
                    yMax = (Int32)(MyPosition.Y + radius);
                    zMin = (Int32)(MyPosition.Z - radius);
                    zMax = (Int32)(MyPosition.Z + radius);

                    // As in the cuboid test above, a scene without a game piece manager has no pieces.
                    Int32 gamePieceCount = Program.MyScene.MyGamePieceManager != null ? Program.MyScene.MyGamePieceManager.MyGamePieces.Count : 0;
                    for (Int32 gp = 0; gp < gamePieceCount; gp++)
                    {

                        Game_Piece_Singularity gamePiece = Program.MyScene.MyGamePieceManager.MyGamePieces[gp];
                        Int32 volumeManagerCount = gamePiece.MyCdVolumeManager.MyCdVolumes.Count;
                        for (Int32 cb = 0; cb < volumeManagerCount; cb++)
                        {

                            CD_Volume_Singularity cdVolume = gamePiece.MyCdVolumeManager.MyCdVolumes[cb];

                            // A hit needs the box's minimum corner or its maximum corner to lie
                            // strictly inside a volume. Touching a face exactly does not count.
                            if ((xMin > cdVolume.xMin && xMin < cdVolume.xMax &&
                                yMin > cdVolume.yMin && yMin < cdVolume.yMax &&
                                zMin > cdVolume.zMin && zMin < cdVolume.zMax) ||
                               (xMax > cdVolume.xMin && xMax < cdVolume.xMax &&
                                yMax > cdVolume.yMin && yMax < cdVolume.yMax &&
                                zMax > cdVolume.zMin && zMax < cdVolume.zMax))
                            {
                                // The penalty and sound apply only while no failure is set, so the
                                // same volume is charged once per life.
                                if (MyMissionFailure == MissionFailureType.None)
                                {
                                    Program.Sounds.AlienMissileExplosion.Play(Program.Sounds.AlienMissileSoundLevel.X, Program.Sounds.AlienMissileSoundLevel.Y, Program.Sounds.AlienMissileSoundLevel.Z);
                                    MyMissionFailure = MissionFailureType.DeathByCollision;

                                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                                    {
                                        MyScore -= 400;
                                    } // endif
                                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                                    {
                                        MyScore -= 600;
                                    } // endif
                                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                                    {
                                        MyScore -= 800;
                                    } // endif
                                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                                    {
                                        MyScore -= 1000;
                                    } // endif
                                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                                    {
                                        MyScore -= 1200;
                                    } // endif
                                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                                    {
                                        MyScore -= 1400;
                                    } // endif
                                    collisionOccurred = true;
                                    IsExploding = true;
                                    crashed = true;
                                } // endif
                            }
                        }
                    } // endfor game pieces
                } // endfor collision box
            } // endif check collision box against targets
            // The weapon managers receive the same pad state read earlier in this update.
            MyTrackingMissileManager.UpdateLocal(myGamePadState);
            MyLaserBeamManager.UpdateLocal(myGamePadState);
            MyShrapnelManager.Update();

            Vector3 LocalCrossHairPosition = MyCrossHair.CrossHairPosition;
   
            if (MyRemoteGamePlayerTarget != null && MyRemoteGamePlayerTarget.MyRemoteTarget != null)
            {
                // The remote target is dropped once it explodes or expires, which restarts any
                // lock.
                if (MyRemoteGamePlayerTarget.MyRemoteTarget.IsExploding || MyRemoteGamePlayerTarget.MyRemoteTarget.IsExpired)
                {
                    MyRemoteGamePlayerTarget = new Game_Player_Target(this);
                }
            }
            if (MyNpcTargetStructure != null && MyNpcTargetStructure.MyNpcTarget != null)
            {
                if (MyNpcTargetStructure.MyNpcTarget.IsExploding || MyNpcTargetStructure.MyNpcTarget.IsExpired)
                {
                    MyNpcTargetStructure = new Npc_Target(this);
                }
            }
            // Targeting treats a player as an enemy unless the game is cooperative or that player
            // is on the same team. In a cooperative game, no player is ever locked onto.
            for (Int32 i = 0; i < Program.MyGamePlayerCollection.Count; i++)
            {
                Game_Player gamePlayer = Program.MyGamePlayerCollection[i];
                Boolean isEnemy = true;
                if (Program.MyGameType == GameType.Cooperative)
                {
                    isEnemy = false;
                }
                if (Program.MyGameType == GameType.TeamDeathMatch)
                {
                    if (MyIndex == 0 || MyIndex == 1)
                    {
                        if (gamePlayer.MyIndex == 0 || gamePlayer.MyIndex == 1)
                        {
                            isEnemy = false;
                        } // endif
                    }
                    if (MyIndex == 2 || MyIndex == 3)
                    {
                        if (gamePlayer.MyIndex == 2 || gamePlayer.MyIndex == 3)
                        {
                            isEnemy = false;
                        } // endif
                    }
                }
                // Only remote players that are still alive can be locked onto.
                if (isEnemy && !gamePlayer.MyNetworkGamer.IsLocal && !gamePlayer.IsExpired)
                {
                    // The direction to the enemy is measured from the crosshair, not from the
                    // craft.
                    enemyDirection = gamePlayer.MyPosition - LocalCrossHairPosition;
                    enemyDirection.Normalize();

                    myForwardDirection = Vector3.Transform(Vector3.Forward, newGamePlayerRotationMatrix);

                    forwardDifference = enemyDirection - myForwardDirection;

                    // dMag is the squared distance between two unit vectors, equal to 2 minus 2
                    // times the cosine of the angle between them.
                    dMag = forwardDifference.X * forwardDifference.X + forwardDifference.Y * forwardDifference.Y + forwardDifference.Z * forwardDifference.Z;

                    // The lock window widens with speed. At speed 0 it is 0.01, which works out to
                    // an angle of about 5.7 degrees. At speed 10 it becomes 0.02, about 8.1
                    // degrees.
                    float approachingFoWindow = .01f + xMath.abs((.001f) * ForwardSpeed);

                    if (dMag < approachingFoWindow)
                    {

                        // The first enemy found inside the window becomes the target. Other
                        // enemies inside the window do not replace it.
                        if (MyRemoteGamePlayerTarget == null)
                        {
                            MyRemoteGamePlayerTarget = new Game_Player_Target(this);
                        }
                        if (MyRemoteGamePlayerTarget.MyRemoteTarget == null)
                        {
                            MyRemoteGamePlayerTarget.MyRemoteTarget = gamePlayer;
                        }
                        if (gamePlayer == MyRemoteGamePlayerTarget.MyRemoteTarget)
                        {

                            // The lock climbs from Level1 to Level2 to Level3 to CanFire, one
                            // stage per countdown. Because each countdown post-decrements, a stage
                            // starting at N lasts N plus 2 updates.
                            switch (MyRemoteGamePlayerTarget.MyTargetLockedOnLevel)
                            {
                                case LockedOnLevel.None:
                                    MyRemoteGamePlayerTarget.MyTargetLockedOnLevel = LockedOnLevel.Level1;
                                    MyRemoteGamePlayerTarget.Level1Time = MyRemoteGamePlayerTarget.levelStartTime;
                                    break;

                                case LockedOnLevel.Level1:
                                    if (MyRemoteGamePlayerTarget.Level1Time-- < 0)
                                    {
                                        MyRemoteGamePlayerTarget.MyTargetLockedOnLevel = LockedOnLevel.Level2;
                                        MyRemoteGamePlayerTarget.Level2Time = MyRemoteGamePlayerTarget.levelStartTime;
                                    }
                                    break;

                                case LockedOnLevel.Level2:
                                    if (MyRemoteGamePlayerTarget.Level2Time-- < 0)
                                    {
                                        MyRemoteGamePlayerTarget.MyTargetLockedOnLevel = LockedOnLevel.Level3;
                                        MyRemoteGamePlayerTarget.Level3Time = MyRemoteGamePlayerTarget.levelStartTime;
                                    }
                                    break;

                                case LockedOnLevel.Level3:
                                    if (MyRemoteGamePlayerTarget.Level3Time-- < 0)
                                    {
                                        MyRemoteGamePlayerTarget.MyTargetLockedOnLevel = LockedOnLevel.CanFire;
                                    }
                                    break;
                            }
                        }
                    } // endif locked on

                    // A dMag exactly equal to the window neither advances nor drops the lock.
                    if (dMag > approachingFoWindow)
                    {
                        if (MyRemoteGamePlayerTarget == null)
                        {
                            MyRemoteGamePlayerTarget = new Game_Player_Target(this);
                        }
                        // A target leaving the window clears both the lock level and the target
                        // reference.
                        if (MyRemoteGamePlayerTarget.MyRemoteTarget != null && MyRemoteGamePlayerTarget.MyRemoteTarget.MyID == gamePlayer.MyID)
                        {
                            MyRemoteGamePlayerTarget.MyTargetLockedOnLevel = LockedOnLevel.None;
                            MyRemoteGamePlayerTarget.MyRemoteTarget = null;
                        }
                    }

                } // endif not expired or exploding
            } // endfor Remote GamePlayers  

            for (Int32 i = 0; i < Program.MyScene.MyNpcManager.MyNpcs.Count; i++)
            {
                Npc_Singularity npc = Program.MyScene.MyNpcManager.MyNpcs[i];
                if (!npc.IsExpired && !npc.IsExploding)
                {

                    // Npcs are aimed at through their current path point position.
                    enemyDirection = npc.MyPathPointManager.CurrentPosition - LocalCrossHairPosition;
                    enemyDirection.Normalize();

                    myForwardDirection = Vector3.Transform(Vector3.Forward, newGamePlayerRotationMatrix);

                    forwardDifference = enemyDirection - myForwardDirection;

                    dMag = forwardDifference.X * forwardDifference.X + forwardDifference.Y * forwardDifference.Y + forwardDifference.Z * forwardDifference.Z;

                    float approachingFoWindow = .01f + xMath.abs((.001f) * ForwardSpeed);

                    if (dMag < approachingFoWindow)
                    {

                        if (MyNpcTargetStructure == null)
                        {
                            MyNpcTargetStructure = new Npc_Target(this);
                        }
                        if (MyNpcTargetStructure.MyNpcTarget == null)
                        {
                            MyNpcTargetStructure.MyNpcTarget = npc;
                        }
                        if (npc == MyNpcTargetStructure.MyNpcTarget)
                        {

                            switch (MyNpcTargetStructure.MyTargetLockedOnLevel)
                            {
                                case LockedOnLevel.None:
                                    MyNpcTargetStructure.MyTargetLockedOnLevel = LockedOnLevel.Level1;
                                    MyNpcTargetStructure.Level1Time = MyNpcTargetStructure.levelStartTime;
                                    break;

                                case LockedOnLevel.Level1:
                                    if (MyNpcTargetStructure.Level1Time-- < 0)
                                    {
                                        MyNpcTargetStructure.MyTargetLockedOnLevel = LockedOnLevel.Level2;
                                        MyNpcTargetStructure.Level2Time = MyNpcTargetStructure.levelStartTime;
                                    }
                                    break;

                                case LockedOnLevel.Level2:
                                    if (MyNpcTargetStructure.Level2Time-- < 0)
                                    {
                                        MyNpcTargetStructure.MyTargetLockedOnLevel = LockedOnLevel.Level3;
                                        MyNpcTargetStructure.Level3Time = MyNpcTargetStructure.levelStartTime;
                                    }
                                    break;

                                case LockedOnLevel.Level3:
                                    if (MyNpcTargetStructure.Level3Time-- < 0)
                                    {
                                        MyNpcTargetStructure.MyTargetLockedOnLevel = LockedOnLevel.CanFire;
                                    }
                                    break;
                            }
                        }
                    } // endif locked on

                    if (dMag > approachingFoWindow)
                    {
                        if (MyNpcTargetStructure == null)
                        {
                            MyNpcTargetStructure = new Npc_Target(this);
                        }
                        // This compares MyTargetID, where the player branch above compares the
                        // target's MyID.
                        if (MyNpcTargetStructure.MyTargetID == npc.MyID)
                        {
                            MyNpcTargetStructure.MyTargetLockedOnLevel = LockedOnLevel.None;
                            MyNpcTargetStructure.MyNpcTarget = null;
                        }
                    }

                } // endif not expired or exploding
            } // endfor npcs

            // This only reads the npc manager's missile score; the manager itself is not reset
            // here.
            if (Program.MyScene.MyNpcManager != null)
            {
                SubScore += Program.MyScene.MyNpcManager.AlienMissileScore;
            }

            // The survival score per update falls with difficulty, from 0.004 at NewRecruit to
            // 0.001 at Valiant. For example, 1000 updates at NewRecruit add 4 points.
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
            {
                MyScore += .004f;
            } // endif

            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
            {
                MyScore += .0035f;
            } // endif

            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
            {
                MyScore += .003f;
            } // endif

            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
            {
                MyScore += .0025f;
            } // endif

            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
            {
                MyScore += .002f;
            } // endif

            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
            {
                MyScore += .001f;
            } // endif

			// Round-complete points go to the local player's score, then are reset to 0.
			MyScore += Program.RoundManager.RoundCompletePoints;
			Program.RoundManager.RoundCompletePoints = 0;
            // In free-for-all, the first local player whose score passes MissionSuccessPoints ends
            // the game.
            if (Program.MyGameType == GameType.FreeForAll && this.MyScore > Program.MissionSuccessPoints)
            {
                missionSuccess = true;
                Program.GameCompleted = true;
            }

            // All of SubScore is converted once it passes the divisor. For example, a SubScore of
            // 300 with a divisor of 200 gives remains of 1.5, leaves SubScore at 0, and adds 1.5
            // to the score.
            if (SubScore > this.subScoreDivisor)
            {
                float remains = SubScore / this.subScoreDivisor;
                SubScore -= remains * this.subScoreDivisor;
                // If the player is exploding or expired, the converted amount is still removed
                // from SubScore but is not added to the score.
                if (!IsExpired && !IsExploding)
                {
                    MyScore += remains;
                }
            }

        }

        /// <summary>Updates information about the remote game player.</summary>
        public void UpdateRemote()
        {
            // Remote players only advance their effects and weapons here. Their position and state
            // come from elsewhere.
            MyShrapnelManager.Update();
            MyTrackingMissileManager.UpdateRemote();
            MyLaserBeamManager.UpdateRemote();
        }

        /// <summary>Updates information about this game player.</summary>
        public void Update()
		{
            // MyNetworkGamer must be set before the first update.
            if (MyNetworkGamer.IsLocal)
            {
                UpdateLocal();
            }
            else
            {
                UpdateRemote();
            }
		}

        /// <summary>Renders the game player.</summary>
        /// <param name="camera">The camera by which to draw the game player.</param>
        public void Draw(Camera camera)
		{   
            if (!IsExpired)
            {
                if (!IsExploding)
                {
                    // The world transform applies scale, then rotation, then translation. It uses
                    // the same yaw and pitch mapping as the movement code.
                    Matrix world = (Matrix.CreateScale(MyScale) *
                                   Matrix.CreateFromYawPitchRoll(yRotation, xRotation, zRotation) *
                                   Matrix.CreateTranslation(MyPosition));

                    for (int i = 0; i < MyEModel.MyMeshes.Count; i++)
                    {
                        eMesh mesh = MyEModel.MyMeshes[i];

                        // Each mesh is placed by its parent bone's transform, which is multiplied
                        // into the player's world transform.
                        Matrix localWorld = MyEModel.ModelTransforms[mesh.MyBaseMesh.ParentBone.Index] * world;
                        mesh.Draw(localWorld, camera);
                    } //endfor -each mesh

                    if (this.MyCrossHair != null)
                    {
                        this.MyCrossHair.Draw(camera);
                    }
                    if (this.MyEnemyMarkerManager != null)
                    {
                        this.MyEnemyMarkerManager.Draw(camera);
                    }
                    if (this.MyFriendMarkerManager != null)
                    {
                        this.MyFriendMarkerManager.Draw(camera);
                    }
                    if (this.MyFillingStationMarkerManager != null)
                    {
                        this.MyFillingStationMarkerManager.Draw(camera);
                    }
                } // endif not exploding
                else
                {
                    // While exploding, only the shrapnel is drawn in place of the model and
                    // markers.
                    if (this.MyShrapnelManager != null)
                    {
                        this.MyShrapnelManager.Draw(camera);
                    }
                } // endif
            } // endif not expired
            // Missiles and beams are drawn even after the player expires, so shots already in
            // flight stay visible.
            MyTrackingMissileManager.Draw(camera);
            MyLaserBeamManager.Draw(camera);
        }

        #endregion

        #endregion

        #region Properties

        #region Fields

        #region Private (Alpha order)

        /// <summary>Holds a value indicating whether the bool[] identifier has been collected with a response for each player</summary>
        private Boolean isReset;

        /// <summary>Holds a value indicating whether the model for the remote player has been set</summary>
        private Boolean modelSet;

        /// <summary>Holds a value indicating whether the local player has collided with something</summary>
        private Boolean collisionOccurred;

        /// <summary>Holds a value indicating whether the local player or the remote player has crashed</summary>
        private Boolean crashed;

        /// <summary>Holds a value indicating whether a laser beam was fired</summary>
        private Boolean firedLaserBeam;

        /// <summary>Holds a value indicating the local player's forward speed.  This value determines how fast the local player will move ahead in the
        /// positive z direction.</summary>
        private Single forwardSpeed;

        /// <summary>Holds a value indicating whether the local player's fuel tank has been emptied</summary>
        private Boolean fuelDepleted;

        /// <summary>Holds a value indicating whether the local player is the winner</summary>
        private bool missionSuccess;

        /// <summary>Holds a value indicating whether the local player is near any of the collision boundaries</summary>
        private Boolean nearOutOfBounds;

        /// <summary>Holds a value indicating the local player's score</summary>
        private Single score;

        /// <summary>Holds a value indicating the local player's subscore.</summary>
        private Single subScore;

        /// <summary>Holds a value indicating the local player's side speed.  This value determines how fast the local player will move to its left
        /// in the x direction (regardless of direction facing)</summary>
        private Single sideSpeed;

        /// <summary>Holds a value indicating whether the local player has speed boost activated</summary>
        private Boolean speedBoost;

        /// <summary>Holds a value indicating the x value of the position offset the camera is from the local player.</summary>
        private float xIpo;

        /// <summary>Holds a value indicating the x value of the target the chase camera is focused on.</summary>
        private float xItop;

        /// <summary>Holds a value indicating the z value of the target the chase camera is focused on.</summary>
        private float zItop;

        /// <summary>Holds a value equal to the initial value of the game player camera's rotation about the x axis.</summary> 
        private float xIcr;

        /// <summary>Holds a value equal to the initial value of the game player camera's rotation about the y axis.</summary> 
        private float yIcr;

        /// <summary>Holds the amount of time the game player has been in the dead state.</summary> 
        private Int32 timeInDeath;

        /// <summary>Holds a value indicating whether to display the low fuel warning.</summary> 
        public bool DisplayLowFuel;

        /// <summary>Holds the minimum value in the x direction in the x, y, z domain.</summary> 
        int xMin, xMax, yMin, yMax, zMin, zMax;

        /// <summary>Holds a value regarding the movement of the game player. </summary> 
        private float throttleSide, throttleForward, yawRate, pitchRate, fuelLoss;

        /// <summary>Holds a value regarding the rotation of the game player. </summary> 
        private float rollLeft, upDownRotation, leftRightRotation, rollRight, rollRotation, dMag;

        /// <summary>Holds the local game player indentifier.</summary> 
        private Game_Player gamePlayer;

        /// <summary>Holds input from the local user to control the game player.</summary> 
        private GamePadState myGamePadState;

        /// <summary>Holds a value rgearding the state of the game player.</summary> 
        private Vector3 myForwardDirection, forwardDifference, enemyDirection;

        #endregion

        #region Public (Alpha order)

        /// <summary>Holds a value indicating whether the bool[] identifier has been collected with a response for each player</summary>
        public Boolean IsReset
        {
            get { return isReset; }
            set { isReset = value; }
        }

        /// <summary>Holds a value indicating whether the model for the remote player has been set</summary>
        public Boolean ModelSet
        {
            get { return modelSet; }
            set { modelSet = value; } 
        }

        /// <summary>Holds value indicating the type of ambient and diffuse colors the game player model has.</summary>
        public AmbientDiffuseColor MyAmbientDiffuseColor { get; set; }

        #endregion

        #region Auto Property (Alpha order)
        
        /// <summary>Holds the NetworkSession reference</summary>
        public NetworkSession MyNetworkSession { get; set; }

        /// <summary>Holds the NetworkSession networkGamer reference</summary>
        public NetworkGamer MyNetworkGamer { get; set; }

        /// <summary>Holds the SingedInGamer reference</summary>
        public SignedInGamer MySignedInGamer { get; set; }

        /// <summary>Holds the tracking missile managers for all game players</summary>
        public Tracking_Missile_Manager MyTrackingMissileManager { get; set; }

        /// <summary>Holds the laser beam managers for all game players</summary>
        public Laser_Beam_Manager MyLaserBeamManager { get; set; }

        /// <summary>Holds the cross hair reticle for all game players</summary>
        public Cross_Hair MyCrossHair { get; set; }

        /// <summary>Holds the friend marker manager for the local player</summary>
        public Friend_Marker_Manager MyFriendMarkerManager { get; set; }

        /// <summary>Holds the enemy marker manager for the local player</summary>
        public Enemy_Marker_Manager MyEnemyMarkerManager { get; set; }

        /// <summary>Holds the filling station marker manager for the local player</summary>
        public Filling_Station_Marker_Manager MyFillingStationMarkerManager { get; set; }

        /// <summary>Holds the target of the remote game player.</summary>
        public Game_Player_Target MyRemoteGamePlayerTarget { get; set; }

        /// <summary>Holds the game player's in-game tag.</summary>
        public AlphaNumeric MyGamerTag { get; set; }

        /// <summary>Holds the cuboid manager for all game players</summary>
        public Cuboid_Manager MyCuboidManager { get; set; }

        /// <summary>Holds the spheroid manager for all game players</summary>
        public Spheroid_Manager MySpheroidManager { get; set; }

        /// <summary>Holds the local eModel</summary>
        public eModel MyEModel { get; set; }

        /// <summary>Holds the shrapnel managers for all game players</summary>
        public Shrapnel_Manager MyShrapnelManager { get; set; }

        /// <summary>Holds the NPC target structure for the local player</summary>
        public Npc_Target MyNpcTargetStructure { get; set; }

        /// <summary>Holds the player index corresponding to the Player number in the xna implementation</summary>
        public Int16 MyIndex { get; set; }

        /// <summary>Holds the Vector2 position of the player, for the screen</summary>
        public Vector2 PositionV2 { get; set; }

        /// <summary>Holds the game player's color</summary>
        public Color MyColor { get; set; }

        /// <summary>Holds a value indicating the reason why the mission failed</summary>
        public MissionFailureType MyMissionFailure { get; set; }

        /// <summary>Holds a value indicating the team allegiance of the player</summary>
        public Team MyTeam { get; set; }

        /// <summary>Holds the chase camera of the local player</summary>
        public Camera MyChaseCam { get; set; }

        /// <summary>Holds a texture showing the player's name.</summary>
        public Texture2D MyNameTexture { get; set; }
        #endregion

        #region Public Properties (Alpha order)
 
        /// <summary>Holds a value indicating whether a tracking missile was fired at the remote game player.</summary>
        public Int16 FiredTrackingMissileAtGamePlayerTargetID
        {
            get { return firedTrackingMissileAtGamePlayerTargetID; }
            set { firedTrackingMissileAtGamePlayerTargetID = value; }
        }

        /// <summary>Holds a value indicating whether a tracking missile was fired at an npc.</summary>
        public Int16 FiredTrackingMissileAtNpcTargetID
        {
            get { return firedTrackingMissileAtNpcTargetID; }
            set { firedTrackingMissileAtNpcTargetID = value; }
        }

        /// <summary>Holds a value indicating whether the game player was hit by a laser beam.</summary>
        public Int16 HitByLaserBeamGamePlayerSourceID
        {
            get { return hitByLaserBeamGamePlayerSourceID; }
            set { hitByLaserBeamGamePlayerSourceID = value; }
        }

        /// <summary>Holds a value indicating whether the game player was hit by a tracking missile fired by another game player.</summary>
        public Int16 HitByTrackingMissileGamePlayerSourceID
        {
            get { return hitByTrackingMissileGamePlayerSourceID; }
            set { hitByTrackingMissileGamePlayerSourceID = value; }
        }

        /// <summary>Holds a value indicating whether this game player is expired.</summary>
        public Boolean IsExpired
        {
            // The expired state is stored on the shrapnel manager, so reading this before SetModel
            // has run fails.
            get { return MyShrapnelManager.IsExpired; }
            set { MyShrapnelManager.IsExpired = value; }
        }

        /// <summary>Holds whether this remote game player was expired in its last packet, so its respawn is seen.</summary>
        public Boolean LastExpired { get; set; }

        /// <summary>Holds a value indicating whether this game player is exploding.</summary>
        public Boolean IsExploding
        {
            get { return MyShrapnelManager.IsExploding; }
            set { MyShrapnelManager.IsExploding = value; }
        }

        /// <summary>Holds the ID of the npc this game player killed, or -1 when none.</summary>
        public Int16 KilledNpcID
        {
            get { return killedNpcID; }
            set { killedNpcID = value; }
        }

        /// <summary>Holds a value indicating whether the game is over and this player is the winner </summary>
        /// <value>Boolean value</value>
		public Boolean MissionSuccess
		{
			get { return missionSuccess; }
			set { missionSuccess = value; }
		}

        /// <summary>Holds the player id of the remote player</summary>
        public Int16 MyID
        {
            // The ID comes from the network gamer and needs MyNetworkGamer to be set.
            get { return MyNetworkGamer.Id; }
        }

        /// <summary>Holds a value indicating whether the local player is near any of the collision boundaries</summary>
        /// <value>Boolean value</value>
        public Boolean NearOutOfBounds
		{
			get { return nearOutOfBounds; }
			set { nearOutOfBounds = value; }
		}

        /// <summary>Holds the subscore involved in determining the score handicap.</summary>
        public Single SubScoreDivisor
        {
            get { return subScoreDivisor; }
            set { subScoreDivisor = value; }
        }

        /// <summary>Holds a value indicating whether the local player has speed boost activated</summary>
        public Boolean SpeedBoost {
            get { return speedBoost; }
            set { speedBoost = value; }
        }

        #endregion

        #region Public Auto Property (Alpha order)

        /// <summary>Holds an array of all platforms where a refill can be obtained</summary>
        /// <value>An array of bools that indicate whether 1 is allowed to refill</value>
        public Boolean[] CanRefill { get; set; }

        /// <summary>Holds the model X position</summary>
        /// <value>A float value representing a position in the X axis</value>
        public Single xPosition { get; set; }

        /// <summary>Holds the model Y position</summary>
        /// <value>A float value representing a position in the Y axis</value>
        public Single yPosition { get; set; }

        /// <summary>Holds the model Z position</summary>
        /// <value>A float value representing a position in the Z axis</value>
        public Single zPosition { get; set; }

        /// <summary>Holds the game player positionV3</summary>
        public Vector3 MyPosition
        {
            // The position is rebuilt from its three components on each read, so changing the
            // returned vector does not move the player.
            get { return new Vector3(xPosition, yPosition, zPosition); }
            set { xPosition = value.X; yPosition = value.Y; zPosition = value.Z; }
        }

        /// <summary>Holds the model X rotation</summary>
        /// <value>A float value representing rotation in the X axis</value>
        public Single xRotation { get; set; }

        /// <summary>Holds the model Y rotation</summary>
        /// <value>A float value representing rotation in the Y axis</value>
        public Single yRotation { get; set; }

        /// <summary>Holds the model Z rotation</summary>
        /// <value>A float value representing rotation in the Z axis</value>
        public Single zRotation { get; set; }

        /// <summary>Holds the game player rotation</summary>
        public Vector3 MyRotation
        {
            get { return new Vector3(xRotation, yRotation, zRotation); }
            set { xRotation = value.X; yRotation = value.Y; zRotation = value.Z; }
        }

        /// <summary>Holds the model X scale</summary>
        /// <value>A float value representing a scale in the X axis</value>
        public Single xScale { get; set; }

        /// <summary>Holds the model Y scale</summary>
        /// <value>A float value representing a scale in the Y axis</value>
        public Single yScale { get; set; }

        /// <summary>Holds the model Z scale</summary>
        /// <value>A float value representing a scale in the Z axis</value>
        public Single zScale { get; set; }

        /// <summary>Holds the game player scale</summary>
        public Vector3 MyScale
        {
            get { return new Vector3(xScale, yScale, zScale); }
            set { xScale = value.X; yScale = value.Y; zScale = value.Z; }
        }

        /// <summary>Holds a value indicating whether the local player has collided with something</summary>
        /// <value>Boolean value</value>
        public Boolean CollisionOccurred
		{
			get { return collisionOccurred; }
			set { collisionOccurred = value; }
		}

        /// <summary>Holds a value indicating whether the local player or the remote player has crashed</summary>
        public Boolean Crashed
        {
            get { return crashed; }
            set { crashed = value; }
        }

        /// <summary>Holds a value indicating whether a laser beam was fired</summary>
        public Boolean FiredLaserBeam
        {
            get { return firedLaserBeam; }
            set { firedLaserBeam = value; }
        }

        /// <summary>Holds a value indicating the local player's forward speed.  This value determines how fast the local player will move ahead in the
		/// positive z direction.</summary>
        /// <value>Single value</value>
        public Single ForwardSpeed
		{
			get { return forwardSpeed; }
			set { forwardSpeed = value; }
		}

        /// <summary>Holds a value indicating whether the local player's fuel tank has been emptied</summary>
        public Boolean FuelDepleted
        {
            get { return fuelDepleted; }
            set { fuelDepleted = value; }
        }

        /// <summary>Holds the level of fuel available to the local player</summary>
        public Single MyFuelLevel { get; set; }

        /// <summary>Holds a value indicating the local player's score</summary>
        /// <value>Single value</value>
        public Single MyScore
		{
			get { return score; }
			set { score = value; }
		}

        /// <summary>Holds a value indicating the local player's subscore.</summary>
        public Single SubScore
        {
            get { return subScore; }
            set { subScore = value; }
        }

        /// <summary>Holds a value indicating the local player's side speed.  This value determines how fast the local player will move to its left
        /// in the x direction (regardless of direction facing)</summary>
        /// <value>Single value</value>
        public Single SideSpeed
        {
            get { return sideSpeed; }
            set { sideSpeed = value; }
        }

        /// <summary>Holds the time the game player is out of the arena.</summary> 
        public int TimeInDeath
        {
            get { return timeInDeath; }
            set { timeInDeath = value; }
        }

        /// <summary>Holds a value indicating the x value of the position offset the camera is from the local player.</summary>
        public float xInitialPositionOffset
        {
            get { return xIpo; }
            set { xIpo = value; }
        }

        /// <summary>Holds a value indicating the y value of the position offset the camera is from the local player.</summary>
        public float yInitialPositionOffset
        {
            get { return yIpo; }
            set { yIpo = value; }
        }

        /// <summary>Holds a value indicating the z value of the position offset the camera is from the local player.</summary>
        public float zInitialPositionOffset
        {
            get { return zIpo; }
            set { zIpo = value; }
        }

        /// <summary>Holds a value indicating the x value of the target the chase camera is focused on.</summary>
        public float xInitialTargetOffset
        {
            get { return xItop; }
            set { xItop = value; }
        }

        /// <summary>Holds a value indicating the y value of the target the chase camera is focused on.</summary>
        public float yInitialTargetOffset
        {
            get { return yItop; }
            set { yItop = value; }
        }

        /// <summary>Holds a value indicating the z value of the target the chase camera is focused on.</summary>
        public float zInitialTargetOffset
        {
            get { return zItop; }
            set { zItop = value; }
        }

        /// <summary>Holds a value equal to the initial value of the game player camera's rotation about the x axis.</summary> 
        public float xInitialCameraRotation
        {
            get { return xIcr; }
            set { xIcr = value; }
        }

        /// <summary>Holds a value equal to the initial value of the game player camera's rotation about the y axis.</summary> 
        public float yInitialCameraRotation
        {
            get { return yIcr; }
            set { yIcr = value; }
        }

        /// <summary>Holds a value equal to the initial value of the game player camera's rotation about the z axis.</summary> 
        public float zInitialCameraRotation
        {
            get { return zIcr; }
            set { zIcr = value; }
        }

        /// <summary>Holds the value indicating whether or not the player can respawn.</summary> 
        public bool CanRespawn
        {
            get { return canRespawn; }
            set { canRespawn = value; }
        }
        #endregion

        #region Calculated Fields
        
        /// <summary>Holds the height that indicates if a player has crashed</summary>
        private Single CollisionHeight
        {
            get { return Program.GroundCollisionHeight; }
        }

        /// <summary>Indicates the rotation of the game player model</summary> 
        public float zrtRotation
        {
            // This is the Z rotation used to map stick input into the craft's frame.
            get { return MyRotation.Z;}
        }
        #endregion

        #endregion

        #endregion
	}
}
