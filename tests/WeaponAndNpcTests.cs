using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OD_Online.Materials;
using OD_Online.Npcs;
using OD_Online.User;
using Xunit;

namespace OD_Online.Tests
{
    public class WeaponAndNpcTests
    {
        // Hosts a Free For All on Rookie and plays it.
        private static Game_Player Play()
        {
            GameDriver.HostMatch(1, 1);
            GameDriver.ReadyUp();
            return Program.MyLocalGamePlayer;
        }

        // Puts the local player at a point with its nose toward another, keeping the craft's roll.
        private static void PlaceFacing(Vector3 position, Vector3 target)
        {
            Game_Player player = Program.MyLocalGamePlayer;
            Vector3 direction = Vector3.Normalize(target - position);
            player.MyPosition = position;
            player.MyRotation = new Vector3((float)Math.Asin(direction.Y), (float)Math.Atan2(-direction.X, -direction.Z), player.zRotation);
        }

        // The alien ship of the first round flies to and fro along one east-west line; from a
        // point on that line 3000 past its east end it stays straight ahead wherever it is.
        private static Npc_Singularity FaceTheAlienShip()
        {
            Npc_Singularity ship = Program.MyScene.MyNpcManager.MyNpcs.Single(npc => npc.MyEModel.MyName == "AlienSpaceShip");
            List<Path_Segment> path = ship.MyPathPointManager.MyPathSegments;
            Vector3 start = path[0].StartPosition;
            Assert.All(path, segment => Assert.Equal(new Vector2(start.Y, start.Z), new Vector2(segment.StartPosition.Y, segment.StartPosition.Z)));
            PlaceFacing(new Vector3(path.Max(segment => segment.StartPosition.X) + 3000, start.Y, start.Z), start);
            return ship;
        }

        [Fact]
        public void ATrackingMissileLocksOnStepByStepHitsTheNpcForItsPointsAndAnEmptyRackShowsDepleted()
        {
            Game_Player player = Play();
            bool buttonFire = Program.OptionStates.ButtonFire.MyState;
            try
            {
                // Firing method "buttons": LB fires the missiles.
                Program.OptionStates.ButtonFire.MyState = true;
                Tracking_Missile_Manager missiles = player.MyTrackingMissileManager;
                // One missile left in the rack, as if the others had been fired.
                missiles.IdxTrackingMissile = missiles.MissilesReceived - 1;
                Npc_Singularity ship = FaceTheAlienShip();

                // The lock climbs level by level while the ship stays ahead; the missile arms meanwhile.
                List<LockedOnLevel> levels = new List<LockedOnLevel>();
                GameDriver.RunUntil(() =>
                {
                    Npc_Target target = player.MyNpcTargetStructure;
                    LockedOnLevel level = target != null && target.MyNpcTarget == ship ? target.MyTargetLockedOnLevel : LockedOnLevel.None;
                    if (levels.Count == 0 || levels[levels.Count - 1] != level)
                    {
                        levels.Add(level);
                    }
                    return level == LockedOnLevel.CanFire && missiles.MyTrackingMissiles[missiles.IdxTrackingMissile].CanFire;
                }, 400);
                Assert.Equal(new[] { LockedOnLevel.None, LockedOnLevel.Level1, LockedOnLevel.Level2, LockedOnLevel.Level3, LockedOnLevel.CanFire }, levels);

                float score = player.MyScore;
                int npcsLeft = Program.MyScene.MyNpcManager.NpcsRemaining;
                GameDriver.Hold(Buttons.LeftShoulder, true);
                GameDriver.RunUntil(() => ship.IsExploding, 400);
                Tracking_Missile_Singularity missile = missiles.MyTrackingMissiles.Last();
                Assert.Same(ship, missile.MyNpcTarget);
                Assert.True(missile.IsExploding);
                Assert.InRange(player.MyScore - score, ship.PointsForKill, ship.PointsForKill + 10);

                // The rack is empty: holding the fire button shows the missiles-depleted message.
                Assert.Equal(0, missiles.MissilesRemaining);
                Assert.True(missiles.DisplayMissilesDepleted);
                GameDriver.Hold(Buttons.LeftShoulder, false);
                GameDriver.Frames(2);
                Assert.False(missiles.DisplayMissilesDepleted);

                GameDriver.RunUntil(() => ship.IsExpired, 300);
                GameDriver.Frames(1);
                Assert.Equal(npcsLeft - 1, Program.MyScene.MyNpcManager.NpcsRemaining);

                // An add that adds none leaves the empty rack as it is.
                missiles.AddMissiles(0);
                Assert.Equal(0, missiles.MissilesRemaining);

                GameDriver.LeaveToMainMenu();
            }
            finally
            {
                GameDriver.Hold(Buttons.LeftShoulder, false);
                Program.OptionStates.ButtonFire.MyState = buttonFire;
            }
        }

        [Fact]
        public void ALaserBeamFromTheRightTriggerDestroysTheNpcAheadForItsPoints()
        {
            Game_Player player = Play();
            bool buttonFire = Program.OptionStates.ButtonFire.MyState;
            // A rival player on the same line, beyond the ship's whole path.
            Game_Player rival = new Game_Player(GameDriver.Game.MyNetworkSession, player.MyNetworkGamer) { MyNetworkGamer = player.MyNetworkGamer };
            rival.Reset();
            try
            {
                // Firing method "triggers": RT fires the laser.
                Program.OptionStates.ButtonFire.MyState = false;
                Npc_Singularity ship = FaceTheAlienShip();
                Vector3 start = ship.MyPathPointManager.MyPathSegments[0].StartPosition;
                rival.MyPosition = start + Vector3.Normalize(start - player.MyPosition) * 3000;
                Program.MyGamePlayerCollection.Add(rival);
                GameDriver.Frames(2);
                float score = player.MyScore;
                int lasers = player.MyLaserBeamManager.LaserBeamsRemaining;

                GameDriver.Axis(GameDriver.RightTrigger, 1);
                GameDriver.Frames(2);
                GameDriver.Axis(GameDriver.RightTrigger, 0);
                GameDriver.RunUntil(() => ship.IsExploding, 100);

                Assert.Equal(lasers - 1, player.MyLaserBeamManager.LaserBeamsRemaining);
                Assert.InRange(player.MyScore - score, ship.PointsForKill, ship.PointsForKill + 10);
                GameDriver.Frames(2);
                Assert.False(rival.IsExploding);
                Assert.Equal(MissionFailureType.None, rival.MyMissionFailure);

                GameDriver.LeaveToMainMenu();
            }
            finally
            {
                Program.MyGamePlayerCollection.Remove(rival);
                GameDriver.Axis(GameDriver.RightTrigger, 0);
                Program.OptionStates.ButtonFire.MyState = buttonFire;
            }
        }

        [Fact]
        public void NpcsFlyTheirPathsAndFireOnAPlayerInRangeWhoIsDefeatedByAlienAndRespawnsInFreeForAll()
        {
            Game_Player player = Play();
            List<Npc_Singularity> npcs = Program.MyScene.MyNpcManager.MyNpcs;
            GameDriver.Frames(2);
            Vector3[] before = npcs.Select(npc => npc.MyPathPointManager.CurrentPosition).ToArray();
            GameDriver.Frames(20);
            for (int i = 0; i < npcs.Count; i++)
            {
                Assert.NotEqual(before[i], npcs[i].MyPathPointManager.CurrentPosition);
            }

            // The ship's first missile arms while the player is far off, then holds while the
            // player is just beyond its range, and fires once the player is within it.
            Npc_Singularity ship = npcs.Single(npc => npc.MyEModel.MyName == "AlienSpaceShip");
            Alien_Missile_Singularity missile = ship.MyAlienMissileManager.MyAlienMissiles[0];
            Vector3 aside = new Vector3(0, 0, missile.FiringDistance);
            PlaceFacing(ship.MyPathPointManager.CurrentPosition + 3 * aside, ship.MyPathPointManager.CurrentPosition);
            GameDriver.RunUntil(() => missile.MyMissileState == MissileState.Targeting, 400);
            PlaceFacing(ship.MyPathPointManager.CurrentPosition + 1.25f * aside, ship.MyPathPointManager.CurrentPosition);
            GameDriver.Frames(10);
            Assert.Equal(MissileState.Targeting, missile.MyMissileState);
            PlaceFacing(ship.MyPathPointManager.CurrentPosition + 0.5f * aside, ship.MyPathPointManager.CurrentPosition);
            GameDriver.RunUntil(() => missile.MyMissileState == MissileState.ClearingBarrel, 3);
            Assert.Same(player, missile.MyGamePlayerTarget);
            GameDriver.RunUntil(() => player.MyMissionFailure != MissionFailureType.None, 300);
            Assert.Equal(MissionFailureType.DefeatByAlien, player.MyMissionFailure);
            Assert.True(player.IsExploding);

            // In Free For All the player comes back at its start area once its time in death is
            // over (shortened here from 600 frames).
            int timeInDeath = Program.GamePlayer.MaxTimeInDeath;
            try
            {
                Program.GamePlayer.MaxTimeInDeath = 100;
                GameDriver.Frames(99);
                Assert.Equal(MissionFailureType.DefeatByAlien, player.MyMissionFailure);
                GameDriver.RunUntil(() => player.MyMissionFailure == MissionFailureType.None, 10);
            }
            finally
            {
                Program.GamePlayer.MaxTimeInDeath = timeInDeath;
            }
            Vector3 spawn = Program.GamePlayer.InitialPositions[player.MyIndex].Position;
            Assert.False(player.IsExploding || player.IsExpired);
            Assert.InRange(player.MyPosition.X - spawn.X, 0, 1000);
            Assert.InRange(player.MyPosition.Y - spawn.Y, 0, 500);
            Assert.InRange(player.MyPosition.Z - spawn.Z, 0, 1000);
            Assert.True(player.MyScore >= 1500);

            // A missile reset for another launch clears the ship's barrel again before it hunts.
            PlaceFacing(ship.MyPathPointManager.CurrentPosition + 0.5f * aside, ship.MyPathPointManager.CurrentPosition);
            missile.Reset();
            missile.MyMissileState = MissileState.Targeting;
            missile.Update(ship);
            Assert.Equal(MissileState.ClearingBarrel, missile.MyMissileState);
            missile.Update(ship);
            Assert.Equal(MissileState.ClearingBarrel, missile.MyMissileState);

            // A hunting missile inside the ship's box and its cuboid explodes once, for its points
            // and the kill bonus.
            Alien_Missile_Singularity hunter = ship.MyAlienMissileManager.MyAlienMissiles[1];
            hunter.MyGamePlayerTarget = player;
            hunter.MyMissileState = MissileState.Hunting;
            hunter.InFlightPosition = ship.MyPathPointManager.CurrentPosition;
            float score = player.MyScore;
            hunter.Update(ship);
            Assert.Equal(MissileState.Exploding, hunter.MyMissileState);
            Assert.Equal(score + hunter.ExplosionPoints + 2 * ship.PointsForKill, player.MyScore);
            // Its debris bursts where it blew up.
            Shrapnel_Singularity debris = hunter.MyShrapnelManager.MyShrapnel[0];
            Assert.Equal(hunter.CurrentPosition, debris.ShrapnelPosition);
            Assert.True(debris.MyScale.X > 0);

            GameDriver.LeaveToMainMenu();
        }
    }
}
