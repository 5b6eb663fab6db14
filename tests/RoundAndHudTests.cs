using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OD_Online.Npcs;
using OD_Online.Refilling_Zones;
using OD_Online.User;
using Xunit;

namespace OD_Online.Tests
{
    public class RoundAndHudTests
    {
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_PushEvent(byte[] sdlEvent);

        /// <summary>A letter key pressed and released, as SDL reports it to MonoGame's keyboard.</summary>
        static void PressKey(char letter)
        {
            foreach (int type in new[] { 0x300, 0x301 })   // SDL_KEYDOWN, SDL_KEYUP
            {
                byte[] sdlEvent = new byte[56];
                System.BitConverter.GetBytes(type).CopyTo(sdlEvent, 0);
                sdlEvent[12] = (byte)(type == 0x300 ? 1 : 0);
                System.BitConverter.GetBytes(letter - 'a' + 4).CopyTo(sdlEvent, 16);   // scancode
                System.BitConverter.GetBytes((int)letter).CopyTo(sdlEvent, 20);        // keycode
                Assert.Equal(1, SDL_PushEvent(sdlEvent));
                GameDriver.Frames(2);
            }
        }

        /// <summary>A hosted match of the given type at New Recruit, in play.</summary>
        static Game_Player Play(int gameType)
        {
            GameDriver.HostMatch(gameType, 0);
            GameDriver.ReadyUp();
            GameDriver.Frames(1);
            return Program.MyLocalGamePlayer;
        }

        /// <summary>The way the player flies for its current rotation.</summary>
        static Vector3 Ahead(Game_Player player)
        {
            return Vector3.Transform(Vector3.Forward, Matrix.CreateFromYawPitchRoll(player.MyRotation.Y, player.MyRotation.X, player.MyRotation.Z));
        }

        static Refilling_Zone_Singularity Zone(RefillingZoneType type)
        {
            return Program.MyScene.MyRefillingZoneManager.MyRefillingZones.Single(zone => zone.MyRefillingZoneType == type);
        }

        static void DownAllNpcs()
        {
            Npc_Manager npcs = Program.MyScene.MyNpcManager;
            foreach (Npc_Singularity npc in npcs.MyNpcs)
            {
                npcs.TerminateNpcByID(npc.MyID);
            }
        }

        /// <summary>The last frame drawn (read back after the swap, which keeps it under Xvfb).</summary>
        static Color[] Screen()
        {
            Color[] screen = new Color[GameDriver.Game.ScreenWidth * GameDriver.Game.ScreenHeight];
            GameDriver.Game.GraphicsDevice.GetBackBufferData(screen);
            return screen;
        }

        static Color At(Color[] screen, int x, int y)
        {
            return screen[y * GameDriver.Game.ScreenWidth + x];
        }

        /// <summary>The pixel at a fraction of the screen's width and height.</summary>
        static Color At(Color[] screen, float x, float y)
        {
            return At(screen, (int)(x * GameDriver.Game.ScreenWidth), (int)(y * GameDriver.Game.ScreenHeight));
        }

        /// <summary>The pixel where a point of the world shows through the player's camera.</summary>
        static Color At(Color[] screen, Vector3 world)
        {
            Game.Camera camera = Program.MyLocalGamePlayer.MyChaseCam;
            Vector3 point = GameDriver.Game.GraphicsDevice.Viewport.Project(world, camera.Projection, camera.View, Matrix.Identity);
            return At(screen, (int)point.X, (int)point.Y);
        }

        /// <summary>The pixels of one colour inside a box given in fractions of the screen.</summary>
        static Point[] Find(Color[] screen, Color color, float left, float top, float right, float bottom)
        {
            int width = GameDriver.Game.ScreenWidth, height = GameDriver.Game.ScreenHeight;
            return Enumerable.Range((int)(top * height), (int)((bottom - top) * height))
                .SelectMany(y => Enumerable.Range((int)(left * width), (int)((right - left) * width)).Select(x => new Point(x, y)))
                .Where(p => At(screen, p.X, p.Y) == color).ToArray();
        }

        static bool Light(Color color)
        {
            return color.R > 230 && color.G > 230 && color.B > 230;
        }

        [Fact]
        public void FlyingIntoTheRefillZonesBuysFuelLasersAndAMissileForPointsAndBReArmsInside()
        {
            Game_Player player = Play(1);
            player.MyScore = 3000;
            player.MyFuelLevel = Program.GamePlayer.LowFuelLevel;

            // One laser shot (the firing option picks the trigger or the shoulder).
            int lasers = player.MyLaserBeamManager.LaserBeamsRemaining;
            GameDriver.Axis(GameDriver.RightTrigger, 1);
            GameDriver.Hold(Buttons.RightShoulder, true);
            GameDriver.Frames(2);
            GameDriver.Axis(GameDriver.RightTrigger, 0);
            GameDriver.Hold(Buttons.RightShoulder, false);
            GameDriver.Frames(1);
            Assert.Equal(lasers - 1, player.MyLaserBeamManager.LaserBeamsRemaining);

            // Fuel: fly in from 1200 units out with the stick pushed up; the tank fills for 600.
            float score = player.MyScore;
            player.MyPosition = Zone(RefillingZoneType.Fuel).MyPosition - Ahead(player) * 1200;
            GameDriver.Axis(GameDriver.LeftY, -1);
            GameDriver.RunUntil(() => player.MyFuelLevel > Program.GamePlayer.ResetLowFuelWarning, 60);
            GameDriver.Axis(GameDriver.LeftY, 0);
            Assert.InRange(score - player.MyScore, 590, 600);

            // Lasers: five for 600; staying inside buys no more until B, which buys five again.
            score = player.MyScore;
            player.MyPosition = Zone(RefillingZoneType.LaserBeam).MyPosition;
            GameDriver.Frames(10);
            Assert.Equal(lasers + 4, player.MyLaserBeamManager.LaserBeamsRemaining);
            Assert.True(Program.RefillingZones.CanReLaser);
            GameDriver.Press(Buttons.B);
            Assert.Equal(lasers + 9, player.MyLaserBeamManager.LaserBeamsRemaining);
            Assert.InRange(score - player.MyScore, 1190, 1200);

            // Missiles: one for 400.
            int missiles = player.MyTrackingMissileManager.MissilesRemaining;
            score = player.MyScore;
            player.MyPosition = Zone(RefillingZoneType.TrackingMissile).MyPosition;
            GameDriver.Frames(10);
            Assert.Equal(missiles + 1, player.MyTrackingMissileManager.MissilesRemaining);
            Assert.True(Program.RefillingZones.CanReMissile);
            Assert.InRange(score - player.MyScore, 390, 400);

            GameDriver.LeaveToMainMenu();
        }

        [Fact]
        public void InFreeForAllClearingARoundBringsTheNextAndItsBonusPassingTheMissionPointsWins()
        {
            Game_Player player = Play(1);
            player.MyScore = Program.MissionSuccessPoints - 300;

            DownAllNpcs();
            GameDriver.RunUntil(() => Program.RoundManager.CurrentRoundNumber == 1, 400);
            Assert.Equal(3, Program.MyScene.MyNpcManager.MyNpcs.Count(npc => !npc.IsExpired && !npc.IsExploding));
            Assert.False(Program.RoundManager.RoundComplete);
            Assert.False(Program.GameCompleted);

            // The 500 bonus lands on the next update and takes the score past the mission points.
            GameDriver.Frames(1);
            Assert.InRange(player.MyScore - Program.MissionSuccessPoints, 200, 205);
            Assert.True(player.MissionSuccess);
            Assert.True(Program.GameCompleted);

            GameDriver.LeaveToMainMenu();
        }

        [Fact]
        public void ClearingTheLastRoundWinsTheCooperativeGameWithOneBonusAndTheEndScreenGivesWayToTheMenu()
        {
            Game_Player player = Play(0);
            Program.RoundManager.CurrentRoundNumber = (short)(Program.RoundManager.MaxRounds - 1);
            float score = player.MyScore;

            DownAllNpcs();
            GameDriver.RunUntil(() => Program.GameCompleted, 400);
            Assert.True(player.MissionSuccess);
            GameDriver.Frames(30);
            Assert.InRange(player.MyScore - score, 500, 505);

            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawMainMenu, Program.GameCompleteTime + 10);
            Assert.Null(GameDriver.Game.MyNetworkSession);
        }

        [Fact]
        public void DuringPlayTheHudDrawsThePanelFuelGaugeRadarMarkersCrosshairAndTheRefillZones()
        {
            Game_Player player = Play(1);
            Texture2D gaugeCap = Program.Textures.FuelGauge.GaugeCenter;
            try
            {
                // The placeholder cap is an opaque square over the whole gauge; a clear one lets
                // the needle show, as the art's small cap does.
                Program.Textures.FuelGauge.GaugeCenter = new Texture2D(GameDriver.Game.GraphicsDevice, 1, 1);
                Program.Textures.FuelGauge.GaugeCenter.SetData(new[] { Color.Transparent });

                // The fuel zone 2500 units ahead: its blue tint over the grey sky, its marker
                // above it, the crosshair in front of it.
                Refilling_Zone_Singularity zone = Zone(RefillingZoneType.Fuel);
                player.MyPosition = zone.MyPosition - Ahead(player) * 2500;
                GameDriver.Frames(2);
                Color[] screen = Screen();
                Color tint = At(screen, zone.MyPosition + Vector3.Up * 200);
                Assert.True(tint.B > tint.R + 8, "zone " + tint);
                Assert.True(Light(At(screen, zone.MyPosition + Vector3.Up * 450)), "filling station marker");
                Assert.True(Light(At(screen, player.MyCrossHair.CrossHairPosition)), "crosshair");
                // The instrument panel: black altitude digits on its white gauge.
                Assert.Equal(Color.Black, At(screen, 0.337f, 0.879f));

                // The fuel needle swings left as the tank empties.
                Color needle = new Color(0, 128, 255);
                Point[] full = Find(screen, needle, 0.52f, 0.72f, 0.61f, 0.875f);
                Assert.NotEmpty(full);
                player.MyFuelLevel = Program.GamePlayer.LowFuelLevel;
                GameDriver.Frames(1);
                Point[] low = Find(Screen(), needle, 0.52f, 0.72f, 0.61f, 0.875f);
                Assert.NotEmpty(low);
                Assert.True(low.Average(p => p.X) < full.Average(p => p.X) - 20);

                // An NPC 2500 units ahead and 600 to the right: its yellow marker and its radar dot.
                Enemy_Marker marker = player.MyEnemyMarkerManager.MyEnemyMarkers[0];
                Vector3 right = Matrix.Invert(player.MyChaseCam.View).Right;
                player.MyPosition = marker.MyNpcTarget.MyPathPointManager.CurrentPosition + marker.MyPositionOffset - Ahead(player) * 2500 - right * 600;
                GameDriver.Frames(2);
                screen = Screen();
                Assert.Equal(Color.Yellow, At(screen, marker.MyNpcTarget.MyPathPointManager.CurrentPosition + marker.MyPositionOffset + Vector3.Up * 20));
                Assert.NotEmpty(Find(screen, Color.Yellow, 0.40f, 0.72f, 0.49f, 0.875f));
            }
            finally
            {
                Program.Textures.FuelGauge.GaugeCenter = gaugeCap;
            }
            GameDriver.LeaveToMainMenu();
        }

        [Fact]
        public void InPlayThePadTogglesHelpAndTheOpenMatchAndSendsTauntsAndTheKeyboardTogglesDiagnostics()
        {
            Game_Player player = Play(1);
            OutpostDefender game = GameDriver.Game;

            // A: the full-screen help covers the view; A again takes it away.
            GameDriver.Press(Buttons.A);
            Assert.True(game.ShowHelp);
            Assert.Equal(Color.White, At(Screen(), 0.5f, 0.3f));
            GameDriver.Press(Buttons.A);
            Assert.False(game.ShowHelp);
            Assert.NotEqual(Color.White, At(Screen(), 0.5f, 0.3f));

            // Y: the host closes the match to joiners and opens it again.
            Assert.True(game.AllowJoin);
            GameDriver.Press(Buttons.Y);
            Assert.False(game.AllowJoin);
            GameDriver.Press(Buttons.Y);
            Assert.True(game.AllowJoin);

            // Keyboard D: the update and draw times show. With the stopwatch reading 150 ms
            // draws, their average takes all six digits, in red. C hides them.
            PressKey('d');
            Assert.True(Program.StopWatch.StopWatchEnabled);
            for (int i = 0; i < 40; i++)
            {
                Program.StopWatch.DrawTimeAsMilliSeconds = Stopwatch.Frequency * 0.15f;
                GameDriver.Frames(1);
            }
            Assert.Equal(Color.Red, At(Screen(), 0.868f, 0.515f));
            PressKey('c');
            Assert.False(Program.StopWatch.StopWatchEnabled);
            Assert.NotEqual(Color.Red, At(Screen(), 0.868f, 0.515f));

            // D-pad left: an insult in the player's colour for its time; then D-pad right: a
            // compliment, likewise.
            foreach (Buttons taunt in new[] { Buttons.DPadLeft, Buttons.DPadRight })
            {
                GameDriver.Press(taunt);
                Assert.Equal(player.MyColor, At(Screen(), 0.15f, 0.275f));
                GameDriver.Frames(150);
                Assert.NotEqual(player.MyColor, At(Screen(), 0.15f, 0.275f));
            }

            GameDriver.LeaveToMainMenu();
        }
    }
}
