/*
 * Drives the running game through GameDriver's virtual gamepad and checks the menu highlight, the
 * game-state changes, option saving, hosting, lobby behaviour, match search and exit. All tests
 * share one game instance and the static Program state. Each one therefore starts from ToMainMenu
 * or HostMatch, which backs out of wherever an earlier test stopped and restarts the game if it
 * has exited. SavedOptions reads the options file straight from isolated storage, so the tests
 * check what reached the disk, not only what is in memory.
 */
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OD_Online.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Reads at most six bytes and slices the array to the count actually read, so a shorter
        /// file gives a shorter array. FileMode.Open throws if the file does not exist.
        /// </summary>
        static byte[] SavedOptions()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream file = store.OpenFile(Program.osFileName, System.IO.FileMode.Open))
            {
                byte[] bytes = new byte[6];
                int length = file.Read(bytes, 0, bytes.Length);
                return bytes[..length];
            }
        }

        [Fact]
        public void TheMainMenuHighlightFollowsTheDPadAndTheLeftStickAndASelects()
        {
            GameDriver.ToMainMenu();
            // ToMainMenu leaves the first entry highlighted, which the asserts below count from.
            Assert.Equal(0, GameDriver.Highlighted("MyMainMenuSelectionManager"));

            GameDriver.Press(Buttons.DPadDown);
            Assert.Equal(1, GameDriver.Highlighted("MyMainMenuSelectionManager"));

            // A held stick repeats after a delay.
            GameDriver.Axis(GameDriver.LeftY, 1);
            GameDriver.RunUntil(() => GameDriver.Highlighted("MyMainMenuSelectionManager") == 2, 60);
            GameDriver.Axis(GameDriver.LeftY, 0);
            GameDriver.Press(Buttons.DPadUp);
            Assert.Equal(1, GameDriver.Highlighted("MyMainMenuSelectionManager"));

            // Entry 1 is Host, and it opens the game-type menu.
            GameDriver.Press(Buttons.A);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectGameType, 100);
            // Entry 3 of the game-type menu leads back to the main menu.
            GameDriver.Choose("MyGameTypeSelectionManager", 3);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawMainMenu, 100);
        }

        [Fact]
        public void BackOnTheMainMenuEndsTheGame()
        {
            GameDriver.ToMainMenu();
            // Back raises the game's Exiting event, which sets Exited. The next ToMainMenu then
            // starts a new game.
            GameDriver.Press(Buttons.Back);
            Assert.True(GameDriver.Exited);
        }

        [Fact]
        public void EachOptionFlipsAndIsSavedAtOnceAndBothWaysBackLeadToTheMainMenu()
        {
            GameDriver.ToMainMenu();
            // Kept in the options menu's order, which differs from the file's order; see
            // fileIndex.
            bool[] before = { Program.OptionStates.ButtonFire.MyState, Program.OptionStates.LookInversion.MyState, Program.OptionStates.PlayMusic.MyState, Program.OptionStates.OnlineSession.MyState };
            // The A that opens the menu, held a while, flips nothing.
            GameDriver.Press(Buttons.DPadDown);
            GameDriver.Press(Buttons.DPadDown);
            // A is held across the change into the options menu and for two frames after it. The
            // unchanged ButtonFire below shows the menu acts only on a new press, not on a held
            // one.
            GameDriver.Hold(Buttons.A, true);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawOptionsMenu, 100);
            GameDriver.Frames(2);
            GameDriver.Hold(Buttons.A, false);
            GameDriver.Frames(2);
            Assert.Equal(before[0], Program.OptionStates.ButtonFire.MyState);

            // Firing method, look inversion, music, online: each flips and is on file at once.
            OptionState[] options = { Program.OptionStates.ButtonFire, Program.OptionStates.LookInversion, Program.OptionStates.PlayMusic, Program.OptionStates.OnlineSession };
            // Maps menu order to byte position in the file. PlayMusic is byte 3 and OnlineSession
            // is byte 2.
            int[] fileIndex = { 0, 1, 3, 2 };
            for (int i = 0; i < options.Length; i++)
            {
                // The first entry is already highlighted when the menu opens, so only later
                // entries need a move down.
                if (i > 0)
                {
                    GameDriver.Press(Buttons.DPadDown);
                }
                GameDriver.Press(Buttons.A);
                Assert.Equal(!before[i], options[i].MyState);
                // Reading the file right after each press proves the save happens on every flip,
                // not on leaving the menu. On is stored as 1 and off as 2.
                Assert.Equal(options[i].MyState ? 1 : 2, SavedOptions()[fileIndex[i]]);
            }

            GameDriver.Press(Buttons.B);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawMainMenu, 10);

            // Flip them back, then leave through "Return To Main Menu".
            GameDriver.Choose("MyMainMenuSelectionManager", 2);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawOptionsMenu, 100);
            for (int i = 0; i < options.Length; i++)
            {
                if (i > 0)
                {
                    GameDriver.Press(Buttons.DPadDown);
                }
                GameDriver.Press(Buttons.A);
                Assert.Equal(before[i], options[i].MyState);
            }
            // One more step down goes past the four options to "Return To Main Menu".
            GameDriver.Press(Buttons.DPadDown);
            GameDriver.Press(Buttons.A);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawMainMenu, 10);
            // Byte 0 shows the flips back were saved as well.
            Assert.Equal(before[0] ? 1 : 2, SavedOptions()[0]);
        }

        [Fact]
        public void HostingStepsThroughTypeAndDifficultyToPlayAndBackLeavesTheMatch()
        {
            GameDriver.ToMainMenu();
            // Entry 1 is Host. Game-type entry 0 turns out to be Cooperative and difficulty entry
            // 4 Elite, as the asserts after ReadyUp show.
            GameDriver.Choose("MyMainMenuSelectionManager", 1);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectGameType, 100);
            GameDriver.Choose("MyGameTypeSelectionManager", 0);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectDifficultyLevel, 100);

            // B steps back one menu.
            GameDriver.Frames(20);
            GameDriver.Press(Buttons.B);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectGameType, 10);
            GameDriver.Choose("MyGameTypeSelectionManager", 0);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectDifficultyLevel, 100);
            GameDriver.Choose("MyDifficultyLevelSelectionManager", 4);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawNotReadyGameLobby, 100);
            Assert.True(GameDriver.Game.MyNetworkSession.IsHost);

            GameDriver.ReadyUp();
            Assert.Equal(GameType.Cooperative, Program.MyGameType);
            Assert.Equal(NpcDifficultyLevel.Elite, Program.MyNpcDifficultyLevel);
            GameDriver.Frames(10);

            GameDriver.LeaveToMainMenu();
            // Leaving the match clears the session, so the next Host starts from no session.
            Assert.Null(GameDriver.Game.MyNetworkSession);

            // A match that cannot be created (no local gamer may take part) shows the error
            // screen until Back.
            Program.MaxLocalGamers = 0;
            try
            {
                GameDriver.Choose("MyMainMenuSelectionManager", 1);
                GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectGameType, 100);
                GameDriver.Choose("MyGameTypeSelectionManager", 0);
                GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectDifficultyLevel, 100);
                GameDriver.Choose("MyDifficultyLevelSelectionManager", 0);
                GameDriver.RunUntil(() => Program.MyGameState == GameState.CreateGameError, 100);
                // Ten idle frames leave the state unchanged, so the error screen waits for input.
                GameDriver.Frames(10);
                Assert.Equal(GameState.CreateGameError, Program.MyGameState);
                GameDriver.LeaveToMainMenu();
            }
            finally
            {
                // Sets 1 back rather than a saved value.
                Program.MaxLocalGamers = 1;
            }
        }

        [Fact]
        public void ATeamDeathMatchWaitsInTheLobbyForFourGamersAndBackLeavesIt()
        {
            // Game type entry 2 and difficulty entry 0. With one gamer, Ready Up reaches the
            // loaded scene but stays in the lobby for the 60 frames below instead of starting
            // play.
            GameDriver.HostMatch(2, 0);
            GameDriver.Choose("MyGameLobbySelectionManager", 0);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawGameLobbySceneLoaded, 100);
            GameDriver.Frames(60);
            Assert.Equal(GameState.DrawGameLobbySceneLoaded, Program.MyGameState);

            GameDriver.LeaveToMainMenu();
        }

        [Fact]
        public void FindMatchShowsNoMatchesWithoutOtherConsolesAndHostsInstead()
        {
            GameDriver.ToMainMenu();
            // Forced on so Find Match searches online.
            Program.OptionStates.OnlineSession.MyState = true;
            GameDriver.Choose("MyMainMenuSelectionManager", 0);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectGameType, 100);
            // A highlighted entry searches after a short hover.
            GameDriver.Choose("MyGameTypeSelectionManager", 1, 50);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectDifficultyLevel, 100);
            Assert.True(Program.NumberMatches.FreeForAll.Searched);
            Assert.Equal(0, Program.NumberMatches.FreeForAll.Total);

            // The hover on difficulty entry 1 searches Rookie matches. With none found, choosing
            // it hosts a match instead, as the IsHost check shows.
            GameDriver.Choose("MyDifficultyLevelSelectionManager", 1, 50);
            Assert.True(Program.NumberMatches.FreeForAll.RookieSearched);
            Assert.Equal(0, Program.NumberMatches.FreeForAll.RookieCount);

            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawNotReadyGameLobby, 100);
            Assert.True(GameDriver.Game.MyNetworkSession.IsHost);
            Assert.Equal(GameType.FreeForAll, Program.MyGameType);
        }

        [Fact]
        public void TheLobbyDifficultyMenuRecreatesTheMatchWithTheNewLevel()
        {
            GameDriver.HostMatch(1, 0);
            var first = GameDriver.Game.MyNetworkSession;
            // SessionProperties[1] holds the difficulty as an int. Difficulty entry 0 is
            // NewRecruit.
            Assert.Equal((int)NpcDifficultyLevel.NewRecruit, first.SessionProperties[1]);

            GameDriver.Choose("MyGameLobbySelectionManager", 1);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawSelectDifficultyLevel, 100);
            // Lobby entry 1 opens the difficulty menu, and entry 5 is Valiant. Choosing it
            // disposes the first session and hosts a new one with the new level.
            GameDriver.Choose("MyDifficultyLevelSelectionManager", 5);
            GameDriver.RunUntil(() => Program.MyGameState == GameState.DrawNotReadyGameLobby, 100);

            Assert.NotSame(first, GameDriver.Game.MyNetworkSession);
            Assert.True(first.IsDisposed);
            Assert.Equal((int)NpcDifficultyLevel.Valiant, GameDriver.Game.MyNetworkSession.SessionProperties[1]);
            Assert.Equal(NpcDifficultyLevel.Valiant, Program.MyNpcDifficultyLevel);
        }

        [Fact]
        public void ExitSavesTheOptionsAndEndsTheRun()
        {
            GameDriver.ToMainMenu();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Deleting the file first means the six bytes checked below can only come from the
                // save that exit performs.
                store.DeleteFile(Program.osFileName);
            }
            GameDriver.Choose("MyMainMenuSelectionManager", 3);
            GameDriver.RunUntil(() => GameDriver.Exited, 100);
            // Exited is now true, so the next test's ToMainMenu starts a new game.
            Assert.Equal(6, SavedOptions().Length);
        }
    }
}
