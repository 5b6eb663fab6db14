/*
 * Runs the whole game for a networked multiplayer match on the XNA framework. Content loading,
 * menus, match creation or search, the lobby, the countdown and play all hang off one
 * Program.MyGameState value, which Draw switches on every frame. While that state is LoadContent,
 * Draw calls LoadContentSegments once per frame; it loads one asset every four calls behind a
 * fading splash and then hands over to the main menu. Menu states mostly come in pairs: an
 * Initialize method builds a selection list once and moves to a Draw state that repaints and reads
 * buttons each frame. Update pumps gamer services and the network session, and during play it runs
 * UpdateGamePlay, which sends each local player's state in a fixed packet layout and applies
 * received packets to the remote Game_Player objects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using System;
using System.Collections.Generic;
using System.IO;
using OD_Online.Game;
using OD_Online.Game.Menus;
using OD_Online.User;

namespace OD_Online
{
    /// <summary>
    /// As an XNA Game subclass, the framework calls Initialize and LoadContent first and then
    /// alternates Update and Draw. Here Draw also advances the menu and lobby state machine, while
    /// Update handles sign-in, network pumping and gameplay simulation.
    /// </summary>
    public class OutpostDefender : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Built in the constructor so the back-buffer size can be set before the graphics device
        /// exists. LoadContent then reads the actual size back from the viewport.
        /// </summary>
        GraphicsDeviceManager graphics;
        public SpriteBatch MySpriteBatch { get; set; }
        public SpriteFont MySpriteFont { get; set; }
        /// <summary>
        /// Fade levels for the four loading-screen layers. Each starts fully visible at 1 and drops
        /// by 0.01 per frame in LoadContentSegments once its own pass threshold is passed.
        /// DrawFadedSplash stops drawing a layer once it falls to 0.05 or below.
        /// </summary>
        float txCenturionAlpha = 1;
        float txLoadPage1Alpha = 1;
        float txLoadPage2Alpha = 1;
        float txLoadPage3Alpha = 1;

        // Network vars
        public SignedInGamer MySignedInGamer { get; set; }
        public NetworkSession MyNetworkSession { get; set; }
        PacketReader MyPacketReader { get; set; }
        PacketWriter MyPacketWriter { get; set; }
        AvailableNetworkSessionCollection AvailableGames { get; set; }
        NetworkSessionType MyNetworkSessionType { get; set; }
        /// <summary>
        /// Total slot count passed to NetworkSession.Create. It matches the four-entry gamepad
        /// arrays and the two-per-team split that DisplayGamersSignedIn uses for team death match.
        /// </summary>
        readonly int maxGamers = 4;
        /// <summary>
        /// Zero private slots means all four slots passed to NetworkSession.Create are public.
        /// </summary>
        int privateGamerSlots = 0;
        /// <summary>
        /// Entries 0 to 3 hold PlayerIndex One to Four. Draw fills the current array at its start
        /// and copies it into the last array at its end. ButtonPressed and
        /// ActiveGamePadButtonPressed therefore report a press only on the one Draw call where the
        /// button first goes down.
        /// </summary>
        readonly GamePadState[] MyCurrentGamePadStates = new GamePadState[4];
        readonly GamePadState[] MyLastGamePadStates = new GamePadState[4];
        /// <summary>
        /// Set true by FindGame only after NetworkSession.Join returns a session. DrawFindGameMatch
        /// reads it to choose between the lobby and hosting a new match.
        /// </summary>
        bool gameFound = false;
        bool isGuest;
        bool isSignedInToLive;
        GamerPrivilegeSetting allowCommunication;        

        /// <summary>
        /// Snapshots of the four sign-in slots taken by GamerSignIn when its first scan finds
        /// nobody. It assigns them from slot four down so that the lowest signed-in slot ends up in
        /// MySignedInGamer.
        /// </summary>
        SignedInGamer signedInGamer1;
        SignedInGamer signedInGamer2;
        SignedInGamer signedInGamer3;
        SignedInGamer signedInGamer4;
        /// <summary>
        /// Nothing in this class resets this flag once GamerSignIn sets it, so on later calls the
        /// first matching slot check short-circuits the remaining ones.
        /// </summary>
        bool signedInGamerFound;
        /// <summary>
        /// Countdowns measured in Draw frames. DrawGamePlay decrements the insult and compliment
        /// timers every frame. A negative value means nothing is showing, which is the condition
        /// for starting a new message.
        /// </summary>
        int firedTrackingMissileDisplayTime;
        int insultDisplayTime;
        int complimentDisplayTime;

        /// <summary>
        /// 150 frames, about 2.5 seconds at the framework's default 60 updates per second. It is
        /// also reused as the start value for firedTrackingMissileDisplayTime.
        /// </summary>
        readonly int initialInsultDisplayTime = 150;
        readonly int initialComplimentDisplayTime = 150;

        /// <summary>
        /// Scratch references that UpdateGamePlay reassigns on each loop pass. They are fields
        /// rather than locals but carry no meaning between frames.
        /// </summary>
        LocalNetworkGamer localGamer;
        NetworkGamer sender;

        GamePadState gamePadState;
        Game_Player gamePlayer;
        Game_Player killer;
        Game_Player remoteGamePlayer;
        Game_Player targetGamePlayer;

        /// <summary>
        /// Layout scratch values that the scoreboard and lobby drawing code recompute per row, in
        /// pixels derived from ScreenWidth and ScreenHeight.
        /// </summary>
        int count;
        int starLeft;
        int starTop;
        int starWidth;
        int starHeight;
        int skullLeft;
        int skullTop;
        int skullWidth;
        int skullHeight;
        int raLeft;
        int raTop;
        int raWidth;
        int raHeight;
        int gamerTop;

        /// <summary>
        /// Screen area for insult and compliment images. It is computed once in LoadContent, so
        /// later changes to the viewport size are not reflected.
        /// </summary>
        Rectangle raInsults;
        Rectangle raStar;
        Rectangle raSkull;
        /// <summary>
        /// Score value being peeled into digits by the scoreboard loop; each pass subtracts the
        /// digit just drawn.
        /// </summary>
        int remainingScore;

        int currentDigit;
        float progress;
        /// <summary>
        /// Overlay color for the progress part of a scoreboard bar, drawn over the player-colored
        /// full-width bar.
        /// </summary>
        Color ProgressColor = Color.Turquoise;
        
        /// <summary>
        /// Mark whether the player chose Find Match or Host from the main menu. DrawMainMenu clears
        /// both every frame, and the difficulty handlers read them to choose between searching and
        /// creating.
        /// </summary>
        bool requestingJoin;
        bool requestingHost;
        
        /// <summary>
        /// Two-frame handshake flags. On the first frame a status message is drawn so it reaches
        /// the screen before the blocking session call made on the second frame.
        /// </summary>
        bool CreatingMatchFirstPass = true;
        bool FindingMatchFirstPass = true;

        /// <summary>
        /// True once LoadScene has read the scene script and built Program.MyScene. The
        /// match-creation and search paths reset it so every new session loads a fresh scene.
        /// </summary>
        bool sceneLoaded;
        /// <summary>
        /// Network gamer IDs of the last tracking-missile target and shooter. A value of -1 means
        /// none recorded.
        /// </summary>
        int firedAtTrackingMissileID = -1;
        int firedByTrackingMissileID = -1;

        Texture2D txCenturion;
        Texture2D txLoadPage1;
        Texture2D txLoadPage2;
        Texture2D txLoadPage3;
        
        /// <summary>
        /// Main-menu layout in percent of the screen. Each selection's rectangle multiplies these
        /// by ScreenWidth or ScreenHeight and divides by 100.
        /// </summary>
        readonly int menuLeft = 6;
        readonly int menuWidth = 20;
        readonly int menuHeight = 10;
        readonly int firstMenuTop = 14;
        readonly int menuHeightSpacing = 10;

        /// <summary>
        /// Options-menu layout in percent of the screen, on the same scheme as the main-menu
        /// values.
        /// </summary>
        readonly int optionsMenuLeft = 10;
        readonly int optionsMenuWidth = 20;
        readonly int optionsMenuHeight = 8;
        readonly int optionsMenuHeightSpacing = 8;

        /// <summary>
        /// Layout in percent for the game-type and difficulty lists; rows are stacked sdMenuSpacing
        /// percent apart.
        /// </summary>
        readonly int sdMenuLeft = 10;
        readonly int sdFirstMenuTop = 10;
        readonly int sdMenuWidth = 60;
        readonly int sdMenuHeight = 10;
        readonly int sdMenuSpacing = 11;

        /// <summary>
        /// Recomputed each frame in DrawFadedSplash from the matching alpha fields.
        /// </summary>
        Color txCenturionColor;
        Color txLoadPage1Color;
        Color txLoadPage2Color;
        Color txLoadPage3Color;

        /// <summary>
        /// Rectangle for the large countdown digit, rebuilt in DrawCountDown from screen
        /// percentages.
        /// </summary>
        Rectangle raCountDown;
        int cdLeft;
        int cdTop;
        int cdWidth;
        int cdHeight;

        /// <summary>
        /// Moment play should begin. DrawGameLobbySceneLoaded sets it five seconds ahead, and
        /// DrawCountDown counts toward it.
        /// </summary>
        DateTime gameStartTime = DateTime.Now;
        Menu_Selection_Manager MyMainMenuSelectionManager { get; set; }
        Menu_Selection_Manager MyGameTypeSelectionManager { get; set; }
        Menu_Selection_Manager MyDifficultyLevelSelectionManager { get; set; }
        Menu_Selection_Manager MyGameLobbySelectionManager { get; set; }
        /// <summary>
        /// When false, DisplayGamersSignedIn is skipped and no scoreboard is drawn; it is exposed
        /// through the DrawPlayers property.
        /// </summary>
        bool drawPlayers = true;
        Option_Menu MyOptionMenu { get; set; }

        /// <summary>
        /// Insult picked locally and waiting to go into the next outgoing packet; -1 means none. It
        /// is a short because the receiving side reads the field with ReadInt16. insultIdx is the
        /// image index actually being displayed.
        /// </summary>
        short insultNumber = -1;
        int insultIdx;
        Color insultDisplayColor = Color.White;
        short complimentNumber = -1;
        int complimentIdx;
        Color complimentDisplayColor = Color.White;
        /// <summary>
        /// Built in LoadContent. UpdateGamePlay feeds it kills, and the scoreboard code draws it.
        /// </summary>
        KillStatus MyKillStatus { get; set; }
        Random random = new Random();
        bool showHelp;

        /// <summary>
        /// Creates the graphics device manager and adds the gamer services component;
        /// Gamer.SignedInGamers and Guide need that component. It also requests a 1920x1080 back
        /// buffer.
        /// </summary>
        public OutpostDefender()
        {
            graphics = new GraphicsDeviceManager(this);
            // Content.Load paths such as "Textures/Digits/0" are resolved under this root folder.
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
            MySignedInGamer = null;
            MyNetworkSession = null;
            MyPacketReader = new PacketReader();
            MyPacketWriter = new PacketWriter();
            graphics.PreferredBackBufferHeight = 1080;
            graphics.PreferredBackBufferWidth = 1920;
            graphics.ApplyChanges();
        }

        /// <summary>
        /// Picks a starting session type from the saved online option. CreateSession and FindGame
        /// choose the type again when they run, also checking the gamer's online privilege.
        /// </summary>
        protected override void Initialize()
        {
            if(Program.OptionStates.OnlineSession.MyState)
            {
                MyNetworkSessionType = NetworkSessionType.PlayerMatch;
            }
            if(!Program.OptionStates.OnlineSession.MyState)
            {
                MyNetworkSessionType = NetworkSessionType.SystemLink;
            }
            // base.Initialize must run last; it is what makes the framework call LoadContent.
            base.Initialize();
        }
        /// <summary>
        /// Draws the loading screen as stacked layers. The menu splash goes at the bottom, then
        /// load page 3 inset, page 2, page 1, and the centurion splash on top. Each layer is tinted
        /// by its own fade level.
        /// </summary>
        private void DrawFadedSplash()
        {
            MySpriteBatch.Begin();
            // A Vector4 with every channel set to the alpha gives a premultiplied color: at 0.5
            // the texture is drawn half-dark and half-transparent, so it fades toward whatever is
            // beneath it.
            txCenturionColor = new Color(new Vector4(txCenturionAlpha));
            txLoadPage1Color = new Color(new Vector4(txLoadPage1Alpha));
            txLoadPage2Color = new Color(new Vector4(txLoadPage2Alpha));
            txLoadPage3Color = new Color(new Vector4(txLoadPage3Alpha));

            // These textures are loaded at passes 12 to 24 of LoadContentSegments. Waiting until
            // pass 101 guarantees they exist before the first draw uses them.
            if (passNum > 100)
            {
                MySpriteBatch.Draw(Program.Textures.Menus.Main.txSplash, new Rectangle(0, 0, ScreenWidth, ScreenHeight), Color.White);
                // Load page 3 is inset at 15 percent from the left and 20 percent from the top, at
                // 70 percent size. At 1920x1080 that is the rectangle (288, 216, 1344, 756).
                if (txLoadPage3Alpha > 0.05f) MySpriteBatch.Draw(txLoadPage3, new Rectangle(15 * ScreenWidth / 100, 20 * ScreenHeight / 100, 70 * ScreenWidth / 100, 70 * ScreenHeight / 100), txLoadPage3Color);
                if (txLoadPage2Alpha > 0.05f) MySpriteBatch.Draw(txLoadPage2, new Rectangle(0, 0, ScreenWidth, ScreenHeight), txLoadPage2Color);
                if (txLoadPage1Alpha > 0.05f) MySpriteBatch.Draw(txLoadPage1, new Rectangle(0, 0, ScreenWidth, ScreenHeight), txLoadPage1Color);
            }
            // The centurion splash is loaded in LoadContent, so it can be drawn from pass 0. At
            // 1920x1080 its rectangle is (9, 0, 1900, 1080).
            if (txCenturionAlpha > 0.05f) MySpriteBatch.Draw(txCenturion, new Rectangle(5 * ScreenWidth/1000, 0, 99 * ScreenWidth/100, ScreenHeight), txCenturionColor);
            MySpriteBatch.End();
        }
        /// <summary>
        /// Called from Draw once per frame while the state is LoadContent. It draws the splash,
        /// advances the fades, loads at most one asset for the current pass number, and then
        /// increments passNum. Spreading loads over frames keeps the splash animating instead of
        /// freezing during a single long load.
        /// </summary>
        private void LoadContentSegments()
        {
            DrawFadedSplash();
            
            // Hands over to the main menu from pass 941 on. By then the last load case (804) has
            // run and load page 3, which begins fading after pass 840, has gone below its 0.05
            // draw threshold.
            if (passNum > 940)
            {
                Program.MyGameState = GameState.InitializeMainMenu;
            }
            // The centurion fade starts at pass 151. Falling 0.01 per pass from 1, it drops below
            // 0.05 about 96 passes later, around pass 247, and DrawFadedSplash then stops drawing
            // it.
            if (passNum > 150 && txCenturionAlpha > 0.01f)
            {
                txCenturionAlpha -= 0.01f;
            }
            // Load pages 1, 2 and 3 fade in turn after passes 390, 600 and 840. Each one uncovers
            // the layer drawn beneath it.
            if (passNum > 390 && txLoadPage1Alpha > 0.01f)
            {
                txLoadPage1Alpha -= 0.01f;
            }
            if (passNum > 600 && txLoadPage2Alpha > 0.01f)
            {
                txLoadPage2Alpha -= 0.01f;
            }
            if (passNum > 840 && txLoadPage3Alpha > 0.01f)
            {
                txLoadPage3Alpha -= 0.01f;
            }
            // Only multiples of four have cases, so three of every four passes load nothing. Each
            // list is created on one pass and filled on the following passes. Items are appended
            // in order, so their list index is their load order.
            switch (passNum)
            {
                // The menu music is loaded at pass 4 so that pass 8 can start playing it while
                // loading continues.
                case  4: Program.Sounds.Quantum.Load(); break;                                          // 8 ticks                       
                case  8: Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry); break;                  // 8 ticks
                // The three load pages and the menu splash are loaded by pass 24, well before
                // DrawFadedSplash starts drawing them after pass 100.
                case 12: txLoadPage1 = Content.Load<Texture2D>("Textures/Menus/Load Page 1"); break;   // 8 ticks
                case 16: txLoadPage2 = Content.Load<Texture2D>("Textures/Menus/Load Page 2"); break;   // 8 ticks
                case 20: txLoadPage3 = Content.Load<Texture2D>("Textures/Menus/ODL Controls"); break;  // 8 ticks
                case 24: Program.Textures.Menus.Main.txSplash = Content.Load<Texture2D>("Textures/Menus/Main/Main Menu Splash"); break;   // 4 ticks
                // Compliment images are shown by index through complimentIdx, and a received
                // compliment number is valid only when it is below this list's count.
                case 28: Program.Textures.Compliments = new List<Texture2D>(); break;                 // 4 ticks
                case 32: Program.Textures.Compliments.Add(Content.Load<Texture2D>("Textures/Compliments/GG")); break;                   // 4 ticks
                case 36: Program.Textures.Compliments.Add(Content.Load<Texture2D>("Textures/Compliments/Well Played")); break;           // 4 ticks
                case 40: Program.Textures.Compliments.Add(Content.Load<Texture2D>("Textures/Compliments/Nice Shot")); break;             // 4 ticks
                case 44: Program.Textures.Compliments.Add(Content.Load<Texture2D>("Textures/Compliments/Good Fight")); break;            // 4 ticks
                // Insult images are indexed the same way as compliments; DrawGamePlay cycles
                // insultIdx through this list's count.
                case 48: Program.Textures.Insults = new List<Texture2D>(); break;                     // 4 ticks                                                        
                case 52: Program.Textures.Insults.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Insults/Git Gud Scrub")); break;  // 4 ticks
                case 56: Program.Textures.Insults.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Insults/Get Rekt")); break;       // 4 ticks
                case 60: Program.Textures.Insults.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Insults/U suk N00b")); break;    // 4 ticks
                case 64: Program.Textures.Insults.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Insults/PWND")); break;          // 4 ticks
                // Digits must end up with the "0" image at index 0 through "9" at index 9. The
                // scoreboard draws Digits[n] for a digit value n, so the ten adds below must stay
                // in this order.
                case 68: Program.Textures.AlphaNumeric.Digits = new List<Texture2D>(); break;          // 4 ticks                                                                                            
                case 72: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/0")); break;  // 4 ticks
                case 76: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/1")); break;  // 4 ticks
                case 80: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/2")); break;  // 4 ticks
                case 84: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/3")); break;  // 4 ticks
                case 88: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/4")); break;  // 4 ticks
                case 92: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/5")); break;  // 4 ticks
                case 96: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/6")); break;  // 4 ticks
                case 100: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/7")); break; // 4 ticks
                case 104: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/8")); break; // 4 ticks
                case 108: Program.Textures.AlphaNumeric.Digits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/9")); break; // 4 ticks
                // Upper-case letters are appended A to Z, so index 0 is A and index 25 is Z.
                case 112: Program.Textures.AlphaNumeric.UpperCase = new List<Texture2D>(); break;      // 4 ticks
                case 116: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/A")); break; // 4 ticks
                case 120: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/B")); break; // 4 ticks
                case 124: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/C")); break; // 4 ticks
                case 128: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/D")); break; // 4 ticks
                case 132: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/E")); break; // 4 ticks
                case 136: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/F")); break; // 4 ticks
                case 140: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/G")); break; // 4 ticks
                case 144: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/H")); break; // 4 ticks
                case 148: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/I")); break; // 4 ticks
                case 152: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/J")); break; // 4 ticks
                case 156: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/K")); break; // 4 ticks
                case 160: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/L")); break; // 4 ticks
                case 164: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/M")); break; // 4 ticks
                case 168: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/N")); break; // 4 ticks
                case 172: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/O")); break; // 4 ticks
                case 176: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/P")); break; // 4 ticks
                case 180: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/Q")); break; // 4 ticks
                case 184: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/R")); break; // 4 ticks
                case 188: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/S")); break; // 4 ticks
                case 192: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/T")); break; // 4 ticks
                case 196: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/U")); break; // 4 ticks
                case 200: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/V")); break; // 4 ticks
                case 204: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/W")); break; // 4 ticks
                case 208: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/X")); break; // 4 ticks
                case 212: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/Y")); break; // 4 ticks
                case 216: Program.Textures.AlphaNumeric.UpperCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Upper Case/Z")); break; // 4 ticks
                // Lower-case letters are appended in the same A to Z order as the upper-case list.
                case 220: Program.Textures.AlphaNumeric.LowerCase = new List<Texture2D>(); break;      // 4 ticks
                case 224: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/A1")); break; // 4 ticks
                case 228: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/B1")); break; // 4 ticks
                case 232: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/C1")); break; // 4 ticks
                case 236: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/D1")); break; // 4 ticks
                case 240: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/E1")); break; // 4 ticks
                case 244: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/F1")); break; // 4 ticks
                case 248: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/G1")); break; // 4 ticks
                case 252: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/H1")); break; // 4 ticks
                case 256: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/I1")); break; // 4 ticks
                case 260: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/J1")); break; // 4 ticks
                case 264: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/K1")); break; // 4 ticks
                case 268: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/L1")); break; // 4 ticks
                case 272: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/M1")); break; // 4 ticks
                case 276: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/N1")); break; // 4 ticks
                case 280: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/O1")); break; // 4 ticks
                case 284: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/P1")); break; // 4 ticks
                case 288: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/Q1")); break; // 4 ticks
                case 292: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/R1")); break; // 4 ticks
                case 296: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/S1")); break; // 4 ticks
                case 300: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/T1")); break; // 4 ticks
                case 304: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/U1")); break; // 4 ticks
                case 308: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/V1")); break; // 4 ticks
                case 312: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/W1")); break; // 4 ticks
                case 316: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/X1")); break; // 4 ticks
                case 320: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/Y1")); break; // 4 ticks
                case 324: Program.Textures.AlphaNumeric.LowerCase.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Alpha Numeric/Lower Case/Z1")); break; // 4 ticks
                case 328: Program.Textures.Menus.Main.txHostGame = Content.Load<Texture2D>("Textures/Menus/Main/Host Online"); break;                           // 4 ticks
                case 332: Program.Textures.Menus.Main.txJoinGame = Content.Load<Texture2D>("Textures/Menus/Main/Find Match"); break;                           // 4 ticks
                case 336: Program.Textures.Menus.Main.txExitGame = Content.Load<Texture2D>("Textures/Menus/Main/Exit Game"); break;                            // 4 ticks
                case 340: Program.Textures.Menus.Main.txSplash = Content.Load<Texture2D>("Textures/Menus/Main/Main Menu Splash"); break;                        // 4 ticks
                case 344: Program.Textures.Menus.Main.txOptions = Content.Load<Texture2D>("Textures/Menus/Main/Options"); break;                               // 4 ticks
                case 348: Program.Textures.Menus.txMatchesOnLine = Content.Load<Texture2D>("Textures/Menus/Main/Matches Online"); break;                       // 4 ticks
                case 352: Program.Textures.Menus.txMatchesInPlayList = Content.Load<Texture2D>("Textures/Menus/Matches In Playlist"); break;                   // 4 ticks
                case 356: Program.Textures.Menus.txContact = Content.Load<Texture2D>("Textures/Menus/Main/Questions Comments Complaints"); break;              // 4 ticks
                case 360: Program.Textures.Menus.Lobby.txDifficultyMenu = Content.Load<Texture2D>("Textures/Menus/Lobby/Difficulty Menu"); break;              // 4 ticks
                case 364: Program.Textures.Menus.Lobby.txNotReady = Content.Load<Texture2D>("Textures/Menus/Lobby/Not Ready"); break;                          // 4 ticks
                case 368: Program.Textures.Menus.Lobby.txIsReady = Content.Load<Texture2D>("Textures/Menus/Lobby/Is Ready"); break;                            // 4 ticks
                case 372: Program.Textures.Menus.Lobby.txReadyUp = Content.Load<Texture2D>("Textures/Menus/Lobby/Ready Up"); break;                            // 4 ticks
                case 376: Program.Textures.Menus.Lobby.txSplash = Content.Load<Texture2D>("Textures/Menus/Lobby/Lobby Splash"); break;                          // 4 ticks
                case 380: Program.Textures.Radar.txBase = Content.Load<Texture2D>("Textures/vi Panel/Radar"); break;                                           // 4 ticks
                case 384: Program.Textures.Radar.txDot = Content.Load<Texture2D>("Textures/Radar/White Dot"); break;                                        // 4 ticks
                case 388: Program.Textures.Radar.txTriangle = Content.Load<Texture2D>("Textures/Radar/White Triangle"); break;                              // 4 ticks
                case 392: Program.Textures.RefillingZones.txCanReLaser = Content.Load<Texture2D>("Textures/Refilling Zones/Press B For Lasers"); break;      // 4 ticks
                case 396: Program.Textures.RefillingZones.txCanReMissile = Content.Load<Texture2D>("Textures/Refilling Zones/Press B For Missiles"); break;   // 4 ticks
                case 400: Program.Textures.Players.txWhiteBar = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Players/White Bar"); break;       // 4 ticks
                case 404: Program.Textures.Players.txStar = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Players/Star"); break;               // 4 ticks
                case 408: Program.Textures.Players.txSkull = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Players/Skull"); break;             // 4 ticks
                case 412: Program.Textures.Players.txCrown = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Players/Crown"); break;             // 4 ticks
                case 416: Program.Textures.AlphaNumeric.Slash = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Slash"); break;           // 4 ticks
                // Only six italic digits, 0 to 5, are loaded. DrawCountDown clamps its index to
                // that range before drawing ItalicDigits[Seconds].
                case 420: Program.Textures.AlphaNumeric.ItalicDigits = new List<Texture2D>(); break;  // 4 ticks                                                                                            
                case 424: Program.Textures.AlphaNumeric.ItalicDigits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Italic/0")); break;    // 4 ticks
                case 428: Program.Textures.AlphaNumeric.ItalicDigits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Italic/1")); break;    // 4 ticks
                case 432: Program.Textures.AlphaNumeric.ItalicDigits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Italic/2")); break;    // 4 ticks
                case 436: Program.Textures.AlphaNumeric.ItalicDigits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Italic/3")); break;    // 4 ticks
                case 440: Program.Textures.AlphaNumeric.ItalicDigits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Italic/4")); break;    // 4 ticks
                case 444: Program.Textures.AlphaNumeric.ItalicDigits.Add(Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Digits/Italic/5")); break;    // 4 ticks
                case 448: Program.Textures.ExperienceLevel.txAdept = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Experience Level/Adept"); break;          // 4 ticks
                case 452: Program.Textures.ExperienceLevel.txElite = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Experience Level/Elite"); break;          // 4 ticks
                case 456: Program.Textures.ExperienceLevel.txExperienced = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Experience Level/Experienced"); break;// 4 ticks
                case 460: Program.Textures.ExperienceLevel.txNewRecruit = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Experience Level/New Recruit"); break;  // 4 ticks
                case 464: Program.Textures.ExperienceLevel.txRookie = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Experience Level/Rookie"); break;            // 4 ticks
                case 468: Program.Textures.ExperienceLevel.txValiant = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Experience Level/Valiant"); break;          // 4 ticks
                case 472: Program.Textures.GameStatus.txHideHelp = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/A - Hide Help"); break;             // 4 ticks
                case 476: Program.Textures.GameStatus.txShowHelp = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/A - Show Help"); break;             // 4 ticks
                case 480: Program.Textures.GameStatus.txCloseMatch = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/Y - Close Match"); break;         // 4 ticks
                case 484: Program.Textures.GameStatus.txOpenMatch = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/Y - Open Match"); break;           // 4 ticks
                case 488: Program.Textures.GameStatus.txCooperative = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/Cooperative"); break;               // 4 ticks
                case 492: Program.Textures.GameStatus.txFreeForAll = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/Free For All"); break;               // 4 ticks
                case 496: Program.Textures.GameStatus.txTeamDeathMatch = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/Team Death Match"); break;       // 4 ticks
                case 500: Program.Textures.GameStatus.txPressForBoostedSpeed = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/LS Press To Boost Speed"); break;     // 4 ticks
                case 504: Program.Textures.GameStatus.txReleaseForNormalSpeed = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Game Status/LS Release For Normal Speed"); break; // 4 ticks
                // The second music set is loaded here, ahead of its use when DrawCountDown
                // switches songs at the start of play.
                case 508: Program.Sounds.Synthasia.Load(); break;
                case 512: Program.Textures.InstrumentPanel.txLaserBar = Content.Load<Texture2D>("Textures/vi Panel/Lazer Gauge Bar"); break;                    // 4 ticks
                case 516: Program.Textures.InstrumentPanel.txMissileBar = Content.Load<Texture2D>("Textures/vi Panel/Missile Gauge Bar"); break;                 // 4 ticks
                case 520: Program.Textures.FuelGauge.GaugeBase = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/vi Panel/Fuel Gauge Base"); break;           // 4 ticks
                case 524: Program.Textures.FuelGauge.GaugeCenter = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/vi Panel/Fuel Gauge Center"); break;         // 4 ticks
                case 528: Program.Textures.FuelGauge.GaugeNeedle = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Fuel Gauge/Fuel Gauge Needle2"); break;       // 4 ticks
                case 532: Program.Textures.InstrumentPanel.txBackPanel = Content.Load<Texture2D>("Textures/vi Panel/Control Panel30"); break;                   // 4 ticks
                case 536: Program.Textures.InstrumentPanel.txAltitudeGauge = Content.Load<Texture2D>("Textures/vi Panel/Altitude Gauge"); break;                // 4 ticks
                case 540: Program.Textures.InstrumentPanel.txVelocityGauge = Content.Load<Texture2D>("Textures/vi Panel/Velocity Gauge"); break;                // 4 ticks
                case 544: Program.Textures.InstrumentPanel.txLaserGaugeBase = Content.Load<Texture2D>("Textures/vi Panel/Lazer Gauge Base"); break;             // 4 ticks
                case 548: Program.Textures.InstrumentPanel.txMissileGaugeBase = Content.Load<Texture2D>("Textures/vi Panel/Lazer Gauge Base"); break;           // 4 ticks
                case 552: Program.Textures.InstrumentPanel.txRonaldRayGun = Content.Load<Texture2D>("Textures/vi Panel/Ronald"); break;                         // 4 ticks
                case 556: Program.Textures.InstrumentPanel.txRetroRocket = Content.Load<Texture2D>("Textures/vi Panel/Rocket"); break;                         // 4 ticks
                case 560: Program.Textures.InstrumentPanel.txGaugeMarkers = Content.Load<Texture2D>("Textures/vi Panel/Lazer Gauge Markers"); break;            // 4 ticks
                case 564: Program.Textures.InstrumentPanel.txLeftButton = Content.Load<Texture2D>("Textures/vi Panel/Left Button"); break;                      // 4 ticks
                case 568: Program.Textures.InstrumentPanel.txRightButton = Content.Load<Texture2D>("Textures/vi Panel/Right Button"); break;                    // 4 ticks
                case 572: Program.Textures.InstrumentPanel.txConsoleSide = Content.Load<Texture2D>("Textures/vi Panel/Console Side"); break;                    // 4 ticks
                case 576: Program.Textures.InstrumentPanel.txLeftTrigger = Content.Load<Texture2D>("Textures/vi Panel/Left Trigger"); break;                    // 4 ticks
                case 580: Program.Textures.InstrumentPanel.txRightTrigger = Content.Load<Texture2D>("Textures/vi Panel/Right Trigger"); break;                  // 4 ticks
                case 584: Program.Textures.Menus.MatchType.txCooperative = Content.Load<Texture2D>("Textures/Menus/Match Type/Cooperative"); break;              // 4 ticks
                case 588: Program.Textures.Menus.MatchType.txFreeForAll = Content.Load<Texture2D>("Textures/Menus/Match Type/Free For All"); break;              // 4 ticks
                case 592: Program.Textures.Menus.MatchType.txTeamDeathMatch = Content.Load<Texture2D>("Textures/Menus/Match Type/Team Death Match"); break;      // 4 ticks
                case 596: Program.Textures.Menus.MatchType.txMainMenu = Content.Load<Texture2D>("Textures/Menus/Match Type/Main Menu"); break;                  // 4 ticks
                case 600: Program.Textures.Menus.MatchType.txSplash = Content.Load<Texture2D>("Textures/Menus/Match Type/Match Type Splash"); break;            // 4 ticks
                case 604: Program.Textures.MissionStatus.txDeathByCollision = Content.Load<Texture2D>("Textures/Mission Status/Death By Collision"); break;    // 4 ticks
                case 608: Program.Textures.MissionStatus.txDefeatByAlien = Content.Load<Texture2D>("Textures/Mission Status/Defeat By Alien Menace"); break;   // 4 ticks
                case 612: Program.Textures.MissionStatus.txDefeatByRival = Content.Load<Texture2D>("Textures/Mission Status/Defeat By Rival Player"); break;   // 4 ticks
                case 616: Program.Textures.MissionStatus.txFriendMarker = Content.Load<Texture2D>("Textures/Mission Status/Friend Marker"); break;              // 4 ticks
                case 620: Program.Textures.MissionStatus.txFuelDepleted = Content.Load<Texture2D>("Textures/Mission Status/Fuel Depleted"); break;              // 4 ticks
                case 624: Program.Textures.MissionStatus.txNearOutOfBounds = Content.Load<Texture2D>("Textures/Mission Status/Leaving Battlespace"); break;     // 4 ticks
                case 628: Program.Textures.MissionStatus.txLockedOnCanFire = Content.Load<Texture2D>("Textures/Mission Status/Locked On"); break;               // 4 ticks
                case 632: Program.Textures.MissionStatus.txMissionFailure = Content.Load<Texture2D>("Textures/Mission Status/Mission Defeat"); break;           // 4 ticks
                case 636: Program.Textures.MissionStatus.txMissionSuccess = Content.Load<Texture2D>("Textures/Mission Status/Mission Success"); break;         // 4 ticks
                case 640: Program.Textures.MissionStatus.txRoundCompleteMessage = Content.Load<Texture2D>("Textures/Mission Status/Round Complete"); break;    // 4 ticks
                case 644: Program.Textures.MissionStatus.txRoundNumberLabel = Content.Load<Texture2D>("Textures/Mission Status/Rounds Label"); break;          // 4 ticks
                case 648: Program.Textures.MissionStatus.txOutOfBounds = Content.Load<Texture2D>("Textures/Mission Status/You Left The Battle Space"); break;  // 4 ticks
                case 652: Program.Textures.MissionStatus.txMissionPointsLabel = Content.Load<Texture2D>("Textures/Mission Status/Mission Success Points"); break;        // 4 ticks
                case 656: Program.Textures.MissionStatus.txLowFuelMessage = Content.Load<Texture2D>("Textures/Mission Status/Fuel Low"); break;              // 4 ticks
                case 660: Program.Textures.MissionStatus.txLasersDepletedMessage = Content.Load<Texture2D>("Textures/Mission Status/Lasers Depleted"); break;        // 4 ticks
                case 664: Program.Textures.MissionStatus.txMissilesDepletedMessage = Content.Load<Texture2D>("Textures/Mission Status/Missiles Depleted"); break;      // 4 ticks
                case 668: Program.Textures.MissionStatus.txMissilesDepletedMessage = Content.Load<Texture2D>("Textures/Mission Status/Missiles Depleted"); break;      // 4 ticks
                case 672: Program.Textures.MissionStatus.txLockedOnLevel1 = Content.Load<Texture2D>("Textures/Mission Status/Lock On Circle 1"); break;    // 4 ticks
                case 676: Program.Textures.MissionStatus.txLockedOnLevel2 = Content.Load<Texture2D>("Textures/Mission Status/Lock On Circle 2"); break;    // 4 ticks
                case 680: Program.Textures.MissionStatus.txLockedOnLevel3 = Content.Load<Texture2D>("Textures/Mission Status/Lock On Circle 3"); break;    // 4 ticks
                case 684: Program.Textures.Menus.DifficultyLevel.txAdept = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Adept"); break;                 // 4 ticks
                case 688: Program.Textures.Menus.DifficultyLevel.txElite = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Elite"); break;                 // 4 ticks
                case 692: Program.Textures.Menus.DifficultyLevel.txExperienced = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Experienced"); break;    // 4 ticks
                case 696: Program.Textures.Menus.DifficultyLevel.txNewRecruit = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/New Recruit"); break;      // 4 ticks
                case 700: Program.Textures.Menus.DifficultyLevel.txNone = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/None"); break;                   // 4 ticks
                case 704: Program.Textures.Menus.DifficultyLevel.txRookie = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Rookie"); break;                // 4 ticks
                case 708: Program.Textures.Menus.DifficultyLevel.txValiant = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Valiant"); break;              // 4 ticks
                case 712: Program.Textures.Menus.DifficultyLevel.txMatchMenu = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Find Match"); break;         // 4 ticks
                case 716: Program.Textures.Menus.DifficultyLevel.txSplash = Content.Load<Texture2D>("Textures/Menus/Difficulty Level/Difficulty Menu Splash"); break; // 4 ticks
                case 720: Program.Textures.Help.txFullScreenHelp = Program.MyOutpostDefender.Content.Load<Texture2D>("Textures/Help/Full Screen Help"); break;             // 4 ticks
                case 724: Program.Textures.Menus.Options.txButtonFire = Content.Load<Texture2D>("Textures/Menus/Options/Firing Method RB LB"); break;                     // 4 ticks
                case 728: Program.Textures.Menus.Options.txTriggerFire = Content.Load<Texture2D>("Textures/Menus/Options/Firing Method RT LT"); break;                   // 4 ticks
                case 732: Program.Textures.Menus.Options.txInversionOff = Content.Load<Texture2D>("Textures/Menus/Options/Look Inversion Off"); break;                   // 4 ticks
                case 736: Program.Textures.Menus.Options.txInversionOn = Content.Load<Texture2D>("Textures/Menus/Options/Look Inversion On"); break;                    // 4 ticks
                case 740: Program.Textures.Menus.Options.txMusicOff = Content.Load<Texture2D>("Textures/Menus/Options/Music Off"); break;                              // 4 ticks
                case 744: Program.Textures.Menus.Options.txMusicOn = Content.Load<Texture2D>("Textures/Menus/Options/Music On"); break;                                // 4 ticks
                case 748: Program.Textures.Menus.Options.txOnlineSession = Content.Load<Texture2D>("Textures/Menus/Options/Match Type Online"); break;                 // 4 ticks
                case 752: Program.Textures.Menus.Options.txSplash = Content.Load<Texture2D>("Textures/Menus/Options/ODO Options Splash"); break;                       // 4 ticks
                case 756: Program.Textures.Menus.Options.txSystemLinkSession = Content.Load<Texture2D>("Textures/Menus/Options/Match Type System Link"); break;         // 4 ticks
                case 760: Program.Textures.Menus.Options.txMainMenu = Content.Load<Texture2D>("Textures/Menus/Options/Return To Main Menu"); break;                     // 4 ticks
                case 764: Program.Textures.Npcs.txAlium = Content.Load<Texture2D>("Textures/Npcs/Alium"); break;                                                         // 4 ticks
                case 768: Program.Textures.Npcs.txHunterMissile = Content.Load<Texture2D>("Textures/Npcs/Hunter"); break;                                               // 4 ticks
                // Sound effects are loaded the same way as textures, with one Content.Load per
                // pass into a Program.Sounds field.
                case 772: Program.Sounds.TrackingMissileActive = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Tracking Missile Active"); break;           // 4 ticks
                case 776: Program.Sounds.HumanMissileLaunch = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Human Missile Launching"); break;              // 4 ticks
                case 780: Program.Sounds.HumanMissileExplosion = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Human Missile Exploding"); break;           // 4 ticks
                case 784: Program.Sounds.AlienMissileBeep = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Alien Missile Beep"); break;                   // 4 ticks
                case 788: Program.Sounds.AlienMissileExplosion = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Alien Missile Exploding"); break;           // 4 ticks
                case 792: Program.Sounds.AlienMissileLaunch = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Alien Missile Launching"); break;              // 4 ticks
                case 796: Program.Sounds.LaserBeamFiring = Program.MyOutpostDefender.Content.Load<SoundEffect>("Sounds/Laser Firing"); break;                            // 4 ticks
                // This splash is the background that DrawReturnToMainMenu draws for every error
                // state.
                case 800: Program.Textures.Menus.txError = Content.Load<Texture2D>("Textures/Menus/Splash 2"); break;                  // 4 ticks
                case 804: Program.Textures.Menus.txCurrentlyPlayingTrialVersion = Content.Load<Texture2D>("Textures/Menus/Currently Playing Trial Version"); break; // 4 ticks
            }
            // The switch sees the value before this increment. The case labelled 4 therefore runs
            // on the fifth call, and passNum also counts the frames spent on the loading screen.
            passNum++;            
        }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }

        /// <summary>
        /// Runs once after Initialize. It sets up drawing, loads the font and the first splash, and
        /// fixes the insult rectangle. Everything else is loaded frame by frame in
        /// LoadContentSegments.
        /// </summary>
        protected override void LoadContent()
        {
            MySpriteBatch = new SpriteBatch(GraphicsDevice);
            MySpriteFont = Content.Load<SpriteFont>("Fonts/Segoe 16");

            // Every layout in this class is a percentage of these two values, so all rectangles
            // follow the viewport actually granted rather than the 1920x1080 request.
            ScreenWidth = GraphicsDevice.Viewport.Width;
            ScreenHeight = GraphicsDevice.Viewport.Height;

            // Loaded here rather than in LoadContentSegments because DrawFadedSplash draws it from
            // the very first pass.
            txCenturion = Content.Load<Texture2D>("Textures/Menus/Centurion Splash");

            // The insult and compliment rectangle is 5 percent from the left, 25 percent down, and
            // 20 by 5 percent in size. At 1920x1080 that is (96, 270, 384, 54).
            int left = 5 * ScreenWidth / 100;
            int top = 25 * ScreenHeight / 100;
            int width = 20 * ScreenWidth / 100;
            int height = 5 * ScreenHeight / 100;
            raInsults = new Rectangle(left, top, width, height);
            MyKillStatus = new KillStatus(this);
        }
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Subscribed by RegisterEvents and raised from inside MyNetworkSession.Update during
        /// Update. It tags the new gamer with a Game_Player and then rebuilds
        /// Program.MyGamePlayerCollection over all gamers in session order.
        /// </summary>
        private void session_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            // Any Game_Player attached to the joining gamer's Tag is replaced. The joiner always
            // goes through the IsReset check below with a freshly constructed object.
            e.Gamer.Tag = new Game_Player(MyNetworkSession, e.Gamer);

            // The collection is replaced before the completion check, so after a finished match a
            // join leaves it empty.
            Program.MyGamePlayerCollection = new List<Game_Player>();
            if (!Program.GameCompleted)
            {
                for (int i = 0; i < MyNetworkSession.AllGamers.Count; i++)
                {
                    NetworkGamer gamer = MyNetworkSession.AllGamers[i];
                    var player = gamer.Tag as Game_Player;
                    // Covers gamers whose Tag holds no Game_Player. A player object is created and
                    // reset, and a local gamer's object becomes Program.MyLocalGamePlayer.
                    if (player == null)
                    {
                        player = new Game_Player(MyNetworkSession, gamer) { MyNetworkGamer = gamer };

                        if (gamer.IsLocal)
                        {
                            Program.MyLocalGamePlayer = player;
                        }

                        player.Reset();
                    }

                    // Any player whose Reset has not taken effect is rebuilt from scratch. After
                    // this block every listed player has been reset.
                    if (!player.IsReset)
                    {
                        player = new Game_Player(MyNetworkSession, gamer) { MyNetworkGamer = gamer };

                        if (gamer.IsLocal)
                        {
                            Program.MyLocalGamePlayer = player;
                        }

                        player.Reset();
                    }

                    player.MyNetworkGamer = gamer;
                    // The model is chosen by position in AllGamers. The same index later picks the
                    // scoreboard row, and in team death match the team.
                    player.SetModel((short)i);
                    player.MyGamerTag = new AlphaNumeric(gamer.Gamertag, GraphicsDevice);

                    // Writes the possibly new object back so that later lookups through gamer.Tag,
                    // such as FindGamePlayerByID and packet handling, find this instance.
                    gamer.Tag = player;
                    
                    Program.MyGamePlayerCollection.Add(player);
                }
            }
        }
        /// <summary>
        /// Raised from inside MyNetworkSession.Update when a gamer leaves. It rebuilds the
        /// collection from the remaining gamers so that positions, models and rows close the gap.
        /// </summary>
        private void session_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            Program.MyGamePlayerCollection = new List<Game_Player>();
            if (!Program.GameCompleted)
            {
                for (int i = 0; i < MyNetworkSession.AllGamers.Count; i++)
                {
                    NetworkGamer gamer = MyNetworkSession.AllGamers[i];
                    // Relies on session_GamerJoined having put a Game_Player in every remaining
                    // gamer's Tag. The fields read next dereference it without a null check.
                    var player = gamer.Tag as Game_Player;

                    // The score and ammunition are saved before the managers are replaced, because
                    // the new managers below start without these counts.
                    float MyScore = player.MyScore;
                    int MissilesRemaining = player.MyTrackingMissileManager.MissilesRemaining;
                    int LaserBeamsRemaining = player.MyLaserBeamManager.LaserBeamsRemaining;

                    player.MyNetworkGamer = gamer;
                    player.SetModel((short)i);
                    // Every remaining player gets new missile and laser managers tied to it. Only
                    // the local player's counts are restored afterwards.
                    player.MyTrackingMissileManager = new Tracking_Missile_Manager(player);
                    player.MyLaserBeamManager = new Laser_Beam_Manager(player);

                    // Restores the saved score and ammunition for the local player only. Remote
                    // players' scores are overwritten by their next packet anyway.
                    if (gamer.IsLocal)
                    {
                        Program.MyLocalGamePlayer = player;
                        player.MyScore = MyScore;
                        // The counts are added only when positive. For example, 3 missiles left
                        // become AddMissiles(3) on the empty manager, and 0 adds nothing.
                        if (MissilesRemaining > 0)
                        {
                            player.MyTrackingMissileManager.AddMissiles(MissilesRemaining);
                        }
                        if (LaserBeamsRemaining > 0)
                        {
                            player.MyLaserBeamManager.AddLaserBeams(LaserBeamsRemaining);
                        }
                    }

                    player.SetModel((short)i);
                    player.MyGamerTag = new AlphaNumeric(gamer.Gamertag, GraphicsDevice);
                    
                    Program.MyGamePlayerCollection.Add(player);
                }
            }
        }
        private void session_GameStarted(object sender, GameStartedEventArgs e)
        {
        }
        private void session_GameEnded(object sender, GameEndedEventArgs e)
        {
        }
        private void session_SessionEnded(object sender, NetworkSessionEndedEventArgs e)
        {
        }
        /// <summary>
        /// Must run for every new session object. CreateSession and FindGame both call it, and a
        /// session without these handlers would never rebuild the player collection.
        /// </summary>
        private void RegisterEvents()
        {
            MyNetworkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(session_GamerJoined);
            MyNetworkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(session_GamerLeft);
            MyNetworkSession.GameStarted += new EventHandler<GameStartedEventArgs>(session_GameStarted);
            MyNetworkSession.GameEnded += new EventHandler<GameEndedEventArgs>(session_GameEnded);
            MyNetworkSession.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(session_SessionEnded);
        }
        NetworkSessionProperties MyNetworkSessionProperties { get; set; }
        /// <summary>
        /// Builds the property set that CreateSession advertises and FindGame searches with.
        /// Carrying the game type and difficulty as integers means a search only finds sessions
        /// created with the same two choices.
        /// </summary>
        private void SetSessionProperties()
        {
            MyNetworkSessionProperties = new NetworkSessionProperties();
            // SessionProperties values are used as slot numbers in the property set, so hosts and
            // joiners must use the same enum values.
            MyNetworkSessionProperties[(int)SessionProperties.GameType] = ((int)Program.MyGameType);
            MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = ((int)Program.MyNpcDifficultyLevel);
        }
        /// <summary>
        /// Hosts a new session. It does nothing without a signed-in gamer and discards any previous
        /// session first. On a NetworkException it sets CreateGameError and returns with the
        /// session still null. On success it enables host migration and joining in progress, and
        /// wires the event handlers.
        /// </summary>
        private void CreateSession()
        {
            if (MySignedInGamer == null)
            {
                return;
            }
            if (MyNetworkSession != null)
            {
                // Disposing first releases the earlier session, since only one may be active at a
                // time.
                MyNetworkSession.Dispose();
            }
            MyNetworkSession = null;

            SetSessionProperties();
            // The default is a local-network session. A player-match session is used only when
            // both the gamer's online privilege and the saved online option allow it.
            MyNetworkSessionType = NetworkSessionType.SystemLink;

            if ((MySignedInGamer.Privileges.AllowOnlineSessions) && Program.OptionStates.OnlineSession.MyState)
            {
                MyNetworkSessionType = NetworkSessionType.PlayerMatch;
            }
            try
            {
                // The arguments allow up to Program.MaxLocalGamers on this machine and four gamers
                // in total, with no private slots, and advertise the game-type and difficulty
                // properties.
                MyNetworkSession = NetworkSession.Create(MyNetworkSessionType, Program.MaxLocalGamers, maxGamers, privateGamerSlots, MyNetworkSessionProperties);
            }
            catch (NetworkException)
            {
                // Tells DrawCreatingMatch not to move on to the lobby. Draw then shows the
                // creation error screen.
                Program.MyGameState = GameState.CreateGameError;
                return;
            }
            // Host migration keeps the session alive if the host leaves. Joining in progress lets
            // gamers enter after play has started, and the host can turn that off with the Y
            // button during play.
            MyNetworkSession.AllowHostMigration = true;
            MyNetworkSession.AllowJoinInProgress = true;
            RegisterEvents();
        }
        /// <summary>
        /// Searches for a session with matching properties and joins the first result. It sets
        /// JoinGameError when none is found, and sets gameFound only when the join produced a
        /// session. It reads MySignedInGamer.Privileges without a null guard, so a gamer must
        /// already be signed in.
        /// </summary>
        private void FindGame()
        {
            if (MyNetworkSession != null)
            {
                MyNetworkSession.Dispose();
            }
            MyNetworkSession = null;
            // Clearing the previous search result means a later failure cannot leave an old list
            // behind.
            AvailableGames = null;

            SetSessionProperties();
            MyNetworkSessionType = NetworkSessionType.SystemLink;

            if ((MySignedInGamer.Privileges.AllowOnlineSessions) && Program.OptionStates.OnlineSession.MyState)
            {
                MyNetworkSessionType = NetworkSessionType.PlayerMatch;
            }
            // NetworkSession.Find blocks until the search completes. Its result is filtered by the
            // same type, local-gamer count and properties that CreateSession advertises.
            AvailableGames = NetworkSession.Find(MyNetworkSessionType, Program.MaxLocalGamers, MyNetworkSessionProperties);
            gameFound = false;

            int count = AvailableGames.Count;
            if (count == 0)
            {
                Program.MyGameState = GameState.JoinGameError;
                return;
            }
            // The first entry is taken; no other entry in the result list is considered.
            AvailableNetworkSession AvailableSession = AvailableGames[0];
            try
            {
                MyNetworkSession = NetworkSession.Join(AvailableSession);
            }
            catch (NetworkException)
            {
                // After a failed join MyNetworkSession stays null, so the check below leaves
                // gameFound false.
                Program.MyGameState = GameState.InitializeMainMenu;
            }
            // Handlers are attached only to a joined session, and gameFound is raised at the same
            // point so the caller can move to the lobby.
            if (MyNetworkSession != null)
            {
                RegisterEvents();
                gameFound = true;
            }
        }
        /// <summary>
        /// Called from Update while MySignedInGamer is null. It picks the lowest-numbered signed-in
        /// controller slot, from One to Four. If none is signed in, it opens the sign-in guide for
        /// one pane (when player one is not signed in and the guide is not showing) and checks the
        /// slots once more.
        /// </summary>
        private void GamerSignIn()
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] != null)
            {
                MySignedInGamer = Gamer.SignedInGamers[PlayerIndex.One];
                signedInGamerFound = true;
            }
            if (!signedInGamerFound)
            {
                if (Gamer.SignedInGamers[PlayerIndex.Two] != null)
                {
                    MySignedInGamer = Gamer.SignedInGamers[PlayerIndex.Two];
                    signedInGamerFound = true;
                }
            }
            if (!signedInGamerFound)
            {
                if (Gamer.SignedInGamers[PlayerIndex.Three] != null)
                {
                    MySignedInGamer = Gamer.SignedInGamers[PlayerIndex.Three];
                    signedInGamerFound = true;
                }
            }
            if (!signedInGamerFound)
            {
                if (Gamer.SignedInGamers[PlayerIndex.Four] != null)
                {
                    MySignedInGamer = Gamer.SignedInGamers[PlayerIndex.Four];
                    signedInGamerFound = true;
                }
            }
            if (MySignedInGamer == null)
            {
                if (Gamer.SignedInGamers[PlayerIndex.One] == null && !Guide.IsVisible)
                {
                    // ShowSignIn with one pane and false for online-only accepts local profiles.
                    // It returns at once, and the result appears in Gamer.SignedInGamers on a
                    // later frame.
                    Guide.ShowSignIn(1, false);
                }

                signedInGamer1 = Gamer.SignedInGamers[PlayerIndex.One];
                signedInGamer2 = Gamer.SignedInGamers[PlayerIndex.Two];
                signedInGamer3 = Gamer.SignedInGamers[PlayerIndex.Three];
                signedInGamer4 = Gamer.SignedInGamers[PlayerIndex.Four];

                // The checks run from slot four down to slot one, so the last non-null assignment
                // wins. With players two and four signed in, four is assigned first and two
                // replaces it.
                if (signedInGamer4 != null)
                {
                    MySignedInGamer = signedInGamer4;
                }
                if (signedInGamer3 != null)
                {
                    MySignedInGamer = signedInGamer3;
                }
                if (signedInGamer2 != null)
                {
                    MySignedInGamer = signedInGamer2;
                }
                if (signedInGamer1 != null)
                {
                    MySignedInGamer = signedInGamer1;
                }
                // The sign-in runs on its own; Update calls again until a gamer is signed in.
                if (MySignedInGamer == null)
                {
                    return;
                }

                // These three values are recorded only on this path, after the re-read finds a
                // gamer.
                isGuest = MySignedInGamer.IsGuest;
                isSignedInToLive = MySignedInGamer.IsSignedInToLive;

                GamerPrivileges privileges = MySignedInGamer.Privileges;
                allowCommunication = privileges.AllowCommunication;
            }
        }
        /// <summary>
        /// Linear search of the session's gamers for a matching NetworkGamer.Id. It returns that
        /// gamer's Game_Player, or null when the ID is not present or the Tag holds something else.
        /// IDs arrive as shorts from packets, and callers only pass values above -1.
        /// </summary>
        private Game_Player FindGamePlayerByID(int  id)
        {
            for (int i = 0; i < MyNetworkSession.AllGamers.Count; i++)
            {
                if (id == MyNetworkSession.AllGamers[i].Id)
                {
                    return MyNetworkSession.AllGamers[i].Tag as Game_Player;
                }
            }
            return null;
        }
        /// <summary>
        /// One network tick, called from Update during play. First, for each local gamer it packs
        /// that player's state into a packet, records kills, clears the one-shot event flags,
        /// sends, and updates the player. Then it drains incoming packets and applies them to the
        /// sending remote players. Last, it syncs the round number and updates the scene.
        /// </summary>
        private void UpdateGamePlay(GameTime gameTime)
        {
            int localGamers = MyNetworkSession.LocalGamers.Count;
            
            // READ local input & WRITE LOCAL data to network stream
            
            for (int i = 0; i < localGamers; i++)
            {
                localGamer = MyNetworkSession.LocalGamers[i];
                gamePadState = GamePad.GetState(localGamer.SignedInGamer.PlayerIndex);

                gamePlayer = localGamer.Tag as Game_Player;

                // Once the match is complete, the host closes the session to late joiners.
                if (Program.GameCompleted && localGamer.IsHost)
                {
                    MyNetworkSession.AllowJoinInProgress = false;
                }

                // The receiving loop reads these fields in exactly this order and with matching
                // types. It expects two Vector3, a float, five booleans, four Int16 IDs, a
                // boolean, and then Int16 values for the killed NPC, round, insult and compliment.
                // Adding, removing or reordering a write here requires the same change in the read
                // block.
                MyPacketWriter.Write(gamePlayer.MyPosition);
                MyPacketWriter.Write(gamePlayer.MyRotation);
                MyPacketWriter.Write(gamePlayer.MyScore);
                MyPacketWriter.Write(gamePlayer.IsExploding);
                MyPacketWriter.Write(gamePlayer.IsExpired);

                MyPacketWriter.Write(gamePlayer.MissionSuccess);

                MyPacketWriter.Write(gamePlayer.FuelDepleted);
                MyPacketWriter.Write(gamePlayer.Crashed);

                MyPacketWriter.Write(gamePlayer.HitByTrackingMissileGamePlayerSourceID);
                MyPacketWriter.Write(gamePlayer.HitByLaserBeamGamePlayerSourceID);
                MyPacketWriter.Write(gamePlayer.FiredTrackingMissileAtGamePlayerTargetID);
                MyPacketWriter.Write(gamePlayer.FiredTrackingMissileAtNpcTargetID);
                MyPacketWriter.Write(gamePlayer.FiredLaserBeam);
                MyPacketWriter.Write(gamePlayer.KilledNpcID);

                MyPacketWriter.Write(Program.RoundManager.CurrentRoundNumber);

                // Sends the pending insult and compliment numbers, which are -1 when nothing was
                // picked. Every local gamer's packet in the same frame carries the same values,
                // because they are cleared only after the first gamer's pass.
                MyPacketWriter.Write(insultNumber);
                MyPacketWriter.Write(complimentNumber);
                // A value above -1 names the gamer whose missile hit this player. The kill is
                // recorded locally here, because the same packet only updates remote machines.
                if (gamePlayer.HitByTrackingMissileGamePlayerSourceID > -1)
                {
                    killer = FindGamePlayerByID(gamePlayer.HitByTrackingMissileGamePlayerSourceID);
                    MyKillStatus.KilledWithMissile(killer, gamePlayer);
                }

                if (gamePlayer.HitByLaserBeamGamePlayerSourceID > -1)
                {
                    killer = FindGamePlayerByID(gamePlayer.HitByLaserBeamGamePlayerSourceID);
                    MyKillStatus.KilledWithLaser(killer, gamePlayer);
                }

                // These flags describe one-time events. They are cleared right after being written
                // so that each event goes into only one packet.
                gamePlayer.FuelDepleted = false;
                gamePlayer.Crashed = false;
                gamePlayer.HitByTrackingMissileGamePlayerSourceID = -1;
                gamePlayer.HitByLaserBeamGamePlayerSourceID = -1;
                // Remembers the latest missile target and shooter, and starts the missile display
                // time only when it is below zero.
                if (gamePlayer.FiredTrackingMissileAtGamePlayerTargetID > -1)
                {
                    if (firedTrackingMissileDisplayTime < 0)
                    {
                        firedTrackingMissileDisplayTime = initialInsultDisplayTime;
                    }
                    firedAtTrackingMissileID = gamePlayer.FiredTrackingMissileAtGamePlayerTargetID;
                    firedByTrackingMissileID = gamePlayer.MyID;
                }

                gamePlayer.FiredTrackingMissileAtGamePlayerTargetID = -1;
                gamePlayer.FiredTrackingMissileAtNpcTargetID = -1;
                gamePlayer.FiredLaserBeam = false;
                gamePlayer.KilledNpcID = -1;
                // Send Data
                if (!localGamer.IsDisposed)
                {
                    // SendDataOptions.None sends the packet unreliably and unordered to every
                    // gamer in the session. The packet writer is emptied after it is sent, so the
                    // next local gamer starts a fresh packet.
                    localGamer.SendData(MyPacketWriter, SendDataOptions.None);
                }

                // The local simulation step runs after the packet is sent, so the packet carries
                // the state from before this frame's update.
                gamePlayer.Update();

                // Starts showing the local pick only when neither message is on screen. insultIdx
                // was already set when DrawGamePlay chose this number, so only the timer and color
                // are set here.
                if (insultNumber > -1)
                {
                    if (insultDisplayTime < 0 && complimentDisplayTime < 0)
                    {
                        insultDisplayTime = initialInsultDisplayTime;
                        insultDisplayColor = gamePlayer.MyColor;
                    }
                }
                // Cleared after handling so that the same pick is not sent again in the next
                // frame's packet.
                insultNumber = -1;

                if (complimentNumber > -1)
                {
                    if (complimentDisplayTime < 0 && insultDisplayTime < 0)
                    {
                        complimentDisplayTime = initialComplimentDisplayTime;
                        complimentDisplayColor = gamePlayer.MyColor;
                    }
                }
                complimentNumber = -1;

            }

            // Read data from remote gamers and update the REMOTE game player
            
            for (int i = 0; i < localGamers; i++)
            {
                localGamer = MyNetworkSession.LocalGamers[i];
                // ReceiveData loads the next packet into MyPacketReader and reports its sender.
                // The loop drains every queued packet for this local gamer each frame.
                while (localGamer.IsDataAvailable)
                {
                    // Read
                    localGamer.ReceiveData(MyPacketReader, out sender);

                    // Ignore local data (which we already know)
                    if (!sender.IsLocal)
                    {
                        // Relies on the sender's Tag holding the Game_Player set up by
                        // session_GamerJoined.
                        remoteGamePlayer = sender.Tag as Game_Player;

                        remoteGamePlayer.MyPosition = MyPacketReader.ReadVector3();
                        remoteGamePlayer.MyRotation = MyPacketReader.ReadVector3();
                        remoteGamePlayer.MyScore = MyPacketReader.ReadSingle();
                        remoteGamePlayer.IsExploding = MyPacketReader.ReadBoolean();
                        remoteGamePlayer.IsExpired = MyPacketReader.ReadBoolean();

                        remoteGamePlayer.MissionSuccess = MyPacketReader.ReadBoolean();

                        remoteGamePlayer.FuelDepleted = MyPacketReader.ReadBoolean();
                        remoteGamePlayer.Crashed = MyPacketReader.ReadBoolean();

                        remoteGamePlayer.HitByTrackingMissileGamePlayerSourceID = MyPacketReader.ReadInt16();
                        remoteGamePlayer.HitByLaserBeamGamePlayerSourceID = MyPacketReader.ReadInt16();
                        remoteGamePlayer.FiredTrackingMissileAtGamePlayerTargetID = MyPacketReader.ReadInt16();
                        remoteGamePlayer.FiredTrackingMissileAtNpcTargetID = MyPacketReader.ReadInt16();
                        remoteGamePlayer.FiredLaserBeam = MyPacketReader.ReadBoolean();
                        remoteGamePlayer.KilledNpcID = MyPacketReader.ReadInt16();
                        remoteGamePlayer.RoundNumber = MyPacketReader.ReadInt16();

                        // Insult and compliment numbers come from another machine, so each one is
                        // checked against the loaded list size before it is used as an index.
                        insultNumber = MyPacketReader.ReadInt16();
                        complimentNumber = MyPacketReader.ReadInt16();
                        if (insultNumber > -1 && insultNumber < Program.Textures.Insults.Count)
                        {
                            // At most one message shows at a time. A received insult is dropped if
                            // an insult or compliment is already on screen, and it is drawn in the
                            // sender's color.
                            if (insultDisplayTime < 0 && complimentDisplayTime < 0)
                            {
                                insultDisplayTime = initialInsultDisplayTime;
                                insultDisplayColor = remoteGamePlayer.MyColor;
                                insultIdx = insultNumber;
                            }
                        }
                        insultNumber = -1;

                        if (complimentNumber > -1 && complimentNumber < Program.Textures.Compliments.Count)
                        {
                            if (complimentDisplayTime < 0 && insultDisplayTime < 0)
                            {
                                complimentDisplayTime = initialComplimentDisplayTime;
                                complimentDisplayColor = remoteGamePlayer.MyColor;
                                complimentIdx = complimentNumber;
                            }
                        }
                        complimentNumber = -1;
                        // Reproduces a remote missile launch locally. The target ID is cast to a
                        // byte to match NetworkGamer IDs, and the target's Game_Player is looked
                        // up for the second call.
                        if (remoteGamePlayer.FiredTrackingMissileAtGamePlayerTargetID > -1)
                        {
                            remoteGamePlayer.FireTrackingMissileAtGamePlayer((byte)remoteGamePlayer.FiredTrackingMissileAtGamePlayerTargetID);
                            firedAtTrackingMissileID = remoteGamePlayer.FiredTrackingMissileAtGamePlayerTargetID;
                            if (firedTrackingMissileDisplayTime < 0)
                            {
                                firedTrackingMissileDisplayTime = initialInsultDisplayTime;
                            }
                            firedByTrackingMissileID = remoteGamePlayer.MyID;
                            targetGamePlayer = FindGamePlayerByID(firedAtTrackingMissileID);
                            remoteGamePlayer.FireTrackingMissileAtGamePlayer(remoteGamePlayer, targetGamePlayer);
                        }
                        // Cleared so the launch is not repeated if this object is processed again
                        // before the next packet overwrites it.
                        remoteGamePlayer.FiredTrackingMissileAtGamePlayerTargetID = -1;

                        // Everything below needs a loaded scene. Packets that arrive before
                        // LoadScene has built one update only the fields above.
                        if (Program.MyScene != null)
                        {
                            // Fires on the one packet where IsExpired goes from true to false,
                            // which is the remote player's respawn. Its shrapnel and collision
                            // state are cleared, and the respawn is flagged in
                            // Program.RemoteGamePlayerExpired.
                            if (!remoteGamePlayer.IsExpired && remoteGamePlayer.LastExpired)
                            {
                                remoteGamePlayer.MyShrapnelManager.Reset();
                                remoteGamePlayer.CollisionOccurred = false;
                                Program.RemoteGamePlayerExpired = true;
                            }
                            remoteGamePlayer.LastExpired = remoteGamePlayer.IsExpired;
                            // Each remote mishap awards points to the local player: 500 for a
                            // remote player running out of fuel and 750 for a crash. A remote
                            // crash and a missile kill by the local player in the same packet add
                            // 750 + 2500 = 3250.
                            if (remoteGamePlayer.FuelDepleted)
                            {
                                Program.MyLocalGamePlayer.MyScore += 500;
                            }
                            if (remoteGamePlayer.Crashed)
                            {
                                Program.MyLocalGamePlayer.MyScore += 750;
                            }
                            if (remoteGamePlayer.HitByTrackingMissileGamePlayerSourceID > -1)
                            {
                                killer = FindGamePlayerByID(remoteGamePlayer.HitByTrackingMissileGamePlayerSourceID);
                                MyKillStatus.KilledWithMissile(killer, remoteGamePlayer);
                                // Awards 2500 only when the reported killer's ID, cast to a byte
                                // to match NetworkGamer IDs, is the local player's.
                                if ((byte)remoteGamePlayer.HitByTrackingMissileGamePlayerSourceID == Program.MyLocalGamePlayer.MyID)             // YOU HAVE KILLED ANOTHER HUMAN
                                {
                                    Program.MyLocalGamePlayer.MyScore += 2500;
                                }
                            }
                            if (remoteGamePlayer.HitByLaserBeamGamePlayerSourceID > -1)
                            {
                                killer = FindGamePlayerByID(remoteGamePlayer.HitByLaserBeamGamePlayerSourceID);
                                MyKillStatus.KilledWithLaser(killer, remoteGamePlayer);
                                if ((byte)remoteGamePlayer.HitByLaserBeamGamePlayerSourceID == Program.MyLocalGamePlayer.MyID)
                                {
                                    Program.MyLocalGamePlayer.MyScore += 2500;
                                }
                            }
                            // Replays the remote player's NPC missile and laser shots so that
                            // their effects also appear in this machine's scene.
                            if (remoteGamePlayer.FiredTrackingMissileAtNpcTargetID > -1)
                            {
                                remoteGamePlayer.FireTrackingMissileAtNpc(remoteGamePlayer.FiredTrackingMissileAtNpcTargetID);
                            }
                            if (remoteGamePlayer.FiredLaserBeam)
                            {
                                remoteGamePlayer.FireLaserBeam();
                            }
                            // Removes the NPC the remote player killed, so all machines agree on
                            // which NPCs are left.
                            if (remoteGamePlayer.KilledNpcID > -1)
                            {
                                Program.MyScene.MyNpcManager.TerminateNpcByID(remoteGamePlayer.KilledNpcID);
                            }
                            // Program.RemoteRoundNumber only ever rises here, keeping the highest
                            // round reported by any remote player.
                            if (remoteGamePlayer.RoundNumber > Program.RemoteRoundNumber)
                            {
                                Program.RemoteRoundNumber = remoteGamePlayer.RoundNumber;
                            }

                            remoteGamePlayer.UpdateRemote();
                        }
                    }
                } // remote player data update
            } // local network gamer data read
            // If another machine is ahead, the NPC manager jumps to that round. This line needs
            // Program.MyScene, which LoadScene creates before play starts.
            if (Program.RemoteRoundNumber > Program.RoundManager.CurrentRoundNumber)
            {
                Program.MyScene.MyNpcManager.SetNewRound(Program.RemoteRoundNumber);
            }

            // finally update scene entities
            Program.MyScene.Update();
        }
        /// <summary>
        /// Sets the main menu as the next state and a target frame time of 1/60 second, about 16.7
        /// ms.
        /// </summary>
        private void CompleteLoadContentState()
        {
            Program.MyGameState = GameState.InitializeMainMenu;
            TargetElapsedTime = TimeSpan.FromSeconds(1 / 60.0);
        }
        /// <summary>
        /// Pass counter for the loading screen. LoadContentSegments increments it once per call,
        /// and DrawFadedSplash reads it to decide which layers exist yet.
        /// </summary>
        int passNum;
        /// <summary>
        /// Per-tick work outside drawing: optional timing, gamer services, session pumping, sign-in
        /// and, during play only, the network and game update.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // When timing is enabled, the stopwatch is restarted here and its ElapsedTicks are
            // stored at the end, covering only this method's body.
            if (Program.StopWatch.StopWatchEnabled)
            {
                Program.StopWatch.MyStopWatch.Reset();
                Program.StopWatch.MyStopWatch.Start();
            }
            GamerServicesDispatcher.Update();

            // MyNetworkSession.Update sends and receives queued traffic and raises session events,
            // so GamerJoined and GamerLeft run inside this call. Without it no packets would
            // arrive for UpdateGamePlay.
            if (MyNetworkSession != null)
            {
                if (!MyNetworkSession.IsDisposed)
                {
                    MyNetworkSession.Update();
                }
            }
            // Sign-in is retried every tick until a gamer is found. CreateSession and FindGame
            // need a signed-in gamer.
            if (MySignedInGamer == null)
            {
                GamerSignIn();
            }
            // Gameplay networking runs only in the PlayingGame state, which DrawCountDown enters
            // once the countdown has run out.
            if (Program.MyGameState == GameState.PlayingGame)
            {
                UpdateGamePlay(gameTime);
            }
            base.Update(gameTime);
            if (Program.StopWatch.StopWatchEnabled)
            {
                Program.StopWatch.UpdateTimeAsMilliSeconds = Program.StopWatch.MyStopWatch.ElapsedTicks;
                Program.StopWatch.MyStopWatch.Stop();
            }
        }
        /// <summary>
        /// True when any of the four pads has the button down now and up on the previous Draw call.
        /// It always returns false while the system guide is open, so menu input does not act
        /// behind it.
        /// </summary>
        public bool ButtonPressed(Buttons button)
        {
            if (Guide.IsVisible)
            {
                return false;
            }           
            if ((MyCurrentGamePadStates[0].IsButtonDown(button))
                &&
                (MyLastGamePadStates[0].IsButtonUp(button)))
            {
                return true;
            }
            if ((MyCurrentGamePadStates[1].IsButtonDown(button))
                &&
                (MyLastGamePadStates[1].IsButtonUp(button)))
            {
                return true;
            }
            if ((MyCurrentGamePadStates[2].IsButtonDown(button))
                &&
                (MyLastGamePadStates[2].IsButtonUp(button)))
            {
                return true;
            }
            if ((MyCurrentGamePadStates[3].IsButtonDown(button))
                &&
                (MyLastGamePadStates[3].IsButtonUp(button)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same newly-pressed test, but only on the pad at Program.ActivePlayerIndex. In-game
        /// controls use this so that other pads cannot trigger them.
        /// </summary>
        public bool ActiveGamePadButtonPressed(Buttons button)
        {
            if (Guide.IsVisible)
            {
                return false;
            }
            if ((MyCurrentGamePadStates[(int)Program.ActivePlayerIndex].IsButtonDown(button))
                &&
                (MyLastGamePadStates[(int)Program.ActivePlayerIndex].IsButtonUp(button)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks whether the match is over and draws one scoreboard row per session gamer. Each
        /// row has a colored bar, a progress overlay, a five-digit score, the gamer tag, and a host
        /// star, plus a skull or crown. Cooperative and free-for-all matches share the first
        /// branch; team death match has its own.
        /// </summary>
        void DisplayGamersSignedIn()
        {
            if (MyNetworkSession != null)
            {
                count = MyNetworkSession.AllGamers.Count;
                int finishCount = 0;
                // The first branch handles per-player results. In cooperative play the match ends
                // when every gamer has expired. In either mode it ends as soon as any player
                // reports mission success.
                if ((Program.MyGameType == GameType.Cooperative) || (Program.MyGameType == GameType.FreeForAll))
                {
                    for (int i = 0; i < count; i++)
                    {
                        NetworkGamer gamer = MyNetworkSession.AllGamers[i];

                        var player = gamer.Tag as Game_Player;

                        if (player.IsExpired)
                        {
                            finishCount++;
                        }
                        // finishCount can equal count only on the last pass, and only if every
                        // gamer was expired. With three gamers and two expired, the match goes on.
                        if ((Program.MyGameType == GameType.Cooperative) && (finishCount == count))
                        {
                            Program.GameCompleted = true;
                        }
                        if (player.MissionSuccess)
                        {
                            Program.GameCompleted = true;
                        }
                        if (drawPlayers)
                        {
                            // Each row opens and closes its own sprite batch and draws the kill
                            // status again, so the kill status is drawn once per gamer.
                            MySpriteBatch.Begin();
                            MyKillStatus.Draw();
                            // The score is clamped to 0..99999 before it is split into digits. A
                            // negative value would otherwise produce a negative index into Digits.
                            int MyScore = (int)player.MyScore;
                            if (MyScore > 99999)
                            {
                                MyScore = 99999;
                            }
                            if (MyScore < 0)
                            {
                                MyScore = 0;
                            }
                            // Rows sit at 70 percent across with a width of 25 percent, height 5
                            // percent, and steps of 6 percent downward. At 1920x1080 the tops are
                            // 108, 172, 237 and 302, the left edge is 1344, and the bar is 480 by
                            // 54.
                            raLeft = 70 * ScreenWidth / 100;
                            raTop = 10 * ScreenHeight / 100 + i * 6 * ScreenHeight / 100;
                            raWidth = 25 * ScreenWidth / 100;
                            raHeight = 5 * ScreenHeight / 100;

                            MySpriteBatch.Draw(Program.Textures.Players.txWhiteBar, new Rectangle(raLeft, raTop, raWidth, raHeight), player.MyColor);

                            if (Program.MyGameType == GameType.FreeForAll)
                            {
                                // Free-for-all progress is the player's score divided by
                                // Program.MissionSuccessPoints, capped at 1. A score of half that
                                // target draws the overlay 240 pixels wide on a 480-pixel bar.
                                progress = player.MyScore / Program.MissionSuccessPoints;
                                if (progress > 1f) progress = 1f;                                
                                raWidth = (int)(raWidth * progress);
                                if (drawPlayers)
                                {
                                    MySpriteBatch.Draw(Program.Textures.Players.txWhiteBar, new Rectangle(raLeft, raTop, raWidth, raHeight), ProgressColor);
                                }
                            }

                            gamerTop = raTop + 10 * ScreenHeight / 1000;
                            remainingScore = MyScore;

                            int digitWidth = 12 * ScreenWidth / 1000;
                            int digitHeight = 25 * ScreenHeight / 1000;
                            int digitTop = raTop + 12 * ScreenHeight / 1000;
                            // Each divisor pulls out one digit: quotient first, then subtract.
                            // With divisors from 10000 down to 1, a score of 4203 draws 0, 4, 2,
                            // 0, 3. Each quotient indexes Digits, so each must fall between 0 and
                            // 9.
                            for (int j = 0; j < Program.HundredKDivisors.Length; j++)
                            {
                                currentDigit = remainingScore / Program.HundredKDivisors[j];
                                MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit], new Rectangle(raLeft + (digitWidth * j), digitTop, digitWidth, digitHeight), Color.Bisque);
                                remainingScore -= (currentDigit * Program.HundredKDivisors[j]);
                            }

                            // The gamer tag position is fixed in pixels rather than screen
                            // percentages, so it lines up with the bars only at the resolution it
                            // was laid out for.
                            player.MyGamerTag.Left = 770;
                            player.MyGamerTag.Top = 110 + i * 60;
                            player.MyGamerTag.Draw();
                            // The host star sits two bar-heights left of the bar, at x 1236 for a
                            // 1344-pixel bar edge at 1080p, which leaves room for the status icon
                            // between them.
                            if (gamer.IsHost)
                            {
                                starWidth = raHeight;
                                starHeight = raHeight;
                                starLeft = raLeft - 2 * starWidth;
                                starTop = raTop;
                                raStar = new Rectangle(starLeft, starTop, starWidth, starHeight);
                                MySpriteBatch.Draw(Program.Textures.Players.txStar, raStar, Color.White);
                            }
                            // A skull marks a player who has expired or is exploding. Otherwise a
                            // crown marks mission success. Both use the slot one bar-height left
                            // of the bar.
                            if (player.IsExpired || player.IsExploding)
                            {
                                skullWidth = raHeight;
                                skullHeight = raHeight;
                                skullLeft = raLeft - skullWidth;
                                skullTop = raTop;
                                raSkull = new Rectangle(skullLeft, skullTop, skullWidth, skullHeight);
                                MySpriteBatch.Draw(Program.Textures.Players.txSkull, raSkull, Color.White);
                            }
                            else if (player.MissionSuccess)
                            {
                                skullWidth = raHeight;
                                skullHeight = raHeight;
                                skullLeft = raLeft - skullWidth;
                                skullTop = raTop;
                                raSkull = new Rectangle(skullLeft, skullTop, skullWidth, skullHeight);
                                MySpriteBatch.Draw(Program.Textures.Players.txCrown, raSkull, Color.White);
                            }
                            MySpriteBatch.End();
                        }
                    }
                }
                // 1 - 2 ? team 1 : team 2
                // 3 - 4 ? team 1 : team 2
                if (Program.MyGameType == GameType.TeamDeathMatch)
                {
                    // Team totals are rebuilt from scratch every frame. AllGamers positions 0 and
                    // 1 form team A, and positions 2 and 3 form team B.
                    Program.ATeamPoints = 0;
                    Program.BTeamPoints = 0;
                    float ATeamProgress = 0;
                    float BTeamProgress = 0;
                    for (int i = 0; i < count; i++)
                    {
                        NetworkGamer gamer = MyNetworkSession.AllGamers[i];
                        var player = gamer.Tag as Game_Player;

                        // Load Point data
                        if ((i == 0) || (i == 1))
                        {
                            // The progress value is recomputed after each addition, so it holds
                            // the full team total once the loop finishes. Scores of 3000 and 2000
                            // give team A 5000 points.
                            Program.ATeamPoints += player.MyScore;
                            ATeamProgress = Program.ATeamPoints / Program.MissionSuccessPoints;
                            if (ATeamProgress > 1f) ATeamProgress = 1f;
                        }
                        if ((i == 2) || (i == 3))
                        {
                            Program.BTeamPoints += player.MyScore;
                            BTeamProgress = Program.BTeamPoints / Program.MissionSuccessPoints;
                            if (BTeamProgress > 1f) BTeamProgress = 1f;
                        }
                    }
                    // The second pass runs after both totals are known. A team that reaches
                    // Program.MissionSuccessPoints marks both of its players successful and ends
                    // the match.
                    for (int i = 0; i < count; i++)
                    {
                        NetworkGamer gamer = MyNetworkSession.AllGamers[i];
                        var player = gamer.Tag as Game_Player;
                        // Determine if game is completed
                        if ((i == 0) || (i == 1))
                        {
                            if (Program.ATeamPoints >= Program.MissionSuccessPoints)
                            {
                                player.MissionSuccess = true;
                                Program.GameCompleted = true;
                            }
                        }
                        if ((i == 2) || (i == 3))
                        {
                            if (Program.BTeamPoints >= Program.MissionSuccessPoints)
                            {
                                player.MissionSuccess = true;
                                Program.GameCompleted = true;
                            }
                        }

                        // Draw Players

                        if (drawPlayers)
                        {
                            MySpriteBatch.Begin();
                            MyKillStatus.Draw();
                            int MyScore = (int)player.MyScore;
                            if (MyScore > 99999)
                            {
                                MyScore = 99999;
                            }
                            if (MyScore < 0)
                            {
                                MyScore = 0;
                            }
                            raLeft = 70 * ScreenWidth / 100;
                            raTop = 10 * ScreenHeight / 100 + i * 6 * ScreenHeight / 100;
                            raWidth = 25 * ScreenWidth / 100;
                            raHeight = 5 * ScreenHeight / 100;

                            MySpriteBatch.Draw(Program.Textures.Players.txWhiteBar, new Rectangle(raLeft, raTop, raWidth, raHeight), player.MyColor);

                            // Both members of a team get the same overlay width. For example, a
                            // team at half of Program.MissionSuccessPoints gives both rows 240 of
                            // 480 pixels.
                            if ((i == 0) || (i == 1))
                            {
                                progress = ATeamProgress;
                            }
                            if ((i == 2) || (i == 3))
                            {
                                progress = BTeamProgress;
                            }

                            raWidth = (int)(raWidth * progress);
                            if (drawPlayers)
                            {
                                MySpriteBatch.Draw(Program.Textures.Players.txWhiteBar, new Rectangle(raLeft, raTop, raWidth, raHeight), ProgressColor);
                            }

                            gamerTop = raTop + 10 * ScreenHeight / 1000;
                            remainingScore = MyScore;

                            int digitWidth = 12 * ScreenWidth / 1000;
                            int digitHeight = 25 * ScreenHeight / 1000;
                            int digitTop = raTop + 12 * ScreenHeight / 1000;
                            for (int j = 0; j < Program.HundredKDivisors.Length; j++)
                            {
                                currentDigit = remainingScore / Program.HundredKDivisors[j];
                                MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit], new Rectangle(raLeft + (digitWidth * j), digitTop, digitWidth, digitHeight), Color.Bisque);
                                remainingScore -= (currentDigit * Program.HundredKDivisors[j]);
                            }

                            player.MyGamerTag.Left = 770;
                            player.MyGamerTag.Top = 110 + i * 60;
                            player.MyGamerTag.Draw();
                            if (gamer.IsHost)
                            {
                                starWidth = raHeight;
                                starHeight = raHeight;
                                starLeft = raLeft - 2 * starWidth;
                                starTop = raTop;
                                raStar = new Rectangle(starLeft, starTop, starWidth, starHeight);
                                MySpriteBatch.Draw(Program.Textures.Players.txStar, raStar, Color.White);
                            }
                            if (player.IsExpired || player.IsExploding)
                            {
                                skullWidth = raHeight;
                                skullHeight = raHeight;
                                skullLeft = raLeft - skullWidth;
                                skullTop = raTop;
                                raSkull = new Rectangle(skullLeft, skullTop, skullWidth, skullHeight);
                                MySpriteBatch.Draw(Program.Textures.Players.txSkull, raSkull, Color.White);
                            }
                            else if (player.MissionSuccess)
                            {
                                skullWidth = raHeight;
                                skullHeight = raHeight;
                                skullLeft = raLeft - skullWidth;
                                skullTop = raTop;
                                raSkull = new Rectangle(skullLeft, skullTop, skullWidth, skullHeight);
                                MySpriteBatch.Draw(Program.Textures.Players.txCrown, raSkull, Color.White);
                            }
                            MySpriteBatch.End();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws a texture stretched over the whole screen. The state handlers call it first so
        /// that their menus and text go on top.
        /// </summary>
        private void DrawSplash(Texture2D texture)
        {
            MySpriteBatch.Begin();
            MySpriteBatch.Draw(texture, new Rectangle(0, 0, ScreenWidth, ScreenHeight), Color.White);
            MySpriteBatch.End();
        }
        /// <summary>
        /// Runs for one frame whenever the game returns to the main menu. It resets match
        /// completion, round counters and the 400-frame end-of-match delay, restarts menu music,
        /// builds the four main-menu entries, and moves to DrawMainMenu.
        /// </summary>
        void InitializeMainMenu()
        {
            DrawSplash(Program.Textures.Menus.Main.txSplash);
            Program.GameCompleted = false;
            Program.RemoteRoundNumber = 0;
            Program.RoundManager.CurrentRoundNumber = 0;
            Program.RoundManager.RoundComplete = false;
            // DrawGamePlay counts this down after a match completes. With 400 it keeps drawing for
            // 401 more frames and tears the session down on the next one.
            Program.GameCompleteTime = 400;
            Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry);
            MyMainMenuSelectionManager = new Menu_Selection_Manager(MySpriteBatch);
            // Entries are stacked 10 percent apart from 14 percent down: Find Match, Host, Options
            // and Exit. At 1080 lines their tops are at 151, 259, 367 and 475 pixels. Find Match
            // starts selected.
            MyMainMenuSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(                    
                    Program.Textures.Menus.Main.txJoinGame, 
                    true,
                    new Rectangle(menuLeft * ScreenWidth/100, firstMenuTop * ScreenHeight/100, menuWidth * ScreenWidth/100, menuHeight*ScreenHeight/100),
                    GameState.CreateJoin
                )
            );
            MyMainMenuSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.Main.txHostGame,
                    false,
                    new Rectangle(menuLeft * ScreenWidth / 100, (firstMenuTop + menuHeightSpacing) * ScreenHeight / 100, menuWidth * ScreenWidth / 100, menuHeight * ScreenHeight / 100),
                    GameState.CreateHost
                )
            );
            MyMainMenuSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.Main.txOptions,
                    false,
                    new Rectangle(menuLeft * ScreenWidth / 100, (firstMenuTop + (menuHeightSpacing * 2)) * ScreenHeight / 100, menuWidth * ScreenWidth / 100, menuHeight * ScreenHeight / 100),
                    GameState.InitializeOptionsMenu
                )
            );
            MyMainMenuSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.Main.txExitGame,
                    false,
                    new Rectangle(menuLeft * ScreenWidth / 100, (firstMenuTop + (menuHeightSpacing * 3)) * ScreenHeight / 100, menuWidth * ScreenWidth / 100, menuHeightSpacing * ScreenHeight / 100),
                    GameState.ExitGame
                )
            );
            // Switching state here makes this setup run once, while DrawMainMenu repaints on every
            // later frame.
            Program.MyGameState = GameState.DrawMainMenu;

            // Clears the search flags of every game type and difficulty each time the menu is
            // rebuilt.
            Program.NumberMatches.Cooperative.Searched = false;
            Program.NumberMatches.Cooperative.NewRecruitSearched = false;
            Program.NumberMatches.Cooperative.RookieSearched = false;
            Program.NumberMatches.Cooperative.ExperiencedSearched = false;
            Program.NumberMatches.Cooperative.AdeptSearched = false;
            Program.NumberMatches.Cooperative.EliteSearched = false;
            Program.NumberMatches.Cooperative.ValiantSearched = false;

            Program.NumberMatches.FreeForAll.Searched = false;
            Program.NumberMatches.FreeForAll.NewRecruitSearched = false;
            Program.NumberMatches.FreeForAll.RookieSearched = false;
            Program.NumberMatches.FreeForAll.ExperiencedSearched = false;
            Program.NumberMatches.FreeForAll.AdeptSearched = false;
            Program.NumberMatches.FreeForAll.EliteSearched = false;
            Program.NumberMatches.FreeForAll.ValiantSearched = false;

            Program.NumberMatches.TeamDeathMatch.Searched = false;
            Program.NumberMatches.TeamDeathMatch.NewRecruitSearched = false;
            Program.NumberMatches.TeamDeathMatch.RookieSearched = false;
            Program.NumberMatches.TeamDeathMatch.ExperiencedSearched = false;
            Program.NumberMatches.TeamDeathMatch.AdeptSearched = false;
            Program.NumberMatches.TeamDeathMatch.EliteSearched = false;
            Program.NumberMatches.TeamDeathMatch.ValiantSearched = false;
        }
        /// <summary>
        /// Records a hosting request and goes on to choose the game type. The difficulty step later
        /// reads requestingHost to decide that a session should be created.
        /// </summary>
        void DrawCreateHost()
        {
            DrawSplash(Program.Textures.Menus.Main.txSplash);
            requestingHost = true;
            Program.MyGameState = GameState.InitializeSelectGameType;
        }
        /// <summary>
        /// Records a search request. After game type and difficulty are chosen, the difficulty
        /// handler sends the state to FindGameMatch.
        /// </summary>
        void DrawCreateJoin()
        {
            DrawSplash(Program.Textures.Menus.Main.txSplash);
            requestingJoin = true;
            Program.MyGameState = GameState.InitializeSelectGameType;
        }
        /// <summary>
        /// Repaints the main menu each frame. Both request flags are cleared here so that only the
        /// option picked next is active. Pressing Back on any pad exits the game.
        /// </summary>
        void DrawMainMenu()
        {
            DrawSplash(Program.Textures.Menus.Main.txSplash);
            
            requestingHost = false;
            requestingJoin = false;

            // While the game runs as a trial, a notice is drawn at the right of the menu.
            if (Guide.IsTrialMode)
            {
                MySpriteBatch.Begin();
                MySpriteBatch.Draw(Program.Textures.Menus.txCurrentlyPlayingTrialVersion, new Rectangle(62 * ScreenWidth / 100, 25 * ScreenHeight / 100, 35 * ScreenWidth / 100, 20 * ScreenHeight / 100), Color.White);
                MySpriteBatch.End();
            }            
            if (ButtonPressed(Buttons.Back))
            {
                Exit();
            }
            Program.GameCompleted = false;
            MyMainMenuSelectionManager.Draw();
        }
        /// <summary>
        /// Builds the options menu once. It offers firing method, look inversion, music and session
        /// type, each paired with its on and off images, plus a return entry bound to OptionsOff.
        /// It then moves to DrawOptionsMenu.
        /// </summary>
        void InitializeOptionsMenu()
        {
            DrawSplash(Program.Textures.Menus.Options.txSplash);
            MyOptionMenu = new Option_Menu();
            // OptionsOff is cleared here, so the return entry starts off each time the menu opens.
            Program.OptionStates.OptionsOff.MyState = false;
            Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry);
            MyOptionMenu.MyMenuOptions.Add(
                new Menu_Option(
                    Program.OptionStates.ButtonFire, 
                    true,
                    new Rectangle(optionsMenuLeft * ScreenWidth / 100, firstMenuTop * ScreenHeight / 100, optionsMenuWidth * ScreenWidth / 100, optionsMenuHeight * ScreenHeight / 100),
                    Program.Textures.Menus.Options.txButtonFire,
                    Program.Textures.Menus.Options.txTriggerFire
                )
            );
            MyOptionMenu.MyMenuOptions.Add(
                new Menu_Option(
                    Program.OptionStates.LookInversion,
                    false,
                    new Rectangle(optionsMenuLeft * ScreenWidth / 100, (firstMenuTop + optionsMenuHeightSpacing) * ScreenHeight / 100, optionsMenuWidth * ScreenWidth / 100, optionsMenuHeight * ScreenHeight / 100),
                    Program.Textures.Menus.Options.txInversionOn,
                    Program.Textures.Menus.Options.txInversionOff
                )
            );
            MyOptionMenu.MyMenuOptions.Add(
                new Menu_Option(
                    Program.OptionStates.PlayMusic,
                    false,
                    new Rectangle(optionsMenuLeft * ScreenWidth / 100, (firstMenuTop + 2 * optionsMenuHeightSpacing) * ScreenHeight / 100, optionsMenuWidth * ScreenWidth / 100, optionsMenuHeight * ScreenHeight / 100),
                    Program.Textures.Menus.Options.txMusicOn,
                    Program.Textures.Menus.Options.txMusicOff
                )
            );
            MyOptionMenu.MyMenuOptions.Add(
                new Menu_Option(
                    Program.OptionStates.OnlineSession,
                    false,
                    new Rectangle(optionsMenuLeft * ScreenWidth / 100, (firstMenuTop + (optionsMenuHeightSpacing * 3)) * ScreenHeight / 100, optionsMenuWidth * ScreenWidth / 100, optionsMenuHeight * ScreenHeight / 100),
                    Program.Textures.Menus.Options.txOnlineSession,
                    Program.Textures.Menus.Options.txSystemLinkSession
                )
            );

            // The return entry sits 1.5 percent further left than the options above it: (10 x 10 -
            // 15) / 1000 = 8.5 percent of the width, 163 pixels at 1920.
            MyOptionMenu.MyMenuOptions.Add(
                new Menu_Option(
                    Program.OptionStates.OptionsOff,
                    false,
                    new Rectangle(
                        (10*optionsMenuLeft-15) * ScreenWidth / 1000, 
                        (firstMenuTop + (optionsMenuHeightSpacing * 4)) * ScreenHeight / 100, 
                        optionsMenuWidth * ScreenWidth / 100, 
                        optionsMenuHeight * ScreenHeight / 100
                    ),
                    Program.Textures.Menus.Options.txMainMenu,
                    Program.Textures.Menus.Options.txMainMenu
                )
            );
            Program.MyGameState = GameState.DrawOptionsMenu;
        }
        /// <summary>
        /// Repaints the options each frame. Back returns to the main menu and saves the options, so
        /// changes are stored when leaving this way.
        /// </summary>
        void DrawOptionsMenu()
        {
            DrawSplash(Program.Textures.Menus.Options.txSplash);
            MyOptionMenu.Draw(MySpriteBatch);
            Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry);
            if (ButtonPressed(Buttons.Back))
            {
                Program.MyGameState = GameState.InitializeMainMenu;
                Program.IO.SaveOptions();
            }
        }
        /// <summary>
        /// Builds the game-type list once, with the entry matching the current Program.MyGameType
        /// preselected. It stacks the cooperative, free-for-all and team death match entries from
        /// 21 percent down, 11 percent apart, and adds a main-menu entry below them.
        /// </summary>
        void InitializeSelectGameType()
        {
            Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry);
            DrawSplash(Program.Textures.Menus.MatchType.txSplash);
            MyGameTypeSelectionManager = new Menu_Selection_Manager(MySpriteBatch);
            bool selected = false;
            if (Program.MyGameType == GameType.Cooperative)
            {
                selected = true;
            }
            MyGameTypeSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.MatchType.txCooperative,
                    selected,
                    new Rectangle(sdMenuLeft * ScreenWidth / 100, (sdFirstMenuTop + sdMenuSpacing) * ScreenHeight / 100, sdMenuWidth * ScreenWidth / 100, sdMenuHeight * ScreenHeight / 100),
                    GameState.CreateCooperative,
                    true
                )
            );
            selected = false;
            if (Program.MyGameType == GameType.FreeForAll)
            {
                selected = true;
            }
            MyGameTypeSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.MatchType.txFreeForAll,
                    selected,
                    new Rectangle(sdMenuLeft * ScreenWidth / 100, (sdFirstMenuTop + (sdMenuSpacing * 2)) * ScreenHeight / 100, sdMenuWidth * ScreenWidth / 100, sdMenuHeight * ScreenHeight / 100),
                    GameState.CreateFreeForAll,
                    true
                )
            );
            selected = false;
            if (Program.MyGameType == GameType.TeamDeathMatch)
            {
                selected = true;
            }
            MyGameTypeSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.MatchType.txTeamDeathMatch,
                    selected,
                    new Rectangle(sdMenuLeft * ScreenWidth / 100, (sdFirstMenuTop + (sdMenuSpacing * 3)) * ScreenHeight / 100, sdMenuWidth * ScreenWidth / 100, sdMenuHeight * ScreenHeight / 100),
                    GameState.CreateTeamDeathMatch,
                    true
                )
            );
            // The return entry uses fixed thousandths of the screen: 9.5 percent across, 55
            // percent down, and 15 by 5 percent in size.
            MyGameTypeSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.MatchType.txMainMenu,
                    false,
                    new Rectangle(95 * ScreenWidth / 1000, 550 * ScreenHeight / 1000, 150 * ScreenWidth / 1000, 50 * ScreenHeight / 1000),
                    GameState.InitializeMainMenu
                )
            );
            Program.MyGameState = GameState.DrawSelectGameType;
        }
        /// <summary>
        /// Repaints the game-type list each frame. Back returns to the main menu and saves the
        /// options.
        /// </summary>
        void DrawSelectGameType()
        {
            DrawSplash(Program.Textures.Menus.MatchType.txSplash);
            MyGameTypeSelectionManager.Draw();
            if (ButtonPressed(Buttons.Back))
            {
                Program.MyGameState = GameState.InitializeMainMenu;
                Program.IO.SaveOptions();
            }
        }
        /// <summary>
        /// Each game-type handler runs for one frame. It stores the chosen type in
        /// Program.MyGameType, which SetSessionProperties advertises later, and goes on to
        /// difficulty selection.
        /// </summary>
        void CreateCooperative()
        {
            DrawSplash(Program.Textures.Menus.MatchType.txSplash);
            Program.MyGameType = GameType.Cooperative;
            Program.MyGameState = GameState.InitializeSelectDifficultyLevel;
        }
        void CreateFreeForAll()
        {
            DrawSplash(Program.Textures.Menus.MatchType.txSplash);
            Program.MyGameType = GameType.FreeForAll;
            Program.MyGameState = GameState.InitializeSelectDifficultyLevel;
        }
        void CreateTeamDeathMatch()
        {
            DrawSplash(Program.Textures.Menus.MatchType.txSplash);
            Program.MyGameType = GameType.TeamDeathMatch;
            Program.MyGameState = GameState.InitializeSelectDifficultyLevel;
        }
        /// <summary>
        /// Builds the difficulty list once, preselecting the current Program.MyNpcDifficultyLevel.
        /// The six levels go from 10 percent down in 11-percent steps (10, 21, 32, 43, 54 and 65
        /// percent), followed by an entry back to the game-type list at 76 percent.
        /// </summary>
        void InitializeSelectDifficultyLevel()
        {
            DrawSplash(Program.Textures.Menus.DifficultyLevel.txSplash);
            Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry);
            MyDifficultyLevelSelectionManager = new Menu_Selection_Manager(MySpriteBatch);
            bool selected = false;
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
            {
                selected = true;
            }
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txNewRecruit,
                    selected,
                    new Rectangle(
                        sdMenuLeft * ScreenWidth / 100, 
                        sdFirstMenuTop * ScreenHeight / 100, 
                        sdMenuWidth * ScreenWidth / 100, 
                        sdMenuHeight * ScreenHeight / 100
                    ),
                    GameState.CreateNewRecruit,
                    true
                )
            );
            selected = false;
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
            {
                selected = true;
            }
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txRookie,
                    selected,
                    new Rectangle(
                        sdMenuLeft * ScreenWidth / 100, 
                        (sdFirstMenuTop + sdMenuSpacing) * ScreenHeight / 100, 
                        sdMenuWidth * ScreenWidth / 100, 
                        sdMenuHeight * ScreenHeight / 100
                    ),
                    GameState.CreateRookie,
                    true
                )
            );
            selected = false;
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
            {
                selected = true;
            }
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txExperienced,
                    selected,
                    new Rectangle(
                        sdMenuLeft * ScreenWidth / 100, 
                        (sdFirstMenuTop + (2 * sdMenuSpacing)) * ScreenHeight / 100, 
                        sdMenuWidth * ScreenWidth / 100, 
                        sdMenuHeight * ScreenHeight / 100
                    ),
                    GameState.CreateExperienced,
                    true
                )
            );
            selected = false;
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
            {
                selected = true;
            }
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txAdept,
                    selected,
                    new Rectangle(
                        sdMenuLeft * ScreenWidth / 100, 
                        (sdFirstMenuTop + (3 * sdMenuSpacing)) * ScreenHeight / 100, 
                        sdMenuWidth * ScreenWidth / 100, 
                        sdMenuHeight * ScreenHeight / 100
                    ),
                    GameState.CreateAdept,
                    true
                )
            );
            selected = false;
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
            {
                selected = true;
            }
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txElite,
                    selected,
                    new Rectangle(
                        sdMenuLeft * ScreenWidth / 100, 
                        (sdFirstMenuTop + (4 * sdMenuSpacing)) * ScreenHeight / 100, 
                        sdMenuWidth * ScreenWidth / 100, 
                        sdMenuHeight * ScreenHeight / 100
                    ),
                    GameState.CreateElite,
                    true
                )
            );
            selected = false;
            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
            {
                selected = true;
            }
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txValiant,
                    selected,
                    new Rectangle(
                        sdMenuLeft * ScreenWidth / 100, 
                        (sdFirstMenuTop + (5 * sdMenuSpacing)) * ScreenHeight / 100, 
                        sdMenuWidth * ScreenWidth / 100, 
                        sdMenuHeight * ScreenHeight / 100
                    ),
                    GameState.CreateValiant,
                    true
                )
            );
            // This entry leads back to the game-type list rather than the main menu, and it is
            // smaller than the level entries at 20 by 5 percent.
            MyDifficultyLevelSelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.DifficultyLevel.txMatchMenu,
                    false,
                    new Rectangle(
                        (sdMenuLeft+1) * ScreenWidth / 100, 
                        (sdFirstMenuTop + (6 * sdMenuSpacing)) * ScreenHeight / 100, 
                        20 * ScreenWidth / 100, 
                        5 * ScreenHeight / 100
                    ),
                    GameState.InitializeSelectGameType,
                    true
                )
            );
            Program.MyGameState = GameState.DrawSelectDifficultyLevel;
        }
        /// <summary>
        /// Each difficulty handler stores its level and then goes to create or search according to
        /// the request flag set from the main menu. The lobby's difficulty entry leads here too,
        /// with the earlier flag still set.
        /// </summary>
        void CreateNewRecruit()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.NewRecruit;
            if (requestingHost)
            {
                Program.MyGameState = GameState.CreatingGameMatch;
            }
            if (requestingJoin)
            {
                Program.MyGameState = GameState.FindGameMatch;
            }
        }
        void CreateRookie()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Rookie;
            if (requestingHost)
            {
                Program.MyGameState = GameState.CreatingGameMatch;
            }
            if (requestingJoin)
            {
                Program.MyGameState = GameState.FindGameMatch;
            }
        }
        void CreateExperienced()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Experienced;
            if (requestingHost)
            {
                Program.MyGameState = GameState.CreatingGameMatch;
            }
            if (requestingJoin)
            {
                Program.MyGameState = GameState.FindGameMatch;
            }
        }
        void CreateAdept()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Adept;
            if (requestingHost)
            {
                Program.MyGameState = GameState.CreatingGameMatch;
            }
            if (requestingJoin)
            {
                Program.MyGameState = GameState.FindGameMatch;
            }
        }
        void CreateElite()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Elite;
            if (requestingHost)
            {
                Program.MyGameState = GameState.CreatingGameMatch;
            }
            if (requestingJoin)
            {
                Program.MyGameState = GameState.FindGameMatch;
            }
        }
        void CreateValiant()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Valiant;
            if (requestingHost)
            {
                Program.MyGameState = GameState.CreatingGameMatch;
            }
            if (requestingJoin)
            {
                Program.MyGameState = GameState.FindGameMatch;
            }
        }
        /// <summary>
        /// Repaints the difficulty list each frame. Back returns to the main menu and saves the
        /// options.
        /// </summary>
        void DrawSelectDifficultyLevel()
        {
            DrawSplash(Program.Textures.Menus.DifficultyLevel.txSplash);
            MyDifficultyLevelSelectionManager.Draw();
            if (ButtonPressed(Buttons.Back))
            {
                Program.MyGameState = GameState.InitializeMainMenu;
                Program.IO.SaveOptions();
            }
        }
        /// <summary>
        /// Takes two frames. The first shows "Creating Online Match". The second makes the blocking
        /// CreateSession call, and that call does not erase the message already on screen.
        /// </summary>
        void DrawCreatingMatch()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            if (CreatingMatchFirstPass)
            {
                CreatingMatchFirstPass = false;
                MySpriteBatch.Begin();
                MySpriteBatch.DrawString(MySpriteFont, "Creating Online Match", new Vector2(10, 10), Color.White);
                MySpriteBatch.End();
            }
            else
            {
                CreatingMatchFirstPass = true;
                // CreateSession reports failure only through the game state. If the state is not
                // CreateGameError, the session exists and the lobby can be built.
                CreateSession();
                if (Program.MyGameState != GameState.CreateGameError)
                {
                    Program.MyGameState = GameState.InitializeGameLobby;
                }
                // Clearing this makes DrawGameLobbySceneLoaded load a fresh scene for the new
                // session.
                sceneLoaded = false;
            }
        }
        /// <summary>
        /// Takes two frames like DrawCreatingMatch: the first shows the search message and the
        /// second runs the blocking FindGame.
        /// </summary>
        void DrawFindGameMatch()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            if (FindingMatchFirstPass)
            {
                FindingMatchFirstPass = false;
                MySpriteBatch.Begin();
                MySpriteBatch.DrawString(MySpriteFont, "Searching For Online Match", new Vector2(10, 10), Color.Wheat);
                MySpriteBatch.End();
            }
            else
            {
                FindingMatchFirstPass = true;
                FindGame();
                if (gameFound)
                {
                    Program.MyGameState = GameState.InitializeGameLobby;
                }
                else
                {
                    // When no session was joined, the state becomes CreatingGameMatch. This
                    // replaces whatever FindGame set on failure, JoinGameError or
                    // InitializeMainMenu, so a failed search goes on to host a match with the same
                    // settings.
                    Program.MyGameState = GameState.CreatingGameMatch;

                }
                sceneLoaded = false;
            }
        }

        /// <summary>
        /// One screen for all three error states: it draws the message for the current state over
        /// the error splash and waits for Back to return to the main menu.
        /// </summary>
        void DrawReturnToMainMenu()
        {
            DrawSplash(Program.Textures.Menus.txError);

            MySpriteBatch.Begin();

            // The message is chosen from the state itself, because Draw routes JoinGameError,
            // CreateGameError and SceneIOError all to this method.
            switch (Program.MyGameState)
            {
                case (GameState.JoinGameError):
                    MySpriteBatch.DrawString(MySpriteFont, "No Matches Found - Press Back", new Vector2(100, 80), Color.White);
                    break;
                case (GameState.CreateGameError):
                    MySpriteBatch.DrawString(MySpriteFont, "Error Creating Match - Press Back", new Vector2(100, 80), Color.White);
                    break;
                case (GameState.SceneIOError):
                    MySpriteBatch.DrawString(MySpriteFont, "Error Loading Screen - Press Back", new Vector2(100, 80), Color.White);
                    break;
            }
            MySpriteBatch.End();

            if (ButtonPressed(Buttons.Back))
            {
                Program.MyGameState = GameState.InitializeMainMenu;
            }
        }
        /// <summary>
        /// Reads the scene script into Program.Script.SceneDirectives one line per entry, resets
        /// the read index, and builds Program.MyScene. On an IOException, which includes a missing
        /// file, it sets SceneIOError instead and leaves the scene unbuilt.
        /// </summary>
        void LoadScene()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            sceneLoaded = false;
            try
            {
                // The list is replaced before reading so that lines from an earlier scene are
                // dropped.
                Program.Script.SceneDirectives = new List<String>();
                Stream stream = TitleContainer.OpenStream(Program.Scenes.FileName.GameScene);
                StreamReader reader = new StreamReader(stream);
                while (!reader.EndOfStream)
                {
                    Program.Script.SceneDirectives.Add(reader.ReadLine());
                }
                stream.Close();
                Program.Script.IdxSceneDirectives = 0;
            }
            catch (IOException)
            {
                Program.MyGameState = GameState.SceneIOError;
            }
            // Sets sceneLoaded and moves to DrawGameLobbySceneLoaded only after the directives
            // have been read. When called from DrawGameLobbySceneLoaded, that state change undoes
            // its switch to CountDown, and CountDown is reached again on a later frame.
            if (Program.MyGameState != GameState.SceneIOError)
            {
                Program.MyScene = new Scene();
                sceneLoaded = true;
                Program.MyGameState = GameState.DrawGameLobbySceneLoaded;
            }
        }
        /// <summary>
        /// Builds the lobby menu once, with Ready Up preselected above an entry back to difficulty
        /// selection, and moves to DrawNotReadyGameLobby.
        /// </summary>
        void InitializeGameLobby()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            // setting selection states for navigating the isReady button and select different Difficulty Level
            Program.Sounds.PlaySong(Program.Sounds.Quantum.Entry);
            MyGameLobbySelectionManager = new Menu_Selection_Manager(MySpriteBatch);
            // Both lobby entries are 7 percent from the left, 30 by 8 percent in size, at 14 and
            // 24 percent down.
            MyGameLobbySelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.Lobby.txReadyUp,
                    true,
                    new Rectangle(
                        70 * ScreenWidth / 1000, 
                        firstMenuTop * ScreenHeight / 100, 
                        30 * ScreenWidth / 100, 
                        8 * ScreenHeight / 100
                    ),
                    GameState.DrawReadyBeforeLoadScene
                )
            );
            MyGameLobbySelectionManager.MyMenuSelections.Add(
                new Menu_Selection(
                    Program.Textures.Menus.Lobby.txDifficultyMenu,
                    false,
                    new Rectangle(
                        70 * ScreenWidth / 1000, 
                        (firstMenuTop + menuHeightSpacing) * ScreenHeight / 100, 
                        30 * ScreenWidth / 100, 
                        8 * ScreenHeight / 100
                    ),
                    GameState.InitializeSelectDifficultyLevel
                )
            );
            Program.MyGameState = GameState.DrawNotReadyGameLobby;
        }
        /// <summary>
        /// Draws one lobby row per session gamer: a colored bar, the gamer tag, and a ready or
        /// not-ready badge. Icons for the chosen game type and difficulty go bottom left. Pressing
        /// Back leaves the session; the host ends the game first if play had started.
        /// MyNetworkSession must be non-null here.
        /// </summary>
        void DrawGamerReadyStatus()
        {
            int statusLeft = 5 * ScreenWidth / 100;
            int gTagWidth = 10 * ScreenWidth / 100;

            MySpriteBatch.Begin();
            for (int i = 0; i < MyNetworkSession.AllGamers.Count; i++)
            {
                NetworkGamer gamer = MyNetworkSession.AllGamers[i];
                var gPlayer = gamer.Tag as Game_Player;
                // Uses the same row grid as the in-game scoreboard, so each gamer keeps the same
                // vertical slot in the lobby and during play.
                raLeft = 70 * ScreenWidth / 100;
                raTop = 10 * ScreenHeight / 100 + i * 6 * ScreenHeight / 100;
                raWidth = 25 * ScreenWidth / 100;
                raHeight = 5 * ScreenHeight / 100;

                MySpriteBatch.Draw(Program.Textures.Players.txWhiteBar, new Rectangle(raLeft, raTop, raWidth, raHeight), gPlayer.MyColor);

                raWidth = 20 * ScreenWidth / 100; // picture width
                raHeight = 30 * ScreenHeight / 1000; // picture height
                raTop += 10 * ScreenHeight / 1000;
                // Gamer tag images are created lazily here. A player restored by session_GamerLeft
                // or built elsewhere may reach this point before one is made.
                if (gPlayer.MyGamerTag == null)
                {
                    gPlayer.MyGamerTag = new AlphaNumeric(gamer.Gamertag, GraphicsDevice);
                }

                gPlayer.MyGamerTag.Left = 750;
                gPlayer.MyGamerTag.Top = 110 + i * 60;
                gPlayer.MyGamerTag.Draw();

                // The badge goes just left of the bar: 1344 - 192 - 9 = 1143 pixels at 1920 wide,
                // and it is 10 percent of the width.
                statusLeft = raLeft - gTagWidth - 5 * ScreenWidth / 1000;
                gTagWidth = 10 * ScreenWidth / 100;
                MySpriteBatch.Draw(
                    gamer.IsReady
                    ?
                    Program.Textures.Menus.Lobby.txIsReady
                    :
                    Program.Textures.Menus.Lobby.txNotReady,
                    new Rectangle(statusLeft, raTop, gTagWidth, 35 * ScreenHeight / 1000),
                    Color.White);
            }
            int gameTypePosnX = 5 * ScreenWidth / 100;
            int gameTypePosnY = 85 * ScreenHeight / 100;
            int gameTypeWidth = 100 * ScreenWidth / 1000;
            int gameTypeHeight = 50 * ScreenHeight / 1000;
            Rectangle gameTypeRectangle = new Rectangle(gameTypePosnX, gameTypePosnY, gameTypeWidth, gameTypeHeight);

            int skillPosnX = 5 * ScreenWidth / 100;
            int skillPosnY = 90 * ScreenHeight / 100;
            int skillWidth = 100 * ScreenWidth / 1000;
            int skillHeight = 50 * ScreenHeight / 1000;
            Rectangle skillRectangle = new Rectangle(skillPosnX, skillPosnY, skillWidth, skillHeight);
            // The game type and difficulty icons come from the local Program values. These are the
            // values SetSessionProperties advertised or searched with.
            switch (Program.MyGameType)
            {
                case GameType.Cooperative:
                    MySpriteBatch.Draw(Program.Textures.GameStatus.txCooperative, gameTypeRectangle, Color.White); break;
                case GameType.FreeForAll:
                    MySpriteBatch.Draw(Program.Textures.GameStatus.txFreeForAll, gameTypeRectangle, Color.White); break;
                case GameType.TeamDeathMatch:
                    MySpriteBatch.Draw(Program.Textures.GameStatus.txTeamDeathMatch, gameTypeRectangle, Color.White); break;

            }
            switch (Program.MyNpcDifficultyLevel)
            {
                case NpcDifficultyLevel.Adept:
                    MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txAdept, skillRectangle, Color.White); break;
                case NpcDifficultyLevel.Elite:
                    MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txElite, skillRectangle, Color.White); break;
                case NpcDifficultyLevel.Experienced:
                    MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txExperienced, skillRectangle, Color.White); break;
                case NpcDifficultyLevel.NewRecruit:
                    MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txNewRecruit, skillRectangle, Color.White); break;
                case NpcDifficultyLevel.Rookie:
                    MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txRookie, skillRectangle, Color.White); break;
                case NpcDifficultyLevel.Valiant:
                    MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txValiant, skillRectangle, Color.White); break;
            }
            MySpriteBatch.End();
            // Leaving ends the game only for the host and only during play. The session is then
            // disposed and cleared, and the next frame rebuilds the main menu.
            if (ButtonPressed(Buttons.Back))
            {
                if (IsHost && (MyNetworkSession.SessionState == NetworkSessionState.Playing))
                {
                    MyNetworkSession.EndGame();
                }
                MyNetworkSession.Dispose();
                MyNetworkSession = null;
                Program.MyGameState = GameState.InitializeMainMenu;
            }
        }

        /// <summary>
        /// The lobby before the player readies up: the Ready Up and difficulty entries, plus
        /// everyone's status.
        /// </summary>
        void DrawNotReadyGameLobby()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            MyGameLobbySelectionManager.Draw();
            DrawGamerReadyStatus();
        }
        /// <summary>
        /// Marks the local gamer ready and moves to FirstSceneLoad, so LoadScene runs on the next
        /// frame. The ready flag is set only while the session is still in the lobby state.
        /// </summary>
        void DrawReadyBeforeSceneGameLobby()
        {
            if (MyNetworkSession.SessionState == NetworkSessionState.Lobby)
            {
                Program.MyLocalGamePlayer.MyNetworkGamer.IsReady = true;
            }
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            DrawGamerReadyStatus();
            Program.MyGameState = GameState.FirstSceneLoad;
        }
        /// <summary>
        /// The lobby after the scene is loaded. The host starts the game once everyone is ready,
        /// and in team death match only with exactly four gamers. Every machine moves to the
        /// countdown when it sees the session playing.
        /// </summary>
        void DrawGameLobbySceneLoaded()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            DrawGamerReadyStatus();

            if (MyNetworkSession != null)
            {
                // An ended session sends the game back to the main menu. The state can still be
                // changed again further down in this call.
                if (MyNetworkSession.SessionState == NetworkSessionState.Ended)
                {
                    Program.MyGameState = GameState.InitializeMainMenu;
                }

                bool missingTeam = false;
                // Team death match needs all four slots filled, because DisplayGamersSignedIn
                // assigns teams by AllGamers positions 0 to 3.
                if ((Program.MyGameType == GameType.TeamDeathMatch) && (MyNetworkSession != null))
                {
                    if (MyNetworkSession.AllGamers.Count != 4)
                    {
                        missingTeam = true;
                    }
                }

                if (!missingTeam)
                {
                    // Only the host may start the game, and only from the lobby state once
                    // NetworkSession.IsEveryoneReady is true.
                    if (MyNetworkSession.IsEveryoneReady && MyNetworkSession.IsHost && (MyNetworkSession.SessionState == NetworkSessionState.Lobby))
                    {
                        MyNetworkSession.StartGame();
                    }
                }
                // The session state changes on every machine, so clients leave the lobby here
                // without any extra packet.
                if (MyNetworkSession.SessionState == NetworkSessionState.Playing)
                {
                    Program.MyGameState = GameState.CountDown;
                    // A scene that still fails to load leaves this machine unable to play. If it
                    // is the host, the game is ended for everyone.
                    if (!sceneLoaded) LoadScene();
                    if (!sceneLoaded)
                    {
                        if (MyNetworkSession.IsHost && MyNetworkSession.SessionState == NetworkSessionState.Playing)
                        {
                            MyNetworkSession.EndGame();
                        }
                    }
                    // The countdown target is set five seconds ahead each frame this branch runs,
                    // so it is fixed at the last frame spent here.
                    gameStartTime = DateTime.Now + TimeSpan.FromSeconds(5);
                }
                if (ButtonPressed(Buttons.Back))
                {
                    if (IsHost && (MyNetworkSession.SessionState == NetworkSessionState.Playing))
                    {
                        MyNetworkSession.EndGame();
                    }
                    MyNetworkSession.Dispose();
                    MyNetworkSession = null;
                    Program.MyGameState = GameState.InitializeMainMenu;
                }
            }
            else
            {
                Program.MyGameState = GameState.InitializeMainMenu;
            }
        }
        /// <summary>
        /// Draws the seconds remaining until gameStartTime as one large italic digit. When less
        /// than one whole second is left it starts play: it switches the music and rebuilds
        /// Program.MyGamePlayerCollection in AllGamers order, with a model and gamer tag for each
        /// player.
        /// </summary>
        void DrawCountDown()
        {
            DrawSplash(Program.Textures.Menus.Lobby.txSplash);
            MySpriteBatch.Begin();
            DateTime now = DateTime.Now;

            TimeSpan timeLeft = gameStartTime - now;

            // TimeSpan.Seconds is the whole-seconds part, truncated toward zero. 3.7 seconds left
            // draws 3, and 0.4 seconds draws 0. The clamp keeps the index inside the six loaded
            // italic digits.
            int Seconds = timeLeft.Seconds;
            if (Seconds < 0) Seconds = 0;
            if (Seconds > 5) Seconds = 5;
            cdLeft = 40 * ScreenWidth / 100;
            cdTop = 40 * ScreenHeight / 100;
            cdWidth = 20 * ScreenWidth / 100;
            cdHeight = 30 * ScreenHeight / 100;

            raCountDown = new Rectangle(cdLeft, cdTop, cdWidth, cdHeight);
            MySpriteBatch.Draw(Program.Textures.AlphaNumeric.ItalicDigits[Seconds], raCountDown, Color.LightGray);
            
            MySpriteBatch.End();
            // Play starts on the first frame with under one whole second left, so the digit 0 is
            // shown for at most that frame.
            if (timeLeft.Seconds < 1)
            {
                Program.MyGameState = GameState.PlayingGame;
                Program.Sounds.PlaySong(Program.Sounds.Synthasia.Entry);
                // The collection order matches AllGamers here, the same order used for model
                // index, scoreboard row and team.
                Program.MyGamePlayerCollection = new List<Game_Player>();
                for (int i = 0; i < MyNetworkSession.AllGamers.Count; i++)
                {
                    NetworkGamer gamer = MyNetworkSession.AllGamers[i];
                    var player = gamer.Tag as Game_Player;

                    player.SetModel((short)i);
                    player.MyGamerTag = new AlphaNumeric(gamer.Gamertag, GraphicsDevice);

                    Program.MyGamePlayerCollection.Add(player);
                }
            }
        }
        /// <summary>
        /// Reads straight from MyNetworkSession, so it throws when there is no session. Callers use
        /// it only while a session exists.
        /// </summary>
        public bool IsHost
        {
            get { return MyNetworkSession.IsHost; }
        }
        public bool DrawPlayers
        {
            get
            {
                return drawPlayers;
            }
            set
            {
                drawPlayers = value;
            }
        }
        public bool ShowHelp
        {
            get
            {
                return showHelp;
            }
            set
            {
                showHelp = value;
            }
        }
        /// <summary>
        /// Only the host controls joining in progress. For other machines the getter returns false
        /// and the setter does nothing, so the Y-button toggle has no effect on clients.
        /// </summary>
        public bool AllowJoin
        {
            get
            {
                return ((IsHost && MyNetworkSession.AllowJoinInProgress));
            }
            set
            {
                if (IsHost)
                {
                    MyNetworkSession.AllowJoinInProgress = value;                    
                }
            }
        }
        /// <summary>
        /// One play frame's drawing and input. It draws the scene, handles the end-of-match delay,
        /// and draws the scoreboard and any insult or compliment. It then reads the active pad:
        /// Back leaves, Y toggles joining, A toggles help, and left and right on the pad pick an
        /// insult or compliment to send.
        /// </summary>
        void DrawGamePlay()
        {            
            Program.MyScene.Draw();

            // In team death match the match is marked complete as soon as fewer than four gamers
            // remain.
            if (Program.MyGameType == GameType.TeamDeathMatch)
            {
                if(MyNetworkSession.AllGamers.Count < 4)
                {
                    Program.GameCompleted = true;
                }
            }

            if (Program.GameCompleted)
            {
                // Post-decrement: with the 400 set by InitializeMainMenu, posted runs 400, 399 and
                // so on down to 0 over 401 frames, and the session is torn down on the 402nd, when
                // posted is -1.
                int posted = Program.GameCompleteTime--;
                if (posted < 0)
                {
                    if (IsHost && (MyNetworkSession.SessionState == NetworkSessionState.Playing))
                    {
                        MyNetworkSession.EndGame();
                    }
                    MyNetworkSession.Dispose();
                    MyNetworkSession = null;
                    Program.MyGameState = GameState.InitializeMainMenu;
                    return;
                }
            }

            if (drawPlayers)
            {
                DisplayGamersSignedIn();
            }
            MySpriteBatch.Begin();
            // The timers are decremented every frame, even when already negative. A message is
            // drawn while its timer is above zero, and a new one may start once the timer is below
            // zero.
            if (insultDisplayTime > 0)
            {
                MySpriteBatch.Draw(Program.Textures.Insults[insultIdx], raInsults, insultDisplayColor);
            }
            insultDisplayTime--;
            if (complimentDisplayTime > 0)
            {
                MySpriteBatch.Draw(Program.Textures.Compliments[complimentIdx], raInsults, complimentDisplayColor);
            }
            complimentDisplayTime--;
            MySpriteBatch.End();
            // Only the active pad can leave the match. The host ends the game for everyone before
            // the session is disposed.
            if (ActiveGamePadButtonPressed(Buttons.Back))
            {
                if (IsHost && (MyNetworkSession.SessionState == NetworkSessionState.Playing))
                {
                    MyNetworkSession.EndGame();
                }
                MyNetworkSession.Dispose();
                MyNetworkSession = null;
                Program.MyGameState = GameState.InitializeMainMenu;
            }
            if (ActiveGamePadButtonPressed(Buttons.Y))
            {
                AllowJoin = !AllowJoin;
            }
            if (ActiveGamePadButtonPressed(Buttons.A))
            {
                showHelp = !showHelp;
            }
            // A new insult can be picked only when nothing is on screen. The index wraps past the
            // last image, for example from 3 back to 0 with four insults. UpdateGamePlay sends
            // insultNumber on the next tick and starts showing it locally.
            if (ActiveGamePadButtonPressed(Buttons.DPadLeft) && (insultDisplayTime < 0) && (complimentDisplayTime < 0))
            {
                insultIdx++;
                if (insultIdx >= Program.Textures.Insults.Count)
                {
                    insultIdx = 0;
                }
                insultNumber = (short)insultIdx;
            }
            // Compliments follow the same rules as insults: they wrap through the compliment list
            // and wait for both timers to be idle.
            if (ActiveGamePadButtonPressed(Buttons.DPadRight) && (complimentDisplayTime < 0) && (insultDisplayTime < 0))
            {
                complimentIdx++;
                if (complimentIdx >= Program.Textures.Compliments.Count)
                {
                    complimentIdx = 0;
                }
                complimentNumber = (short)complimentIdx;
            }

            // An ended session, for example after the host ended the game, sends this machine back
            // to the main menu.
            if (MyNetworkSession != null)
            {
                if (MyNetworkSession.SessionState == NetworkSessionState.Ended)
                {
                    Program.MyGameState = GameState.InitializeMainMenu;
                }
            }

        }
        /// <summary>
        /// Runs the state machine. It reads all four pads, calls the handler for the current
        /// Program.MyGameState, and then stores the pads as the previous state. Every menu, lobby
        /// and countdown step happens here, once per drawn frame.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // The second stopwatch follows the first one's enabled flag each frame.
            Program.StopWatch2.StopWatchEnabled = Program.StopWatch.StopWatchEnabled;
            if (Program.StopWatch.StopWatchEnabled)
            {
                Program.StopWatch.MyStopWatch.Reset();
                Program.StopWatch.MyStopWatch.Start();
            }
            // The screen is cleared before any handler runs, so a state that draws nothing shows
            // black.
            GraphicsDevice.Clear(Color.Black);
            // The pads are read before the switch, so every handler sees the same current states
            // within one frame.
            MyCurrentGamePadStates[0] = GamePad.GetState(PlayerIndex.One);
            MyCurrentGamePadStates[1] = GamePad.GetState(PlayerIndex.Two);
            MyCurrentGamePadStates[2] = GamePad.GetState(PlayerIndex.Three);
            MyCurrentGamePadStates[3] = GamePad.GetState(PlayerIndex.Four);
            switch (Program.MyGameState)
            {
                case GameState.LoadContent:                         LoadContentSegments(); break;
                case GameState.InitializeMainMenu:                  InitializeMainMenu(); break;
                case GameState.DrawMainMenu:                        DrawMainMenu(); break;
                case GameState.CreateHost:                          DrawCreateHost(); break;
                case GameState.CreateJoin:                          DrawCreateJoin(); break;
                case GameState.InitializeOptionsMenu:               InitializeOptionsMenu(); break;
                case GameState.DrawOptionsMenu:                     DrawOptionsMenu(); break;
                case GameState.InitializeSelectGameType:            InitializeSelectGameType(); break;
                case GameState.DrawSelectGameType:                  DrawSelectGameType(); break;
                case GameState.CreateCooperative:                   CreateCooperative(); break;
                case GameState.CreateFreeForAll:                    CreateFreeForAll(); break;
                case GameState.CreateTeamDeathMatch:                CreateTeamDeathMatch(); break;
                case GameState.InitializeSelectDifficultyLevel:     InitializeSelectDifficultyLevel(); break;
                case GameState.DrawSelectDifficultyLevel:           DrawSelectDifficultyLevel(); break;
                case GameState.CreateNewRecruit:                    CreateNewRecruit(); break;
                case GameState.CreateRookie:                        CreateRookie(); break;
                case GameState.CreateExperienced:                   CreateExperienced(); break;
                case GameState.CreateAdept:                         CreateAdept(); break;
                case GameState.CreateElite:                         CreateElite(); break;
                case GameState.CreateValiant:                       CreateValiant(); break;
                case GameState.CreatingGameMatch:                   DrawCreatingMatch(); break;
                case GameState.FindGameMatch:                       DrawFindGameMatch(); break;
                case GameState.CountDown:                           DrawCountDown(); break;
                case GameState.InitializeGameLobby:                 InitializeGameLobby(); break;
                case GameState.DrawNotReadyGameLobby:               DrawNotReadyGameLobby(); break;
                case GameState.DrawReadyBeforeLoadScene:            DrawReadyBeforeSceneGameLobby(); break;
                case GameState.FirstSceneLoad:                      LoadScene(); break;
                case GameState.DrawGameLobbySceneLoaded:            DrawGameLobbySceneLoaded(); break;
                case GameState.PlayingGame:                         DrawGamePlay(); break;
                case GameState.JoinGameError:
                case GameState.CreateGameError:
                case GameState.SceneIOError:                        DrawReturnToMainMenu(); break;
                // Options are saved before exiting, so settings changed in the options menu
                // persist.
                case GameState.ExitGame: Program.IO.SaveOptions();  Exit(); break;
            }
            // Copying the current states into the last states after the handlers makes each press
            // count on one frame only, the one where the button first goes down.
            MyLastGamePadStates[0] = MyCurrentGamePadStates[0];
            MyLastGamePadStates[1] = MyCurrentGamePadStates[1];
            MyLastGamePadStates[2] = MyCurrentGamePadStates[2];
            MyLastGamePadStates[3] = MyCurrentGamePadStates[3];
            base.Draw(gameTime);
            // Records how long Draw took, in stopwatch ticks, when timing is enabled.
            if (Program.StopWatch.StopWatchEnabled)
            {
                Program.StopWatch.DrawTimeAsMilliSeconds = Program.StopWatch.MyStopWatch.ElapsedTicks;
                Program.StopWatch.MyStopWatch.Stop();
            }
        }
    }
}
