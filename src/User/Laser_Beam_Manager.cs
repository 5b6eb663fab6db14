using System;
using System.Collections.Generic;
using System.Linq;
using OD_Online.Game;
using OD_Online.Game_Pieces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace OD_Online.User
{
    /// <summary>
    /// Per-player pool of laser shots. Entries before idxLaserBeam are fired, the rest are still
    /// available; firing only advances the index.
    /// </summary>
    public class Laser_Beam_Manager
    {
        #region Enums

        #endregion

        #region Structs

        #endregion

        #region Properties

        /// <summary>
        /// A collection of individual laser_beam meshes (1 of N).
        /// </summary>
        public List<Laser_Beam_Singularity> MyLaserBeams { get; set; }

        /// <summary>
        /// A pointer to the parent object of this instance.
        /// </summary>
        public Game_Player MyGamePlayer { get; set; }

        /// <summary>
        /// The number of cycles the game waits before allowing a 'Fire Laser' event.
        /// </summary>
        public int FireWaitTime
        {
            get { return fireWaitTime; }
            set { fireWaitTime = value; }
        }

        /// <summary>
        /// The index to the laserBeam object in the MyLaserBeams collection (0 of N).
        /// </summary>
        public int IdxLaserBeam
        {
            get { return idxLaserBeam; }
            set { idxLaserBeam = value; }
        }

        /// <summary>
        /// The number of LaserBeam meshes currently displayed in the scene graph.
        /// </summary>
        public int LaserBeamsFired
        {
            get { return idxLaserBeam; }
        }

        /// <summary>
        /// The number of LaserBeams currently in the MyLaserBeams collection
        /// which audits the number of laser beam object data in the datastructure.
        /// LaserBeamsFired + LaserBeamsRemaining = LaserBeamsReceived.
        /// </summary>
        public int LaserBeamsReceived
        {
            get { return MyLaserBeams.Count; }
        }

        /// <summary>
        /// The number of LaserBeams remaining in the MyLaserBeams collection
        /// which audits the number of laser beam object data in the datastructure.
        /// LaserBeamsFired + LaserBeamsRemaining = LaserBeamsReceived.
        /// </summary>
        public int LaserBeamsRemaining
        {
            // Fired shots stay in the list, so remaining is count minus index, e.g. 12 received, 5
            // fired gives 7.
            get { return MyLaserBeams.Count - idxLaserBeam; }
        }

        public int MaxLaserBeamsAllowed
        {
            get { return maxLaserBeamsAllowed; }
            set { maxLaserBeamsAllowed = value; }
        }

        /// <summary>
        /// Displays the <text>LASER BEAM CHARGE DEPLETED</text> 
        /// when set to true.
        /// </summary>
        public bool DisplayLaserBeamsDepleted { get; set; }
              
        #endregion

        #region Private Fields

        /// <summary>
        /// The number of cycles spent waiting since the last 'Fire Laser' command.
        /// </summary>
        int fireWaitTimer;

        /// <summary>
        /// The number of cycles the game waits before allowing a 'Fire Laser' event.
        /// </summary>
        int fireWaitTime = 20;

        /// <summary>
        /// The index to the laserBeam object in the MyLaserBeams collection (0 of N).
        /// </summary>
        int idxLaserBeam;

        /// <summary>
        /// The maximum number of laserbeams allowed to be accumulated.
        /// </summary>
        int maxLaserBeamsAllowed = 50;

        #endregion

        #region Constructor

        /// <summary>
        /// The class constructor method.
        /// </summary>
        public Laser_Beam_Manager(Game_Player gamePlayer)
        {
            MyLaserBeams = new List<Laser_Beam_Singularity>();
            this.MyGamePlayer = gamePlayer;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds numberToAdd laser beams to the player.
        /// </summary>
        public void AddLaserBeams(int numberToAdd)
        {
            // Caps the remaining total, not the list size, at maxLaserBeamsAllowed; with 45
            // remaining and 10 requested, only 5 are added.
            if (LaserBeamsRemaining + numberToAdd > this.maxLaserBeamsAllowed)
            {
                numberToAdd = this.maxLaserBeamsAllowed - LaserBeamsRemaining;
            }

            // A negative numberToAdd (remaining already above the cap) adds nothing.
            for (int bp = 0; bp < numberToAdd; bp++)
            {
                MyLaserBeams.Add(new Laser_Beam_Singularity(this));
            }

            // Arms the next unfired shot so it can fire at once without waiting for the fire
            // delay.
            if (idxLaserBeam < MyLaserBeams.Count)
            {
                MyLaserBeams[idxLaserBeam].CanFire = true;
            }
        }

        /// <summary>
        /// Reinitializes the laser beams at the next round.  Will preserve
        /// unused laser beams between rounds.
        /// </summary>
        public void NewRound()
        {
            // Save what's left of laser beams
            int prevLaserBeamCount = this.MyLaserBeams.Count - idxLaserBeam;

            // Fired shots are dropped and only the unused count is rebuilt as new shot objects,
            // still subject to the cap.
            idxLaserBeam = 0;

            MyLaserBeams = new List<Laser_Beam_Singularity>();

            AddLaserBeams(prevLaserBeamCount);            
        }

        /// <summary>
        /// Passes network gamer state information to this object.
        /// This object will only respond if the owner of the behavior is another
        /// network gamer that was updated by the local gamer.remote gamer transaction.
        /// </summary>
        public void UpdateRemote()
        { 
            // Remote players get no input handling, only movement of shots still alive.
            if (!Program.GameCompleted)
            {     
                for (int i = 0; i < this.MyLaserBeams.Count; i++)
                {
                    if (!this.MyLaserBeams[i].IsExpired)
                    {
                        this.MyLaserBeams[i].Update();
                    }                   
                }
            }            
        }

        /// <summary>
        /// This method will update the state of the gamer 
        /// this object is attached to using the local gamers gamePadState.
        /// </summary>
        public void UpdateLocal(GamePadState gamePadState)
        {
            // Cleared every frame, so the depletion notice shows only while the fire button is
            // held with nothing left.
            DisplayLaserBeamsDepleted = false;

            if (this.LaserBeamsRemaining == 0)
            {
                // ButtonFire option chooses the fire button: right shoulder when set, right
                // trigger otherwise.
                if (Program.OptionStates.ButtonFire.MyState)
                {
                    if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        DisplayLaserBeamsDepleted = true;
                    }
                }

                if (!Program.OptionStates.ButtonFire.MyState)
                {
                    if (gamePadState.IsButtonDown(Buttons.RightTrigger))
                    {
                        DisplayLaserBeamsDepleted = true;
                    }
                }
            }

            if (!Program.GameCompleted)
            {                
                // Count is fixed before the loop; shots are never added inside it.
                int cnt = this.LaserBeamsReceived;
                Laser_Beam_Singularity laserBeam;
                bool fireCommandIssued;
                for (int i = 0; i < cnt; i++)
                {
                    laserBeam = this.MyLaserBeams[i];

                    if (this.MyGamePlayer.MyMissionFailure == MissionFailureType.None)
                    {
                        // Only the next unfired shot reacts to input.
                        if (this.idxLaserBeam == i)
                        {
                            // The fire delay counts only while the shoulder is released, the
                            // player is alive and the shot is not in flight; it exceeds
                            // fireWaitTime after about 21 frames.
                            if (gamePadState.Buttons.RightShoulder == ButtonState.Released &&
                                !this.MyGamePlayer.IsExpired && !laserBeam.InFlight)
                            {
                                if (fireWaitTimer++ > fireWaitTime)
                                {
                                    this.MyLaserBeams[i].CanFire = true;
                                }
                            }

                            fireCommandIssued = gamePadState.IsButtonDown(Buttons.RightTrigger);
                            if (Program.OptionStates.ButtonFire.MyState)
                            {
                                fireCommandIssued = gamePadState.IsButtonDown(Buttons.RightShoulder);
                            }

                            if (fireCommandIssued && !laserBeam.InFlight && laserBeam.CanFire)
                            {                               
                                this.MyLaserBeams[i].Fire(true);
                                // Advancing the index moves control to the next shot; the fired
                                // one keeps updating below until it expires.
                                this.idxLaserBeam++;
                                fireWaitTimer = 0;                        
                            }
                        }
                    }

                    // Every live shot is updated, fired or not, even after mission failure stops
                    // new firing.
                    if (!this.MyLaserBeams[i].IsExpired)
                    {
                        this.MyLaserBeams[i].Update();
                    }
                }
            }
        }

        /// <summary>
        /// Draw laser beam meshes models in the scene graph.
        /// </summary>
        public void Draw(Camera camera)
        {
            if (!Program.GameCompleted)
            {     
                for (int i = 0; i < this.LaserBeamsReceived; i++)
                {
                    this.MyLaserBeams[i].Draw(camera);
                }
            }
        }

        /// <summary>
        /// Clears the laser beams.
        /// </summary>
        public void ResetLaserBeams()
        {            
            // Discards all shots, including unused ones, unlike NewRound.
            this.MyLaserBeams = new List<Laser_Beam_Singularity>();
            this.idxLaserBeam = 0;

            // Only for local player
            if (this.MyGamePlayer.MyNetworkGamer.IsLocal)
            {
                AddLaserBeams(Program.NumberLaserBeamsAtStart);                
            }
        }        

        #endregion
    }
}
