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
            GameDriver.HostMatch(1, 1);
            GameDriver.ReadyUp();

            Game.Scene_V5 scene = Program.MyScene;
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
            File.Move(file, file + ".away");
            try
            {
                GameDriver.HostMatch(1, 1);
                GameDriver.Choose("MyGameLobbySelectionManager", 0);
                GameDriver.RunUntil(() => Program.MyGameState == GameState.SceneIOError, 100);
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
