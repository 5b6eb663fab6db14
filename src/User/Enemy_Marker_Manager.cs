/*
 * Draws a marker for each NPC target of one player. The constructor builds one Enemy_Marker per
 * NPC present in the scene's NPC manager at that moment, so NPCs added later get no marker. Draw
 * then lets each marker draw itself unless its NPC has expired.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using OD_Online.Npcs;
using Microsoft.Xna.Framework.Input;
using OD_Online.Game;
using Microsoft.Xna.Framework.Net;
using OD_Online.User;

namespace OD_Online.User
{
    public class Enemy_Marker_Manager
    {
        //Enemy Marker Owner
        public Game_Player MyGamePlayer { get; set; }

        //Npc Manager
        public Npc_Manager MyNpcTargets { get; set; }
        public List<Enemy_Marker> MyEnemyMarkers { get; set; }

        public Enemy_Marker_Manager(Game_Player gamePlayer)
        {
            //Assign Game_Player and NpcManager
            MyGamePlayer = gamePlayer;
            MyNpcTargets = Program.MyScene.MyNpcManager;

            //Create List of Markers Using Npcs
            MyEnemyMarkers = new List<Enemy_Marker>();

            for (Int32 i = 0, imax = MyNpcTargets.MyNpcs.Count; i < imax; i++)
            {
                MyEnemyMarkers.Add(new Enemy_Marker(this, MyNpcTargets.MyNpcs[i]));
            }

            // Constructing the manager also clears the global RemoteGamePlayerExpired flag.
            Program.RemoteGamePlayerExpired = false;
        }
        public void Draw(Camera camera)
        {
            // Expired NPCs keep their markers in the list; they are only skipped, so the list
            // length stays fixed.
            for (Int32 i = 0; i < MyEnemyMarkers.Count; i++)
            {
                if (!MyEnemyMarkers[i].MyNpcTarget.IsExpired)
                {
                    MyEnemyMarkers[i].Draw(camera);
                }
            }
        }
    }
}
