/*
 * Draws one menu option as one of two textures, picked by the true/false state of its OptionState,
 * tinted orange while highlighted and white otherwise. Highlight and state are read on every Draw
 * call, so changes made elsewhere show on the next frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OD_Online;

namespace OD_Online.Game
{
    public class Menu_Option
    {
        private Color unHighLightedColor = Color.White;

        private Color highLightedColor = Color.Orange;

        private Rectangle raDrawText;

        private Color drawColor;

        private bool highLighted;

        public OptionState MyOptionState { get; set; }

        public Texture2D txOptionTrue { get; set; }

        public Texture2D txOptionFalse { get; set; }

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

        /// <summary>
        /// Only stores its arguments; the rectangle is used as given, with no scaling or resizing
        /// for the highlight.
        /// </summary>
        public Menu_Option(OptionState optionState, bool highlight, Rectangle raDraw, Texture2D optionTrue, Texture2D optionFalse)
        {
            MyOptionState = optionState;

            highLighted = highlight;

            raDrawText = raDraw;

            txOptionTrue = optionTrue;

            txOptionFalse = optionFalse;
        } // Menu_Option }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (highLighted == true)
            {
                drawColor = highLightedColor;
            }
            else
            {
                drawColor = unHighLightedColor;
            } // if

            if (MyOptionState.MyState == true)
            {
                // Draw issues no Begin or End of its own, so the caller must call it inside an
                // open SpriteBatch Begin/End pair.
                spriteBatch.Draw(txOptionTrue, raDrawText, drawColor);
            }
            else
            {
                spriteBatch.Draw(txOptionFalse, raDrawText, drawColor);
            } // if
        } // void Draw(SpriteBatch spriteBatch) }
    }
}
