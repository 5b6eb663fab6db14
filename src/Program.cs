/*
 * Holds the game's process-wide state and tuning tables as static members of one class, and starts
 * the game from Main. Main creates the two stopwatches, the game object and an empty player list,
 * and sets Rookie and FreeForAll as defaults. It then builds the option flags and lets
 * IO.LoadOptions overwrite those defaults from isolated storage before handing control to the game
 * loop. Getters for mission points, starting ammunition, NPC missile speeds and round counts
 * re-read MyNpcDifficultyLevel on each call, so changing that one value retunes them all.
 * IO.SaveOptions and IO.LoadOptions share a fixed one-byte-per-setting layout, and Sounds.PlaySong
 * loads its two songs on first use and does not restart music that is already playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace OD_Online
{
    /// <summary>
    /// Every member is static, so any code in the game reads and writes this state directly without
    /// an instance. The nested classes only group related values and carry no per-object data.
    /// </summary>
    static class Program
    {

        /// <summary>
        /// Assigned once in Main before Run. Sounds.Quantum.Load and Sounds.Synthasia.Load reach
        /// the content manager through it, so they throw NullReferenceException if called before
        /// Main sets it.
        /// </summary>
        public static OutpostDefender MyOutpostDefender { get; set; }
        /// <summary>
        /// Source for every difficulty table in this class. MissionSuccessPoints,
        /// NumberMissilesAtStart, NumberLaserBeamsAtStart, the Npc speed and distance getters and
        /// RoundManager.MaxRounds all test it on each read rather than caching a result. Main sets
        /// Rookie, which IO.LoadOptions may replace with the saved level.
        /// </summary>
        public static NpcDifficultyLevel MyNpcDifficultyLevel { get; set; }
        /// <summary>
        /// Main and IO.LoadOptions both fall back to FreeForAll, and IO.SaveOptions stores the
        /// value as byte 1, 2 or 3.
        /// </summary>
        public static GameType MyGameType { get; set; }
        /// <summary>
        /// Main sets LoadContent just before Run, so the loop starts in that state.
        /// </summary>
        public static GameState MyGameState { get; set; }
        public static Game.Scene MyScene { get; set; }
        public static User.Game_Player MyLocalGamePlayer { get; set; }
        /// <summary>
        /// Created empty in Main before Run, so code running inside the loop finds a list rather
        /// than null.
        /// </summary>
        public static List<User.Game_Player> MyGamePlayerCollection { get; set; }
        private static bool gameComplete = false;
        public static bool GameCompleted
        {
            get { return gameComplete; }
            set { gameComplete = value; }
        }
        private static float groundCollisionHeight = -600.0f;
        public static float GroundCollisionHeight
        {
            get { return groundCollisionHeight; }
            set { groundCollisionHeight = value; }
        }
        private static int gameCompleteTime = 400;
        public static int GameCompleteTime
        {
            get { return gameCompleteTime; }
            set { gameCompleteTime = value; }
        }

        // For online game sessions
        private static short remoteRoundNumber = -1;
        /// <summary>
        /// The backing field starts at -1, below RoundManager.CurrentRoundNumber's starting value
        /// of 0, so the initial value differs from any round number counted up from 0.
        /// </summary>
        public static short RemoteRoundNumber
        {
            get { return remoteRoundNumber; }
            set { remoteRoundNumber = value; }
        }
        private static bool remoteGamePlayerExpired = false;
        public static bool RemoteGamePlayerExpired
        {
            get { return remoteGamePlayerExpired; }
            set { remoteGamePlayerExpired = value; }
        }
        /// <summary>
        /// Defaults to the first controller slot, PlayerIndex.One.
        /// </summary>
        private static PlayerIndex activePlayerIndex = PlayerIndex.One;
        public static PlayerIndex ActivePlayerIndex
        {
            get { return activePlayerIndex; }
            set { activePlayerIndex = value; }
        }

        /// <summary>
        /// Target score grows with difficulty: 12000 at NewRecruit, rising by 3000 per level to
        /// 27000 at Valiant, so Adept gives 12000 + 3 × 3000 = 21000. None and any other value
        /// reach the default and get 18000, which is the Experienced figure, not the lowest one.
        /// </summary>
        public static int MissionSuccessPoints
        {
            get
            {
                switch (Program.MyNpcDifficultyLevel)
                {
                    case NpcDifficultyLevel.NewRecruit:
                        return 12000;
                    case NpcDifficultyLevel.Rookie:
                        return 15000;
                    case NpcDifficultyLevel.Experienced:
                        return 18000;
                    case NpcDifficultyLevel.Adept:
                        return 21000;
                    case NpcDifficultyLevel.Elite:
                        return 24000;
                    case NpcDifficultyLevel.Valiant:
                        return 27000;
                    default:
                        return 18000;
                }
            }
        }

        /// <summary>
        /// Starting missile count falls by one per level, from 10 at NewRecruit to 5 at Valiant, so
        /// Elite, the fifth level, gets 10 − 4 = 6. The default returns 10, so None starts with the
        /// most generous count.
        /// </summary>
        public static int NumberMissilesAtStart
        {
            get
            {
                switch (Program.MyNpcDifficultyLevel)
                {
                    case NpcDifficultyLevel.NewRecruit:
                        return 10;
                    case NpcDifficultyLevel.Rookie:
                        return 9;
                    case NpcDifficultyLevel.Experienced:
                        return 8;
                    case NpcDifficultyLevel.Adept:
                        return 7;
                    case NpcDifficultyLevel.Elite:
                        return 6;
                    case NpcDifficultyLevel.Valiant:
                        return 5;
                    default:
                        return 10;
                }
            }
        }
        /// <summary>
        /// At each level the starting laser count is exactly twice the missile count: 20 at
        /// NewRecruit, down by 2 per level to 10 at Valiant, and 20 for None or any unlisted value.
        /// </summary>
        public static int NumberLaserBeamsAtStart
        {
            get
            {
                switch (Program.MyNpcDifficultyLevel)
                {
                    case NpcDifficultyLevel.NewRecruit:
                        return 20;
                    case NpcDifficultyLevel.Rookie:
                        return 18;
                    case NpcDifficultyLevel.Experienced:
                        return 16;
                    case NpcDifficultyLevel.Adept:
                        return 14;
                    case NpcDifficultyLevel.Elite:
                        return 12;
                    case NpcDifficultyLevel.Valiant:
                        return 10;
                    default:
                        return 20;
                }
            }
        }

        /// <summary>
        /// Corners of a cube of side 2 centred on the origin. Indices 0 to 3 lie on the z = −1 face
        /// and 4 to 7 on the z = +1 face. Both faces list their corners in the same x, y order,
        /// (1,1), (1,−1), (−1,−1), (−1,1), so corner i and corner i + 4 differ only in z.
        /// Reordering entries changes which faces any index list built on this array describes.
        /// </summary>
        public static Vector3[] CuboidRawVertexData = new Vector3[8]
        {
            new Vector3(1, 1, -1), // a: 0
            new Vector3(1,-1, -1), // b: 1
            new Vector3(-1, -1, -1), // c: 2
            new Vector3(-1,1,-1), // d: 3
            new Vector3(1, 1, 1), // e: 4
            new Vector3(1,-1, 1), // f: 5
            new Vector3(-1, -1, 1), // g: 6
            new Vector3(-1,1,1), // h: 7
        };

        /// <summary>
        /// Each table holds powers of ten from the highest place down to the units, one entry per
        /// digit. Dividing a value by an entry and taking % 10 gives that place's digit, left to
        /// right. For example, 4721 with TenKDivisors gives 4721/1000 = 4, 47 % 10 = 7, 472 % 10 =
        /// 2 and 4721 % 10 = 1. The three tables span four, five and six digits.
        /// </summary>
        public static int[] TenKDivisors = new int[] { 1000, 100, 10, 1 };
        public static int[] HundredKDivisors = new int[] { 10000, 1000, 100, 10, 1 };
        public static int[] OneMDivisors = new int[] { 100000, 10000, 1000, 100, 10, 1 };

        /// <summary>
        /// Team totals are floats, so fractional point awards accumulate without rounding. Both
        /// start at 0, and nothing in this class resets them.
        /// </summary>
        private static float aTeamPoints = 0;
        public static float ATeamPoints
        {
            get { return aTeamPoints; }
            set { aTeamPoints = value; }
        }
        private static float bTeamPoints = 0;
        public static float BTeamPoints
        {
            get { return bTeamPoints; }
            set { bTeamPoints = value; }
        }

        private static int maxLocalGamers = 1;
        public static int MaxLocalGamers
        {
            get { return maxLocalGamers; }
            set { maxLocalGamers = value; }
        }

        // Option Settings filename
        public static string osFileName = "Options Data1";

        // Program
        static void Main(string[] args)
        {
            // Both stopwatches are created first, so StopWatch.MyStopWatch and
            // StopWatch2.MyStopWatch are non-null before the game object exists. A new Stopwatch
            // starts stopped, so timing begins only when something starts it.
            StopWatch.MyStopWatch = new System.Diagnostics.Stopwatch();
            StopWatch2.MyStopWatch = new System.Diagnostics.Stopwatch();

            // Initialize I/O
            MyOutpostDefender = new OutpostDefender();

            // Initialize game backbones
            MyGamePlayerCollection = new List<User.Game_Player>();

            // Defaults set before the options file is read. IO.LoadOptions replaces them only if
            // the file exists, and its own fallbacks for missing bytes are the same Rookie and
            // FreeForAll.
            MyNpcDifficultyLevel = NpcDifficultyLevel.Rookie;
            MyGameType = GameType.FreeForAll;

            // Initialize Option States
            OptionStates.ButtonFire = new OptionState(false);
            // Every OptionState has to exist before IO.LoadOptions runs, because it writes MyState
            // on ButtonFire, LookInversion, OnlineSession and PlayMusic and would throw on a null.
            // The constructor arguments here are the values kept when no options file is found.
            // OptionsOff is neither saved nor loaded, so it always starts true.
            OptionStates.LookInversion = new OptionState(false);
            OptionStates.OptionsOff = new OptionState(true);
            OptionStates.OnlineSession = new OptionState(true);
            OptionStates.PlayMusic = new OptionState(true);
            // Runs after the option objects and defaults exist and before Run, so the first frame
            // already sees the saved settings, including the music flag that Sounds.PlaySong
            // checks.
            Program.IO.LoadOptions();

            // Set initial game state
            MyGameState = GameState.LoadContent;

            // Loop until game exits!
            MyOutpostDefender.Run();
        }

        /// <summary>
        /// Each property holds no object until Main assigns it, so IO.SaveOptions, IO.LoadOptions
        /// and Sounds.PlaySong throw if run earlier. Only four of the five are stored in the
        /// options file; OptionsOff is left out.
        /// </summary>
        public class OptionStates
        {
            public static OptionState ButtonFire { get; set; }

            public static OptionState LookInversion { get; set; }

            public static OptionState OptionsOff { get; set; }

            public static OptionState OnlineSession { get; set; }
            public static OptionState PlayMusic { get; set; }
        }

        /// <summary>
        /// Static holder for one Stopwatch and the last two measured durations. The durations are
        /// stored as raw ticks and converted to milliseconds only when read.
        /// </summary>
        public class StopWatch
        {
            #region Declarations



            /// <summary>
            /// Starts false. Nothing in this class checks it, so it affects timing only where other
            /// code reads it.
            /// </summary>
            private static bool stopWatchEnabled;
            private static long drawTimeAsTicks;
            private static long updateTimeAsTicks;

            #endregion

            public static System.Diagnostics.Stopwatch MyStopWatch { get; set; }
            public static bool StopWatchEnabled
            {
                get { return stopWatchEnabled; }
                set { stopWatchEnabled = value; }
            }
            /// <summary>
            /// The stored value is a raw Stopwatch tick count. The getter
            /// converts it to milliseconds using Stopwatch.Frequency, so the setter expects ticks,
            /// not milliseconds. For example, 30000 ticks at a frequency of 3,000,000 reads back as
            /// 10 ms. The fractional part of anything assigned is dropped by the cast to long.
            /// </summary>
            public static float DrawTimeAsMilliSeconds
            {
                get { return drawTimeAsTicks * 1000f / System.Diagnostics.Stopwatch.Frequency; }
                set { drawTimeAsTicks = (long)value; }
            }
            /// <summary>
            /// Same convention as DrawTimeAsMilliSeconds: assign ticks, read milliseconds. At a
            /// Stopwatch.Frequency of 10,000,000, assigning 250,000 reads back as 25 ms, while
            /// assigning 25 by mistake would read back as 0.0025 ms.
            /// </summary>
            public static float UpdateTimeAsMilliSeconds
            {
                get { return updateTimeAsTicks * 1000f / System.Diagnostics.Stopwatch.Frequency; }
                set { updateTimeAsTicks = (long)value; }
            }
        }

        /// <summary>
        /// A second, independent stopwatch with its own static fields, so a second draw timing can
        /// be taken without overwriting the one held in StopWatch. It keeps no update timing.
        /// </summary>
        public class StopWatch2
        {
            #region Declarations



            private static bool stopWatchEnabled;
            private static long drawTimeAsTicks;

            #endregion

            public static System.Diagnostics.Stopwatch MyStopWatch { get; set; }
            public static bool StopWatchEnabled
            {
                get { return stopWatchEnabled; }
                set { stopWatchEnabled = value; }
            }
            /// <summary>
            /// Stores ticks and returns milliseconds, like StopWatch.DrawTimeAsMilliSeconds. The
            /// two classes share no fields.
            /// </summary>
            public static float DrawTimeAsMilliSeconds
            {
                get { return drawTimeAsTicks * 1000f / System.Diagnostics.Stopwatch.Frequency; }
                set { drawTimeAsTicks = (long)value; }
            }
        }

        /// <summary>
        /// Parameter names kept as plain strings. Each string has to match the parameter name
        /// declared in the effect file exactly. These are static fields, not constants, so any code
        /// can reassign them.
        /// </summary>
        public class EffectParameters
        {
            public static string BasicTexture = "BasicTexture";
            public static string CubeMap = "CubeMap";
            public static string CameraPosition = "CameraPosition";
            public static string DiffuseColor = "DiffuseColor";
            public static string SpecularPower = "SpecularPower";
            public static string TextureEnabled = "TextureEnabled";
            public static string WorldViewProjection = "WorldViewProjection";
        }

        /// <summary>
        /// Tuning values for the player's craft. They are single static fields rather than
        /// per-player copies, so a change at runtime applies to every player at once.
        /// </summary>
        public class GamePlayer
        {
            public static float SpringyNuss = 1.9f;

            /// <summary>
            /// Blast radii for the player's weapons: the laser beam's 100 is two and a half times
            /// the tracking missile's 40. Both are fixed, unlike Npc.ExplosionDistance, which
            /// varies with difficulty.
            /// </summary>
            public static float TrackingMissileDetonationRadius = 40;
            public static float LaserBeamDetonationRadius = 100;

            /// <summary>
            /// Speed boost multiplies each movement gain by 1.5: forward 36 becomes 54 and sideways
            /// −20 becomes −30. The side gains and YawGain are negative, while PitchGain and
            /// RollSpeedGain are positive.
            /// </summary>
            public static float NoSpeedBoostForwardSpeedGain = 36;
            public static float SpeedBoostForwardSpeedGain = 54;
            public static float NoSpeedBoostSideSpeedGain = -20;
            public static float SpeedBoostSideSpeedGain = -30;
            public static float PitchGain = 0.03f;
            public static float YawGain = -0.03f;
            public static float RollSpeedGain = 0.05f;
            /// <summary>
            /// The fuel thresholds all sit at or below zero, ordered CanRefuelLevel 0 &gt;
            /// InitialFuelLevel −0.85 &gt; ResetLowFuelWarning −1.0 &gt; LowFuelLevel −4.8 &gt;
            /// EmptyFuelLevel −5.4. The gap from the starting level to empty is 4.55, and the
            /// low-fuel level sits 0.6 above empty.
            /// </summary>
            public static float InitialFuelLevel = -0.85f;
            public static float CanRefuelLevel = 0;
            public static float EmptyFuelLevel = -5.4f;
            public static float LowFuelLevel = -4.8f;
            public static float ResetLowFuelWarning = -1.0f;
            /// <summary>
            /// Every usage rate below is derived from FuelLoss. Static field initializers run once,
            /// in textual order, so FuelLoss has to stay above them; moving a derived rate higher
            /// would make it read FuelLoss as 0. Assigning FuelLoss later does not change the
            /// derived rates.
            /// </summary>
            public static float FuelLoss = 0.0002f;
            public static float NoSpeedBoostBaseFuelUsageRate = FuelLoss;
            /// <summary>
            /// With FuelLoss at 0.0002, the unboosted base rate is 0.0002 and the unboosted forward
            /// and side rates are 0.0004 each.
            /// </summary>
            public static float NoSpeedBoostForwardFuelUsageRate = 2.0f * NoSpeedBoostBaseFuelUsageRate;
            public static float NoSpeedBoostSideFuelUsageRate = 2.0f * NoSpeedBoostBaseFuelUsageRate;
            /// <summary>
            /// The boosted base rate is 0.0004 and the boosted forward and side rates are 0.0012,
            /// so boosted forward flight costs three times as much as unboosted forward flight.
            /// </summary>
            public static float SpeedBoostBaseFuelUsageRate = 2.0f * FuelLoss;
            public static float SpeedBoostForwardFuelUsageRate = 3.0f * SpeedBoostBaseFuelUsageRate;
            public static float SpeedBoostSideFuelUsageRate = 3.0f * SpeedBoostBaseFuelUsageRate;
            /// <summary>
            /// The play area spans −30000 to 30000 on both x and z, a square 60000 units across,
            /// with only an upper limit of 20000 on y. No yMin is declared; GroundCollisionHeight,
            /// −600 by default, is the only low height value in this class.
            /// </summary>
            public static int xMax = 30000;
            public static int xMin = -30000;
            public static int zMax = 30000;
            public static int zMin = -30000;
            public static int yMax = 20000;

            // Personal Air Space for each user.  Maximum distance from user's personal 
            // maximum of yMax.
            private static bool leftProtectedAirSpace = false;
            private static int maxTimeInDeath = 600;
            /// <summary>
            /// The warning height of 6000 sits 2000 below the protected air space limit of 8000,
            /// and both are well under yMax of 20000.
            /// </summary>
            public static int yMaxProtectedAirSpace = 8000;
            public static int yMaxProtectedAirSpaceWarning = 6000;

            /// <summary>
            /// GamePlayer and Npc each keep their own LeftProtectedAirSpace field, so setting one
            /// does not change the other.
            /// </summary>
            public static bool LeftProtectedAirSpace
            {
                get { return leftProtectedAirSpace; }
                set { leftProtectedAirSpace = value; }
            }
            public static int MaxTimeInDeath
            {
                get { return maxTimeInDeath; }
                set { maxTimeInDeath = value; }
            }

            /// <summary>
            /// Four spawn entries that share one orientation and a scale of 20 and differ only in
            /// position. Only the second starts higher, at 2600 rather than 1400. Indexes outside 0
            /// to 3 throw IndexOutOfRangeException.
            /// </summary>
            public static ModelPositionParameters[] InitialPositions = new ModelPositionParameters[]
                {
                    new ModelPositionParameters
                    (
                        new Vector3(-3000, 1400, -3000), // position
                        new Vector3(0.164f, -2.93f, -1.57f), // orientation
                        new Vector3(20) // scale
                    ),
                    new ModelPositionParameters
                    (
                        new Vector3(-500, 2600, -1500), // position
                        new Vector3(0.164f, -2.93f, -1.57f), // orientation
                        new Vector3(20) // scale
                    ),
                    new ModelPositionParameters
                    (
                        new Vector3(1500, 1400, 1500), // position
                        new Vector3(0.164f, -2.93f, -1.57f), // orientation
                        new Vector3(20) // scale
                    ),
                    new ModelPositionParameters
                    (
                        new Vector3(6000, 1400, 6000), // position
                        new Vector3(0.164f, -2.93f, -1.57f), // orientation
                        new Vector3(20) // scale
                    ),
                };

            private static bool enemyMarkersCreated = false;
            public static bool EnemyMarkersCreated
            {
                get { return enemyMarkersCreated; }
                set { enemyMarkersCreated = value; }
            }
        }

        /// <summary>
        /// Persists the options to a per-user, per-application isolated storage file named by
        /// osFileName. It writes one byte per setting in the fixed order ButtonFire, LookInversion,
        /// OnlineSession, PlayMusic, game type, difficulty. Nothing marks which byte is which, so
        /// SaveOptions and LoadOptions have to keep the same order and codes; changing one without
        /// the other shifts every later setting.
        /// </summary>
        public class IO
        {
            /// <summary>
            /// Held in static fields rather than locals. Each method reassigns them at its start
            /// and closes or disposes them before a normal return.
            /// </summary>
            private static System.IO.IsolatedStorage.IsolatedStorageFile isf;
            private static System.IO.IsolatedStorage.IsolatedStorageFileStream writeStream;

            /// <summary>
            /// FileMode.Create replaces any earlier file, so each save writes the full set from
            /// scratch. Booleans become 1 for true and 2 for false. The StreamWriter is used only
            /// to reach its BaseStream, so bytes go straight to the file stream without passing
            /// through the writer's text buffer.
            /// </summary>
            public static void SaveOptions()
            {
                isf = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication();
                writeStream = new System.IO.IsolatedStorage.IsolatedStorageFileStream(osFileName, System.IO.FileMode.Create, isf);
                System.IO.StreamWriter writeFile = new System.IO.StreamWriter(writeStream);

                if (OptionStates.ButtonFire.MyState == true)
                {
                    writeFile.BaseStream.WriteByte(1);
                }
                else
                {
                    writeFile.BaseStream.WriteByte(2);
                }
                if (OptionStates.LookInversion.MyState == true)
                {
                    writeFile.BaseStream.WriteByte(1);
                }
                else
                {
                    writeFile.BaseStream.WriteByte(2);
                }
                if (OptionStates.OnlineSession.MyState == true)
                {
                    writeFile.BaseStream.WriteByte(1);
                }
                else
                {
                    writeFile.BaseStream.WriteByte(2);
                }
                if (OptionStates.PlayMusic.MyState == true)
                {
                    writeFile.BaseStream.WriteByte(1);
                }
                else
                {
                    writeFile.BaseStream.WriteByte(2);
                }
                // Game type codes are 1, 2 and 3. None and Cooperative share code 1, so a saved
                // None loads back as Cooperative.
                if (MyGameType == GameType.None || MyGameType == GameType.Cooperative)
                {
                    writeFile.BaseStream.WriteByte(1);
                }
                if (MyGameType == GameType.FreeForAll)
                {
                    writeFile.BaseStream.WriteByte(2);
                }
                if (MyGameType == GameType.TeamDeathMatch)
                {
                    writeFile.BaseStream.WriteByte(3);
                }
                // Difficulty codes run 1 to 6 in level order, NewRecruit to Valiant; for example,
                // Elite is written as 5.
                if (MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                {
                    writeFile.BaseStream.WriteByte(1);
                }
                if (MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                {
                    writeFile.BaseStream.WriteByte(2);
                }
                if (MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                {
                    writeFile.BaseStream.WriteByte(3);
                }
                if (MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                {
                    writeFile.BaseStream.WriteByte(4);
                }
                if (MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                {
                    writeFile.BaseStream.WriteByte(5);
                }
                if (MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                {
                    writeFile.BaseStream.WriteByte(6);
                }

                // Closing the file stream flushes and closes it before the store it was opened
                // through is disposed.
                writeStream.Close();
                isf.Dispose();
            }
            /// <summary>
            /// Last byte read for each setting, kept in static fields between calls. ReadByte
            /// yields 0 to 255, or −1 once the file has no more bytes.
            /// </summary>
            static int bf;
            static int li;
            static int os;
            static int pm;
            static int gt;
            static int gd;
            /// <summary>
            /// A missing file returns at once and leaves every value as Main set it. Otherwise each
            /// setting is first reset to its fallback and then overwritten only if the byte read is
            /// one of its known codes, so an unknown or missing byte keeps the fallback. CanRead
            /// stays true at end of file, so a short file is handled by ReadByte returning −1, not
            /// by the checks. For example, a four-byte file loads the four options and leaves
            /// FreeForAll and Rookie.
            /// </summary>
            public static void LoadOptions()
            {
                isf = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication();
                if (!isf.FileExists(osFileName))
                {
                    isf.Dispose();
                    return;
                }
                // Only the reader's BaseStream is read, one byte at a time, so no text decoding or
                // reader buffering is involved.
                System.IO.StreamReader readFile = new System.IO.StreamReader(isf.OpenFile(osFileName, System.IO.FileMode.Open));

                // Read in the button fire option
                OptionStates.ButtonFire.MyState = false;
                // The fallback is false, the same as Main's default; byte 1 turns the option on
                // and byte 2 keeps it off.
                if (readFile.BaseStream.CanRead == true)
                {
                    bf = readFile.BaseStream.ReadByte();
                    if (bf == 1)
                    {
                        OptionStates.ButtonFire.MyState = true;
                    }
                    if (bf == 2)
                    {
                        OptionStates.ButtonFire.MyState = false;
                    }
                }

                // Read in the look inversion option
                OptionStates.LookInversion.MyState = false;
                // Same scheme as button fire: fallback false, 1 means on, 2 means off, and any
                // other byte leaves it off.
                if (readFile.BaseStream.CanRead == true)
                {
                    li = readFile.BaseStream.ReadByte();
                    if (li == 1)
                    {
                        OptionStates.LookInversion.MyState = true;
                    }
                    if (li == 2)
                    {
                        OptionStates.LookInversion.MyState = false;
                    }
                }

                // Read in the online session option
                OptionStates.OnlineSession.MyState = true;
                // OnlineSession and PlayMusic fall back to true, so a file that ends before their
                // byte leaves them on.
                if (readFile.BaseStream.CanRead == true)
                {
                    os = readFile.BaseStream.ReadByte();
                    if (os == 1)
                    {
                        OptionStates.OnlineSession.MyState = true;
                    }
                    if (os == 2)
                    {
                        OptionStates.OnlineSession.MyState = false;
                    }
                }

                // Read in the music option
                OptionStates.PlayMusic.MyState = true;
                if (readFile.BaseStream.CanRead == true)
                {
                    pm = readFile.BaseStream.ReadByte();
                    if (pm == 1)
                    {
                        OptionStates.PlayMusic.MyState = true;
                    }
                    if (pm == 2)
                    {
                        OptionStates.PlayMusic.MyState = false;
                    }
                }

                // Read the match type
                Program.MyGameType = GameType.FreeForAll;
                // Byte 1 always means Cooperative here, while SaveOptions also writes 1 for None,
                // so None does not come back from a save and load.
                if (readFile.BaseStream.CanRead == true)
                {
                    gt = readFile.BaseStream.ReadByte();
                    if (gt == 1)
                    {
                        Program.MyGameType = GameType.Cooperative;
                    }
                    if (gt == 2)
                    {
                        Program.MyGameType = GameType.FreeForAll;
                    }
                    if (gt == 3)
                    {
                        Program.MyGameType = GameType.TeamDeathMatch;
                    }
                }

                // Read difficulty level
                Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Rookie;
                // For example, a byte of 4 selects Adept, while 0, 7 or −1 leave the Rookie
                // fallback.
                if (readFile.BaseStream.CanRead == true)
                {
                    gd = readFile.BaseStream.ReadByte();
                    if (gd == 1)
                    {
                        Program.MyNpcDifficultyLevel = NpcDifficultyLevel.NewRecruit;
                    }
                    if (gd == 2)
                    {
                        Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Rookie;
                    }
                    if (gd == 3)
                    {
                        Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Experienced;
                    }
                    if (gd == 4)
                    {
                        Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Adept;
                    }
                    if (gd == 5)
                    {
                        Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Elite;
                    }
                    if (gd == 6)
                    {
                        Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Valiant;
                    }
                }

                // Closing the reader also closes the isolated storage stream it wraps, before the
                // store itself is disposed.
                readFile.Close();
                isf.Dispose();
            }
        }

        /// <summary>
        /// Difficulty tables for the enemies. Each getter tests MyNpcDifficultyLevel level by level
        /// and returns the first match, so it always reflects the current level.
        /// </summary>
        public class Npc
        {
            /// <summary>
            /// Missile speeds are negative and grow in size with difficulty: −5, −10, −20, −30, −40
            /// and −45 from NewRecruit to Valiant. None or any other value returns −5, the slowest.
            /// </summary>
            public static float Round0MissileSpeed
            {
                get
                {
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                    {
                        return -5;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                    {
                        return -10;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                    {
                        return -20;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                    {
                        return -30;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                    {
                        return -40;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                    {
                        return -45;
                    }
                    return -5;
                }
            }
            /// <summary>
            /// At every level the cap is larger in size than the round 0 speed; for example, Rookie
            /// has −25 against −10. Elite and Valiant share −52, and the fallback is −20 rather
            /// than NewRecruit's −15, so None gets a round 0 speed of −5 but a cap of −20.
            /// </summary>
            public static float MaxMissileSpeed
            {
                get
                {
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                    {
                        return -15;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                    {
                        return -25;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                    {
                        return -35;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                    {
                        return -45;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                    {
                        return -52;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                    {
                        return -52;
                    }
                    return -20;
                }
            }
            /// <summary>
            /// From 60 at NewRecruit up by 10 a level to 110 at Valiant. Levels not listed get 80.
            /// </summary>
            public static float ExplosionDistance
            {
                get
                {
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                    {
                        return 60;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                    {
                        return 70;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                    {
                        return 80;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                    {
                        return 90;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                    {
                        return 100;
                    }
                    if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                    {
                        return 110;
                    }
                    return 80;
                }
            }

            /// <summary>
            /// Fixed values that do not depend on difficulty, unlike the getters above.
            /// Npc.NumberMissilesAtRoundStart is a separate field from
            /// Program.NumberMissilesAtStart.
            /// </summary>
            public static float MaxActivationDistance = 20000;
            public static int NumberMissilesAtRoundStart = 10;
            /// <summary>
            /// Both steps are −0.2, the same sign as the speeds, so adding one makes a speed larger
            /// in size. Starting from Rookie's −10, 75 such steps reach Rookie's MaxMissileSpeed of
            /// −25.
            /// </summary>
            public static float RoundMissileSpeedIncrement = -0.2f;
            public static float NextMissileSpeedIncrement = -0.2f;
            private static bool leftProtectedAirSpace = false;
            private static bool leavingProtectedAirSpace = false;
            private static bool haveSpawned = false;

            public static bool LeftProtectedAirSpace
            {
                get { return leftProtectedAirSpace; }
                set { leftProtectedAirSpace = value; }
            }
            public static bool LeavingProtectedAirSpace
            {
                get { return leavingProtectedAirSpace; }
                set { leavingProtectedAirSpace = value; }
            }
            public static bool HaveSpawned
            {
                get { return haveSpawned; }
                set { haveSpawned = value; }
            }
        }

        /// <summary>
        /// Counters per match type, with each nested class laid out the same way: a Total with a
        /// Searched flag, then a count and a Searched flag for each of the six difficulty levels.
        /// All values start at 0 and false, and nothing here resets them between searches.
        /// </summary>
        public class NumberMatches
        {
            public class Cooperative
            {
                private static int total;
                private static bool searched;
                private static int newRecruitCount;
                private static bool newRecruitSearched;
                private static int rookieCount;
                private static bool rookieSearched;
                private static int experiencedCount;
                private static bool experiencedSearched;
                private static int adeptCount;
                private static bool adeptSearched;
                private static int eliteCount;
                private static bool eliteSearched;
                private static int valiantCount;
                private static bool valiantSearched;

                public static int Total
                {
                    get { return total; }
                    set { total = value; }
                }
                public static bool Searched
                {
                    get { return searched; }
                    set { searched = value; }
                }
                public static int NewRecruitCount
                {
                    get { return newRecruitCount; }
                    set { newRecruitCount = value; }
                }
                public static bool NewRecruitSearched
                {
                    get { return newRecruitSearched; }
                    set { newRecruitSearched = value; }
                }
                public static int RookieCount
                {
                    get { return rookieCount; }
                    set { rookieCount = value; }
                }
                public static bool RookieSearched
                {
                    get { return rookieSearched; }
                    set { rookieSearched = value; }
                }
                public static int ExperiencedCount
                {
                    get { return experiencedCount; }
                    set { experiencedCount = value; }
                }
                public static bool ExperiencedSearched
                {
                    get { return experiencedSearched; }
                    set { experiencedSearched = value; }
                }
                public static int AdeptCount
                {
                    get { return adeptCount; }
                    set { adeptCount = value; }
                }
                public static bool AdeptSearched
                {
                    get { return adeptSearched; }
                    set { adeptSearched = value; }
                }
                public static int EliteCount
                {
                    get { return eliteCount; }
                    set { eliteCount = value; }
                }
                public static bool EliteSearched
                {
                    get { return eliteSearched; }
                    set { eliteSearched = value; }
                }
                public static int ValiantCount
                {
                    get { return valiantCount; }
                    set { valiantCount = value; }
                }
                public static bool ValiantSearched
                {
                    get { return valiantSearched; }
                    set { valiantSearched = value; }
                }
            }

            /// <summary>
            /// Same layout as Cooperative, but with its own static fields, so free-for-all counts
            /// never mix with the other match types.
            /// </summary>
            public class FreeForAll
            {
                private static int total;
                private static bool searched;
                private static int newRecruitCount;
                private static bool newRecruitSearched;
                private static int rookieCount;
                private static bool rookieSearched;
                private static int experiencedCount;
                private static bool experiencedSearched;
                private static int adeptCount;
                private static bool adeptSearched;
                private static int eliteCount;
                private static bool eliteSearched;
                private static int valiantCount;
                private static bool valiantSearched;

                public static int Total
                {
                    get { return total; }
                    set { total = value; }
                }
                public static bool Searched
                {
                    get { return searched; }
                    set { searched = value; }
                }
                public static int NewRecruitCount
                {
                    get { return newRecruitCount; }
                    set { newRecruitCount = value; }
                }
                public static bool NewRecruitSearched
                {
                    get { return newRecruitSearched; }
                    set { newRecruitSearched = value; }
                }
                public static int RookieCount
                {
                    get { return rookieCount; }
                    set { rookieCount = value; }
                }
                public static bool RookieSearched
                {
                    get { return rookieSearched; }
                    set { rookieSearched = value; }
                }
                public static int ExperiencedCount
                {
                    get { return experiencedCount; }
                    set { experiencedCount = value; }
                }
                public static bool ExperiencedSearched
                {
                    get { return experiencedSearched; }
                    set { experiencedSearched = value; }
                }
                public static int AdeptCount
                {
                    get { return adeptCount; }
                    set { adeptCount = value; }
                }
                public static bool AdeptSearched
                {
                    get { return adeptSearched; }
                    set { adeptSearched = value; }
                }
                public static int EliteCount
                {
                    get { return eliteCount; }
                    set { eliteCount = value; }
                }
                public static bool EliteSearched
                {
                    get { return eliteSearched; }
                    set { eliteSearched = value; }
                }
                public static int ValiantCount
                {
                    get { return valiantCount; }
                    set { valiantCount = value; }
                }
                public static bool ValiantSearched
                {
                    get { return valiantSearched; }
                    set { valiantSearched = value; }
                }
            }

            /// <summary>
            /// Same layout again, with separate fields for team death match counts.
            /// </summary>
            public class TeamDeathMatch
            {
                private static int total;
                private static bool searched;
                private static int newRecruitCount;
                private static bool newRecruitSearched;
                private static int rookieCount;
                private static bool rookieSearched;
                private static int experiencedCount;
                private static bool experiencedSearched;
                private static int adeptCount;
                private static bool adeptSearched;
                private static int eliteCount;
                private static bool eliteSearched;
                private static int valiantCount;
                private static bool valiantSearched;

                public static int Total
                {
                    get { return total; }
                    set { total = value; }
                }
                public static bool Searched
                {
                    get { return searched; }
                    set { searched = value; }
                }
                public static int NewRecruitCount
                {
                    get { return newRecruitCount; }
                    set { newRecruitCount = value; }
                }
                public static bool NewRecruitSearched
                {
                    get { return newRecruitSearched; }
                    set { newRecruitSearched = value; }
                }
                public static int RookieCount
                {
                    get { return rookieCount; }
                    set { rookieCount = value; }
                }
                public static bool RookieSearched
                {
                    get { return rookieSearched; }
                    set { rookieSearched = value; }
                }
                public static int ExperiencedCount
                {
                    get { return experiencedCount; }
                    set { experiencedCount = value; }
                }
                public static bool ExperiencedSearched
                {
                    get { return experiencedSearched; }
                    set { experiencedSearched = value; }
                }
                public static int AdeptCount
                {
                    get { return adeptCount; }
                    set { adeptCount = value; }
                }
                public static bool AdeptSearched
                {
                    get { return adeptSearched; }
                    set { adeptSearched = value; }
                }
                public static int EliteCount
                {
                    get { return eliteCount; }
                    set { eliteCount = value; }
                }
                public static bool EliteSearched
                {
                    get { return eliteSearched; }
                    set { eliteSearched = value; }
                }
                public static int ValiantCount
                {
                    get { return valiantCount; }
                    set { valiantCount = value; }
                }
                public static bool ValiantSearched
                {
                    get { return valiantSearched; }
                    set { valiantSearched = value; }
                }
            }
        }

        public class RoundManager
        {
            /// <summary>
            /// The round counter starts at 0 and is a short, the same type as RemoteRoundNumber, so
            /// the two compare without a cast.
            /// </summary>
            private static short currentRoundNumber = 0;
            private static bool roundComplete = false;
            private static int roundCompleteTime = 30;  // 1 second at 30 fps
            public static float RoundCompletePoints = 0;

            public static short CurrentRoundNumber
            {
                get { return currentRoundNumber; }
                set { currentRoundNumber = value; }
            }
            public static bool RoundComplete
            {
                get { return roundComplete; }
                set { roundComplete = value; }
            }
            public static int RoundCompleteTime
            {
                get { return roundCompleteTime; }
                set { roundCompleteTime = value; }
            }

            /// <summary>
            /// The round limit grows by 2 per level, from 10 at NewRecruit to 20 at Valiant; Adept
            /// gives 16. Unlike the other difficulty tables, None has its own case and returns 0,
            /// while any other unlisted value returns 7.
            /// </summary>
            public static int MaxRounds
            {
                get
                {
                    switch (Program.MyNpcDifficultyLevel)
                    {
                        case NpcDifficultyLevel.None:
                            return 0;
                        case NpcDifficultyLevel.NewRecruit:
                            return 10;
                        case NpcDifficultyLevel.Rookie:
                            return 12;
                        case NpcDifficultyLevel.Experienced:
                            return 14;
                        case NpcDifficultyLevel.Adept:
                            return 16;
                        case NpcDifficultyLevel.Elite:
                            return 18;
                        case NpcDifficultyLevel.Valiant:
                            return 20;
                        default:
                            return 7;
                    }
                }
            }
        }

        /// <summary>
        /// Two flags, false at start. Textures.RefillingZones is a different class with the same
        /// short name, so references need the full path.
        /// </summary>
        public class RefillingZones
        {
            private static bool canReLaser;
            private static bool canReMissile;

            public static bool CanReLaser
            {
                get { return canReLaser; }
                set { canReLaser = value; }
            }
            public static bool CanReMissile
            {
                get { return canReMissile; }
                set { canReMissile = value; }
            }
        }

        /// <summary>
        /// The scene file path and the scene ID are separate strings. Both contain Island City, but
        /// nothing ties them together, so changing one leaves the other unchanged.
        /// </summary>
        public class Scenes
        {
            public class FileName
            {
                public static string GameScene = ("Game/Scenes/Island City.sceneXBox");
            }
            public class ID
            {
                public static string IslandCity = "Island City";
            }
        }

        /// <summary>
        /// Three directive lists, each paired with an index into it. The lists are null until
        /// assigned and the indexes start at 0, so reading a directive before its list is set
        /// throws.
        /// </summary>
        public class Script
        {
            public static List<string> SceneDirectives { get; set; }
            public static Int32 IdxSceneDirectives { get; set; }

            public static List<string> GamePlayerDirectives { get; set; }
            public static Int32 IdxGamePlayerDirectives { get; set; }

            public static List<string> NpcDirectives { get; set; }
            public static Int32 IdxNpcDirectives { get; set; }
        }

        /// <summary>
        /// The sound effect fields are null until assigned, and nothing in this class loads them.
        /// The two songs below instead load through their own Load methods.
        /// </summary>
        public class Sounds
        {
            public static SoundEffect HumanMissileLaunch;
            public static SoundEffect HumanMissileExplosion;
            public static SoundEffect AlienMissileLaunch;
            public static SoundEffect AlienMissileExplosion;
            public static SoundEffect AlienMissileBeep;
            public static SoundEffect LaserBeamFiring;
            public static SoundEffect TrackingMissileActive;

            /// <summary>
            /// Load fetches the song through the game's content manager and marks it loaded. The
            /// XNA content manager caches assets by name, so a second Load returns the same Song
            /// instead of reading the asset again.
            /// </summary>
            public class Quantum
            {
                private static bool loaded = false;
                public static bool Loaded
                {
                    get { return loaded; }
                    set { loaded = value; }
                }

                public static Song Entry;

                public static void Load()
                {
                    Entry = Program.MyOutpostDefender.Content.Load<Song>("Sounds/Quantum");
                    loaded = true;
                }
            }
            /// <summary>
            /// The class name is spelled Synthasia but the asset path reads Synthanasia. The asset
            /// string is what the content manager looks up, so renaming the class does not affect
            /// loading.
            /// </summary>
            public class Synthasia
            {
                private static bool loaded = false;
                public static bool Loaded
                {
                    get { return loaded; }
                    set { loaded = value; }
                }

                public static Song Entry;

                public static void Load()
                {
                    Entry = Program.MyOutpostDefender.Content.Load<Song>("Sounds/Synthanasia");
                    loaded = true;
                }
            }

            /// <summary>
            /// The last song handled by PlaySong while music was on, including null. PlaySong
            /// compares against it so it does not restart a song that is already in progress.
            /// </summary>
            public static Song CurrentSong;
            /// <summary>
            /// Set true once PlaySong starts playback. Only the music-off branch clears it, so it
            /// stays true after a song finishes on its own.
            /// </summary>
            static bool mediaPlayerPlaying = false;
            /// <summary>
            /// Public flag, true at start. PlaySong does not read it.
            /// </summary>
            public static bool PlaySoundEffects = true;
            /// <summary>
            /// With music off, it stops the player. With music on, it first swaps an unloaded song
            /// reference for the loaded one. It then starts the song if it differs from
            /// CurrentSong, or plays the same song again if playback was stopped. If the same song
            /// is already playing it does nothing, so repeated calls do not restart it.
            /// </summary>
            public static void PlaySong(Song song)
            {
                if (OptionStates.PlayMusic.MyState)
                {
                    // Entry stays null until Load runs, so this check matches only when song is
                    // null, the Entry a caller read before the load. The song just loaded is
                    // played in its place; Quantum, loaded as the game starts, is matched first.
                    if (song == Program.Sounds.Quantum.Entry && !Program.Sounds.Quantum.Loaded)
                    {
                        Program.Sounds.Quantum.Load();
                        song = Program.Sounds.Quantum.Entry;
                    }
                    if (song == Program.Sounds.Synthasia.Entry && !Program.Sounds.Synthasia.Loaded)
                    {
                        Program.Sounds.Synthasia.Load();
                        song = Program.Sounds.Synthasia.Entry;
                    }
                    // A new song starts from its beginning. A null song plays nothing and does not
                    // stop the one already playing, yet CurrentSong still becomes null below.
                    if (song != CurrentSong)
                    {
                        if (song != null)
                        {
                            MediaPlayer.Play(song);
                            mediaPlayerPlaying = true;
                        }
                    }
                    else
                    {
                        // Same song as last time, so it plays again only if the music-off branch
                        // stopped playback. For example, turning music off stops Quantum; when
                        // music is turned back on, PlaySong with Quantum finds song equal to
                        // CurrentSong and the flag false, and plays it again.
                        if (!mediaPlayerPlaying)
                        {
                            MediaPlayer.Play(song);
                            mediaPlayerPlaying = true;
                        }
                    }
                    // Recorded even when song is null, so a later call with the previous song
                    // counts as a change and starts it again.
                    CurrentSong = song;
                }
                else
                {
                    // CurrentSong is kept, which lets the same-song branch above resume the song
                    // once music is switched back on.
                    MediaPlayer.Stop();
                    mediaPlayerPlaying = false;
                }
            }
            public static Vector3 AlienMissileSoundLevel = new Vector3(0.5f, 0, 0);
        }

        /// <summary>
        /// Every property here is null until something assigns it, and the list properties start as
        /// null, not as empty lists.
        /// </summary>
        public class Textures
        {
            public static List<Texture2D> Insults { get; set; }
            public static List<Texture2D> Compliments { get; set; }

            public class AlphaNumeric
            {
                public static List<Texture2D> Digits { get; set; }
                public static Texture2D Slash { get; set; }
                public static List<Texture2D> UpperCase { get; set; }
                public static List<Texture2D> LowerCase { get; set; }
                public static List<Texture2D> ItalicDigits { get; set; }
            }
            /// <summary>
            /// Level badges. Menus.DifficultyLevel holds a separate set of textures for the same
            /// six levels plus None, so the two sets can differ.
            /// </summary>
            public class ExperienceLevel
            {
                public static Texture2D txAdept { get; set; }
                public static Texture2D txElite { get; set; }
                public static Texture2D txExperienced { get; set; }
                public static Texture2D txNewRecruit { get; set; }
                public static Texture2D txRookie { get; set; }
                public static Texture2D txValiant { get; set; }
            }

            public class GameStatus
            {
                public static Texture2D txCloseMatch { get; set; }
                public static Texture2D txOpenMatch { get; set; }
                public static Texture2D txShowHelp { get; set; }
                public static Texture2D txHideHelp { get; set; }
                public static Texture2D txPressForBoostedSpeed { get; set; }
                public static Texture2D txReleaseForNormalSpeed { get; set; }
                public static Texture2D txCooperative { get; set; }
                public static Texture2D txFreeForAll { get; set; }
                public static Texture2D txTeamDeathMatch { get; set; }
            }

            public class FuelGauge
            {
                public static Texture2D GaugeBase { get; set; }
                public static Texture2D GaugeCenter { get; set; }
                public static Texture2D GaugeNeedle { get; set; }
            }

            public class Help
            {
                public static Texture2D txFullScreenHelp { get; set; }
            }

            public class InstrumentPanel
            {
                public static Texture2D txBackPanel { get; set; }
                public static Texture2D txAltitudeGauge { get; set; }
                public static Texture2D txVelocityGauge { get; set; }
                public static Texture2D txLaserGaugeBase { get; set; }
                public static Texture2D txMissileGaugeBase { get; set; }
                public static Texture2D txRonaldRayGun { get; set; }
                public static Texture2D txRetroRocket { get; set; }
                public static Texture2D txRetroFuelPump { get; set; }
                public static Texture2D txLaserBar { get; set; }
                public static Texture2D txMissileBar { get; set; }
                public static Texture2D txGaugeMarkers { get; set; }
                public static Texture2D txLeftButton { get; set; }
                public static Texture2D txRightButton { get; set; }
                public static Texture2D txConsoleSide { get; set; }
                public static Texture2D txLeftTrigger { get; set; }
                public static Texture2D txRightTrigger { get; set; }
            }

            public class Menus
            {
                public static Texture2D txCenturionSplash { get; set; }
                public class DifficultyLevel
                {
                    public static Texture2D txNewRecruit { get; set; }
                    public static Texture2D txRookie { get; set; }
                    public static Texture2D txExperienced { get; set; }
                    public static Texture2D txNone { get; set; }
                    public static Texture2D txAdept { get; set; }
                    public static Texture2D txElite { get; set; }
                    public static Texture2D txValiant { get; set; }
                    public static Texture2D txMatchMenu { get; set; }
                    public static Texture2D txSplash { get; set; }
                }
                public class Main
                {
                    public static Texture2D txHostGame { get; set; }
                    public static Texture2D txJoinGame { get; set; }
                    public static Texture2D txExitGame { get; set; }
                    public static Texture2D txSplash { get; set; }
                    public static Texture2D txOptions { get; set; }
                }
                public class MatchType
                {
                    public static Texture2D txCooperative { get; set; }
                    public static Texture2D txFreeForAll { get; set; }
                    public static Texture2D txTeamDeathMatch { get; set; }
                    public static Texture2D txMainMenu { get; set; }
                    public static Texture2D txSplash { get; set; }
                }
                /// <summary>
                /// Each option has one texture per state: ButtonFire with TriggerFire, InversionOff
                /// with InversionOn, OnlineSession with SystemLinkSession, and MusicOn with
                /// MusicOff.
                /// </summary>
                public class Options
                {
                    // Button Fire
                    public static Texture2D txButtonFire { get; set; }
                    public static Texture2D txTriggerFire { get; set; }

                    // Look Inversion
                    public static Texture2D txInversionOff { get; set; }
                    public static Texture2D txInversionOn { get; set; }

                    // Main Menu
                    public static Texture2D txMainMenu { get; set; }

                    // Splash
                    public static Texture2D txSplash { get; set; }

                    // Online Session
                    public static Texture2D txOnlineSession { get; set; }
                    public static Texture2D txSystemLinkSession { get; set; }

                    // Background Music
                    public static Texture2D txMusicOn { get; set; }
                    public static Texture2D txMusicOff { get; set; }
                }
                public static Texture2D txMatchesInPlayList { get; set; }
                public static Texture2D txMatchesOnLine { get; set; }
                public static Texture2D txContact { get; set; }
                public static Texture2D txError { get; set; }
                public static Texture2D txCurrentlyPlayingTrialVersion { get; set; }
                public class Lobby
                {
                    public static Texture2D txSplash { get; set; }
                    public static Texture2D txReadyUp { get; set; }
                    public static Texture2D txDifficultyMenu { get; set; }
                    public static Texture2D txNotReady { get; set; }
                    public static Texture2D txIsReady { get; set; }
                }
            }

            public class MissionStatus
            {
                public static Texture2D txRoundCompleteMessage { get; set; }
                public static Texture2D txFuelDepleted { get; set; }
                public static Texture2D txDeathByCollision { get; set; }
                public static Texture2D txDefeatByAlien { get; set; }
                public static Texture2D txDefeatByRival { get; set; }
                public static Texture2D txOutOfBounds { get; set; }
                public static Texture2D txNearOutOfBounds { get; set; }
                public static Texture2D txFriendMarker { get; set; }
                public static Texture2D txLockedOnCanFire { get; set; }
                public static Texture2D txMissionFailure { get; set; }
                public static Texture2D txMissionSuccess { get; set; }
                public static Texture2D txMissionPointsLabel { get; set; }
                public static Texture2D txRoundNumberLabel { get; set; }
                public static Texture2D txLowFuelMessage { get; set; }
                public static Texture2D txLasersDepletedMessage { get; set; }
                public static Texture2D txMissilesDepletedMessage { get; set; }
                public static Texture2D txLockedOnLevel1 { get; set; }
                public static Texture2D txLockedOnLevel2 { get; set; }
                public static Texture2D txLockedOnLevel3 { get; set; }
            }

            public class Npcs
            {
                public static Texture2D txAlium { get; set; }
                public static Texture2D txHunterMissile { get; set; }
                public static List<Texture2D> txDifficultyLevel { get; set; }
            }

            public class Players
            {
                public static Texture2D txWhiteBar { get; set; }
                public static Texture2D txStar { get; set; }
                public static Texture2D txSkull { get; set; }
                public static Texture2D txCrown { get; set; }
            }

            public class RefillingZones
            {
                public static Texture2D txCanReLaser { get; set; }
                public static Texture2D txCanReMissile { get; set; }
            }

            public class Radar
            {
                public static Texture2D txBase { get; set; }
                public static Texture2D txDot { get; set; }
                public static Texture2D txTriangle { get; set; }
            }
        }
    }
}
