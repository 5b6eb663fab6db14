/*
 * Groups the shrapnel pieces of one explosion and times how long they are shown. Each constructor
 * ties the manager to one owner (player, game piece, NPC, tracking missile, laser beam or alien
 * missile) and fills MyShrapnel with pieces built for it, and some constructors advance the shared
 * directive cursors on Program.Script. While IsExploding is true, Update counts frames up to
 * maxLife and then marks the manager expired, and Draw renders every piece. Within this class,
 * IsExploding only becomes true through its public setter, and Reset puts the timer and both flags
 * back to zero and false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using OD_Online.Game_Pieces;
using OD_Online.Game;
using OD_Online.Npcs;
using OD_Online.User;

namespace OD_Online.Materials
{
    public class Shrapnel_Manager 
    {
        #region Declaration Section


        private bool isExpired;
        private bool isExploding;
        private int timeElapsed;
        /// <summary>
        /// Counted in Update calls, not seconds. With 280, TimeElapsed climbs from 0 to 280 over
        /// 280 calls, and the 281st call ends the explosion.
        /// </summary>
        private int maxLife = 280;

        /// <summary>
        /// Parallel to destroyerReflections: entry i here pairs with entry i there, so both arrays
        /// must keep the same length and order.
        /// </summary>
        private string[] destroyerEffects = new string[]
        {
            "Effects/Destroyer/Destroyer Windows",
            "Effects/Destroyer/Destroyer Pipe_Rims",
            "Effects/Destroyer/Destroyer Deck",
            "Effects/Destroyer/Destroyer Pipes",
            "Effects/Destroyer/Destroyer Buildings",
            "Effects/Destroyer/Destroyer Hull"
        };

        private string[] destroyerReflections = new string[]
        {
            "Reflection Sources/Vue1",
            "Reflection Sources/Space",
            "Reflection Sources/glorious morning",
            "Reflection Sources/glorious morning",
            "Reflection Sources/glorious morning",
            "Reflection Sources/Vue1"
        };

        /// <summary>
        /// Scratch slot used only while the Destroyer constructor builds its pieces; it holds
        /// whichever piece was added last.
        /// </summary>
        private Shrapnel_Singularity shrapnel;

        public List<Shrapnel_Singularity> MyShrapnel { get; set; }
        public Game_Pieces.Game_Piece_Singularity MyGamePiece { get; set; }
        public Npc_Singularity MyNpc { get; set; }
        public Game_Player MyGamePlayer { get; set; }
        public Laser_Beam_Singularity MyLaserBeam { get; set; }
        public Tracking_Missile_Singularity MyTrackingMissile { get; set; }
        public Alien_Missile_Singularity MyAlienMissile { get; set; }
        public string MyName { get; set; }
        public bool IsExpired 
        { 
            get { return isExpired; }
            set { isExpired = value; }
        }
        public bool IsExploding
        {
            get { return isExploding; }
            set { isExploding = value; }
        }
        public int TimeElapsed
        {
            get { return timeElapsed; }
            set { timeElapsed = value; }
        }
        public int MaxLife
        {
            get { return maxLife; }
            set { maxLife = value; }
        }

        #endregion

        #region Contructor - Detonator

        public Shrapnel_Manager(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;

            // Reads the name and then the piece count from the player directives, and each read
            // advances the shared index, so the order of these two reads matters. A count of zero
            // or less leaves MyShrapnel empty, and a count that is not numeric makes
            // Convert.ToInt32 throw.
            this.MyName = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
            int directiveValue = Convert.ToInt32(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);
            this.MyShrapnel = new List<Shrapnel_Singularity>();

            for (int i = 0; i < directiveValue; i++)
                this.MyShrapnel.Add(new Shrapnel_Singularity(this, gamePlayer));
            
            this.Reset();
        }

        public Shrapnel_Manager(Game_Piece_Singularity gamePiece)
        {
            this.MyGamePiece = gamePiece;

            MyShrapnel = new List<Shrapnel_Singularity>();
            // Skips two scene directives without reading them and adds no pieces. Reset is not
            // called, but the fields already start at false and 0.
            Program.Script.IdxSceneDirectives += 2;
        }

        public Shrapnel_Manager(Npc_Singularity npc, string npcType)
        {
            MyShrapnel = new List<Shrapnel_Singularity>();

            this.MyNpc = npc;
            this.MyName = npcType;

            // A Destroyer gets four pieces: the hull model scaled to 200, then three NPC pieces
            // with scalocity 30, 35 and 25 at x offsets 0, 1500 and 3000. An npcType that matches
            // none of the three names leaves the list empty.
            if (npcType == "Destroyer")
            {
                this.shrapnel = new Shrapnel_Singularity(this, "Models/Vehicles/Destroyer", destroyerEffects, destroyerReflections);
                this.shrapnel.MyScale = new Vector3(200f);
                this.MyShrapnel.Add(shrapnel);

                shrapnel = new Shrapnel_Singularity(this, npc);
                shrapnel.MyScalocity = new Vector3(30f);
                MyShrapnel.Add(shrapnel);

                shrapnel = new Shrapnel_Singularity(this, npc);
                shrapnel.MyScalocity = new Vector3(35f);
                shrapnel.xPositionOffset = 1500f;
                MyShrapnel.Add(shrapnel);

                shrapnel = new Shrapnel_Singularity(this, npc);
                shrapnel.MyScalocity = new Vector3(25f);
                shrapnel.xPositionOffset = 3000f;
                MyShrapnel.Add(shrapnel);
            }

            if (npcType == "AlienSpaceShip")
                MyShrapnel.Add(new Shrapnel_Singularity(this, npc));
            
            if(npcType == "Tank3")
                MyShrapnel.Add(new Shrapnel_Singularity(this, npc));

            this.Reset();
        }

        public Shrapnel_Manager(Tracking_Missile_Singularity trackingMissile)
        {
            this.MyTrackingMissile = trackingMissile;

            MyShrapnel = new List<Shrapnel_Singularity>();
            // As in the laser and alien missile constructors, exactly one piece is added and Reset
            // is skipped, since the default field values already match a reset manager.
            MyShrapnel.Add(new Shrapnel_Singularity(this, trackingMissile));
        }

        public Shrapnel_Manager(Laser_Beam_Singularity laserBeam)
        {
            this.MyLaserBeam = laserBeam;

            MyShrapnel = new List<Shrapnel_Singularity>();
            MyShrapnel.Add(new Shrapnel_Singularity(this, laserBeam));
        }

        public Shrapnel_Manager(Alien_Missile_Singularity alienMissile)
        {
            this.MyAlienMissile = alienMissile;

            MyShrapnel = new List<Shrapnel_Singularity>();
            MyShrapnel.Add(new Shrapnel_Singularity(this, alienMissile));
        }

        #endregion

        #region Detonator Reset-Update-Draw

        public void Reset()
        {
            timeElapsed = 0;
            isExploding = false;
            isExpired = false;
        }

        public void Update()
        {
            if (IsExploding)
            {
                // The check comes before the increment, so TimeElapsed never goes past maxLife.
                // Lowering MaxLife below the current count ends the explosion on the next call.
                if (TimeElapsed < maxLife)
                    TimeElapsed++;
                else
                {
                    IsExploding = false;
                    IsExpired = true;
                }
            }
        }

        public void Draw(Camera camera)
        {
            // Pieces are drawn only while exploding, so an expired manager draws nothing.
            if (isExploding)
                for (int i = 0; i < MyShrapnel.Count; i++)
                    MyShrapnel[i].Draw(camera);
        }

        #endregion


    }
}
