/*
 * Holds one player's current NPC target, a lock-on level that starts at None, and per-level time
 * values, and keeps the target's ID next to the reference.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace OD_Online.User
{
    public class Npc_Target
    {
        public Npc_Target(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            MyTargetLockedOnLevel = LockedOnLevel.None;
        }

        private OD_Online.Npcs.Npc_Singularity myNpcTarget;
        public OD_Online.Npcs.Npc_Singularity MyNpcTarget
        {
            get
            {
                return myNpcTarget;
            }
            set
            {
                // Setting null keeps the previous ID, so MyTargetID can still name the last target
                // while MyNpcTarget is null.
                myNpcTarget = value;
                if (myNpcTarget != null)   // Sometime a missile target is set to null which causes this null exception.
                {
                    targetID = value.MyID;
                }
            }
        }
        public int MyTargetID { get { return targetID; } }
        /// <summary>
        /// Stays -1 until a non-null target is first assigned.
        /// </summary>
        private int targetID = -1;

        public LockedOnLevel MyTargetLockedOnLevel { get; set; }

        public int levelStartTime = 15;

        public Game_Player MyGamePlayer { get; set; }
        public int Level1Time { get; set; }
        public int Level2Time { get; set; }
        public int Level3Time { get; set; }
    }
}
