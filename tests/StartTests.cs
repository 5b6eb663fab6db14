using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace OD_Online.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartLoadsEveryAssetAndReachesTheMainMenuWithTheTrialBanner()
        {
            GameDriver.ToMainMenu();

            // The banner is drawn only in trial mode; give it a colour of its own to find it.
            Texture2D red = new Texture2D(GameDriver.Game.GraphicsDevice, 1, 1);
            red.SetData(new[] { Color.Red });
            Program.Textures.Menus.txCurrentlyPlayingTrialVersion = red;
            GameDriver.Frames(1);

            Color[] pixel = new Color[1];
            int x = 80 * GameDriver.Game.ScreenWidth / 100, y = 35 * GameDriver.Game.ScreenHeight / 100;
            GameDriver.Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            Assert.Equal(Color.Red, pixel[0]);
        }
    }
}
