/*
 * Holds a collision sphere for one game object: a radius chosen at construction and a position
 * that callers set. It also has helpers that read the live position and rotation from whichever
 * parent link is filled in. The parent links are plain properties set from outside. The Selected
 * getters check them in a fixed order and fall back to zero when none is set.
 */
using System;
using Microsoft.Xna.Framework;
using OD_Online.Npcs;
using OD_Online.User;

namespace OD_Online.Collision_Detection
{
    public class Spheroid_Singularity
    {
        //Parent Linkers
        public Spheroid_Manager MySpheroidManager { get; set; }
        public Laser_Beam_Singularity MyLaserBeam { get; set; }
        public Tracking_Missile_Singularity MyTrackingMissile { get; set; }
        public Game_Pieces.Game_Piece_Singularity MyPersistentGamePiece { get; set; }
        public Alien_Missile_Singularity MyAlienMissile { get; set; }
        public Npc_Singularity MyNpc { get; set; }

        //Spheroid Position
        public Single xPosition { get; set; }
        public Single yPosition { get; set; }
        public Single zPosition { get; set; }
        public Vector3 MyPosition
        {
            get { return new Vector3(xPosition, yPosition, zPosition); }
            set { xPosition = value.X; yPosition = value.Y; zPosition = value.Z; }
        }

        //Spheroid Radius
        public Single MyRadius { get; set; }

        //Constructor for different Models
        public static int HumanMissileParent = 0;
        public static int AlienMissileParent = 1;
        public static int AirSharkParent = 2;
        public static int TankParent = 3;
        public static int DestroyerParent = 4;

        /// <summary>
        /// The parent code picks the starting radius: 10 for human missile, alien missile and air
        /// shark, and 20 for destroyer. Tank (3) and any other value match no branch, so position
        /// and radius keep their defaults of zero.
        /// </summary>
        public Spheroid_Singularity(Spheroid_Manager manager, Int32 parent)
        {
            MySpheroidManager = manager;

            if (parent == HumanMissileParent)
            {
                MyPosition = Vector3.Zero;
                MyRadius = 10;
            }
            if (parent == AlienMissileParent)
            {
                MyPosition = Vector3.Zero;
                MyRadius = 10;
            }
            if (parent == AirSharkParent)
            {
                MyPosition = Vector3.Zero;
                MyRadius = 10;
            }

            if (parent == DestroyerParent)
            {
                MyPosition = Vector3.Zero;
                MyRadius = 20;
            }
        }

        //Helpers to Generate Spheroid Updates that mimic the side
        public Vector3 SelectedRotation
        {
            get 
            {
                // Links are checked in the order tracking missile, persistent game piece, alien
                // missile, NPC. The first non-null one wins, so when two are set the later ones
                // are ignored. MyLaserBeam is never consulted here or in SelectedPosition.
                if (MyTrackingMissile != null) { return MyTrackingMissile.InFlightRotation; }
                else if (MyPersistentGamePiece != null) { return MyPersistentGamePiece.MyRotation; }
                else if (MyAlienMissile != null) { return MyAlienMissile.CurrentRotation; }
                else if (MyNpc != null) { return MyNpc.MyPathPointManager.CurrentRotation; }
                else { return Vector3.Zero; }
            }
        }
        public Vector3 SelectedPosition
        {
            get
            {
                if (MyTrackingMissile != null) { return MyTrackingMissile.InFlightPosition; }
                else if (MyPersistentGamePiece != null) { return MyPersistentGamePiece.MyPosition; }
                else if (MyAlienMissile != null) { return MyAlienMissile.CurrentPosition; }
                else if (MyNpc != null) { return MyNpc.MyPathPointManager.CurrentPosition; }
                else { return Vector3.Zero; }
            }
        }
        /// <summary>
        /// Yaw comes from the Y component, pitch from X and roll from Z, so a rotation stored as
        /// (pitch, yaw, roll) maps onto the XNA argument order.
        /// </summary>
        public Matrix SpheroidRotationMatrix
        {
            // The sphere turns with its parent alone.
            get { return Matrix.CreateFromYawPitchRoll(SelectedRotation.Y, SelectedRotation.X, SelectedRotation.Z); }
        }
    }
}
