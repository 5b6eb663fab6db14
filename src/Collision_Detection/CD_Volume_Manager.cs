/*
 * Builds the collision volumes for one game piece by reading the shared scene script in sequence.
 * It reads a name, then a count, then constructs one CD_Volume_Singularity per index, passing
 * itself so each volume can reach this manager.
 */
using System;
using System.Collections.Generic;

using OD_Online.Game_Pieces;

namespace OD_Online.Collision_Detection
{
    public class CD_Volume_Manager
    {
        public List<CD_Volume_Singularity> MyCdVolumes { get; set; }
        public Game_Piece_Singularity MyPersistentGamePiece { get; set; }
        public string MyName { get; set; }

        public CD_Volume_Manager(Game_Piece_Singularity gamePiece)
        {
            MyCdVolumes = new List<CD_Volume_Singularity>();
            MyPersistentGamePiece = gamePiece;
            // The post-increment consumes directives in file order, so the name must come before
            // the count. Convert.ToInt32 throws if the count entry is not numeric text.
            MyName = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];
            int numCdVolumes = Convert.ToInt32(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            for (int i = 0; i < numCdVolumes; i++)
            {
                MyCdVolumes.Add(new CD_Volume_Singularity(this, i));
            }



        }

    }
}
