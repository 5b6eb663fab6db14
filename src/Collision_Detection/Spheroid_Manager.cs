/*
 * Spheroid_Manager holds a list of Spheroid_Singularity objects for one owner: a game player, an
 * NPC, a persistent game piece or an alien missile. Each constructor starts with an empty list.
 * The player, NPC and game piece constructors also move a shared script read index forward by two.
 * Only the NPC constructor adds a spheroid at construction.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using OD_Online.Game_Pieces;
using OD_Online.Npcs;

namespace OD_Online.Collision_Detection
{
    public class Spheroid_Manager
    {
        public List<Spheroid_Singularity> MySpheroids { get; set; }

        public Game_Piece_Singularity MyPersistentGamePiece { get; set; }

        public Alien_Missile_Singularity MyAlienMissile {get; set;}

        public Spheroid_Manager(OD_Online.User.Game_Player gamePlayer)
        {
            MySpheroids = new List<Spheroid_Singularity>();

            // Advances the shared player directive index past two entries, so later reads from
            // that directive list start after them.
            Program.Script.IdxGamePlayerDirectives += 2;
        }

        public Spheroid_Manager(Npc_Singularity npc)
        {
            MySpheroids = new List<Spheroid_Singularity>();

            // The NPC directive index is shared with Path_Segment's script constructor, which
            // reads from it next, so the order of construction decides which entries each object
            // reads.
            Program.Script.IdxNpcDirectives += 2;

            MySpheroids.Add(new Spheroid_Singularity(this, Spheroid_Singularity.DestroyerParent));
        }

        public Spheroid_Manager(Game_Piece_Singularity gamePiece)
        {
            MyPersistentGamePiece = gamePiece;

            MySpheroids = new List<Spheroid_Singularity>();

            Program.Script.IdxSceneDirectives += 2;
        }

        public Spheroid_Manager(Alien_Missile_Singularity alienMissile)
        {
            MyAlienMissile = alienMissile;

            MySpheroids = new List<Spheroid_Singularity>();

        }


    }
}
