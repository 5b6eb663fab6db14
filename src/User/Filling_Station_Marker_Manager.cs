/*
 * Builds one Filling_Station_Marker for each refilling zone in the current scene, and draws them
 * all for one player.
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
using OD_Online.Refilling_Zones;
#endregion

namespace OD_Online.User
{
    public class Filling_Station_Marker_Manager
    {
        public Game_Player MyGamePlayer { get; set; }
        public List<Filling_Station_Marker> MyFillingStationMarkers { get; set; }
        public Refilling_Zone_Manager MyRefillingZoneTargets { get; set; }

        public Filling_Station_Marker_Manager(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            // Reads the zone manager from Program.MyScene, so the scene and its zones must exist
            // first. The marker list is built only here, so zones added later get no marker.
            MyRefillingZoneTargets = Program.MyScene.MyRefillingZoneManager;
            MyFillingStationMarkers = new List<Filling_Station_Marker>();
            int rzCount = MyRefillingZoneTargets.MyRefillingZones.Count;
            for (int i = 0; i < rzCount; i++)
            {
                // Each marker is handed this manager and the zone at the same index, so marker i
                // stands for zone i.
                MyFillingStationMarkers.Add(new Filling_Station_Marker(this, MyRefillingZoneTargets.MyRefillingZones[i]));
            }
        }

        public void Draw(OD_Online.Game.Camera camera)
        {
            // Markers draw in the order of their zones, each with the same camera.
            for (int i = 0; i < MyFillingStationMarkers.Count; i++)
            {
                MyFillingStationMarkers[i].Draw(camera);
            }
        }
    }
}
