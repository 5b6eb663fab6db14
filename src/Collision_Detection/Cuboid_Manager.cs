using System;
using System.Collections.Generic;
using System.Linq;
using OD_Online.User;
using OD_Online.Game_Pieces;
using OD_Online.Npcs;

namespace OD_Online.Collision_Detection
{
    /// <summary>
    /// Collision cuboid list for exactly one owner: a player, an NPC or a world piece. Only the
    /// matching owner property is set.
    /// </summary>
    public class Cuboid_Manager
    {
        #region Enums

        #endregion

        #region Structs

        #endregion

        #region Properties

        /// <summary>
        /// A collection containing cuboid modeling objects of this instance.
        /// </summary>
        public List<Cuboid_Singularity> MyCuboids { get; set; }                
               
        /// <summary>
        /// A pointer to the parent object of this class instance when applicable.
        /// </summary>
        public Game_Player MyGamePlayer { get; set; }              

        /// <summary>
        /// A pointer to the parent object of this class instance when applicable.
        /// </summary>
        public Game_Piece_Singularity MyGamePiece { get; set; }              

        /// <summary>
        /// A pointer to the parent object of this class instance when applicable.
        /// </summary>
        public Npc_Singularity MyNpc { get; set; }

        /// <summary>
        /// The name of the Game_Player which this class instance models.
        /// </summary>
        public string MyName { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Class Constructor method.
        /// </summary>
        public Cuboid_Manager(Game_Player gamePlayer)
        {
            // Save a pointer to the parent of this object
            MyGamePlayer = gamePlayer;

            // Load cuboids from Gameplayer Directives
            MyName = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];

            // Name then count are read from player directives; each cuboid then reads its own
            // tokens, so order matters.
            int numCuboids = Convert.ToInt32(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);

            MyCuboids = new List<Cuboid_Singularity>();
            for (int i = 0; i < numCuboids; i++)
            {
                MyCuboids.Add(new Cuboid_Singularity(gamePlayer));
            }
        }

        /// <summary>
        /// Class Constructor method.
        /// </summary>
        public Cuboid_Manager(Npc_Singularity npc)
        {
            // Save a pointer to the parent of this object
            MyNpc = npc;

            // Load cuboids from Npc Directives
            MyName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];

            // Same layout as the player form but read from NPC directives with its own cursor.
            int numCuboids = Convert.ToInt32(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);

            MyCuboids = new List<Cuboid_Singularity>();
            for (int i = 0; i < numCuboids; i++)
            {
                MyCuboids.Add(new Cuboid_Singularity(npc));
            }
        }

        /// <summary>
        /// Class Constructor method.
        /// </summary>
        public Cuboid_Manager(Game_Piece_Singularity gamePiece)
        {
            // Save a pointer to the parent of this object
            MyGamePiece = gamePiece;

            // Load cuboids from Scene Directives
            MyCuboids = new List<Cuboid_Singularity>();

            // Scene directives share one cursor with world pieces and volumes, so this must run at
            // the right point of the piece's own parsing.
            MyName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];

            int numCuboids = Convert.ToInt32(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            for (int i = 0; i < numCuboids; i++)
            {
                MyCuboids.Add(new Cuboid_Singularity(gamePiece));
            }
        }
        
        #endregion
    }
}
