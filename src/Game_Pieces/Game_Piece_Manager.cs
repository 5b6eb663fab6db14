using System;
using System.Collections.Generic;
using System.Linq;
using OD_Online.Game;

namespace OD_Online.Game_Pieces
{
    /// <summary>
    /// Owns the world pieces of one scene and reads them from the shared scene script cursor.
    /// </summary>
    public class Game_Piece_Manager
    {
        #region Enums

        #endregion

        #region Structs

        #endregion

        #region Properties

        /// <summary>
        /// A collection of Game_Piece_Singularity(s) used to 
        /// model the gamePiece objects found in the world.
        /// </summary>
        public List<Game_Piece_Singularity> MyGamePieces { get; set; }

        /// <summary>
        /// A pointer to the scene that this object is loaded into.
        /// </summary>
        public Scene MyScene { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The class constructor method.
        /// </summary>
        public Game_Piece_Manager(Scene scene)
        {
            MyScene = scene;

            // Load Gampiece objects from scene file
            MyGamePieces = new List<Game_Piece_Singularity>();

            // The cursor must sit on the section identifier when this runs; the count follows it
            // directly.
            Program.Script.IdxSceneDirectives++;    // Skip over the Persistent World-Section Identifier            
            // A non-numeric count throws here; a count of zero yields an empty list.
            int numGamePieces = Convert.ToInt32(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            // Create Game_Piece_Singularity objects from scene file directives            
            for (int i = 0; i < numGamePieces; i++)
            {
                // Each piece consumes its own tokens from the shared cursor, so pieces must be
                // built in order.
                MyGamePieces.Add(new Game_Piece_Singularity(this, i));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draw Game_Piece_Singularity objects.
        /// </summary>
        public void Draw(Camera camera)
        {
            // Timing is optional; the stopwatch restarts each draw so it measures only this
            // frame's piece drawing.
            if (Program.StopWatch2.StopWatchEnabled)
            {
                Program.StopWatch2.MyStopWatch.Reset();
                Program.StopWatch2.MyStopWatch.Start();
            }

            for (int i = 0; i < MyGamePieces.Count; i++)
            {
                MyGamePieces[i].Draw(camera);
            }

            if (Program.StopWatch2.StopWatchEnabled)
            {
                // ElapsedTicks is stored despite the property name; ticks are not milliseconds.
                Program.StopWatch2.DrawTimeAsMilliSeconds = Program.StopWatch2.MyStopWatch.ElapsedTicks;
                Program.StopWatch2.MyStopWatch.Stop();
            }
        }

        #endregion
    }
}
