/*
 * Hosts a match through the lobby and checks what loading the scene leaves behind, then checks
 * that a missing scene file sends the game to its error state and keeps it there. Both tests
 * change global state, so each one restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OD_Online.Tests
{
    public class SceneTests
    {
        [Fact]
        public void TheHostedMatchLoadsTheSceneFileWithItsPiecesVolumesAndTheNpcsOfTheFirstRound()
        {
            // The play song is loaded when it is first asked for, and plays at once.
            bool music = Program.OptionStates.PlayMusic.MyState;
            Program.OptionStates.PlayMusic.MyState = true;
            // Clearing the entry and the loaded flag makes the song load on demand, so the checks
            // below show that the count-down loaded and started it.
            Program.Sounds.Synthasia.Entry = null;
            Program.Sounds.Synthasia.Loaded = false;
            try
            {
                GameDriver.HostMatch(1, 1);
                GameDriver.Choose("MyGameLobbySelectionManager", 0);
                GameDriver.RunUntil(() => Program.MyGameState == GameState.CountDown, 100);
                Assert.NotNull(Program.Sounds.CurrentSong);
                Assert.Same(Program.Sounds.Synthasia.Entry, Program.Sounds.CurrentSong);
            }
            finally
            {
                // This is restored before play begins, so later tests keep their music option even
                // if an assertion fails.
                Program.OptionStates.PlayMusic.MyState = music;
            }
            GameDriver.RunUntil(() => Program.MyGameState == GameState.PlayingGame, 3000);

            Game.Scene scene = Program.MyScene;
            Assert.Equal(Program.Scenes.ID.IslandCity, scene.MyName);
            Assert.Equal(10, scene.MyGamePieceManager.MyGamePieces.Count);
            Assert.Equal(9, scene.MyGamePieceManager.MyGamePieces.Sum(piece => piece.MyCdVolumeManager.MyCdVolumes.Count));
            // Rookie with one gamer: three NPCs, the first three files of the round list.
            Assert.Equal(new[] { "Destroyer", "Tank3", "AlienSpaceShip" }, scene.MyNpcManager.MyNpcs.Select(npc => npc.MyEModel.MyName));

            GameDriver.LeaveToMainMenu();
        }

        [Fact]
        public void AMissingSceneFileShowsTheErrorScreenUntilBack()
        {
            string file = Path.Combine(AppContext.BaseDirectory, Program.Scenes.FileName.GameScene);
            // Renaming the file instead of deleting it lets the finally block put it back for the
            // other tests.
            File.Move(file, file + ".away");
            try
            {
                GameDriver.HostMatch(1, 1);
                GameDriver.Choose("MyGameLobbySelectionManager", 0);
                GameDriver.RunUntil(() => Program.MyGameState == GameState.SceneIOError, 100);
                // Thirty more frames show that the error state holds and does not pass on by
                // itself.
                GameDriver.Frames(30);
                Assert.Equal(GameState.SceneIOError, Program.MyGameState);

                GameDriver.LeaveToMainMenu();
            }
            finally
            {
                File.Move(file + ".away", file);
            }
        }
    }
}
