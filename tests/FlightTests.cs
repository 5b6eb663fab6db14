using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OD_Online.User;
using Xunit;

namespace OD_Online.Tests
{
    public class FlightTests
    {
        // Holds a stick axis for some frames, then lets it go for one.
        static void Fly(int axis, float value, int frames)
        {
            GameDriver.Axis(axis, value);
            GameDriver.Frames(frames);
            GameDriver.Axis(axis, 0);
            GameDriver.Frames(1);
        }

        // Pushes the left stick up until the saucer fails its mission, then lets go.
        static void FlyUntilFailure(Game_Player player, int maxFrames)
        {
            GameDriver.Axis(GameDriver.LeftY, -1);
            GameDriver.RunUntil(() => player.MyMissionFailure != MissionFailureType.None, maxFrames);
            GameDriver.Axis(GameDriver.LeftY, 0);
        }

        [Fact]
        public void TheSticksFlyAndTurnTheSaucerTheClickBoostsAndFlyingBurnsFuelToLowAndEmpty()
        {
            GameDriver.HostMatch(1, 0);
            GameDriver.ReadyUp();
            bool inversion = Program.OptionStates.LookInversion.MyState;
            try
            {
                Program.OptionStates.LookInversion.MyState = false;
                Game_Player player = Program.MyLocalGamePlayer;
                float fuel = player.MyFuelLevel;

                // Level, high over the city, nose toward -z.
                player.MyPosition = new Vector3(0, 5000, 0);
                player.MyRotation = new Vector3(0, 0, -MathHelper.PiOver2);

                // Left stick up flies forward and burns fuel; left stick left slides left.
                Vector3 start = player.MyPosition;
                Fly(GameDriver.LeftY, -1, 10);
                float cruise = start.Z - player.MyPosition.Z;
                Assert.InRange(cruise, 200, 1000);
                Assert.InRange(player.MyPosition.X - start.X, -1, 1);
                Assert.InRange(player.MyPosition.Y - start.Y, -1, 1);
                Assert.True(player.MyFuelLevel < fuel, "fuel " + fuel + " -> " + player.MyFuelLevel);

                start = player.MyPosition;
                Fly(GameDriver.LeftX, -1, 10);
                Assert.InRange(start.X - player.MyPosition.X, 100, 1000);
                Assert.InRange(player.MyPosition.Z - start.Z, -1, 1);

                // Clicking the stick boosts: the same push covers more ground.
                GameDriver.Hold(Buttons.LeftStick, true);
                start = player.MyPosition;
                Fly(GameDriver.LeftY, -1, 10);
                Assert.True(player.SpeedBoost);
                GameDriver.Hold(Buttons.LeftStick, false);
                Assert.InRange(start.Z - player.MyPosition.Z, cruise * 1.2f, cruise * 3);

                // Right stick right yaws to the right; up pitches the nose up, or down with look inversion.
                Vector3 turn = player.MyRotation;
                Fly(GameDriver.RightX, 1, 5);
                Assert.True(player.MyRotation.Y < turn.Y - 0.05f, "yaw " + turn.Y + " -> " + player.MyRotation.Y);

                turn = player.MyRotation;
                Fly(GameDriver.RightY, -1, 5);
                float pitch = player.MyRotation.X - turn.X;
                Assert.True(pitch > 0.05f, "pitch " + pitch);

                Program.OptionStates.LookInversion.MyState = true;
                turn = player.MyRotation;
                Fly(GameDriver.RightY, -1, 5);
                Assert.InRange(player.MyRotation.X - turn.X, -pitch * 1.1f, -pitch * 0.9f);

                // Just above the low mark, a little more flying raises the "Fuel Low" warning.
                Assert.False(player.DisplayLowFuel);
                player.MyFuelLevel = Program.GamePlayer.LowFuelLevel + 0.005f;
                GameDriver.Axis(GameDriver.LeftY, -1);
                GameDriver.RunUntil(() => player.DisplayLowFuel, 30);

                // Just above empty, flying on runs the tank dry: the mission fails and the saucer stops.
                player.MyFuelLevel = Program.GamePlayer.EmptyFuelLevel + 0.005f;
                GameDriver.RunUntil(() => player.MyMissionFailure != MissionFailureType.None, 30);
                Assert.Equal(MissionFailureType.FuelDepleted, player.MyMissionFailure);
                start = player.MyPosition;
                GameDriver.Frames(5);
                Assert.Equal(start, player.MyPosition);
                GameDriver.Axis(GameDriver.LeftY, 0);

                GameDriver.LeaveToMainMenu();
            }
            finally
            {
                Program.OptionStates.LookInversion.MyState = inversion;
            }
        }

        [Fact]
        public void DivingIntoTheGroundOrATowersCdVolumeOrCuboidIsDeathByCollisionAndTheSaucerRespawns()
        {
            GameDriver.HostMatch(1, 0);
            GameDriver.ReadyUp();
            Game_Player player = Program.MyLocalGamePlayer;
            // A free-for-all saucer comes back after its time in death; half a second here, not ten.
            int timeInDeath = Program.GamePlayer.MaxTimeInDeath;
            Program.GamePlayer.MaxTimeInDeath = 30;
            try
            {
                // Nose down over open ground (its top is y = -600): the stick dives the saucer in.
                player.MyPosition = new Vector3(0, -500, 0);
                player.MyRotation = new Vector3(-MathHelper.PiOver2, 0, -MathHelper.PiOver2);
                FlyUntilFailure(player, 10);
                Assert.Equal(MissionFailureType.DeathByCollision, player.MyMissionFailure);
                Assert.True(player.IsExploding);

                GameDriver.RunUntil(() => player.MyMissionFailure == MissionFailureType.None, 40);
                Assert.False(player.IsExploding);

                // Tower 07 spans x -5200..-4800, y -600..600, z 800..1200. Nose down, turned 45
                // degrees, just off the tower's corner: the saucer's turned cuboid misses the tower,
                // only the upper corner of its axis-aligned box dips into the tower's CD volume.
                player.MyPosition = new Vector3(-5205, 700, 795);
                player.MyRotation = new Vector3(-MathHelper.PiOver2, MathHelper.PiOver4, -MathHelper.PiOver2);
                FlyUntilFailure(player, 10);
                Assert.Equal(MissionFailureType.DeathByCollision, player.MyMissionFailure);
                Assert.InRange(player.MyPosition.Y, 500, 600);

                GameDriver.RunUntil(() => player.MyMissionFailure == MissionFailureType.None, 40);

                // Level, nose toward +z, skimming the tower's top west edge 5 units deep: corners of
                // the saucer's cuboid dip into the tower's cuboid, neither corner of its box enters
                // the CD volume.
                player.MyPosition = new Vector3(-5205, 605, 500);
                player.MyRotation = new Vector3(0, MathHelper.Pi, -MathHelper.PiOver2);
                FlyUntilFailure(player, 20);
                Assert.Equal(MissionFailureType.DeathByCollision, player.MyMissionFailure);
                Assert.InRange(player.MyPosition.Z, 790, 840);

                GameDriver.LeaveToMainMenu();
            }
            finally
            {
                Program.GamePlayer.MaxTimeInDeath = timeInDeath;
            }
        }

        [Fact]
        public void NearTheEdgeOfTheFlightAreaTheWarningShowsAndFlyingOutIsOutOfBounds()
        {
            GameDriver.HostMatch(1, 0);
            GameDriver.ReadyUp();
            Game_Player player = Program.MyLocalGamePlayer;

            // Level, nose toward -z, 600 units short of the warning zone 5000 inside the -z wall.
            player.MyPosition = new Vector3(0, 5000, Program.GamePlayer.zMin + 5600);
            player.MyRotation = new Vector3(0, 0, -MathHelper.PiOver2);
            GameDriver.Frames(1);
            Assert.False(player.NearOutOfBounds);

            GameDriver.Hold(Buttons.LeftStick, true);
            GameDriver.Axis(GameDriver.LeftY, -1);
            GameDriver.RunUntil(() => player.NearOutOfBounds, 30);
            Assert.Equal(MissionFailureType.None, player.MyMissionFailure);

            GameDriver.RunUntil(() => player.MyMissionFailure != MissionFailureType.None, 150);
            GameDriver.ReleaseAll();
            Assert.Equal(MissionFailureType.OutOfBounds, player.MyMissionFailure);
            Assert.True(player.IsExploding);
            Assert.InRange(player.MyPosition.Z, Program.GamePlayer.zMin - 60, Program.GamePlayer.zMin + 10);

            GameDriver.LeaveToMainMenu();
        }
    }
}
