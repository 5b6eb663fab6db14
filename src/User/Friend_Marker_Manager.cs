using System;
using System.Collections.Generic;
using System.Linq;
using OD_Online.Game;
using Microsoft.Xna.Framework;

namespace OD_Online.User
{
    /// <summary>
    /// Holds one marker per player in the global collection at construction; players joining later
    /// get no marker.
    /// </summary>
    public class Friend_Marker_Manager
    {
        #region Enums

        #endregion

        #region Structs

        #endregion

        #region Properties

        /// <summary>
        /// The Game_Player of this instance. This instance's marker
        /// will be omitted from the list of marker collection.
        /// </summary>
        public Game_Player MyGamePlayer { get; set; }

        /// <summary>
        /// List containing Friend_Marker objects that reference Game_Players used 
        /// to display Friend_Markers in the scene graph.
        /// </summary>
        public List<Friend_Marker> MyTargetMarkers { get; set; }


        #endregion

        #region Constructor

        /// <summary>
        /// The class constructor method.
        /// </summary>
        public Friend_Marker_Manager(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            MyTargetMarkers = new List<Friend_Marker>();
            // The count is taken once before the loop, so the list mirrors the collection as it
            // was at that moment, including the owning player.
            for (int cnt = Program.MyGamePlayerCollection.Count, i = 0; i < cnt; i++)
            {
                MyTargetMarkers.Add(new Friend_Marker(this, Program.MyGamePlayerCollection[i]));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Draw a color marker showing the combined origin
        /// of each remote Game_Player relative to the Game_Player
        /// of this instance.
        /// </summary>
        public void Draw(Camera camera)
        {
            Friend_Marker fmPtr;
            for (int i = 0; i < MyTargetMarkers.Count; i++)
            {
                fmPtr = MyTargetMarkers[i];
                // Expired players and any local gamer, not just this instance's player, are
                // skipped, so only remote teammates are drawn.
                if (!(fmPtr.MyTarget.IsExpired || fmPtr.MyTarget.MyNetworkGamer.IsLocal))
                {
                    fmPtr.Draw(camera);
                }
            }
        }

        #endregion
    }
}
