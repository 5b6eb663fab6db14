/*
 * Holds one player's lock-on state toward a remote player: the current lock-on level, the remote
 * target and its ID. Setting MyRemoteTarget copies the target's ID, while a null target leaves the
 * last ID in place. An ID of -1 means no target has been set yet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OD_Online;
using Microsoft.Xna.Framework.GamerServices;

namespace OD_Online.User
{
    public class Game_Player_Target
    {
        public LockedOnLevel MyTargetLockedOnLevel { get; set; }
        public Game_Player MyGamePlayer { get; set; }
        Int32 targetID = -1;
        Game_Player myRemoteTarget { get; set; }
        public Int32 Level1Time { get; set; }
        public Int32 Level2Time { get; set; }
        public Int32 Level3Time { get; set; }
        public Int32 levelStartTime = 15;

        public Game_Player_Target(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            MyTargetLockedOnLevel = LockedOnLevel.None;
        }
        public Game_Player MyRemoteTarget
        {
            get { return myRemoteTarget; }
            set { myRemoteTarget = value; if (myRemoteTarget != null) { targetID = value.MyID; } }
        }

        public Int32 MyTargetID
        {
            get { return targetID; }
        }
    }
}
