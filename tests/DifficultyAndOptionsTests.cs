/*
 * Checks two global settings paths. One is the per-difficulty values that Program derives from
 * MyNpcDifficultyLevel. The other is the options file written by Program.IO.SaveOptions and read
 * back by LoadOptions. Both tests change static Program state that other tests share, and restore
 * it in finally blocks. The options test also rewrites the saved file and puts it back afterwards.
 */
using System.IO.IsolatedStorage;
using Xunit;

namespace OD_Online.Tests
{
    public class DifficultyAndOptionsTests
    {
        [Theory]
        [InlineData(NpcDifficultyLevel.NewRecruit, 12000, 10, 20, -5f, -15f, 10, 60f)]
        [InlineData(NpcDifficultyLevel.Adept, 21000, 7, 14, -30f, -45f, 16, 90f)]
        [InlineData(NpcDifficultyLevel.Valiant, 27000, 5, 10, -45f, -52f, 20, 110f)]
        [InlineData(NpcDifficultyLevel.None, 18000, 10, 20, -5f, -20f, 0, 80f)]
        [InlineData((NpcDifficultyLevel)99, 18000, 10, 20, -5f, -20f, 7, 80f)]
        public void TheDifficultyTablesGiveTheirEndsAndDefaults(NpcDifficultyLevel level, int successPoints, int missiles, int lasers, float round0Speed, float maxSpeed, int rounds, float explosionDistance)
        {
            // MyNpcDifficultyLevel is static and shared with the game-driving tests, so the old
            // level is kept here and restored in finally even when an assert throws.
            NpcDifficultyLevel saved = Program.MyNpcDifficultyLevel;
            Program.MyNpcDifficultyLevel = level;
            try
            {
                // Each value is read back through Program after only the level was set, so these
                // are properties computed from the level. For example, Valiant gives 27000 points
                // but only 5 missiles and 10 lasers, against 12000, 10 and 20 for NewRecruit.
                Assert.Equal(successPoints, Program.MissionSuccessPoints);
                Assert.Equal(missiles, Program.NumberMissilesAtStart);
                Assert.Equal(lasers, Program.NumberLaserBeamsAtStart);
                Assert.Equal(round0Speed, Program.Npc.Round0MissileSpeed);
                Assert.Equal(maxSpeed, Program.Npc.MaxMissileSpeed);
                // The rows for None and for the undefined value 99 agree on every column but this
                // one: None gives 0 rounds and 99 gives 7.
                Assert.Equal(rounds, Program.RoundManager.MaxRounds);
                Assert.Equal(explosionDistance, Program.Npc.ExplosionDistance);
            }
            finally
            {
                Program.MyNpcDifficultyLevel = saved;
            }
        }

        /// <summary>
        /// ??= creates a state only where none exists yet, for when these tests run before
        /// GameDriver.Start has made them. The values match the ones Start uses, and any existing
        /// objects are kept.
        /// </summary>
        static void EnsureOptionStates()
        {
            Program.OptionStates.ButtonFire ??= new OptionState(false);
            Program.OptionStates.LookInversion ??= new OptionState(false);
            Program.OptionStates.OnlineSession ??= new OptionState(true);
            Program.OptionStates.PlayMusic ??= new OptionState(true);
        }

        /// <summary>
        /// Writes through MyState on the existing objects, so EnsureOptionStates must have run
        /// first or a null state throws.
        /// </summary>
        static void SetOptions(bool buttonFire, bool lookInversion, bool online, bool music, GameType gameType, NpcDifficultyLevel level)
        {
            Program.OptionStates.ButtonFire.MyState = buttonFire;
            Program.OptionStates.LookInversion.MyState = lookInversion;
            Program.OptionStates.OnlineSession.MyState = online;
            Program.OptionStates.PlayMusic.MyState = music;
            Program.MyGameType = gameType;
            Program.MyNpcDifficultyLevel = level;
        }

        static void AssertOptions(bool buttonFire, bool lookInversion, bool online, bool music, GameType gameType, NpcDifficultyLevel level)
        {
            Assert.Equal(buttonFire, Program.OptionStates.ButtonFire.MyState);
            Assert.Equal(lookInversion, Program.OptionStates.LookInversion.MyState);
            Assert.Equal(online, Program.OptionStates.OnlineSession.MyState);
            Assert.Equal(music, Program.OptionStates.PlayMusic.MyState);
            Assert.Equal(gameType, Program.MyGameType);
            Assert.Equal(level, Program.MyNpcDifficultyLevel);
        }

        [Fact]
        public void SavedOptionsAreLoadedBackAndAShortFileLeavesTheRestAtTheirDefaults()
        {
            EnsureOptionStates();
            // The file is in the same isolated store the game and MenuTests use, so the current
            // settings are kept in order to save them back at the end.
            bool[] before = { Program.OptionStates.ButtonFire.MyState, Program.OptionStates.LookInversion.MyState, Program.OptionStates.OnlineSession.MyState, Program.OptionStates.PlayMusic.MyState };
            GameType gameType = Program.MyGameType;
            NpcDifficultyLevel level = Program.MyNpcDifficultyLevel;
            try
            {
                SetOptions(true, true, false, false, GameType.TeamDeathMatch, NpcDifficultyLevel.Valiant);
                Program.IO.SaveOptions();

                // Every value is changed from the saved one, so any field that LoadOptions fails
                // to read shows up in the assert below.
                SetOptions(false, false, true, true, GameType.Cooperative, NpcDifficultyLevel.NewRecruit);
                Program.IO.LoadOptions();

                AssertOptions(true, true, false, false, GameType.TeamDeathMatch, NpcDifficultyLevel.Valiant);

                // Two options only: firing method on, look inversion off.
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                using (IsolatedStorageFileStream file = store.CreateFile(Program.osFileName))
                {
                    // Writes a two-byte file straight over the saved one. The assert below shows
                    // byte 1 loads as on and byte 2 as off.
                    file.Write(new byte[] { 1, 2 }, 0, 2);
                }
                Program.IO.LoadOptions();

                // The four missing settings come back as true, true, FreeForAll and Rookie, not as
                // the values loaded before. A short file therefore resets the rest to defaults
                // instead of leaving them as they were.
                AssertOptions(true, false, true, true, GameType.FreeForAll, NpcDifficultyLevel.Rookie);
            }
            finally
            {
                SetOptions(before[0], before[1], before[2], before[3], gameType, level);
                // Saves again so the file on disk matches the restored settings for later runs.
                Program.IO.SaveOptions();
            }
        }
    }
}
