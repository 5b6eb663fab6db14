/*
 * Draws a menu's optional title and its list of selections each frame and drives them from up to
 * four gamepads. Draw reads every pad, then walks the selections in order. Each one is drawn, and
 * the highlighted one reacts to D-pad or left-stick moves, to A by marking itself selected, and to
 * B by stepping back one menu level through Program.MyGameState. A selection that reports
 * FadeComplete sets the game state to its GameStateOnSelect. The pad states read at the start of
 * Draw become the previous states at its end, and ButtonPressed compares the two to spot a new
 * press.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Net;

namespace OD_Online.Game.Menus
{
    public class Menu_Selection_Manager
    {
        /// <summary>
        /// Indexed by (int)PlayerIndex, 0 to 3. Draw fills it first and copies it into
        /// MyLastGamePadStates last, so a press counts only on the frame the button goes down.
        /// </summary>
        private GamePadState[] MyCurrentGamePadStates = new GamePadState[4];
        private GamePadState[] MyLastGamePadStates = new GamePadState[4];
        /// <summary>
        /// Per-pad hold counters for stick repeat. Each LeftStickUp/LeftStickDown call raises them
        /// while the stick is tilted. They are set to 40 when the stick is centred and to 0 after a
        /// move, so the first step from centre needs 31 calls and each repeat needs 71.
        /// </summary>
        private int[] leftStickUpTime = new int[4];
        private int[] leftStickDownTime = new int[4];
        /// <summary>
        /// Gates B. It is decremented once per selection visited in Draw, and B is accepted only
        /// below zero. From 20, with three selections and no early exit, B is first accepted on the
        /// eighth frame; each accepted B sets the wait back to 10.
        /// </summary>
        private int menuBackWait = 20;

        /// <summary>
        /// Without a title, MyTitle stays null and Draw skips the title pass.
        /// </summary>
        public Menu_Selection_Manager(SpriteBatch spriteBatch)
        {
            MyMenuSelections = new List<Menu_Selection>();
            mySpriteBatch = spriteBatch;
        }

        public Menu_Selection_Manager(SpriteBatch spriteBatch, Texture2D title)
        {
            mySpriteBatch = spriteBatch;
            MyTitle = title;
            MyMenuSelections = new List<Menu_Selection>();
            // Places the title at 10% of screen width and 5% of height, sized 20% by 5%; on a
            // 1280x720 screen that is (128, 36, 256, 36). Multiplying before dividing keeps the
            // integer percentages from truncating to zero.
            raTitle = new Rectangle(10 * Program.MyOutpostDefender.ScreenWidth / 100, 5 * Program.MyOutpostDefender.ScreenHeight / 100, 20 * Program.MyOutpostDefender.ScreenWidth / 100, 5 * Program.MyOutpostDefender.ScreenHeight / 100);
        }

        public List<Menu_Selection> MyMenuSelections { get; set; }
        private SpriteBatch mySpriteBatch { get; set; }
        public Texture2D MyTitle { get; set; }
        private Rectangle raTitle { get; set; }

        /// <summary>
        /// First sets Program.ActivePlayerIndex to the highest-numbered pad holding the button,
        /// even one held from earlier frames. It then returns true if any pad went from up last
        /// frame to down now. Previous states change only at the end of Draw, so a new press stays
        /// true for every call within that frame.
        /// </summary>
        private bool ButtonPressed(Buttons button)
        {            
            if (MyCurrentGamePadStates[(int)PlayerIndex.One].IsButtonDown(button) == true)
            {
                Program.ActivePlayerIndex = PlayerIndex.One;
            }
            if (MyCurrentGamePadStates[(int)PlayerIndex.Two].IsButtonDown(button) == true)
            {
                Program.ActivePlayerIndex = PlayerIndex.Two;
            }
            if (MyCurrentGamePadStates[(int)PlayerIndex.Three].IsButtonDown(button) == true)
            {
                Program.ActivePlayerIndex = PlayerIndex.Three;
            }
            if (MyCurrentGamePadStates[(int)PlayerIndex.Four].IsButtonDown(button) == true)
            {
                Program.ActivePlayerIndex = PlayerIndex.Four;
            }

            if (MyCurrentGamePadStates[(int)PlayerIndex.One].IsButtonDown(button) && MyLastGamePadStates[(int)PlayerIndex.One].IsButtonUp(button))
            {
                return true;
            }
            if (MyCurrentGamePadStates[(int)PlayerIndex.Two].IsButtonDown(button) && MyLastGamePadStates[(int)PlayerIndex.Two].IsButtonUp(button))
            {
                return true;
            }

            if (MyCurrentGamePadStates[(int)PlayerIndex.Three].IsButtonDown(button) && MyLastGamePadStates[(int)PlayerIndex.Three].IsButtonUp(button))
            {
                return true;
            }

            if (MyCurrentGamePadStates[(int)PlayerIndex.Four].IsButtonDown(button) && MyLastGamePadStates[(int)PlayerIndex.Four].IsButtonUp(button))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns on the first pad whose counter passes 70, so pads after it are not counted in
        /// that call. The counter is not reset here, so the method keeps returning true on each
        /// call until Draw moves the highlight and zeroes it.
        /// </summary>
        private bool LeftStickUp()
        {
            for (int i = 0; i < 4; i++)
            {
                if (MyCurrentGamePadStates[i].ThumbSticks.Left.Y > 0.1f)
                {
                    leftStickUpTime[i]++;
                    if (leftStickUpTime[i] > 70)
                    {
                        return true;
                    }
                }
                else
                {
                    leftStickUpTime[i] = 40;
                }
            }
            return false;
        }
        /// <summary>
        /// Mirror of LeftStickUp for a downward tilt below -0.1.
        /// </summary>
        private bool LeftStickDown()
        {
            for (int i = 0; i < leftStickDownTime.Length; i++)
            {
                if (MyCurrentGamePadStates[i].ThumbSticks.Left.Y < -0.1f)
                {
                    leftStickDownTime[i]++;
                    if (leftStickDownTime[i] > 70)
                    {
                        return true;
                    }
                }
                else
                {
                    leftStickDownTime[i] = 40;
                }
            }

            return false;
        }
        private NetworkSessionProperties MyNetworkSessionProperties { get; set; }
        public void Draw()
        {
            MyCurrentGamePadStates[(int)PlayerIndex.One] = GamePad.GetState(PlayerIndex.One);
            MyCurrentGamePadStates[(int)PlayerIndex.Two] = GamePad.GetState(PlayerIndex.Two);
            MyCurrentGamePadStates[(int)PlayerIndex.Three] = GamePad.GetState(PlayerIndex.Three);
            MyCurrentGamePadStates[(int)PlayerIndex.Four] = GamePad.GetState(PlayerIndex.Four);

            // The title gets its own Begin/End pair, so the selections are handed a batch that is
            // not open.
            if (MyTitle != null)
            {
                mySpriteBatch.Begin();
                mySpriteBatch.Draw(MyTitle, raTitle, Color.White);
                mySpriteBatch.End();
            }
            for (int i = 0; i < MyMenuSelections.Count; i++)
            {
                Menu_Selection menuSelection = MyMenuSelections[i];
                menuSelection.Draw(mySpriteBatch);

                // Button DpadDown to go to the next menu option below, or 
                // the left stick is used to navigate as well.
                if (ButtonPressed(Buttons.DPadDown) || LeftStickDown())
                {
                    // Only a highlighted selection that is not fading moves, and the last one
                    // ignores Down, so the highlight does not wrap. Setting i to Count ends the
                    // loop after this pass, which stops the next selection from seeing the same
                    // press and moving again. Selections after this one are not drawn this frame.
                    if (i < MyMenuSelections.Count - 1)
                    {
                        if (menuSelection.IsFading == false && menuSelection.IsHighLighted)
                        {
                            menuSelection.IsHighLighted = false;
                            MyMenuSelections[i + 1].IsHighLighted = true;
                            MyMenuSelections[i + 1].FoundMatchCount = false;
                            MyMenuSelections[i + 1].TimeHighLighted = 0;
                            i = MyMenuSelections.Count; // This will exit this loop.

                            // Zeroing every pad's counter makes the next stick step wait 71 calls
                            // rather than 31.
                            for (int j = 0; j < 4; j++)
                            {
                                leftStickDownTime[j] = 0;
                            }
                        }
                    }
                }
                // Button DpadUp to go to the next menu option above.
                if (ButtonPressed(Buttons.DPadUp) || LeftStickUp())
                {
                    // The first selection ignores Up, so the highlight does not wrap here either.
                    if (i > 0)
                    {
                        if (menuSelection.IsFading == false && menuSelection.IsHighLighted)
                        {
                            menuSelection.IsHighLighted = false;
                            MyMenuSelections[i - 1].IsHighLighted = true;
                            MyMenuSelections[i - 1].TimeHighLighted = 0;
                            i = MyMenuSelections.Count; // This will exit this loop.

                            for (int j = 0; j < 4; j++)
                            {
                                leftStickUpTime[j] = 0;
                            }
                        }
                    }
                }
                // Button A to select the selection.
                if (ButtonPressed(Buttons.A))
                {
                    // A only marks the highlighted selection; the state change waits until that
                    // selection reports FadeComplete below.
                    if (menuSelection.IsHighLighted && menuSelection.IsSelected == false)
                    {
                        menuSelection.IsSelected = true;
                        i = MyMenuSelections.Count; // This will exit this loop.
                    }
                }
                // Button B to go back a menu.
                if (ButtonPressed(Buttons.B))
                {
                    // B steps back one level from each of these three Draw states once
                    // menuBackWait is below zero, then sets the wait to 10 again. Options are
                    // saved only on the step back to the main menu.
                    if (Program.MyGameState == GameState.DrawSelectGameType && menuBackWait < 0)
                    {
                        menuBackWait = 10;
                        Program.MyGameState = GameState.InitializeMainMenu;
                        Program.IO.SaveOptions();
                    }
                    if (Program.MyGameState == GameState.DrawSelectDifficultyLevel && menuBackWait < 0)
                    {
                        menuBackWait = 10;
                        Program.MyGameState = GameState.InitializeSelectGameType;
                    }
                    if (Program.MyGameState == GameState.DrawNotReadyGameLobby && menuBackWait < 0)
                    {
                        menuBackWait = 10;
                        Program.MyGameState = GameState.InitializeSelectDifficultyLevel;
                    }
                }
                menuBackWait--;
                // Checked for every selection visited. Once one reports FadeComplete, the game
                // moves to that selection's GameStateOnSelect and options are saved.
                if (menuSelection.FadeComplete)
                {
                    Program.MyGameState = menuSelection.GameStateOnSelect;
                    Program.IO.SaveOptions();
                }
            }

            // Saved only after the loop, so presses are compared with the previous frame rather
            // than the previous selection.
            MyLastGamePadStates[(int)PlayerIndex.One] = MyCurrentGamePadStates[(int)PlayerIndex.One];
            MyLastGamePadStates[(int)PlayerIndex.Two] = MyCurrentGamePadStates[(int)PlayerIndex.Two];
            MyLastGamePadStates[(int)PlayerIndex.Three] = MyCurrentGamePadStates[(int)PlayerIndex.Three];
            MyLastGamePadStates[(int)PlayerIndex.Four] = MyCurrentGamePadStates[(int)PlayerIndex.Four];
        }
    }
}
