/*
 * Draws one menu entry texture and animates it: unhighlighted it sits in its original rectangle in
 * white, highlighted it grows by a screen-scaled margin in orange, and once selected it shrinks
 * sideways frame by frame until FadeComplete turns true. While highlighted, entries whose texture
 * matches a match-type or difficulty texture also search for online sessions with
 * NetworkSession.Find, storing each count and a searched flag in Program.NumberMatches so a
 * category is searched at most once while its flag stays set. On later highlighted frames the
 * cached count is drawn as digits beside a label. Draw wraps its own SpriteBatch Begin/End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using OD_Online;

namespace OD_Online.Game.Menus
{
    public class Menu_Selection
    {
        private Color unHighLightedColor = Color.White;

        private Color highLightedColor = Color.Orange;

        /// <summary>
        /// Used only when an Enlarged entry is selected, replacing the orange highlight while its
        /// fade counts down.
        /// </summary>
        private Color enlargedSelectedColor = Color.Bisque;

        /// <summary>
        /// Rectangle passed to the constructor; it is the base for every highlight and shrink
        /// rectangle, and is drawn as-is when the entry is not highlighted or is Enlarged.
        /// </summary>
        private Rectangle raTextOriginal;

        /// <summary>
        /// Rectangle actually drawn by the final SpriteBatch call, recomputed on every Draw from
        /// raTextOriginal and the current state.
        /// </summary>
        private Rectangle raDrawText;

        /// <summary>
        /// Tint for the final draw, chosen each frame: white, orange while highlighted, or bisque
        /// for a selected Enlarged entry.
        /// </summary>
        private Color drawColor;

        /// <summary>
        /// Scratch values for the shrinking rectangle; they only mean something during the frame
        /// that computes them.
        /// </summary>
        private int raLeft;

        private int raTop;

        private int raWidth;

        private int raHeight;

        /// <summary>
        /// Pixels the shrinking entry moves right: 0 at full size, rising to 120 as remainingSize
        /// reaches 0.
        /// </summary>
        private int leftAdded;

        /// <summary>
        /// Counts Draw calls made while highlighted; Draw increments it before any search check and
        /// never sets it back, so a caller resets it through TimeHighLighted to restart the hover
        /// delay.
        /// </summary>
        private int timeHighLighted;

        /// <summary>
        /// An Enlarged entry is not grown on highlight and, when selected, keeps its original
        /// rectangle in bisque instead of shrinking; its fade still counts down so FadeComplete
        /// still becomes true.
        /// </summary>
        public bool Enlarged = false;

        private bool highLighted;

        /// <summary>
        /// When true, Draw skips the whole session search and count lookup block; this class never
        /// sets it, so it is controlled only through FoundMatchCount.
        /// </summary>
        private bool foundMatchCount;

        /// <summary>
        /// Set by Draw once a selected entry's remainingSize is at or below zero; IsFading depends
        /// on it.
        /// </summary>
        private bool fadeComplete;

        private bool selected;

        /// <summary>
        /// Count copied from the shared cache in Program.NumberMatches for this entry's category;
        /// reset to 0 at the start of each frame that enters the search block.
        /// </summary>
        private int numberMatchesFound;

        /// <summary>
        /// Working copy of the count that the digit loop consumes place by place.
        /// </summary>
        private int printNumber;

        /// <summary>
        /// Size and position of one drawn digit, recalculated from the screen size each time the
        /// count is shown.
        /// </summary>
        private int digitWidth;

        private int digitHeight;

        private int digitTop;

        private int digitLeft;

        /// <summary>
        /// Reset to false on every highlighted frame and set true only when the matching category
        /// was already searched before this frame, so a count never shows on the frame its search
        /// runs.
        /// </summary>
        private bool canDisplayNumberMatches;

        /// <summary>
        /// Label rectangle and its parts; they are only assigned in the game-type and difficulty
        /// selection states, and keep their previous values, or 0 before first use, in any other
        /// state.
        /// </summary>
        private Rectangle raMatchesFound;

        private int mfLeft;

        private int mfTop;

        private int mfWidth;

        private int mfHeight;

        public GameState GameStateOnSelect { get; set; }

        public Texture2D MyText { get; set; }

        public int TimeHighLighted
        {
            get
            {
                return timeHighLighted;
            }
            set
            {
                timeHighLighted = value;
            }
        }

        public bool IsHighLighted
        {
            get
            {
                return highLighted;
            }
            set
            {
                highLighted = value;
            }
        }

        public bool FoundMatchCount
        {
            get
            {
                return foundMatchCount;
            }
            set
            {
                foundMatchCount = value;
            }
        }

        public bool FadeComplete
        {
            get
            {
                return fadeComplete;
            }
            set
            {
                fadeComplete = value;
            }
        }

        /// <summary>
        /// True from selection until the shrink finishes; an unselected entry is never fading.
        /// </summary>
        public bool IsFading
        {
            get
            {
                return IsSelected & !fadeComplete;
            }
        }

        public bool IsSelected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        /// <summary>
        /// Session type passed to every search; defaults to PlayerMatch and is public so a caller
        /// can change it before a search runs.
        /// </summary>
        public NetworkSessionType MyNetworkSessionType = NetworkSessionType.PlayerMatch;

        /// <summary>
        /// Highlight rectangle: same left edge, top raised by 0.5% of screen height, width grown by
        /// 2% of screen width and height by 1% of screen height, all with integer division. On a
        /// 1280x720 screen an original (100, 200, 300, 50) becomes (100, 197, 325, 57): 5*720/1000
        /// = 3, 20*1280/1000 = 25, 10*720/1000 = 7.
        /// </summary>
        private int leftHighLighted
        {
            get
            {
                return raTextOriginal.Left;
            }
        }

        private int topHighLighted
        {
            get
            {
                return raTextOriginal.Top - 5 * Program.MyOutpostDefender.ScreenHeight / 1000;
            }
        }

        private int widthHighLighted
        {
            get
            {
                return raTextOriginal.Width + 20 * Program.MyOutpostDefender.ScreenWidth / 1000;
            }
        }

        private int heightHighLighted
        {
            get
            {
                return raTextOriginal.Height + 10 * Program.MyOutpostDefender.ScreenHeight / 1000;
            }
        }

        /// <summary>
        /// Search filter, rebuilt on every frame that enters the search block and filled with
        /// GameType, plus DifficultyLevel for difficulty entries, before matchesAvailable reads it.
        /// </summary>
        public NetworkSessionProperties MyNetworkSessionProperties { get; set; }

        /// <summary>
        /// Result of the most recent search made by this entry.
        /// </summary>
        public AvailableNetworkSessionCollection AvailableGames { get; set; }

        private OutpostDefender game
        {
            get
            {
                return Program.MyOutpostDefender;
            }
        }

        /// <summary>
        /// Highlighted frames required before most searches run, so passing quickly over entries
        /// does not start a search on each; the Cooperative match-type and NewRecruit entries skip
        /// this wait.
        /// </summary>
        private int hoverTime = 40;

        /// <summary>
        /// Width fraction of the shrinking entry, going down from 1 in steps of 0.05 per selected
        /// frame; it is only set to 1 in the constructors.
        /// </summary>
        private float remainingSize = 1f;

        /// <summary>
        /// Creates a normal, non-Enlarged entry; highlight state and the game state to switch to on
        /// selection are taken as given.
        /// </summary>
        public Menu_Selection(Texture2D text, bool highlighted, Rectangle rectangle, GameState gameStateOnSelect)
        {
            MyText = text;
            IsHighLighted = highlighted;
            raTextOriginal = rectangle;
            remainingSize = 1f;
            GameStateOnSelect = gameStateOnSelect;
        } // Menu_Selection }

        /// <summary>
        /// Same as the other constructor, with Enlarged chosen by the caller.
        /// </summary>
        public Menu_Selection(Texture2D text, bool highlighted, Rectangle rectangle, GameState gameStateOnSelect, bool enlarged)
        {
            MyText = text;
            IsHighLighted = highlighted;
            raTextOriginal = rectangle;
            remainingSize = 1f;
            GameStateOnSelect = gameStateOnSelect;
            Enlarged = enlarged;
        } // Menu_Selection }

        /// <summary>
        /// Disposes the game's current network session, if any, then searches for sessions matching
        /// MyNetworkSessionType, Program.MaxLocalGamers and MyNetworkSessionProperties, so callers
        /// must fill the properties first. NetworkSession.Find is the blocking form of the search,
        /// so the frame that calls this waits for it to finish.
        /// </summary>
        private int matchesAvailable()
        {
            if (game.MyNetworkSession is not null)
            {
                game.MyNetworkSession.Dispose();
            } // if            

            AvailableGames = NetworkSession.Find(MyNetworkSessionType, Program.MaxLocalGamers, MyNetworkSessionProperties);

            return AvailableGames.Count;
        } // int matchesAvailable() }

        /// <summary>
        /// Runs once per frame for this entry. Highlighted entries advance the hover counter, may
        /// search for sessions and show a cached count, then compute a grown or shrinking
        /// rectangle; unhighlighted entries revert to the original rectangle. The entry texture is
        /// drawn last in its own Begin/End pair.
        /// </summary>
        public void Draw(SpriteBatch spritebatch)
        {
            if (highLighted == true)
            {
                drawColor = highLightedColor;

                // Counted before the search checks, so on the first highlighted frame the counter
                // is already 1 and a timeHighLighted > 0 test passes at once.
                timeHighLighted++;

                canDisplayNumberMatches = false;

                // The search block runs only if FoundMatchCount is false, the signed-in gamer may
                // play online, and the online option is switched on; otherwise
                // canDisplayNumberMatches stays false and no count is drawn.
                if (foundMatchCount is false && Program.MyOutpostDefender.MySignedInGamer.Privileges.AllowOnlineSessions && Program.OptionStates.OnlineSession.MyState is true)
                {
                    // Starts at 0 so an entry whose texture matches none of the blocks below
                    // carries no stale count.
                    numberMatchesFound = 0;

                    // A fresh property set each frame keeps a DifficultyLevel filter from an
                    // earlier search out of match-type searches.
                    MyNetworkSessionProperties = new NetworkSessionProperties();

                    // Categories are chosen by comparing this entry's texture reference with the
                    // shared menu textures, so an entry built with a different texture object
                    // never searches.
                    if (MyText == Program.Textures.Menus.MatchType.txCooperative)
                    {
                        // Unlike the other match types, Cooperative searches on the first
                        // highlighted frame without waiting for hoverTime.
                        if (Program.NumberMatches.Cooperative.Searched is false)
                        {
                            MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)GameType.Cooperative;

                            Program.NumberMatches.Cooperative.Total = matchesAvailable();

                            Program.NumberMatches.Cooperative.Searched = true;
                        }
                        else
                        {
                            // The cache was filled on an earlier frame, so its count may now be
                            // shown.
                            canDisplayNumberMatches = true;
                        } // if

                        // Copied on every such frame, including frames before the search has run,
                        // when it holds whatever the cache currently stores.
                        numberMatchesFound = Program.NumberMatches.Cooperative.Total;
                    }

                    if (MyText == Program.Textures.Menus.MatchType.txFreeForAll)
                    {
                        if (Program.NumberMatches.FreeForAll.Searched is false)
                        {
                            // Waits until the entry has stayed highlighted more than hoverTime
                            // frames; with the counter starting at 0, the search runs on the 41st
                            // highlighted frame and its count first shows on the 42nd.
                            if (timeHighLighted > hoverTime)
                            {
                                MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)GameType.FreeForAll;

                                Program.NumberMatches.FreeForAll.Total = matchesAvailable();

                                Program.NumberMatches.FreeForAll.Searched = true;
                            } // if
                        }
                        else
                        {
                            canDisplayNumberMatches = true;
                        } // if

                        numberMatchesFound = Program.NumberMatches.FreeForAll.Total;
                    }

                    if (MyText == Program.Textures.Menus.MatchType.txTeamDeathMatch)
                    {
                        if (Program.NumberMatches.TeamDeathMatch.Searched is false)
                        {
                            if (timeHighLighted > hoverTime)
                            {
                                MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)GameType.TeamDeathMatch;

                                Program.NumberMatches.TeamDeathMatch.Total = matchesAvailable();

                                Program.NumberMatches.TeamDeathMatch.Searched = true;
                            } // if
                        }
                        else
                        {
                            canDisplayNumberMatches = true;
                        } // if                                                                                       

                        numberMatchesFound = Program.NumberMatches.TeamDeathMatch.Total;
                    }

                    // Difficulty entries use the game type already chosen in Program.MyGameType to
                    // pick both the search filter and the cache; with a game type outside these
                    // three nothing is searched and the count stays 0.
                    if (MyText == Program.Textures.Menus.DifficultyLevel.txAdept)
                    {
                        if (Program.MyGameType is GameType.Cooperative)
                        {
                            if (Program.NumberMatches.Cooperative.AdeptSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    // Both keys are set so the search only counts sessions of the
                                    // chosen game type at this difficulty.
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Adept;

                                    Program.NumberMatches.Cooperative.AdeptCount = matchesAvailable();

                                    Program.NumberMatches.Cooperative.AdeptSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.Cooperative.AdeptCount;
                        } // if

                        if (Program.MyGameType is GameType.FreeForAll)
                        {
                            if (Program.NumberMatches.FreeForAll.AdeptSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Adept;

                                    Program.NumberMatches.FreeForAll.AdeptCount = matchesAvailable();

                                    Program.NumberMatches.FreeForAll.AdeptSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.FreeForAll.AdeptCount;
                        } // if FreeForAll

                        if (Program.MyGameType is GameType.TeamDeathMatch)
                        {
                            if (Program.NumberMatches.TeamDeathMatch.AdeptSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Adept;

                                    Program.NumberMatches.TeamDeathMatch.AdeptCount = matchesAvailable();

                                    Program.NumberMatches.TeamDeathMatch.AdeptSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if AdeptSearched is false

                            numberMatchesFound = Program.NumberMatches.TeamDeathMatch.AdeptCount;
                        } // if TeamDeathMatch
                    }

                    if (MyText == Program.Textures.Menus.DifficultyLevel.txElite)
                    {
                        if (Program.MyGameType is GameType.Cooperative)
                        {
                            // Each game type keeps separate searched flags and counts per
                            // difficulty, so an Elite search under Cooperative does not count as
                            // searched for Elite under FreeForAll.
                            if (Program.NumberMatches.Cooperative.EliteSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Elite;

                                    Program.NumberMatches.Cooperative.EliteCount = matchesAvailable();

                                    Program.NumberMatches.Cooperative.EliteSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.Cooperative.EliteCount;
                        } // if

                        if (Program.MyGameType == GameType.FreeForAll)
                        {
                            if (Program.NumberMatches.FreeForAll.EliteSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Elite;

                                    Program.NumberMatches.FreeForAll.EliteCount = matchesAvailable();

                                    Program.NumberMatches.FreeForAll.EliteSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.FreeForAll.EliteCount;
                        } // if

                        if (Program.MyGameType is GameType.TeamDeathMatch)
                        {
                            if (Program.NumberMatches.TeamDeathMatch.EliteSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Elite;

                                    Program.NumberMatches.TeamDeathMatch.EliteCount = matchesAvailable();

                                    Program.NumberMatches.TeamDeathMatch.EliteSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if TeamDeathMatch                           

                            numberMatchesFound = Program.NumberMatches.TeamDeathMatch.EliteCount;
                        } // if TeamDeathMatch
                    }

                    if (MyText == Program.Textures.Menus.DifficultyLevel.txExperienced)
                    {
                        if (Program.MyGameType is GameType.Cooperative)
                        {
                            if (Program.NumberMatches.Cooperative.ExperiencedSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Experienced;

                                    Program.NumberMatches.Cooperative.ExperiencedCount = matchesAvailable();

                                    Program.NumberMatches.Cooperative.ExperiencedSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if COOP

                            numberMatchesFound = Program.NumberMatches.Cooperative.ExperiencedCount;
                        } // if COOP

                        if (Program.MyGameType is GameType.FreeForAll)
                        {
                            if (Program.NumberMatches.FreeForAll.ExperiencedSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Experienced;

                                    Program.NumberMatches.FreeForAll.ExperiencedCount = matchesAvailable();

                                    Program.NumberMatches.FreeForAll.ExperiencedSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if FreeForAll

                            numberMatchesFound = Program.NumberMatches.FreeForAll.ExperiencedCount;
                        } // if FFA

                        if (Program.MyGameType is GameType.TeamDeathMatch)
                        {
                            if (Program.NumberMatches.TeamDeathMatch.ExperiencedSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Experienced;

                                    Program.NumberMatches.TeamDeathMatch.ExperiencedCount = matchesAvailable();

                                    Program.NumberMatches.TeamDeathMatch.ExperiencedSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if TeamDeathMatch                           

                            numberMatchesFound = Program.NumberMatches.TeamDeathMatch.ExperiencedCount;
                        } // if
                    } // if Experiencved

                    if (MyText == Program.Textures.Menus.DifficultyLevel.txNewRecruit)
                    {
                        if (Program.MyGameType is GameType.Cooperative)
                        {
                            if (Program.NumberMatches.Cooperative.NewRecruitSearched is false)
                            {
                                // NewRecruit tests against 0 instead of hoverTime, so it searches
                                // on the first highlighted frame like the Cooperative match type.
                                if (timeHighLighted > 0)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.NewRecruit;

                                    Program.NumberMatches.Cooperative.NewRecruitCount = matchesAvailable();

                                    Program.NumberMatches.Cooperative.NewRecruitSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.Cooperative.NewRecruitCount;
                        } // if COOP

                        if (Program.MyGameType is GameType.FreeForAll)
                        {
                            if (Program.NumberMatches.FreeForAll.NewRecruitSearched is false)
                            {
                                if (timeHighLighted > 0)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.NewRecruit;

                                    Program.NumberMatches.FreeForAll.NewRecruitCount = matchesAvailable();

                                    Program.NumberMatches.FreeForAll.NewRecruitSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if FFA

                            numberMatchesFound = Program.NumberMatches.FreeForAll.NewRecruitCount;
                        } // if FFA

                        if (Program.MyGameType is GameType.TeamDeathMatch)
                        {
                            if (Program.NumberMatches.TeamDeathMatch.NewRecruitSearched is false)
                            {
                                if (timeHighLighted > 0)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.NewRecruit;

                                    Program.NumberMatches.TeamDeathMatch.NewRecruitCount = matchesAvailable();

                                    Program.NumberMatches.TeamDeathMatch.NewRecruitSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if TeamDeathMatch                           

                            numberMatchesFound = Program.NumberMatches.TeamDeathMatch.NewRecruitCount;
                        } // if
                    } // if NewRecruit

                    if (MyText == Program.Textures.Menus.DifficultyLevel.txRookie)
                    {
                        if (Program.MyGameType is GameType.Cooperative)
                        {
                            if (Program.NumberMatches.Cooperative.RookieSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Rookie;

                                    Program.NumberMatches.Cooperative.RookieCount = matchesAvailable();

                                    Program.NumberMatches.Cooperative.RookieSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.Cooperative.RookieCount;
                        } // if COOP

                        if (Program.MyGameType is GameType.FreeForAll)
                        {
                            if (Program.NumberMatches.FreeForAll.RookieSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Rookie;

                                    Program.NumberMatches.FreeForAll.RookieCount = matchesAvailable();

                                    Program.NumberMatches.FreeForAll.RookieSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if FFA

                            numberMatchesFound = Program.NumberMatches.FreeForAll.RookieCount;
                        } // if FFA

                        if (Program.MyGameType is GameType.TeamDeathMatch)
                        {
                            if (Program.NumberMatches.TeamDeathMatch.RookieSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Rookie;

                                    Program.NumberMatches.TeamDeathMatch.RookieCount = matchesAvailable();

                                    Program.NumberMatches.TeamDeathMatch.RookieSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if TeamDeathMatch                           

                            numberMatchesFound = Program.NumberMatches.TeamDeathMatch.RookieCount;
                        } // if TeamDeathMatch
                    } // if Rookie

                    if (MyText == Program.Textures.Menus.DifficultyLevel.txValiant)
                    {
                        if (Program.MyGameType is GameType.Cooperative)
                        {
                            if (Program.NumberMatches.Cooperative.ValiantSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Valiant;

                                    Program.NumberMatches.Cooperative.ValiantCount = matchesAvailable();

                                    Program.NumberMatches.Cooperative.ValiantSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.Cooperative.ValiantCount;
                        } // if

                        if (Program.MyGameType is GameType.FreeForAll)
                        {
                            if (Program.NumberMatches.FreeForAll.ValiantSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Valiant;

                                    Program.NumberMatches.FreeForAll.ValiantCount = matchesAvailable();

                                    Program.NumberMatches.FreeForAll.ValiantSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if

                            numberMatchesFound = Program.NumberMatches.FreeForAll.ValiantCount;
                        } // if FFA

                        if (Program.MyGameType is GameType.TeamDeathMatch)
                        {
                            if (Program.NumberMatches.TeamDeathMatch.ValiantSearched is false)
                            {
                                if (timeHighLighted > hoverTime)
                                {
                                    MyNetworkSessionProperties[(int)SessionProperties.GameType] = (int)Program.MyGameType;

                                    MyNetworkSessionProperties[(int)SessionProperties.DifficultyLevel] = (int)NpcDifficultyLevel.Valiant;

                                    Program.NumberMatches.TeamDeathMatch.ValiantCount = matchesAvailable();

                                    Program.NumberMatches.TeamDeathMatch.ValiantSearched = true;
                                } // if
                            }
                            else
                            {
                                canDisplayNumberMatches = true;
                            } // if TeamDeathMatch

                            numberMatchesFound = Program.NumberMatches.TeamDeathMatch.ValiantCount;
                        } // if
                    } // if Valiant
                } // if foundMatchCount is false }

                // A selected entry shrinks and never shows the count, though the search block
                // above still ran this frame.
                if (selected == true)
                {
                    if (Enlarged == true)
                    {
                        // Enlarged entries keep their full original rectangle and change only
                        // their tint while the fade counts down.
                        raDrawText = raTextOriginal;

                        drawColor = enlargedSelectedColor;
                    }
                    else
                    {
                        // Shrink geometry uses remainingSize from before this frame's decrement.
                        // At remainingSize 0.5, leftAdded is (int)(0.5 * 120) = 60 pixels and the
                        // width is half of widthHighLighted; the 120-pixel shift is fixed and does
                        // not scale with screen size. The tint stays the orange set above.
                        leftAdded = (int)((1f - remainingSize) * 120f);

                        raLeft = leftHighLighted + leftAdded;

                        raTop = topHighLighted;

                        raWidth = (int)(widthHighLighted * remainingSize);

                        raHeight = heightHighLighted;

                        raDrawText = new Rectangle(raLeft, raTop, raWidth, raHeight);
                    } // if

                    // fadeComplete is set on the first frame that finds remainingSize at or below
                    // 0, about twenty selected frames after selection; the exact frame depends on
                    // float rounding of the repeated 0.05 steps.
                    if (remainingSize > 0f)
                    {
                        remainingSize = remainingSize - 0.05f;
                    }
                    else
                    {
                        fadeComplete = true;
                    } // if
                }
                else
                {
                    // Highlighted but not selected: a normal entry is drawn grown, an Enlarged one
                    // at its original size.
                    if (Enlarged == false)
                    {
                        raDrawText = new Rectangle(leftHighLighted, topHighLighted, widthHighLighted, heightHighLighted);
                    }
                    else
                    {
                        raDrawText = raTextOriginal;
                    } // if

                    if (canDisplayNumberMatches == true)
                    {
                        // The label and digits are drawn in this Begin/End pair, which ends before
                        // the entry texture's own pair below, so the entry is drawn after them.
                        game.MySpriteBatch.Begin();

                        // Fallback digit position for game states other than the two handled
                        // below; the label rectangle has no fallback.
                        digitLeft = 700 * game.ScreenWidth / 1000;

                        digitTop = 700 * game.ScreenHeight / 1000;

                        digitWidth = 20 * game.ScreenWidth / 1000;

                        digitHeight = 25 * game.ScreenHeight / 1000;

                        // Positions are thousandths of the screen size, so the label and digits
                        // keep their place at any resolution; in both states the digits start to
                        // the left of the label.
                        if (Program.MyGameState is GameState.DrawSelectGameType)
                        {
                            digitLeft = 340 * game.ScreenWidth / 1000;

                            digitTop = 560 * game.ScreenHeight / 1000;

                            mfLeft = 440 * game.ScreenWidth / 1000;

                            mfTop = 554 * game.ScreenHeight / 1000;

                            mfWidth = 160 * game.ScreenWidth / 1000;

                            mfHeight = 40 * game.ScreenHeight / 1000;
                        } // if

                        if (Program.MyGameState is GameState.DrawSelectDifficultyLevel)
                        {
                            digitLeft = 405 * game.ScreenWidth / 1000;

                            digitTop = 770 * game.ScreenHeight / 1000;

                            mfLeft = 510 * game.ScreenWidth / 1000;

                            mfTop = 763 * game.ScreenHeight / 1000;

                            mfWidth = 160 * game.ScreenWidth / 1000;

                            mfHeight = 40 * game.ScreenHeight / 1000;
                        } // if

                        raMatchesFound = new Rectangle(mfLeft, mfTop, mfWidth, mfHeight);

                        game.MySpriteBatch.Draw(Program.Textures.Menus.txMatchesInPlayList, raMatchesFound, Color.White);

                        printNumber = numberMatchesFound;

                        // The count is clamped to 0 through 9999 before the digit loop, so larger
                        // counts show as 9999.
                        if (printNumber > 9999)
                        {
                            printNumber = 9999;
                        } // if

                        if (printNumber < 0)
                        {
                            printNumber = 0;
                        } // if

                        // For each divisor the quotient picks the digit texture and is then
                        // subtracted out, and digit i is drawn digitWidth * i pixels right of
                        // digitLeft; a place whose quotient is 0 draws Digits[0], so leading zeros
                        // appear and the width stays fixed.
                        for (int i = 0; i < Program.TenKDivisors.Length; i++)
                        {
                            int digit = printNumber / Program.TenKDivisors[i];

                            spritebatch.Draw(Program.Textures.AlphaNumeric.Digits[digit], new Rectangle(digitLeft + digitWidth * i, digitTop, digitWidth, digitHeight), Color.White);

                            printNumber = printNumber - digit * Program.TenKDivisors[i];
                        } // for i

                        game.MySpriteBatch.End();
                    } // if
                } // if selected }
            }
            else
            {
                // Not highlighted: the entry returns to its original rectangle in white;
                // timeHighLighted is left as it is, so the hover count carries over unless a
                // caller resets it.
                raDrawText = raTextOriginal;

                drawColor = unHighLightedColor;
            } // if

            // Draw opens and closes its own batch, so it must not be called while spritebatch is
            // already inside Begin/End.
            spritebatch.Begin();

            spritebatch.Draw(MyText, raDrawText, drawColor);

            spritebatch.End();
        } // void Draw(SpriteBatch spritebatch) }
    }
}
