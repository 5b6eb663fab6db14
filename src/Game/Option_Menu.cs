/*
 * Shows a list of on/off options. Any of four gamepads can move the highlight with the D-pad, flip
 * the highlighted option with A, or return to the main menu with B or Back, and options are saved
 * after each change. Presses are found by comparing this frame's pad states with the previous
 * ones. After a handled press, the current states are copied over the previous ones, so checks
 * later in the same loop do not act on that press again. While Program.OptionStates.OptionsOff is
 * set, Draw switches to the main menu once A is released on every pad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace OD_Online.Game
{
    public class Option_Menu
    {
        /// <summary>
        /// Indexed by (int)PlayerIndex. MyLastGamePadStates is updated at the end of Draw and also
        /// whenever a press is taken as handled.
        /// </summary>
        private GamePadState[] MyCurrentGamePadStates = new GamePadState[4];
        private GamePadState[] MyLastGamePadStates = new GamePadState[4];
        public Option_Menu()
        {
            MyMenuOptions = new List<Menu_Option>();
            // A button still held from the menu that opened this one is not a new press here.
            MyLastGamePadStates[(int)PlayerIndex.One] = GamePad.GetState(PlayerIndex.One);
            MyLastGamePadStates[(int)PlayerIndex.Two] = GamePad.GetState(PlayerIndex.Two);
            MyLastGamePadStates[(int)PlayerIndex.Three] = GamePad.GetState(PlayerIndex.Three);
            MyLastGamePadStates[(int)PlayerIndex.Four] = GamePad.GetState(PlayerIndex.Four);
        }
        public List<Menu_Option> MyMenuOptions { get; set; }

        /// <summary>
        /// True when any pad has the button down now and up in MyLastGamePadStates. Unlike the
        /// selection menu's version, it leaves Program.ActivePlayerIndex unchanged.
        /// </summary>
        private bool ButtonPressed(Buttons button)
        {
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
        public void Draw(SpriteBatch spriteBatch)
        {
            MyCurrentGamePadStates[(int)PlayerIndex.One] = GamePad.GetState(PlayerIndex.One);
            MyCurrentGamePadStates[(int)PlayerIndex.Two] = GamePad.GetState(PlayerIndex.Two);
            MyCurrentGamePadStates[(int)PlayerIndex.Three] = GamePad.GetState(PlayerIndex.Three);
            MyCurrentGamePadStates[(int)PlayerIndex.Four] = GamePad.GetState(PlayerIndex.Four);

            // One Begin/End spans the whole loop, so each option draws into a batch that is
            // already open.
            spriteBatch.Begin();
            for (int i = 0; i < MyMenuOptions.Count; i++)
            {
                Menu_Option menuOption = MyMenuOptions[i];
                menuOption.Draw(spriteBatch);

                // Button DPadDown to go to the next menu option below.
                if (ButtonPressed(Buttons.DPadDown))
                {
                    if (i < MyMenuOptions.Count - 1 && menuOption.IsHighLighted)
                    {
                        menuOption.IsHighLighted = false;
                        MyMenuOptions[i + 1].IsHighLighted = true;
                        // Taking the press as seen stops the newly highlighted option, visited
                        // next, from seeing it and moving again; the rest are still drawn.
                        MyCurrentGamePadStates.CopyTo(MyLastGamePadStates, 0);
                    }
                }
                // Button DPadUp to go to the next menu option above.
                if (ButtonPressed(Buttons.DPadUp))
                {
                    // Copying the states here also consumes any other new press from this frame,
                    // such as A, for the checks that follow.
                    if (i > 0 && menuOption.IsHighLighted)
                    {
                        menuOption.IsHighLighted = false;
                        MyMenuOptions[i - 1].IsHighLighted = true;
                        MyCurrentGamePadStates.CopyTo(MyLastGamePadStates, 0);
                    }
                }
                // Button A to change the value of the option.
                if (ButtonPressed(Buttons.A))
                {
                    // Each A press flips the highlighted option once and saves immediately.
                    if (menuOption.IsHighLighted)
                    {
                        menuOption.MyOptionState.MyState = !menuOption.MyOptionState.MyState;
                        MyCurrentGamePadStates.CopyTo(MyLastGamePadStates, 0);
                        Program.IO.SaveOptions();
                    }
                }
                // Button BACK or B to go back to main menu.
                if (ButtonPressed(Buttons.Back) || ButtonPressed(Buttons.B))
                {
                    // Acts on the first option visited, highlighted or not. Copying the states
                    // keeps the options after it from switching and saving again.
                    Program.MyGameState = GameState.InitializeMainMenu;
                    MyCurrentGamePadStates.CopyTo(MyLastGamePadStates, 0);
                    Program.IO.SaveOptions();
                }
            }
            spriteBatch.End();

            // Carries this frame's states into the next frame's comparison, so a held button
            // counts only once.
            MyLastGamePadStates[(int)PlayerIndex.One] = MyCurrentGamePadStates[(int)PlayerIndex.One];
            MyLastGamePadStates[(int)PlayerIndex.Two] = MyCurrentGamePadStates[(int)PlayerIndex.Two];
            MyLastGamePadStates[(int)PlayerIndex.Three] = MyCurrentGamePadStates[(int)PlayerIndex.Three];
            MyLastGamePadStates[(int)PlayerIndex.Four] = MyCurrentGamePadStates[(int)PlayerIndex.Four];

            // While OptionsOff is set, the switch to the main menu waits until no pad holds A.
            if (Program.OptionStates.OptionsOff.MyState == true)
            {
                if (MyCurrentGamePadStates[(int)PlayerIndex.One].Buttons.A == ButtonState.Released &&
                    MyCurrentGamePadStates[(int)PlayerIndex.Two].Buttons.A == ButtonState.Released &&
                    MyCurrentGamePadStates[(int)PlayerIndex.Three].Buttons.A == ButtonState.Released &&
                    MyCurrentGamePadStates[(int)PlayerIndex.Four].Buttons.A == ButtonState.Released)
                {
                    Program.MyGameState = GameState.InitializeMainMenu;
                }
            }
        }
    }
}
