/*
 * Shows a timed kill banner: a tinted bar and name for the killer, a weapon icon, and a bar and
 * name for the victim. One of the two Killed methods records the players, sets which weapon icon
 * to show and restarts the countdown. Draw, called once per frame, decrements that countdown and
 * draws the banner only while it was still positive. Screen rectangles are fixed in the
 * constructor from the screen size at that moment.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using OD_Online.User;
using OD_Online.Game;

namespace OD_Online
{
    public class KillStatus
    {
        //Kill Status Data Storage
        public Game_Player Killer { get; set; }
        public Game_Player Victim { get; set; }
        public Texture2D txLaser { get; set; }
        public Texture2D txTrackingMissile { get; set; }
        public Texture2D txKiller { get; set; }
        public Texture2D txVictim { get; set; }
        public AlphaNumeric txKillerName { get; set; }
        public AlphaNumeric txVictimName { get; set; }

        //Draw Spaces
        Rectangle raKiller { get; set; }
        Rectangle raWeapon { get; set; }
        Rectangle raVictim { get; set; }

        //Control Storage
        Boolean laserKill;
        Boolean missileKill;
        Int32 killDisplayTime = 400;
        /// <summary>
        /// Starts at -1 so Draw shows nothing before the first kill. Each Draw call lowers it by
        /// one, so it keeps falling below zero while idle.
        /// </summary>
        Int32 displayTime = -1;
        public Int32 DisplayTime
        {
            get { return displayTime; }
            set { displayTime = value; }
        }

        //Game Reference
        OutpostDefender MyGame { get; set; }
        public KillStatus(OutpostDefender game)
        {
            //Game Reference
            MyGame = game;

            //Load Content and Assign
            txLaser = game.Content.Load<Texture2D>("Textures/vi Panel/Ronald");
            txTrackingMissile = game.Content.Load<Texture2D>("Textures/vi Panel/Rocket");
            txKiller = game.Content.Load<Texture2D>("Textures/Players/White Bar");
            // The victim bar reuses the killer's bar texture; the two bars differ only by the
            // player colour used as the tint in Draw.
            txVictim = txKiller;

            //Draw Spaces
            raKiller = new Rectangle(270 * Program.MyOutpostDefender.ScreenWidth / 1000, 50 * Program.MyOutpostDefender.ScreenHeight / 1000, 150 * Program.MyOutpostDefender.ScreenWidth / 1000, 30 * Program.MyOutpostDefender.ScreenHeight / 1000);
            // Rectangles are given in thousandths of the screen size, using integer division. For
            // a 1280-wide screen the killer bar's left edge is 270 * 1280 / 1000 = 345 pixels.
            raWeapon = new Rectangle(430 * Program.MyOutpostDefender.ScreenWidth / 1000, 45 * Program.MyOutpostDefender.ScreenHeight / 1000, 25 * Program.MyOutpostDefender.ScreenWidth / 1000, 40 * Program.MyOutpostDefender.ScreenHeight / 1000);
            raVictim = new Rectangle(465 * Program.MyOutpostDefender.ScreenWidth / 1000, 50 * Program.MyOutpostDefender.ScreenHeight / 1000, 150 * Program.MyOutpostDefender.ScreenWidth / 1000, 30 * Program.MyOutpostDefender.ScreenHeight / 1000);
        }
        
        //Creates Laser Kill Message
        public void KilledWithLaser(Game_Player killer, Game_Player victim)
        {
            //Assign Players
            Killer = killer;
            Victim = victim;

            //Flag Laser Kill
            laserKill = true;
            missileKill = false;

            //Turn on Display Time
            displayTime = killDisplayTime;

            // The name texts use fixed pixel positions (275 and 470 from the left) rather than
            // screen-scaled values, so they do not move when the bars are rescaled for a different
            // screen size.
            txKillerName = new AlphaNumeric(Killer.MyGamerTag.OriginalString, Program.MyOutpostDefender.GraphicsDevice);
            txKillerName.Left = 275;
            txKillerName.Top = 56;
            txKillerName.CharWidth = 9;
            txKillerName.CharSpacing = 9;
            txKillerName.CharHeight = 18;

            txVictimName = new AlphaNumeric(Victim.MyGamerTag.OriginalString, Program.MyOutpostDefender.GraphicsDevice);
            txVictimName.Left = 470;
            txVictimName.Top = 56;
            txVictimName.CharWidth = 9;
            txVictimName.CharSpacing = 9;
            txVictimName.CharHeight = 18;
        }
        //Creates Tracking Missile Kill Message
        public void KilledWithMissile(Game_Player killer, Game_Player victim)
        {
            //Assign Players
            Killer = killer;
            Victim = victim;

            //Flag Missile Kill
            laserKill = false;
            missileKill = true;

            //Turn on Display Time
            displayTime = killDisplayTime;

            // Same as the laser path except for the weapon flags. A fresh AlphaNumeric is built
            // for each name on every kill.
            txKillerName = new AlphaNumeric(Killer.MyGamerTag.OriginalString, Program.MyOutpostDefender.GraphicsDevice);
            txKillerName.Left = 275;
            txKillerName.Top = 56;
            txKillerName.CharWidth = 9;
            txKillerName.CharSpacing = 9;
            txKillerName.CharHeight = 18;

            txVictimName = new AlphaNumeric(Victim.MyGamerTag.OriginalString, Program.MyOutpostDefender.GraphicsDevice);
            txVictimName.Left = 470;
            txVictimName.Top = 56;
            txVictimName.CharWidth = 9;
            txVictimName.CharSpacing = 9;
            txVictimName.CharHeight = 18;
        }
        public void Draw()
        {
            // Post-decrement: after a kill sets 400, the banner is drawn on 400 calls (values 400
            // down to 1), and the check fails from 0 on. Killer, Victim and both name texts are
            // set only by the Killed methods, and the -1 start keeps this block from running
            // before then.
            if (displayTime-- > 0)
            {
                //Draw Player Shade
                MyGame.MySpriteBatch.Draw(txKiller, raKiller, Killer.MyColor);
                txKillerName.Draw();

                //Draw Laser Message
                if (laserKill) { MyGame.MySpriteBatch.Draw(txLaser, raWeapon, Color.White); }
                //Draw TrackingMissile Message
                if (missileKill) { MyGame.MySpriteBatch.Draw(txTrackingMissile, raWeapon, Color.White); }
                
                //Draw Victim Shade
                MyGame.MySpriteBatch.Draw(txVictim, raVictim, Victim.MyColor); 
                txVictimName.Draw();
            }
        }
    }
}
