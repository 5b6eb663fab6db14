/*
 * Turns a string into a row of glyph textures taken from the shared alphabet tables in
 * Program.Textures, and draws them with the game's shared sprite batch. The constructor picks one
 * texture per letter or digit. Draw lays the textures out left to right, scaling every position
 * and size from a 1000 by 1000 layout grid to the current viewport.
 */
#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
#endregion

namespace OD_Online.Game
{
    public class AlphaNumeric
    {

        #region Fields

        /// <summary>
        /// Left, Top and the character sizes are in thousandths of the viewport width or height,
        /// not in pixels.
        /// </summary>
        int left = 0;
        int top = 0;

        int charWidth = 10;
        int charHeight = 30;
        int charSpacing = 10;

        #endregion


        #region Accessor Properties

        public List<Texture2D> MyCharacters { get; set; }
        public string OriginalString { get; set; }

        private GraphicsDevice MyGraphicsDevice { get; set; }
        private Color MyColor { get; set; }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        public int CharWidth
        {
            get { return charWidth; }
            set { charWidth = value; }
        }

        public int CharHeight
        {
            get { return charHeight; }
            set { charHeight = value; }
        }

        public int CharSpacing
        {
            get { return charSpacing; }
            set { charSpacing = value; }
        }

        #endregion

        public AlphaNumeric(string text, GraphicsDevice graphics)
        {
            MyGraphicsDevice = graphics;
            OriginalString = text;
            MyCharacters = new List<Texture2D>();
            for (int i = 0; i < text.Length; i++)
            {
                // Letters and digits map to a table slot by their offset from the first character
                // of their range, so 'C' gives 67 - 65 = 2. Any other character, such as a space,
                // adds no texture, so the characters after it close up.
                if (text[i] >= 'A' && text[i] <= 'Z')
                {
                    int index = text[i] - 65;
                    MyCharacters.Add(Program.Textures.AlphaNumeric.UpperCase[index]);
                }
                if (text[i] >= 'a' && text[i] <= 'z')
                {
                    int index = text[i] - 97;
                    MyCharacters.Add(Program.Textures.AlphaNumeric.LowerCase[index]);
                }
                if (text[i] >= '0' && text[i] <= '9')
                {
                    int index = text[i] - 48;
                    MyCharacters.Add(Program.Textures.AlphaNumeric.Digits[index]);
                }

                MyColor = Color.White;
            }
        }

        /// <summary>
        /// Must run between Begin and End of the shared sprite batch. Glyph i starts at Left +
        /// CharSpacing * i. With Left 100, spacing 10, i = 2 and a 1280-pixel-wide viewport, x is
        /// 120 * 1280 / 1000 = 153 after integer division.
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < MyCharacters.Count; i++)
            {
                Rectangle r = new Rectangle(
                    (left + (charSpacing * i)) * MyGraphicsDevice.Viewport.Width / 1000,
                    top * MyGraphicsDevice.Viewport.Height / 1000, 
                    charWidth * MyGraphicsDevice.Viewport.Width / 1000, 
                    charHeight * MyGraphicsDevice.Viewport.Height / 1000);

                Program.MyOutpostDefender.MySpriteBatch.Draw(MyCharacters[i], r, MyColor);

            }
        }
    }
}
