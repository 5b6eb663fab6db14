/*
 * Builds and draws one playing scene. The constructor reads scene directives from Program.Script
 * to name the scene and create the sky sphere, then builds the game piece, NPC and refilling zone
 * managers, and last computes every on-screen rectangle from the screen size. Update advances the
 * refilling zones and NPCs. Draw renders the 3D world through the local player's chase camera,
 * then opens one SpriteBatch pass for the 2D overlay and instrument panel. The overlay methods
 * share scratch fields such as colIdx, remainingScore, currentDigit and PrintColor, and they turn
 * numbers into digit sprites by repeated division, so InitializeScene must run before any of them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using OD_Online.Npcs;
using OD_Online.User;
using OD_Online.Materials;
using OD_Online.Game_Pieces;
using OD_Online.Refilling_Zones;

namespace OD_Online.Game
{
    /// <summary>
    /// Layout is fixed from the screen size at construction time, so every rectangle below matches
    /// the resolution that was current when InitializeScene ran.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// The default is replaced by the first scene directive in the constructor.
        /// </summary>
        private string myName = "No Name";
        public string MyName { get { return myName; } set { myName = value; } }

        /// <summary>
        /// Holds the next slot in whichever digit rectangle array is being filled. Every digit row
        /// uses it, so each method resets it to zero before drawing its row.
        /// </summary>
        private int colIdx;

        /// <summary>
        /// These are the margins of the overlay area, taken as fractions of the screen. On a
        /// 1280×720 screen InitializeScene gives sLeft 64, sTop 43, sRight 1100 and sBottom 648.
        /// </summary>
        private int sLeft, sTop, sBottom, sRight;
        /// <summary>
        /// These give the size and spacing of one digit sprite. sDigitHSpace is negative, so
        /// neighbouring digits overlap. At 1280 wide a digit is 20 pixels and the step from one
        /// digit to the next is 20 + (-2) = 18. sDigitVSpace is the row pitch: the digit height
        /// plus a small gap.
        /// </summary>
        private int sDigitHeight, sDigitHSpace, sDigitWidth, sDigitVSpace;

        /// <summary>
        /// This is the size of the icons drawn beside the alien missile and NPC counters. At
        /// 1280×720 it is 32×28.
        /// </summary>
        private int iconWidth, iconHeight;

        #region CanReFill layout
        /// <summary>
        /// The laser and missile refill messages both use this one rectangle.
        /// </summary>
        private Rectangle raCanReFill;
        private int crLeft, crTop, crWidth, crHeight;
        #endregion

        #region UpdateTime layout
        /// <summary>
        /// Each array has six digit slots, for the averaged update time, the first draw time and
        /// the second draw time. ShowDiagnosticsTime fills one slot per entry of
        /// Program.OneMDivisors.
        /// </summary>
        private Rectangle[] raUpdateTime;
        private Rectangle[] raDrawTime;
        private Rectangle[] raDrawTime2;
        private int utsLeft;
        private int utsTop;
        private int dtsLeft;
        private int dtsTop;
        #endregion

        #region GameComplete layout
        /// <summary>
        /// This one centred banner holds both the mission success and the mission failure
        /// end-of-game images.
        /// </summary>
        private Rectangle raGameComplete;
        private int gcsLeft;
        private int gcsTop;
        private int gcsWidth;
        private int gcsHeight;
        #endregion

        #region GameDifficulty layout
        private Rectangle raGameDifficulty;
        private int gdLeft;
        private int gdTop;
        private int gdWidth;
        private int gdHeight;
        #endregion

        #region GameType layout
        /// <summary>
        /// The game type label sits one row above the difficulty label, and both are drawn only
        /// while game.DrawPlayers is set.
        /// </summary>
        private Rectangle raGameType;
        private int gtLeft;
        private int gtTop;
        private int gtWidth;
        private int gtHeight;
        #endregion

        #region LockedOn layout
        /// <summary>
        /// This marker rectangle is separate from raLockingCircle. The can-fire texture goes here,
        /// while the level rings go in the circle.
        /// </summary>
        private Rectangle raLockedOn;
        private int lockedOnLeft, lockedOnTop, lockedOnWidth, lockedOnHeight;
        #endregion

        #region LockingCircle layout
        private Rectangle raLockingCircle;
        private int lcLeft, lcTop, lcWidth, lcHeight;
        #endregion

        #region MissionFailure layout
        /// <summary>
        /// ShowMissionFailure and ShowRoundComplete both use this rectangle. Their opposite tests
        /// on RoundComplete keep them from drawing in the same frame.
        /// </summary>
        private Rectangle raMissionFailure;
        private int mfsLeft;
        private int mfsTop;
        private int mfsWidth;
        private int mfsHeight;
        #endregion

        #region ShowHelp layout
        /// <summary>
        /// This holds the small show or hide help label. raFullScreenHelp, below, covers the whole
        /// screen when help is on.
        /// </summary>
        private Rectangle raShowHelp;
        private int shLeft;
        private int shTop;
        private int shWidth;
        private int shHeight;
        #endregion

        #region FullScreenHelp layout
        private Rectangle raFullScreenHelp;
        private int fshLeft;
        private int fshTop;
        private int fshWidth;
        private int fshHeight;
        #endregion

        #region ShowPlayers layout
        /// <summary>
        /// ShowSpeedBoost draws its speed boost prompt here.
        /// </summary>
        private Rectangle raShowPlayers;
        private int spLeft;
        private int spTop;
        private int spWidth;
        private int spHeight;
        #endregion

        #region ShowCloseMatch layout
        private Rectangle raShowCloseMatch;
        private int cmLeft;
        private int cmTop;
        private int cmWidth;
        private int cmHeight;
        #endregion

        #region LasersDepleted layout
        private Rectangle raLasersDepleted;
        private int ldLeft;
        private int ldTop;
        private int ldWidth;
        private int ldHeight;
        #endregion

        #region MissilesDepleted layout
        private Rectangle raMissilesDepleted;
        private int mdLeft;
        private int mdTop;
        private int mdWidth;
        private int mdHeight;
        #endregion

        #region LowFuel layout
        private Rectangle raLowFuel;
        private int lfLeft;
        private int lfTop;
        private int lfWidth;
        private int lfHeight;
        #endregion

        #region Virtual Instrument Panel layouts

        #region ViBackPanel layout
        private Rectangle raViBackPanel;
        private int vibpLeft, vibpTop, vibpWidth, vibpHeight;
        #endregion

        #region ViAlienMissileCount
        /// <summary>
        /// There are two digit slots beside the icon, so the alien shot count is capped at 99 when
        /// shown.
        /// </summary>
        private Rectangle[] raAlienMissileCount;
        private Rectangle raAlienMissileIcon;
        private int amcLeft, amcTop, amiLeft, amiTop, amiWidth, amiHeight;
        #endregion

        #region ViAltitudeGauge layouts
        private Rectangle raViAltitudeGauge;
        /// <summary>
        /// These are the five digit slots inside the altitude gauge. They are smaller than the
        /// overlay digits.
        /// </summary>
        private Rectangle[] raAltitude;
        private int altsLeft, altsTop, viAgLeft, viAgTop, viAgWidth, viAgHeight;
        #endregion

        #region ViFuelGauge layouts
        /// <summary>
        /// The needle is placed with its top-left corner at the centre of the base. ShowFuelGauge
        /// rotates it about that corner.
        /// </summary>
        private Rectangle raFuelGaugeBase;
        private Rectangle raFuelGaugeNeedle;
        private int fgBaseLeft, fgBaseTop, fgBaseWidth, fgBaseHeight,
                    fgNeedleLeft, fgNeedleTop, fgNeedleWidth, fgNeedleHeight;
        #endregion

        #region ViLaserGauge layouts
        private Rectangle raViLaserGaugeBase;
        private int viLgbLeft, viLgbTop, viLgbWidth, viLgbHeight;
        #endregion

        #region ViRonaldRayGun layouts
        private Rectangle raViRonaldRayGun;
        private int viRrgLeft, viRrgTop, viRrgWidth, viRrgHeight;
        #endregion

        #region ViRightButtonLayout
        private Rectangle raViRightButton;
        private int viRbLeft, viRbTop, viRbWidth, viRbHeight;
        #endregion

        #region ViMissileGauge layouts
        private Rectangle raViMissileGaugeBase;
        private int viMgbLeft, viMgbTop, viMgbWidth, viMgbHeight;
        #endregion

        #region ViRetroRocket layouts
        private Rectangle raViRetroRocket;
        private int viRrLeft, viRrTop, viRrWidth, viRrHeight;
        #endregion

        #region ViLeftButton Layout
        private Rectangle raViLeftButton;
        private int viLbLeft, viLbTop, viLbWidth, viLbHeight;
        #endregion

        #region ViNpcCount layouts
        /// <summary>
        /// The NPC count has two digit slots, placed directly below the alien missile count.
        /// </summary>
        private Rectangle[] raNpcCount;
        private Rectangle raNpcIcon;
        private int npcsLeft, npcsTop, npciLeft, npciTop, npciWidth, npciHeight;
        #endregion

        #region ViRadarBase layouts
        private Rectangle raRadarBase;
        private int radarBaseLeft, radarBaseTop, radarBaseWidth, radarBaseHeight;
        #endregion

        #region ViRound layouts
        /// <summary>
        /// These five slots hold two digits for the current round, a slash, and two digits for the
        /// round limit.
        /// </summary>
        private Rectangle[] raRoundNumber;
        private Rectangle raRoundNumberLabel;
        private int rnsLeft, rnsTop, rnlLeft, rnlTop, rnlWidth, rnlHeight;
        #endregion

        #region ViVelocityGauge layouts
        private Rectangle raViVelocityGauge;
        private Rectangle[] raVelocity;
        private int vsLeft, vsTop, viVgLeft, viVgTop, viVgWidth, viVgHeight;
        #endregion

        #region MissionSuccess layouts
        /// <summary>
        /// These are five digit slots for the mission points, placed to the right of their label.
        /// </summary>
        private Rectangle[] raMissionSuccessPointsCount;
        private Rectangle raMissionSuccessLabel;
        private int mspLeft, mspTop, mslLeft, mslTop, mslWidth, mslHeight;
        #endregion

        #region NearOutOfBounds
        private Rectangle raNearOutOfBounds;
        private int obsLeft, obsTop, obsWidth, obsHeight;

        #endregion
        #endregion

        /// <summary>
        /// This is cached from Program.MyOutpostDefender in InitializeScene. Every Show method
        /// draws through its SpriteBatch and reads its screen size.
        /// </summary>
        private OutpostDefender game;

        /// <summary>
        /// This is the screen point that stands for the local player on the radar. Every blip is
        /// placed as an offset from it.
        /// </summary>
        private Vector2 radarCenter;
        /// <summary>
        /// Draw sets this each frame to the local player's chase camera before any 3D drawing.
        /// </summary>
        private Camera camera;

        /// <summary>
        /// These are the place values for a two-digit readout. For 47: 47 / 10 = 4, the remainder
        /// is 47 - 40 = 7, and 7 / 1 = 7. Values must lie in 0..99 so that each quotient indexes
        /// Digits within 0..9.
        /// </summary>
        private static int[] HundredsDivisors = { 10, 1 };
        /// <summary>
        /// These are the place values for a three-digit readout, which holds values 0..999.
        /// </summary>
        private static int[] OneKDivisors = { 100, 10, 1 };

        /// <summary>
        /// These are the altitude digit colours. Below 600 the digits turn yellow and below 200
        /// they turn red.
        /// </summary>
        private static Color DangerouslyLow = Color.Red;
        private static Color CautiousHeight = Color.Yellow;
        private static Color SafeHeight = Color.LightGreen;

        /// <summary>
        /// This field is static and rewritten before each use. ShowDiagnosticsTime,
        /// ShowAltitudeGauge and ShowGamePlayerHeight each set it before drawing with it. Being
        /// static, it is shared by every Scene instance.
        /// </summary>
        private static Color PrintColor = Color.Yellow;

        /// <summary>
        /// These are the timing colours, from fastest to slowest. ShowDiagnosticsTime picks one by
        /// comparing the averaged time, in microseconds, against its thresholds.
        /// </summary>
        private Color Range0 = Color.CornflowerBlue;
        private Color Range1 = Color.LightGreen;
        private Color Range2 = Color.Yellow;
        private Color Range3 = Color.Red;

        /// <summary>
        /// This is the number of frames averaged before the shown times change. A shown value stays
        /// on screen for 20 frames and then jumps to the next mean.
        /// </summary>
        private int numberReads = 20;

        /// <summary>
        /// This many world units span the full width and height of the radar base. The base
        /// therefore shows about 4000 units on each side of its centre.
        /// </summary>
        private float radarRadius = 8000f;
        /// <summary>
        /// ShowRadar compares this with squared horizontal distance, so it avoids a square root.
        /// Its root is about 4087 units. At 1280 wide the base is 115 pixels, so 4087 × 115 / 8000
        /// ≈ 59 pixels, about half the base. Blips therefore stay near its edge or inside it.
        /// </summary>
        private int txRadiusSquared = 16700000;

        /// <summary>
        /// The constructor sets this from the second scene directive and hands it to Sky_Sphere.
        /// </summary>
        private string ddsFileName { get; set; }

        /// <summary>
        /// The constructor creates these managers, each given this scene. Draw and Update call into
        /// them every frame.
        /// </summary>
        public Game_Piece_Manager MyGamePieceManager { get; set; }
        public Sky_Sphere MySkySphere { get; set; }

        public Npc_Manager MyNpcManager { get; set; }
        public Refilling_Zone_Manager MyRefillingZoneManager { get; set; }

        /// <summary>
        /// These are shared scratch values for digit drawing. remainingScore holds what is still to
        /// be split into digits, and currentDigit is the digit being drawn.
        /// </summary>
        private int remainingScore;
        private int currentDigit;
        /// <summary>
        /// updateSum and drawSum gather microseconds over count frames. updateTime and drawTime
        /// hold the last averages, and those stay on screen until the next batch of numberReads
        /// frames completes.
        /// </summary>
        private int updateSum, count, updateTime;
        private int drawSum, drawTime;

        /// <summary>
        /// The second stopwatch has its own sum and counter, so its averaging batches need not line
        /// up with the first one's.
        /// </summary>
        private int drawSum2, drawTime2, count2;

        /// <summary>
        /// These fields are reused for each blip by ShowRadar. length is the squared horizontal
        /// distance, truncated to int before it is compared with txRadiusSquared.
        /// </summary>
        private Rectangle raDot;

        private float xDist, zDist;
        private int length;
        private float xTxDist, yTxDist;
        private Matrix rotationMatrix;
        private Vector2 leftTop;

        /// <summary>
        /// These are scratch values for the two ammo bars. ShowLaserBeamStatus reuses the
        /// missile-named fields for laser counts, and ShowTrackingMissileStatus then overwrites
        /// them.
        /// </summary>
        private int missilesReceived;
        private int missilesFired;
        private int missilesRemaining;
        private int ratio;
        private int barWidth;
        private Rectangle raBar;



        /// <summary>
        /// Converts fixed proportions of the screen into pixel rectangles. It multiplies before
        /// dividing so that integer division keeps precision: 5 * 1280 / 100 is 64, while 5 / 100 *
        /// 1280 would be 0. Many positions build on values computed earlier, such as sBottom,
        /// amiLeft or viLgbTop, so the order of the statements matters.
        /// </summary>
        public void InitializeScene()
        {
            // This must come first, because every line below reads the screen size through game.
            game = Program.MyOutpostDefender;

            sLeft = 5 * game.ScreenWidth / 100;
            sTop = 6 * game.ScreenHeight / 100;
            sRight = 86 * game.ScreenWidth / 100;
            sBottom = 90 * game.ScreenHeight / 100;

            sDigitHeight = 30 * game.ScreenHeight / 1000;
            // At 720 high the row pitch is 21 + 4 = 25, because 30 * 720 / 1000 truncates to 21
            // and 6 * 720 / 1000 truncates to 4.
            sDigitVSpace = sDigitHeight + 6 * game.ScreenHeight / 1000;

            sDigitWidth = 16 * game.ScreenWidth / 1000;
            // Integer division truncates toward zero. At 1280 wide, -2560 / 1000 gives -2, so
            // digits overlap by 2 pixels rather than 3.
            sDigitHSpace = -2 * game.ScreenWidth / 1000;

            iconWidth = 25 * game.ScreenWidth / 1000;
            iconHeight = 39 * game.ScreenHeight / 1000;

            #region ViAlienMissileCount Layout

            // At 1280×720 the icon sits at x 896 and y 648 - 48 = 600. That is one row above the
            // NPC count, which starts at sBottom.
            amiLeft = 700 * game.ScreenWidth / 1000;
            amiTop = sBottom - 68 * game.ScreenHeight / 1000;
            amiWidth = iconWidth;
            amiHeight = iconHeight;
            raAlienMissileIcon = new Rectangle(amiLeft, amiTop, amiWidth, amiHeight);

            // The counter digits start a small gap to the right of the icon. At 1280 that is 896 +
            // 32 + 3 = 931.
            amcLeft = amiLeft + amiWidth + 3 * game.ScreenWidth / 1000;
            amcTop = amiTop;

            // The two slots are one digit step apart, so at 1280 they sit at x 931 and 949.
            raAlienMissileCount    = new Rectangle[]{ new Rectangle(amcLeft,                             
                                                                    amcTop,                               
                                                                    sDigitWidth,                          
                                                                    iconHeight),

                                                      new Rectangle(amcLeft + sDigitWidth + sDigitHSpace,   
                                                                    amcTop,                               
                                                                    sDigitWidth,                          
                                                                    iconHeight)
            };

            #endregion

            #region ViNpcCount Layout

            // The NPC row reuses the alien missile row's columns, so both icons and both pairs of
            // digits line up vertically.
            npciLeft = amiLeft;
            npciTop = sBottom;
            npciWidth = iconWidth;
            npciHeight = iconHeight;

            raNpcIcon = new Rectangle(npciLeft, npciTop, npciWidth, npciHeight);

            npcsLeft = amcLeft;
            npcsTop = sBottom;

            raNpcCount = new Rectangle[]{ new Rectangle(npcsLeft,                                
                                                        npcsTop,                                 
                                                        sDigitWidth,                             
                                                        iconHeight),

                                          new Rectangle(npcsLeft + sDigitWidth + sDigitHSpace,    
                                                        npcsTop,                               
                                                        sDigitWidth,                             
                                                        iconHeight)
            };

            #endregion

            #region MissionSuccessLabel Layout
            // The points digits start at sRight. At 1280 the five slots run from x 1100 in steps
            // of 18, to the right of the label that begins at x 896.
            mspLeft = sRight;
            mspTop = sTop;

            raMissionSuccessPointsCount = new Rectangle[]{ new Rectangle(mspLeft, 
                                                             mspTop, 
                                                             sDigitWidth,   
                                                            sDigitHeight),

                                                  new Rectangle(mspLeft + sDigitWidth + sDigitHSpace,   
                                                             mspTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(mspLeft + (sDigitWidth+sDigitHSpace) * 2, 
                                                             mspTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(mspLeft + (sDigitWidth+sDigitHSpace) * 3, 
                                                             mspTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(mspLeft + (sDigitWidth+sDigitHSpace) * 4, 
                                                             mspTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight)
                                                           };



            // The label shares the digits' top and height so the text and the number sit on one
            // line.
            mslLeft = 700 * game.ScreenWidth / 1000;
            mslTop = mspTop;
            mslWidth = 150 * game.ScreenWidth / 1000;
            mslHeight = sDigitHeight;

            raMissionSuccessLabel = new Rectangle(mslLeft, mslTop, mslWidth, mslHeight);
            #endregion

            #region UpdateTime layout
            // The update-time row sits at the left margin, halfway down the screen. At 720 high
            // that is y 360.
            utsLeft = sLeft;
            utsTop = 50 * game.ScreenHeight / 100;
            raUpdateTime = new Rectangle[]{new Rectangle(utsLeft, 
                                                             utsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(utsLeft + sDigitWidth + sDigitHSpace,   
                                                             utsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(utsLeft + (sDigitWidth+sDigitHSpace) * 2, 
                                                             utsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(utsLeft + (sDigitWidth+sDigitHSpace) * 3, 
                                                             utsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(utsLeft + (sDigitWidth+sDigitHSpace) * 4, 
                                                             utsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(utsLeft + (sDigitWidth+sDigitHSpace) * 5, 
                                                             utsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight)};
            #endregion

            #region DrawTime layout
            // The first draw-time row sits at sRight, at the same height as the update-time row.
            dtsLeft = sRight;
            dtsTop = 50 * game.ScreenHeight / 100;
            raDrawTime = new Rectangle[]{new Rectangle(dtsLeft, 
                                                             dtsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + sDigitWidth + sDigitHSpace,   
                                                             dtsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 2, 
                                                             dtsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 3, 
                                                             dtsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 4, 
                                                             dtsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 5, 
                                                             dtsTop,   
                                                             sDigitWidth,   
                                                             sDigitHeight)};
            #endregion

            #region DrawTime2 layout
            // The second draw-time row is one row pitch lower. At 720 high that is 360 + 25 = 385.
            int dtsTop2 = dtsTop + sDigitVSpace;
            raDrawTime2 = new Rectangle[]{new Rectangle(dtsLeft, 
                                                             dtsTop2,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + sDigitWidth + sDigitHSpace,   
                                                             dtsTop2,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 2, 
                                                             dtsTop2,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 3, 
                                                             dtsTop2,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 4, 
                                                             dtsTop2,   
                                                             sDigitWidth,   
                                                             sDigitHeight),

                                                  new Rectangle(dtsLeft + (sDigitWidth+sDigitHSpace) * 5, 
                                                             dtsTop2,   
                                                             sDigitWidth,   
                                                             sDigitHeight)};
            #endregion

            #region ViFuelGauge layout
            // The fuel gauge base sits in the instrument panel. At 1280×720 it is 115×111 at (665,
            // 518).
            fgBaseLeft = 520 * game.ScreenWidth / 1000;
            fgBaseTop = 720 * game.ScreenHeight / 1000;
            fgBaseWidth = 90 * game.ScreenWidth / 1000;
            fgBaseHeight = 155 * game.ScreenHeight / 1000;

            raFuelGaugeBase = new Rectangle(fgBaseLeft, fgBaseTop, fgBaseWidth, fgBaseHeight);

            // The needle's top-left corner is the base centre, (722, 573) at 1280×720. The
            // rotation in ShowFuelGauge turns the needle about this point.
            fgNeedleLeft = fgBaseLeft + fgBaseWidth / 2;
            fgNeedleTop = fgBaseTop + fgBaseHeight / 2;
            fgNeedleWidth = 5 * game.ScreenWidth / 1000;
            fgNeedleHeight = 45 * game.ScreenHeight / 1000;

            raFuelGaugeNeedle = new Rectangle(fgNeedleLeft, fgNeedleTop, fgNeedleWidth, fgNeedleHeight);
            #endregion

            #region GameComplete layout
            // Because the width and height subtract twice the offset, the banner stays centred. At
            // 1280×720 it is 1024 wide and 720 - 576 = 144 tall.
            gcsLeft = 10 * game.ScreenWidth / 100;
            gcsTop = 40 * game.ScreenHeight / 100;
            gcsWidth = game.ScreenWidth - 2 * gcsLeft;
            gcsHeight = game.ScreenHeight - 2 * gcsTop;

            raGameComplete = new Rectangle(gcsLeft, gcsTop, gcsWidth, gcsHeight);
            #endregion

            #region GameType layout
            gtLeft = sLeft;
            // The game type label is placed one row pitch above the difficulty label, which sits
            // at sBottom.
            gtTop = sBottom - sDigitVSpace;
            gtWidth = 100 * game.ScreenWidth / 1000;
            gtHeight = 50 * game.ScreenHeight / 1000;

            raGameType = new Rectangle(gtLeft, gtTop, gtWidth, gtHeight);
            #endregion

            #region GameDifficulty layout
            gdLeft = sLeft;
            gdTop = sBottom;
            gdWidth = 100 * game.ScreenWidth / 1000;
            gdHeight = 50 * game.ScreenHeight / 1000;

            raGameDifficulty = new Rectangle(gdLeft, gdTop, gdWidth, gdHeight);
            #endregion

            #region LasersDepleted layout
            // The lasers, missiles and low fuel banners start at 20, 35 and 50 percent of the
            // height and are each 20 percent tall, so neighbouring banners overlap by 5 percent.
            ldLeft = 10 * game.ScreenWidth / 100;
            ldTop = 20 * game.ScreenHeight / 100;
            ldWidth = 80 * game.ScreenWidth / 100;
            ldHeight = 20 * game.ScreenHeight / 100;

            raLasersDepleted = new Rectangle(ldLeft, ldTop, ldWidth, ldHeight);
            #endregion

            #region MissilesDepleted layout
            mdLeft = 10 * game.ScreenWidth / 100;
            mdTop = 35 * game.ScreenHeight / 100;
            mdWidth = 80 * game.ScreenWidth / 100;
            mdHeight = 20 * game.ScreenHeight / 100;

            raMissilesDepleted = new Rectangle(mdLeft, mdTop, mdWidth, mdHeight);
            #endregion

            #region LowFuel layout
            lfLeft = 10 * game.ScreenWidth / 100;
            lfTop = 50 * game.ScreenHeight / 100;
            lfWidth = 80 * game.ScreenWidth / 100;
            lfHeight = 20 * game.ScreenHeight / 100;

            raLowFuel = new Rectangle(lfLeft, lfTop, lfWidth, lfHeight);
            #endregion

            #region CanReFill layout
            // This box spans 30 to 70 percent of the width, which centres it horizontally.
            crLeft = 30 * game.ScreenWidth / 100;
            crTop = 30 * game.ScreenHeight / 100;
            crWidth = 40 * game.ScreenWidth / 100;
            crHeight = 20 * game.ScreenHeight / 100;

            raCanReFill = new Rectangle(crLeft, crTop, crWidth, crHeight);
            #endregion

            #region LockedOn layout

            // Starting at 475/1000 with a width of 50/1000 centres the marker horizontally at
            // 500/1000.
            lockedOnLeft = 475 * game.ScreenWidth / 1000;
            lockedOnTop = 440 * game.ScreenHeight / 1000;
            lockedOnWidth = 50 * game.ScreenWidth / 1000;
            lockedOnHeight = 20 * game.ScreenHeight / 1000;	        

            raLockedOn = new Rectangle(lockedOnLeft, lockedOnTop, lockedOnWidth, lockedOnHeight);
	        #endregion

            #region LockingCircle layout

            // The left edge uses ten-thousandths for a finer step. At 1280, 4805 * 1280 / 10000 is
            // 615 and the width is 51, so the circle is centred near x 640.
            lcLeft = 4805 * game.ScreenWidth / 10000;
            lcTop = 375 * game.ScreenHeight / 1000;
            lcWidth = 40 * game.ScreenWidth / 1000;
            lcHeight = 70 * game.ScreenHeight / 1000;

            raLockingCircle = new Rectangle(lcLeft, lcTop, lcWidth, lcHeight);
	        #endregion

            #region ViRadarBase layout
            // The radar base has the same top and size as the fuel gauge and sits to its left.
            radarBaseLeft = 400 * game.ScreenWidth / 1000;
	        radarBaseTop = 720 * game.ScreenHeight / 1000;

            radarBaseWidth = 90 * game.ScreenWidth / 1000;
	        radarBaseHeight = 155 * game.ScreenHeight / 1000;

            raRadarBase = new Rectangle(radarBaseLeft, radarBaseTop, radarBaseWidth, radarBaseHeight);

            // This is the centre the blips are offset from. At 1280×720 it is (512 + 57, 518 + 55)
            // = (569, 573).
            radarCenter = new Vector2(radarBaseLeft + radarBaseWidth / 2, radarBaseTop + radarBaseHeight / 2);
            #endregion

            #region ShowHelp layout

	        // The help toggle, speed boost prompt and match toggle form one column at the left
	        // margin, at 50, 90 and 130 thousandths of the height.
	        shLeft = sLeft;
	        shTop = 50 * game.ScreenHeight / 1000;
	        shWidth = 30 * game.ScreenWidth / 100;
	        shHeight = 30 * game.ScreenHeight / 1000;

            raShowHelp = new Rectangle(shLeft, shTop, shWidth, shHeight);
	        #endregion

            #region FullScreenHelp layout

	        // The full-screen help image covers the whole screen.
	        fshLeft = 0;
	        fshTop = 0;
	        fshWidth = game.ScreenWidth;
	        fshHeight = game.ScreenHeight;

            raFullScreenHelp = new Rectangle(fshLeft, fshTop, fshWidth, fshHeight);
	        #endregion

            #region ShowCloseMatch layout

	        cmLeft = sLeft;
	        cmTop = 130 * game.ScreenHeight / 1000;
	        cmWidth = 30 * game.ScreenWidth / 100;
	        cmHeight = 30 * game.ScreenHeight / 1000;

            raShowCloseMatch = new Rectangle(cmLeft, cmTop, cmWidth, cmHeight);
	        #endregion

            #region ShowPlayers layout

	        spLeft = sLeft;
	        spTop = 90 * game.ScreenHeight / 1000;
	        spWidth = 30 * game.ScreenWidth / 100;
	        spHeight = 30 * game.ScreenHeight / 1000;

            raShowPlayers = new Rectangle(spLeft, spTop, spWidth, spHeight);
	        #endregion

            #region NearBounds layout
            // The width subtracts twice the left offset, so the warning is centred horizontally.
            obsLeft = 10 * game.ScreenWidth / 100;            
            obsTop = 20 * game.ScreenHeight / 100;
            obsWidth = game.ScreenWidth - 2 * obsLeft;
            obsHeight = 20 * game.ScreenHeight / 100;


            raNearOutOfBounds = new Rectangle(obsLeft, obsTop, obsWidth, obsHeight);

	        #endregion

            #region MissionFailure layout

	        // The failure box is centred. At 720 high it is 720 - 2 * 252 = 216 tall.
	        mfsLeft = 100 * game.ScreenWidth / 1000;
            mfsTop = 350 * game.ScreenHeight / 1000;
	        mfsWidth = game.ScreenWidth - 2 * mfsLeft;
            mfsHeight = game.ScreenHeight - 2 * mfsTop;

            raMissionFailure = new Rectangle(mfsLeft, mfsTop, mfsWidth, mfsHeight);
	        #endregion

            #region ViBackPanel layout

	        // The back panel spans 235/1000 to 765/1000 of the width, which centres it, and runs
	        // down to 954/1000 of the height.
	        vibpLeft = 235 * game.ScreenWidth / 1000;
	        vibpTop = 604 * game.ScreenHeight / 1000;
	        vibpWidth = 530 * game.ScreenWidth / 1000;
	        vibpHeight = 350 * game.ScreenHeight / 1000;

            raViBackPanel = new Rectangle(vibpLeft, vibpTop, vibpWidth, vibpHeight);
	        #endregion

            #region ViRound sLayout
            // The round digits are narrower than the other digits. At 1280 each is 17 wide, they
            // start at 300 + 6 = 306, and they step by 17 - 2 = 15.
            int rnsWidth = 14 * game.ScreenWidth / 1000;
            rnsLeft = vibpLeft + 5 * game.ScreenWidth / 1000;
	        rnsTop = sBottom;

            raRoundNumber = new Rectangle[]{ new Rectangle(rnsLeft,                                
                                                            rnsTop,                                               
                                                            rnsWidth,                                               
                                                            sDigitHeight),

                                              new Rectangle(rnsLeft + rnsWidth + sDigitHSpace,       
                                                            rnsTop,                                               
                                                            rnsWidth,                                               
                                                            sDigitHeight),

                                              new Rectangle(rnsLeft + (rnsWidth + sDigitHSpace) * 2, 
                                                            rnsTop,                                               
                                                            rnsWidth,                                               
                                                            sDigitHeight),

                                              new Rectangle(rnsLeft + (rnsWidth + sDigitHSpace) * 3, 
                                                            rnsTop,                                               
                                                            rnsWidth,                                               
                                                            sDigitHeight),

                                              new Rectangle(rnsLeft + (rnsWidth + sDigitHSpace) * 4, 
                                                            rnsTop,                                               
                                                            rnsWidth,                                               
                                                            sDigitHeight)
            };
            #endregion

            #region ViRoundLabel layout

	        // The label sits 55/1000 of the height above the round digits and starts slightly to
	        // their left.
	        rnlLeft = rnsLeft - 2 * game.ScreenWidth / 1000;
	        rnlTop = rnsTop - 55 * game.ScreenHeight / 1000;
	        rnlWidth = 65 * game.ScreenWidth / 1000;
	        rnlHeight = 35 * game.ScreenHeight / 1000;

            raRoundNumberLabel = new Rectangle(rnlLeft, rnlTop, rnlWidth, rnlHeight);
	        #endregion

            #region ViAltitudeGauge layout

	        // The altitude gauge at 1280×720 is 115×111 at (396, 576).
	        viAgLeft = 310 * game.ScreenWidth / 1000;
	        viAgTop = 800 * game.ScreenHeight / 1000;
	        viAgWidth = 90 * game.ScreenWidth / 1000;
	        viAgHeight = 155 * game.ScreenHeight / 1000;

            raViAltitudeGauge = new Rectangle(viAgLeft, viAgTop, viAgWidth, viAgHeight);

	        // The five gauge digits sit inside the gauge face. At 1280 they start at x 425 and
	        // step by 12 - 2 = 10.
	        altsLeft = viAgLeft + 23 * game.ScreenWidth / 1000;
	        altsTop = viAgTop + 70 * game.ScreenHeight / 1000;

	        int agsWidth = 10 * game.ScreenWidth / 1000;
	        int agsHeight = 20 * game.ScreenHeight / 1000;
	        int agsHSpace = -2 * game.ScreenWidth / 1000;
            raAltitude = new Rectangle[]{ new Rectangle(altsLeft,                         
                                                        altsTop,                        
                                                        agsWidth,                       
                                                        agsHeight),

                                            new Rectangle(altsLeft + (agsWidth + agsHSpace),
                                                        altsTop,                
                                                        agsWidth,               
                                                        agsHeight),

                                            new Rectangle(altsLeft + (agsWidth + agsHSpace) * 2, 
                                                        altsTop,                            
                                                        agsWidth,                           
                                                        agsHeight),

                                            new Rectangle(altsLeft + (agsWidth + agsHSpace) * 3, 
                                                        altsTop,                            
                                                        agsWidth,                           
                                                        agsHeight),

                                            new Rectangle(altsLeft + (agsWidth + agsHSpace) * 4, 
                                                        altsTop,                            
                                                        agsWidth,                           
                                                        agsHeight)
            };
	        #endregion

            #region ViVelocityGauge layout

	        // The velocity gauge copies the altitude gauge's top and size and reuses its digit
	        // size and step, so both readouts match.
	        viVgLeft = 600 * game.ScreenWidth / 1000;
	        viVgTop = viAgTop;
	        viVgWidth = viAgWidth;
	        viVgHeight = viAgHeight;

            raViVelocityGauge = new Rectangle(viVgLeft, viVgTop, viVgWidth, viVgHeight);

	        vsLeft = viVgLeft + 23 * game.ScreenWidth / 1000;
	        vsTop = viVgTop + 70 * game.ScreenHeight / 1000;

            raVelocity = new Rectangle[]{ new Rectangle(vsLeft,                         
                                                        vsTop,                        
                                                        agsWidth,                       
                                                        agsHeight),

                                            new Rectangle(vsLeft + (agsWidth + agsHSpace),
                                                        vsTop,                
                                                        agsWidth,               
                                                        agsHeight),

                                            new Rectangle(vsLeft + (agsWidth + agsHSpace) * 2, 
                                                        vsTop,                            
                                                        agsWidth,                           
                                                        agsHeight),

                                            new Rectangle(vsLeft + (agsWidth + agsHSpace) * 3, 
                                                        vsTop,                            
                                                        agsWidth,                           
                                                        agsHeight),

                                            new Rectangle(vsLeft + (agsWidth + agsHSpace) * 4, 
                                                        vsTop,                            
                                                        agsWidth,                           
                                                        agsHeight)
            };
	        #endregion

            #region ViLaserBeamGauge layout

	        // This is the laser gauge track. ShowLaserBeamStatus draws its bar from the same left
	        // edge, scaled to the laser count left.
	        viLgbLeft = 430 * game.ScreenWidth / 1000;
	        viLgbTop = 880 * game.ScreenHeight / 1000;
	        viLgbWidth = 170 * game.ScreenWidth / 1000;
	        viLgbHeight = 20 * game.ScreenHeight / 1000;
	        #endregion

            raViLaserGaugeBase = new Rectangle(viLgbLeft, viLgbTop, viLgbWidth, viLgbHeight);

            #region ViRonaldRayGun layout

	        // The ray gun icon sits just left of the laser gauge and a little above it.
	        viRrgLeft = viLgbLeft - 25 * game.ScreenWidth / 1000;
	        viRrgTop = viLgbTop - 5 * game.ScreenHeight / 1000;
	        viRrgWidth = 20 * game.ScreenWidth / 1000;
	        viRrgHeight = 30 * game.ScreenHeight / 1000;
            
            raViRonaldRayGun = new Rectangle(viRrgLeft, viRrgTop, viRrgWidth, viRrgHeight);
	        #endregion


            #region ViRightButton layout

	        // The fire button image shares a fixed column with the left button, set vertically
	        // from the ray gun icon.
	        viRbLeft = 578 * game.ScreenWidth / 1000;
	        viRbTop = viRrgTop + 8 * game.ScreenHeight / 1000;
	        viRbWidth = 18 * game.ScreenWidth / 1000;
	        viRbHeight = 14 * game.ScreenHeight / 1000;

            raViRightButton = new Rectangle(viRbLeft, viRbTop, viRbWidth, viRbHeight);	        
            #endregion

            #region ViMissileGauge layout

	        // The missile gauge copies the laser gauge's left edge, width and height, and sits
	        // just below it.
	        viMgbLeft = viLgbLeft;
	        viMgbTop = 915 * game.ScreenHeight / 1000;
	        viMgbWidth = viLgbWidth;
	        viMgbHeight = viLgbHeight;	        

            raViMissileGaugeBase = new Rectangle(viMgbLeft, viMgbTop, viMgbWidth, viMgbHeight);
	        #endregion

            #region ViRetroRocket layout


	        // The retro rocket icon sits left of the missile gauge, placed the same way as the ray
	        // gun icon.
	        viRrLeft = viMgbLeft - 25 * game.ScreenWidth / 1000;
	        viRrTop = viMgbTop - 5 * game.ScreenHeight / 1000;
	        viRrWidth = 20 * game.ScreenWidth / 1000;
	        viRrHeight = 30 * game.ScreenHeight / 1000;

            raViRetroRocket = new Rectangle(viRrLeft, viRrTop, viRrWidth, viRrHeight);
	        #endregion

            #region ViLeftButton layout
	        // The left button uses the same column as the right button, set vertically from the
	        // retro rocket icon.
	        viLbLeft = 578 * game.ScreenWidth / 1000;
	        viLbTop = viRrTop + 8 * game.ScreenHeight / 1000;
	        viLbWidth = 18 * game.ScreenWidth / 1000;
	        viLbHeight = 14 * game.ScreenHeight / 1000;

            raViLeftButton = new Rectangle(viLbLeft, viLbTop, viLbWidth, viLbHeight);
	        #endregion
        }
        /// <summary>
        /// Reads directives in order from the shared script, starting again at index 0. Entry 0
        /// names the scene, entry 1 is the file name handed to Sky_Sphere, and the next two entries
        /// are skipped before the managers are built. InitializeScene runs last, so every rectangle
        /// exists before the first Draw.
        /// </summary>
        public Scene()
        {

            // Resetting the index makes each new Scene read the directives from their start.
            Program.Script.IdxSceneDirectives = 0;
            // The post-increment reads the current entry and then advances the index to the next
            // one.
            myName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];

            // The second entry is kept in ddsFileName and passed to the sky sphere.
            ddsFileName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];
            MySkySphere = new Sky_Sphere(ddsFileName);

            //Load Game Piece Manager and all game pieces
            Program.Script.IdxSceneDirectives += 2;
            // Each manager is given this scene, so they are created only after the name and sky
            // sphere are set.
            MyGamePieceManager = new Game_Piece_Manager(this);

            //  Load Npc Manager 
            MyNpcManager = new Npc_Manager(this);

            //Load Refilling Zone Manager and Refilling Zones
            MyRefillingZoneManager = new Refilling_Zone_Manager(this);

            // This needs Program.MyOutpostDefender to already exist, because it reads the screen
            // size from it.
            InitializeScene();
        }

        /// <summary>
        /// Advances the refilling zones and then the NPCs, once per call. Nothing else in the scene
        /// is updated here.
        /// </summary>
        public void Update()
        {

            MyRefillingZoneManager.Update();
            MyNpcManager.Update();

        }

        #region Draw methods


        /// <summary>
        /// Draws the number of active alien shots as two digits, followed by a missile icon. For
        /// example, 7 shots draw as "07".
        /// </summary>
        private void ShowAlienMissileCount()
        {
            colIdx = 0;
            remainingScore = MyNpcManager.AlienShotsActive;

            // Only two slots exist, so larger counts are shown as 99.
            if (remainingScore > 99)
            {
                remainingScore = 99;
            }

            for (int jdx = 0; jdx < HundredsDivisors.Length; jdx++)
            {
                // The quotient is the digit at this place value. It must be 0..9 to index Digits,
                // which the cap above keeps true.
                currentDigit = remainingScore / HundredsDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                  raAlienMissileCount[colIdx++],
                                  Color.White);

                // Taking the drawn digit's share off the value leaves the lower places for the
                // next pass.
                remainingScore -= currentDigit * HundredsDivisors[jdx];
            }

            game.MySpriteBatch.Draw(Program.Textures.Npcs.txHunterMissile, raAlienMissileIcon, Color.White);
        }

        /// <summary>
        /// Draws only for the host. While AllowJoin is true it shows the close-match texture, and
        /// otherwise the open-match texture.
        /// </summary>
        private void ShowCloseMatch()
        {
            if (game.IsHost)
            {
                if (game.AllowJoin)
                {
                    game.MySpriteBatch.Draw(Program.Textures.GameStatus.txCloseMatch,
                                            raShowCloseMatch,
                                            Color.White);
                }
                else
                {
                    game.MySpriteBatch.Draw(Program.Textures.GameStatus.txOpenMatch,
                                            raShowCloseMatch,
                                            Color.White);
                }
            }
        }

        /// <summary>
        /// Converts each stopwatch reading from milliseconds to whole microseconds, averages it
        /// over numberReads frames, and draws it as a six-digit row tinted by how long it took. The
        /// second stopwatch reports only a draw time, which goes in the row below the first draw
        /// time.
        /// </summary>
        private void ShowDiagnosticsTime()
        {
            if (Program.StopWatch.StopWatchEnabled == true)
            {
                // For example, 1.25 ms times 1000 gives 1250 microseconds. Fractions of a
                // microsecond are dropped by the int cast.
                updateSum += (int)(Program.StopWatch.UpdateTimeAsMilliSeconds * 1000);
                drawSum += (int)(Program.StopWatch.DrawTimeAsMilliSeconds * 1000);


                count++;
                // After 20 frames the sum becomes the shown average. For example, a sum of 30000
                // gives 1500 microseconds, and the sum starts again from zero.
                if (count == numberReads)
                {
                    count = 0;
                    updateTime = updateSum / numberReads;
                    updateSum = 0;
                    drawTime = drawSum / numberReads;
                    drawSum = 0;


                }

                colIdx = 0;
                PrintColor = Range0;
                // Update times over 3000 show red, over 1000 yellow and over 500 green, and
                // anything else blue. An average of 1500 therefore shows yellow.
                if (updateTime > 3000)
                {
                    PrintColor = Range3;
                }
                else if (updateTime > 1000)
                {
                    PrintColor = Range2;
                }
                else if (updateTime > 500)
                {
                    PrintColor = Range1;
                }

                // Capping below one million keeps the value within the six slots.
                if (updateTime >= 1000000)
                {
                    updateTime = 999999;
                }

                remainingScore = updateTime;
                // One slot per divisor. Program.OneMDivisors must not have more entries than
                // raUpdateTime has slots.
                for (int jdx = 0; jdx < Program.OneMDivisors.Length; jdx++)
                {
                    currentDigit = remainingScore / Program.OneMDivisors[jdx];
                    game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                      raUpdateTime[colIdx++],
                                      PrintColor);

                    remainingScore -= currentDigit * Program.OneMDivisors[jdx];
                }


                colIdx = 0;
                // Draw times use higher thresholds than update times: over 4000 red, over 2000
                // yellow and over 1000 green.
                if (drawTime > 999999)
                {
                    drawTime = 999999;
                }
                PrintColor = Range0;
                if (drawTime > 4000)
                {
                    PrintColor = Range3;
                }
                else if (drawTime > 2000)
                {
                    PrintColor = Range2;
                }
                else if (drawTime > 1000)
                {
                    PrintColor = Range1;
                }

                remainingScore = drawTime;
                for (int jdx = 0; jdx < Program.OneMDivisors.Length; jdx++)
                {
                    currentDigit = remainingScore / Program.OneMDivisors[jdx];
                    game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                      raDrawTime[colIdx++],
                                      PrintColor);

                    remainingScore -= currentDigit * Program.OneMDivisors[jdx];
                }
            }

            // The second stopwatch is checked on its own, so either row can show without the
            // other.
            if (Program.StopWatch2.StopWatchEnabled == true)
            {

                // Only the draw time is read from this stopwatch, converted to microseconds as
                // above.
                drawSum2 += (int)(Program.StopWatch2.DrawTimeAsMilliSeconds * 1000);


                count2++;
                if (count2 == numberReads)
                {
                    count2 = 0;
                    drawTime2 = drawSum2 / numberReads;
                    drawSum2 = 0;
                }

                colIdx = 0;
                if (drawTime2 > 999999)
                {
                    drawTime2 = 999999;
                }
                PrintColor = Range0;
                if (drawTime2 > 4000)
                {
                    PrintColor = Range3;
                }
                else if (drawTime2 > 2000)
                {
                    PrintColor = Range2;
                }
                else if (drawTime2 > 1000)
                {
                    PrintColor = Range1;
                }

                remainingScore = drawTime2;
                for (int jdx = 0; jdx < Program.OneMDivisors.Length; jdx++)
                {
                    currentDigit = remainingScore / Program.OneMDivisors[jdx];
                    game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                      raDrawTime2[colIdx++],
                                      PrintColor);

                    remainingScore -= currentDigit * Program.OneMDivisors[jdx];
                }
            }


        }

        /// <summary>
        /// Both messages use the same rectangle. When both flags are set, the missile message is
        /// drawn second and so lies over the laser message.
        /// </summary>
        private void ShowRefillMessages()
        {
	        if(Program.RefillingZones.CanReLaser)
            {
                game.MySpriteBatch.Draw(Program.Textures.RefillingZones.txCanReLaser,
                                        raCanReFill,
                                        Color.White);

	        }
	        if(Program.RefillingZones.CanReMissile)
            {
                game.MySpriteBatch.Draw(Program.Textures.RefillingZones.txCanReMissile,
                                        raCanReFill,
                                        Color.White);
	        }
        }


        /// <summary>
        /// Draws nothing until Program.GameCompleted is set. After that the local player's
        /// MissionSuccess chooses the success or failure image.
        /// </summary>
        private void ShowGameComplete()
        {
	        if(Program.GameCompleted)
            {
		        if(Program.MyLocalGamePlayer.MissionSuccess)
                {

                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txMissionSuccess,
                                            raGameComplete,
                                            Color.White);
		        }
                else
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txMissionFailure,
                                            raGameComplete,
                                            Color.White);
		        }

	        }
        }

        /// <summary>
        /// With help on, the hide-help label is drawn and then the full-screen help image over it
        /// and over everything drawn earlier in this batch. With help off, only the show-help label
        /// appears.
        /// </summary>
        private void ShowGameHelp()
        {
            if (game.ShowHelp)
            {
                game.MySpriteBatch.Draw(Program.Textures.GameStatus.txHideHelp,
                                raShowHelp,
                                Color.White);

                game.MySpriteBatch.Draw(Program.Textures.Help.txFullScreenHelp,
                                raFullScreenHelp,
                                Color.White);
            }
            else
            {
                game.MySpriteBatch.Draw(Program.Textures.GameStatus.txShowHelp,
                                raShowHelp,
                                Color.White);
            }

        }

        /// <summary>
        /// Chooses the speed boost prompt from the local player's SpeedBoost flag. It is drawn in
        /// raShowPlayers.
        /// </summary>
        private void ShowSpeedBoost()
        {
	        if(Program.MyLocalGamePlayer.SpeedBoost)
            {
                game.MySpriteBatch.Draw(Program.Textures.GameStatus.txReleaseForNormalSpeed,
                                raShowPlayers,
                                Color.White);
	        }
	        else
	        {
                game.MySpriteBatch.Draw(Program.Textures.GameStatus.txPressForBoostedSpeed,
                                raShowPlayers,
                                Color.White);
	        }
        }

        /// <summary>
        /// The laser manager decides when this banner shows. It is tinted IndianRed.
        /// </summary>
        private void ShowLasersDepleted()
        {
	        if(Program.MyLocalGamePlayer.MyLaserBeamManager.DisplayLaserBeamsDepleted)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLasersDepletedMessage,
                                            raLasersDepleted,
                                            Color.IndianRed);

	        }
        }
        /// <summary>
        /// The tracking missile manager decides when this banner shows. It is tinted LightGray.
        /// </summary>
        private void ShowMissilesDepleted()
        {
	        if(Program.MyLocalGamePlayer.MyTrackingMissileManager.DisplayMissilesDepleted)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txMissilesDepletedMessage,
                                            raMissilesDepleted,
                                            Color.LightGray);

	        }
        }

        /// <summary>
        /// The local player's DisplayLowFuel flag decides when this banner shows.
        /// </summary>
        private void ShowLowFuel()
        {
	        if(Program.MyLocalGamePlayer.DisplayLowFuel)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLowFuelMessage,
                                            raLowFuel,
                                            Color.White);
	        }
        }

        /// <summary>
        /// Draws the lock rings cumulatively: each level also draws the lower levels' rings into
        /// the same circle, so Level3 shows three rings and CanFire adds its marker in raLockedOn.
        /// An NPC target is tinted yellow, and a remote player target takes that player's colour.
        /// The two checks are independent, so both can draw in one frame, and a null target skips
        /// its switch.
        /// </summary>
        private void ShowLockedOnStatus()
        {      

            if(Program.MyLocalGamePlayer.MyNpcTargetStructure != null) 
                    switch(Program.MyLocalGamePlayer.MyNpcTargetStructure.MyTargetLockedOnLevel)
                    {
                        // With no lock, nothing is drawn for this target.
                        case LockedOnLevel.None:
                     
                            break;

                        case LockedOnLevel.Level1:
                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            break;

                        case LockedOnLevel.Level2:
                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel2,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            break;

                        case LockedOnLevel.Level3:
                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel2,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel3,
                                                    raLockingCircle,
                                                    Color.Yellow);


                            break;

                        case LockedOnLevel.CanFire:
                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel2,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel3,
                                                    raLockingCircle,
                                                    Color.Yellow);

                            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnCanFire,
                                                    raLockedOn,
                                                    Color.Yellow);
                            break;
                    }

            // The remote target's rings use the colour of the player being targeted, read through
            // MyRemoteTarget.
            if (Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget != null)
                switch (Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyTargetLockedOnLevel)
                {
                    case LockedOnLevel.None:

                        break;

                    case LockedOnLevel.Level1:
                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        break;

                    case LockedOnLevel.Level2:
                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel2,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        break;

                    case LockedOnLevel.Level3:
                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel2,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel3,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);


                        break;

                    case LockedOnLevel.CanFire:
                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel1,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel2,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnLevel3,
                                                raLockingCircle,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);

                        game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txLockedOnCanFire,
                                                raLockedOn,
                                                Program.MyLocalGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget.MyColor);
                        break;
                }

        }

        /// <summary>
        /// Draws only while game.DrawPlayers is set. It shows the game type label and then the
        /// difficulty label, and any enum value not listed in either switch draws nothing for that
        /// label.
        /// </summary>
        public void ShowGameType()
        {
            if (game.DrawPlayers)
            {

                switch (Program.MyGameType)
                {
                    case GameType.Cooperative:
                        game.MySpriteBatch.Draw(Program.Textures.GameStatus.txCooperative,
                                        raGameType,
                                        Color.White);
                        break;

                    case GameType.FreeForAll:
                         game.MySpriteBatch.Draw(Program.Textures.GameStatus.txFreeForAll,
                                        raGameType,
                                        Color.White);
                        break;

                    case GameType.TeamDeathMatch:
                         game.MySpriteBatch.Draw(Program.Textures.GameStatus.txTeamDeathMatch,
                                        raGameType,
                                        Color.White);
                        break;

                }

                // Each difficulty level has its own texture in the same rectangle.
                switch (Program.MyNpcDifficultyLevel)
                {
                    case NpcDifficultyLevel.Adept:
                        game.MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txAdept,
                                        raGameDifficulty,
                                        Color.White);
                        break;

                    case NpcDifficultyLevel.Elite:
                        game.MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txElite,
                                        raGameDifficulty,
                                        Color.White);
                        break;

                    case NpcDifficultyLevel.Experienced:
                        game.MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txExperienced,
                                        raGameDifficulty,
                                        Color.White);
                        break;

                    case NpcDifficultyLevel.NewRecruit:
                        game.MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txNewRecruit,
                                        raGameDifficulty,
                                        Color.White);
                        break;

                    case NpcDifficultyLevel.Rookie:
                        game.MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txRookie,
                                        raGameDifficulty,
                                        Color.White);
                        break;

                    case NpcDifficultyLevel.Valiant:
                        game.MySpriteBatch.Draw(Program.Textures.ExperienceLevel.txValiant,
                                        raGameDifficulty,
                                        Color.White);
                        break;


                }
            }
        }


        /// <summary>
        /// Skipped in Cooperative games and when game.DrawPlayers is off. Otherwise it draws the
        /// mission points label and the points, clamped to 0..99999. One slot is used per entry of
        /// Program.HundredKDivisors, so that array must not have more than the five slots.
        /// </summary>
        private void ShowMissionCompletePoints()
        {
        
            if (game.DrawPlayers)
            {
                if (Program.MyGameType != GameType.Cooperative)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txMissionPointsLabel,
                                raMissionSuccessLabel,
                                Color.LightYellow);

                    colIdx = 0;
                    remainingScore = Program.MissionSuccessPoints;
                    // A negative score would give negative digits, which cannot index Digits, so
                    // it is shown as zero.
                    if (remainingScore < 0) remainingScore = 0;

                    if (remainingScore > 99999)
                    {
                        remainingScore = 99999;
                    }

                    for (int jdx = 0; jdx < Program.HundredKDivisors.Length; jdx++)
                    {
                        currentDigit = remainingScore / Program.HundredKDivisors[jdx];
                        game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                          raMissionSuccessPointsCount[colIdx++],
                                          Color.LightYellow);

                        remainingScore -= currentDigit * Program.HundredKDivisors[jdx];
                    }
                }
            }
        }


        /// <summary>
        /// This reads Program.RoundManager each time, so it reflects the round state at the moment
        /// of drawing.
        /// </summary>
        private bool RoundComplete{ get { return Program.RoundManager.RoundComplete; } }
        /// <summary>
        /// Shows the failure image only mid-round: the game is not completed, the round is not
        /// complete, and a failure is set. Each comparison checks a different enum value, so at
        /// most one image is drawn.
        /// </summary>
        private void ShowMissionFailure()
        {
            if (!Program.GameCompleted && !RoundComplete && Program.MyLocalGamePlayer.MyMissionFailure != MissionFailureType.None)
            {
                if (Program.MyLocalGamePlayer.MyMissionFailure == MissionFailureType.FuelDepleted)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txFuelDepleted,
                                            raMissionFailure,
                                            Color.White);

                }

                if (Program.MyLocalGamePlayer.MyMissionFailure == MissionFailureType.DeathByCollision)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txDeathByCollision,
                                            raMissionFailure,
                                            Color.White);

                }

                if (Program.MyLocalGamePlayer.MyMissionFailure == MissionFailureType.DefeatByAlien)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txDefeatByAlien,
                                            raMissionFailure,
                                            Color.White);

                }

                if (Program.MyLocalGamePlayer.MyMissionFailure == MissionFailureType.DefeatByRival)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txDefeatByRival,
                                            raMissionFailure,
                                            Color.White);

                }

                if (Program.MyLocalGamePlayer.MyMissionFailure == MissionFailureType.OutOfBounds)
                {
                    game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txOutOfBounds,
                                            raMissionFailure,
                                            Color.White);

                }

            }
        }

        /// <summary>
        /// The local player's NearOutOfBounds flag decides when this warning shows.
        /// </summary>
        private void ShowNearOutOfBounds()
        {
            if (Program.MyLocalGamePlayer.NearOutOfBounds)
            {
                game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txNearOutOfBounds,
                                        raNearOutOfBounds,
                                        Color.White);
            }
        }

        /// <summary>
        /// Draws "NN/MM" into the five slots: two digits, a slash in slot 2, then two digits. The
        /// round shown is CurrentRoundNumber plus one, so round index 2 of 10 reads "03/10". Both
        /// numbers are capped at 99 so they fit in two digits.
        /// </summary>
        private void ShowRoundNumber()
        {
            game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txRoundNumberLabel,
                            raRoundNumberLabel,
                            Color.White);

            // Adding one turns the manager's round number into the one-based number shown.
            remainingScore = Program.RoundManager.CurrentRoundNumber + 1;
            if (remainingScore > 99) remainingScore = 99;

            colIdx = 0;

            for (int jdx = 0; jdx < HundredsDivisors.Length; jdx++)
            {

                currentDigit = remainingScore / HundredsDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                            raRoundNumber[colIdx++],
                                            Color.White);

                remainingScore -= currentDigit * HundredsDivisors[jdx];
            }

            // After the first loop colIdx is 2, so the slash takes the middle slot and the limit
            // goes in slots 3 and 4.
            game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Slash,
                                            raRoundNumber[colIdx++],
                                            Color.White);

            remainingScore = Program.RoundManager.MaxRounds;
            if (remainingScore > 99) remainingScore = 99;

            for (int jdx = 0; jdx < HundredsDivisors.Length; jdx++)
            {
                
                currentDigit = remainingScore / HundredsDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],
                                            raRoundNumber[colIdx++],
                                            Color.White);

                remainingScore -= currentDigit * HundredsDivisors[jdx];
            }

        }

        /// <summary>
        /// Shown between rounds of a game that is not yet over, in the same box as the failure
        /// images.
        /// </summary>
        private void ShowRoundComplete()
        {
            if (!Program.GameCompleted && RoundComplete)
            {
                game.MySpriteBatch.Draw(Program.Textures.MissionStatus.txRoundCompleteMessage,
                                        raMissionFailure,
                                        Color.White);
            }
        }

        /// <summary>
        /// Drawn first in ShowVirtualInstrumentPanel, so the gauges are drawn over it.
        /// </summary>
        private void ShowInstrumentBackPanel()
        {
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txBackPanel,
                                    raViBackPanel,
                                    Color.White);
        }

        private void ShowAltitudeGauge()
        {
	        //Draw The gauge first
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txAltitudeGauge,
                                    raViAltitudeGauge,
                                    Color.White);

	        //Then set a color for the digits and draw them
	        PrintColor = Color.Black;


            colIdx = 0;
			// Height is the player's Y minus the ground collision height, less 20 more. For
			// example, Y 350 over ground 100 gives 230.
			remainingScore = (int)(Program.MyLocalGamePlayer.MyPosition.Y - Program.GroundCollisionHeight - 20);
			if(remainingScore < 0)
				remainingScore = 0;
			
			// The cap keeps the height within the five slots, and the zero floor above keeps
			// digits from going negative.
			if(remainingScore > 99999){
				remainingScore = 99999;
			}
			
			int sd = remainingScore;
            colIdx = 0;
			// Both tests run in order, so a value under 200 first turns yellow and then red. The
			// example 230 stays yellow, and anything at 600 or above stays black.
			if(sd < 600) {
				PrintColor = CautiousHeight;
			}
			if(sd < 200){
				PrintColor = DangerouslyLow;
			}
			for (int jdx = 0; jdx < Program.HundredKDivisors.Length; jdx++){
				currentDigit = remainingScore / Program.HundredKDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit],raAltitude[colIdx++],PrintColor);
				remainingScore -= currentDigit * Program.HundredKDivisors[jdx];
			}
        }

        /// <summary>
        /// Draws the remaining NPC count as two digits, followed by an alien icon. The loop's fixed
        /// count of 2 matches both HundredsDivisors and raNpcCount.
        /// </summary>
        private void ShowNpcCount()
        {
            remainingScore = MyNpcManager.NpcsRemaining; colIdx = 0;
	        if(remainingScore > 99) remainingScore = 99;
            for (int jdx = 0; jdx < 2; jdx++)
            {
                currentDigit = remainingScore / HundredsDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit], raNpcCount[colIdx++], Color.White);
		        remainingScore -= currentDigit * HundredsDivisors[jdx];
	        }
            game.MySpriteBatch.Draw(Program.Textures.Npcs.txAlium, raNpcIcon, Color.White);
        }


        /// <summary>
        /// Plots nearby objects on the radar relative to the local player. Remote players are dots
        /// in their own colour, their in-flight missiles are triangles, NPCs are yellow dots and
        /// hunting alien missiles are yellow triangles. Each object's horizontal offset is scaled
        /// to pixels, rotated by the player's yRotation and added to radarCenter.
        /// </summary>
        private void ShowRadar()
        {
            game.MySpriteBatch.Draw(Program.Textures.Radar.txBase, raRadarBase, Color.White);

            // This gives pixels per world unit. At 1280 wide it is 115 / 8000 ≈ 0.0144, so 2000
            // units to the side lands about 29 pixels from the centre.
            float RatioWidth = radarBaseWidth / radarRadius;
            float RatioHeight = radarBaseHeight / radarRadius;

            // A dot is a few pixels, 5×5 at 1280×720. Triangles below are drawn twice this size.
            int dotWidth = 4 * game.ScreenWidth / 1000;
            int dotHeight = 7 * game.ScreenHeight / 1000;

            // The rotation is built once per call and applied to every blip, so all blips turn
            // together with the local player's heading.
            rotationMatrix = Matrix.CreateRotationZ(Program.MyLocalGamePlayer.yRotation);

            for (int idx = 0; idx < Program.MyGamePlayerCollection.Count; idx++)
            {
                Game_Player mes = Program.MyGamePlayerCollection[idx];

                // The local player is the radar centre, so only other players get a dot.
                if (!mes.MyNetworkGamer.IsLocal)
                {
                    xDist = mes.xPosition - Program.MyLocalGamePlayer.xPosition;
                    zDist = mes.zPosition - Program.MyLocalGamePlayer.zPosition;

                    // This is the squared distance on the X-Z plane. Height is ignored, so objects
                    // far above or below still show when they are horizontally close.
                    length = (int)(xDist * xDist + zDist * zDist);

                    if (length < txRadiusSquared)
                    {
                        xTxDist = xDist * RatioWidth;
                        // World Z becomes screen Y, so distance along Z moves a blip up or down on
                        // the radar.
                        yTxDist = zDist * RatioHeight;

                        leftTop = Vector2.Transform(new Vector2(xTxDist, yTxDist), rotationMatrix);

                        int x = (int)(leftTop.X + radarCenter.X);
                        int y = (int)(leftTop.Y + radarCenter.Y);

                        // Subtracting half the dot size centres the dot on the computed point.
                        int xPos = (int)(x - dotWidth / 2f);
                        int yPos = (int)(y - dotHeight / 2f);

                        raDot = new Rectangle(xPos, yPos, dotWidth, dotHeight);
                        game.MySpriteBatch.Draw(Program.Textures.Radar.txDot, raDot, mes.MyColor);
                    }

                    // A player's missiles are checked even when the player itself is out of radar
                    // range.
                    for (int jdx = 0; jdx < mes.MyTrackingMissileManager.MyTrackingMissiles.Count; jdx++)
                    {

                        Tracking_Missile_Singularity tm = mes.MyTrackingMissileManager.MyTrackingMissiles[jdx];

                        // Only missiles still flying and not expired are plotted.
                        if (!tm.IsExpired && tm.InFlight)
                        {

                            xDist = tm.xInFlightPosition - Program.MyLocalGamePlayer.xPosition;
                            zDist = tm.zInFlightPosition - Program.MyLocalGamePlayer.zPosition;
                            length = (int)(xDist * xDist + zDist * zDist);

                            if (length < txRadiusSquared)
                            {
                                xTxDist = xDist * RatioWidth;
                                yTxDist = zDist * RatioHeight;

                                leftTop = Vector2.Transform(new Vector2(xTxDist, yTxDist), rotationMatrix);

                                int x = (int)(leftTop.X + radarCenter.X);
                                int y = (int)(leftTop.Y + radarCenter.Y);

                                int xPos = (int)(x - dotWidth / 2f);
                                int yPos = (int)(y - dotHeight / 2f);

                                raDot = new Rectangle(xPos, yPos, dotWidth * 2, dotHeight * 2);
                                game.MySpriteBatch.Draw(Program.Textures.Radar.txTriangle, raDot, mes.MyColor);
                            }
                        }
                    }
                }
            }
            // NPC blips are always yellow, whatever the NPC.
            for (int idx = 0; idx < Program.MyScene.MyNpcManager.MyNpcs.Count; idx++)
            {
		        Npc_Singularity ip = Program.MyScene.MyNpcManager.MyNpcs[idx];
		        // An expired NPC gets no dot, but the loop below still checks its alien missiles.
		        if(!ip.IsExpired){
			        xDist = ip.MyPathPointManager.CurrentPosition.X - Program.MyLocalGamePlayer.xPosition;
			        zDist = ip.MyPathPointManager.CurrentPosition.Z - Program.MyLocalGamePlayer.zPosition;
			        length = (int)(xDist * xDist + zDist * zDist);
			        if(length < txRadiusSquared){

                        xTxDist = xDist * RatioWidth;
                        yTxDist = zDist * RatioHeight;
                        
                        leftTop = Vector2.Transform(new Vector2(xTxDist, yTxDist),rotationMatrix);

                        int x = (int)(leftTop.X + radarCenter.X);
                        int y = (int)(leftTop.Y + radarCenter.Y);
                        
                        int xPos = x - dotWidth/2;
                        int yPos = y - dotHeight/2;
                        
                        raDot = new Rectangle(xPos, yPos, dotWidth, dotHeight);
                        game.MySpriteBatch.Draw(Program.Textures.Radar.txDot, raDot, Color.Yellow);
			        }
		        }
                for (int jdx = 0; jdx < ip.MyAlienMissileManager.MyAlienMissiles.Count; jdx++)
                {
                    Alien_Missile_Singularity alm = ip.MyAlienMissileManager.MyAlienMissiles[jdx];

                    // Only missiles in the Hunting state are plotted.
                    if(alm.MyMissileState == MissileState.Hunting)
                    {

                        xDist = alm.xInFlightPosition - Program.MyLocalGamePlayer.xPosition;
                        zDist = alm.zInFlightPosition - Program.MyLocalGamePlayer.zPosition;
                        length = (int)(xDist * xDist + zDist * zDist);
                        if(length < txRadiusSquared)
                        {

                            xTxDist = xDist * RatioWidth;
                            yTxDist = zDist * RatioHeight;
                        
                            leftTop = Vector2.Transform(new Vector2(xTxDist, yTxDist),rotationMatrix);

                            int x = (int)(leftTop.X + radarCenter.X);
                            int y = (int)(leftTop.Y + radarCenter.Y);
                        
                            int xPos = x - dotWidth/2;
                            int yPos = y - dotHeight/2;
                        
                            raDot = new Rectangle(xPos, yPos, dotWidth * 2, dotHeight * 2);
                            game.MySpriteBatch.Draw(Program.Textures.Radar.txTriangle, raDot, Color.Yellow);

                        }
                    }
                }
	        }

        }

        /// <summary>
        /// Draws three layers: the gauge base, the needle, and then the centre cap over the
        /// needle's pivot. The later draws lie over the earlier ones in this batch.
        /// </summary>
        private void ShowFuelGauge()
        {
            game.MySpriteBatch.Draw(Program.Textures.FuelGauge.GaugeBase, raFuelGaugeBase, Color.White);

            // The needle is rotated by MyFuelLevel radians about its own top-left corner, since
            // the origin is Vector2.Zero, and that corner sits at the gauge centre. It is tinted
            // (0, 128, 255).
            game.MySpriteBatch.Draw(Program.Textures.FuelGauge.GaugeNeedle, raFuelGaugeNeedle, null, new Color(0, 128, 255), Program.MyLocalGamePlayer.MyFuelLevel, Vector2.Zero, SpriteEffects.None, 0);

            game.MySpriteBatch.Draw(Program.Textures.FuelGauge.GaugeCenter, raFuelGaugeBase, Color.White);

        }

        // altitude gauge
        private void ShowGamePlayerHeight()
        {
            // Draws the same digits as ShowAltitudeGauge, starting from SafeHeight green instead
            // of black and without the gauge texture.
            PrintColor = SafeHeight;
            colIdx = 0;
            remainingScore = (int)(Program.MyLocalGamePlayer.MyPosition.Y - Program.GroundCollisionHeight - 20);
            if (remainingScore < 0)
                remainingScore = 0;

            if (remainingScore > 99999)
            {
                remainingScore = 99999;
            }

            colIdx = 0;
            if (remainingScore < 600)
            {
                PrintColor = CautiousHeight;
            }
            if (remainingScore < 200)
            {
                PrintColor = DangerouslyLow;
            }
            for (int jdx = 0; jdx < Program.HundredKDivisors.Length; jdx++)
            {
                currentDigit = remainingScore / Program.HundredKDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit], raAltitude[colIdx++], PrintColor);
                remainingScore -= currentDigit * Program.HundredKDivisors[jdx];
            }

        }

        /// <summary>
        /// Shows the sum of the absolute forward and side speeds, times 20, as five black digits in
        /// the velocity gauge. For example, forward -3.5 and side 1.2 give 4.7 × 20 = 94.
        /// </summary>
        private void ShowVelocityGauge()
        {
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txVelocityGauge, raViVelocityGauge, Color.White);

            float ForwardSpeedAmount = Program.MyLocalGamePlayer.ForwardSpeed;
            float SideSpeedAmount = Program.MyLocalGamePlayer.SideSpeed;
            // Taking absolute values keeps the sum from going negative, so every digit stays at 0
            // or above.
            float SpeedAmount = xMath.abs(ForwardSpeedAmount) + xMath.abs(SideSpeedAmount);
            remainingScore = (int)(SpeedAmount * 20f);
            colIdx = 0;
            if (remainingScore > 99999)
            {
                remainingScore = 99999;
            }
            for (int jdx = 0; jdx < Program.HundredKDivisors.Length; jdx++)
            {
                currentDigit = remainingScore / Program.HundredKDivisors[jdx];
                game.MySpriteBatch.Draw(Program.Textures.AlphaNumeric.Digits[currentDigit], raVelocity[colIdx++], Color.Black);
                remainingScore -= currentDigit * Program.HundredKDivisors[jdx];
            }
        }


        /// <summary>
        /// Draws the laser gauge, an icon, a bar scaled to the lasers left, and a button image. The
        /// ratio is kept in thousandths so integer math keeps precision. For example, 30 left of
        /// 120 gives 250, and a 217-pixel track gives a 54-pixel bar. MaxLaserBeamsAllowed must not
        /// be zero, because integer division by zero throws.
        /// </summary>
        private void ShowLaserBeamStatus()
        {
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txLaserGaugeBase, raViLaserGaugeBase, Color.White);

            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txRonaldRayGun, raViRonaldRayGun, Color.White);

            missilesReceived = Program.MyLocalGamePlayer.MyLaserBeamManager.LaserBeamsReceived;
            missilesFired = Program.MyLocalGamePlayer.MyLaserBeamManager.LaserBeamsFired;
            missilesRemaining = Program.MyLocalGamePlayer.MyLaserBeamManager.LaserBeamsRemaining;

            ratio = 1000 * missilesRemaining / Program.MyLocalGamePlayer.MyLaserBeamManager.MaxLaserBeamsAllowed;
            barWidth = viLgbWidth * ratio / 1000;

            raBar = new Rectangle(viLgbLeft, viLgbTop, barWidth, viLgbHeight);
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txLaserBar, raBar, Color.White);

            // The ButtonFire option chooses between the button texture and the trigger texture.
            if (Program.OptionStates.ButtonFire.MyState)
            {
                game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txRightButton, raViRightButton, Color.White);
            }
            else
            {
                game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txRightTrigger, raViRightButton, Color.White);
            }
        }

        /// <summary>
        /// Draws the retro rocket icon, the missile gauge, a bar for the missiles left, and a
        /// button image, using the same thousandths ratio as the laser bar.
        /// </summary>
        private void ShowTrackingMissileStatus()
        {
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txRetroRocket, raViRetroRocket, Color.White);

            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txMissileGaugeBase, raViMissileGaugeBase, Color.White);

            missilesReceived = Program.MyLocalGamePlayer.MyTrackingMissileManager.MissilesReceived;
            missilesFired = Program.MyLocalGamePlayer.MyTrackingMissileManager.IdxTrackingMissile;
            // IdxTrackingMissile serves as the count of missiles fired. For example, 8 received
            // with index 3 leaves 5, and with a maximum of 10 the ratio is 500, which fills half
            // the track.
            missilesRemaining = missilesReceived - missilesFired;

            // MaxMissilesAllowed must not be zero, because integer division by zero throws.
            ratio = 1000 * missilesRemaining / Program.MyLocalGamePlayer.MyTrackingMissileManager.MaxMissilesAllowed;
            barWidth = viMgbWidth * ratio / 1000;

            raBar = new Rectangle(viMgbLeft, viMgbTop, barWidth, viMgbHeight);
            game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txMissileBar, raBar, Color.White);

            if (Program.OptionStates.ButtonFire.MyState)
            {
                game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txLeftButton, raViLeftButton, Color.White);
            }
            else
            {
                game.MySpriteBatch.Draw(Program.Textures.InstrumentPanel.txLeftTrigger, raViLeftButton, Color.White);
            }


        }

        /// <summary>
        /// The back panel is drawn first and the gauges after it, so the gauges are drawn over the
        /// panel.
        /// </summary>
        private void ShowVirtualInstrumentPanel()
        {
            ShowInstrumentBackPanel();

            ShowAltitudeGauge();
            ShowRadar();
            ShowFuelGauge();
            ShowVelocityGauge();
            ShowLaserBeamStatus();
            ShowTrackingMissileStatus();
        }
        /// <summary>
        /// Draws every overlay element outside the instrument panel. Each method tests its own
        /// condition, so most draw only in some game states.
        /// </summary>
        private void ShowNonVi()
        {
            ShowAlienMissileCount();
            ShowCloseMatch();
            ShowGameComplete();
            ShowGameType();
            ShowLasersDepleted();
            ShowLockedOnStatus();
            ShowLowFuel();
            ShowMissilesDepleted();
            ShowMissionCompletePoints();
            ShowMissionFailure();
            ShowNearOutOfBounds();
            ShowNpcCount();
            ShowSpeedBoost();
            ShowRefillMessages();
            ShowRoundNumber();
            ShowRoundComplete();

        }
        #endregion


        /// <summary>
        /// Draws the 3D scene through the local player's chase camera, then draws all 2D overlay in
        /// one SpriteBatch pass. The sky sphere comes first and the other 3D objects follow.
        /// </summary>
        public void Draw()
        {
            // With culling off, triangles are drawn whichever way they face, so geometry seen from
            // its inside still renders. The shared built-in state is set, not a new one each frame.
            Program.MyOutpostDefender.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            // SpriteBatch changes device states when it flushes at End, turning depth testing off.
            // Setting the default depth-stencil state again here restores depth testing for the
            // next 3D pass, and alpha blending lets translucent parts mix with what lies behind.
            Program.MyOutpostDefender.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            Program.MyOutpostDefender.GraphicsDevice.DepthStencilState = DepthStencilState.Default;



            // The camera is taken fresh each frame, so it follows whatever chase cam the local
            // player currently holds.
            camera = Program.MyLocalGamePlayer.MyChaseCam;

            // Draw the skySphere            
            MySkySphere.Draw(camera.View, camera.Projection, camera.MyPosition);

            //Show the GamePlayers

            for (int idx = 0; idx < Program.MyGamePlayerCollection.Count; idx++)
            {
                // Every player in the collection, local or remote, draws itself with the same
                // camera.
                Program.MyGamePlayerCollection[idx].Draw(camera);
            }

            //Show game pieces
            MyGamePieceManager.Draw(camera);
            // The refilling zones and NPCs are drawn after the game pieces, with the same camera.
            MyRefillingZoneManager.Draw(camera);
            MyNpcManager.Draw(camera);


            // One default Begin covers all overlay drawing. Sprites are drawn in call order, so a
            // later call lies over an earlier one.
            game.MySpriteBatch.Begin();


            // The timing rows go first, so anything drawn later in this batch can cover them.
            ShowDiagnosticsTime();
            ShowNonVi();

            // The instrument panel is drawn after the overlay elements.
            ShowVirtualInstrumentPanel();
            
            // Help comes last, so when it is on the full-screen help image covers everything else.
            ShowGameHelp();

            // End flushes the batch to the screen. No further sprites may be drawn until the next
            // Begin.
            game.MySpriteBatch.End();


        }
    }
}
