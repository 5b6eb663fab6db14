/*
 * Holds one player's stock of homing missiles as a list plus a cursor, idxTrackingMissile, that
 * marks the next unfired missile: entries before it have been fired, entries from it on are still
 * available. AddMissiles appends missiles up to a cap and ResetMissiles starts a fresh list.
 * UpdateLocal reads the gamepad to arm and fire the current missile, then updates the missiles,
 * while UpdateRemote only updates them. Draw renders every missile and paces an alarm sound while
 * one is heading for the local player.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using OD_Online.Game;
namespace OD_Online.User
{
    public class Tracking_Missile_Manager
    {
        public List<Tracking_Missile_Singularity> MyTrackingMissiles { get; set; }
        /// <summary>
        /// Index of the next missile to fire; this class raises it by one per launch and sets it
        /// back to 0 only in ResetMissiles.
        /// </summary>
        private int idxTrackingMissile;
        public Game_Player MyGamePlayer { get; set; }
        public bool DisplayMissilesDepleted;
        int maxMissilesAllowed = 16;
        /// <summary>
        /// Number of UpdateLocal frames the current missile must wait before it is armed after a
        /// launch.
        /// </summary>
        int fireWaitTime = 150;
        private int fireWaitTimer;
        /// <summary>
        /// Draw calls left until the incoming-missile alarm may play again.
        /// </summary>
        private int soundAlarmTimer;
        private Tracking_Missile_Singularity trackingMissile;

        public Tracking_Missile_Manager(Game_Player gamePlayer)
        {
            MyGamePlayer = gamePlayer;
            MyTrackingMissiles = new List<Tracking_Missile_Singularity>();
        }

        public int IdxTrackingMissile { get { return idxTrackingMissile; } set { idxTrackingMissile = value; } }
        /// <summary>
        /// Unfired missiles: 12 received with 5 fired leaves 7.
        /// </summary>
        public int MissilesRemaining { get { return MyTrackingMissiles.Count - idxTrackingMissile; } }
        public int MaxMissilesAllowed{ get { return maxMissilesAllowed; } set { maxMissilesAllowed = value; } }        
        public int MissilesReceived 
        { 
            get { return MyTrackingMissiles.Count; } 
        }

        public void AddMissiles(int numberToAdd)
        {
            int missilesReceived = MyTrackingMissiles.Count;
            int missilesFired = idxTrackingMissile;
            int missilesCurrent = missilesReceived - missilesFired;
            // Caps the unfired count at maxMissilesAllowed: with 10 unfired, a cap of 16 and 10
            // requested, only 6 are added. If the unfired count already exceeds the cap,
            // numberToAdd goes negative and the loop adds nothing.
            if (missilesCurrent + numberToAdd > maxMissilesAllowed)
            {
                numberToAdd = maxMissilesAllowed - missilesCurrent;
            }

            for (int i = 0; i < numberToAdd; i++)
            {
                Tracking_Missile_Singularity tms = new Tracking_Missile_Singularity(this, i);
                MyTrackingMissiles.Add(tms);
            }
            // Arms the next unfired missile, if there is one, so it can fire at once without
            // waiting out fireWaitTime.
            if (idxTrackingMissile < MyTrackingMissiles.Count)
            {
                MyTrackingMissiles[idxTrackingMissile].CanFire = true;
            }
        }

        public void ResetMissiles()
        {
            MyTrackingMissiles = new List<Tracking_Missile_Singularity>();
            idxTrackingMissile = 0;
            // Only a local gamer's player is given starting missiles here.
            if (MyGamePlayer.MyNetworkGamer.IsLocal)
            {
                AddMissiles(Program.NumberMissilesAtStart);
            }
        }

        public void UpdateRemote()
        {
            // Unlike UpdateLocal, this reads no input and updates every missile, expired ones
            // included.
            if (!Program.GameCompleted)
            {
                for (int i = 0; i < MyTrackingMissiles.Count; i++)
                {
                    trackingMissile = MyTrackingMissiles[i];
                    trackingMissile.Update();
                }
            }
        }

        public void UpdateLocal(GamePadState gamePadState)
        {
            if (!Program.GameCompleted)
            {
                // Cleared each frame, so the depleted message shows only while the chosen fire
                // button is held with no missiles left.
                DisplayMissilesDepleted = false;
                if (MissilesRemaining == 0)
                {
                    // WE ARE OUT OF MISSILES

                    if (Program.OptionStates.ButtonFire.MyState && gamePadState.IsButtonDown(Buttons.LeftShoulder))
                    {
                        DisplayMissilesDepleted = true;
                    }

                    if (!Program.OptionStates.ButtonFire.MyState && gamePadState.IsButtonDown(Buttons.LeftTrigger))
                    {
                        DisplayMissilesDepleted = true;
                    }

                }
                // Only the missile at idxTrackingMissile can be armed or fired in a frame; every
                // missile that has not expired is then updated.
                for (int i = 0; i < MissilesReceived; i++)
                {
                    // The refire delay counts only while LeftShoulder is released, whichever
                    // button fires. Because the test uses the value before the increment, a
                    // missile is armed on the 152nd such frame after the timer is reset to 0.
                    Tracking_Missile_Singularity tms = MyTrackingMissiles[i];

                    // if this is the current missile being examined and nothing special is going on with my GamePlayer, then allow targeting and attack commands to be issued...

                    if (MyGamePlayer.MyMissionFailure == MissionFailureType.None && idxTrackingMissile == i)
                    {
                        // current missile to examine...

                        // refresh rate at controlling the initial preparation to fire the missile...

                        if (gamePadState.Buttons.LeftShoulder == ButtonState.Released &&
                            !MyGamePlayer.IsExpired &&
                            !tms.InFlight)
                        {
                            // WE CAN MAKE REGULAR SHOTS NOW NO MATTER WHAT ...

                            if (fireWaitTimer++ > fireWaitTime) // CANNOT FIRE MORE THAN ONCE EACH fireWaitTime RE-CYCLES (TO AVOID A MACHINE GUN EFFECT)
                            {
                                // THE CODE BELOW CONTROLS HOW FAST MISSILES CAN BE FIRED AFTER THE PROPER DELAY HAS OCCURRED...

                                tms.CanFire = true;
                            }
                        }

                        // MAKE SURE THE PIECE MAY BE FIRED (AND OUR WEAPON HAS BEEN PREPARED TO FIRE BY THE CODE ABOVE...

                        bool fire;
                        // ButtonFire's state picks the control: set means LeftShoulder, clear
                        // means LeftTrigger.
                        if (Program.OptionStates.ButtonFire.MyState)
                        {
                            fire = gamePadState.IsButtonDown(Buttons.LeftShoulder);
                        }
                        else
                        {
                            fire = gamePadState.IsButtonDown(Buttons.LeftTrigger);
                        }

                        // A launch needs the button held, a missile not yet in flight, and CanFire
                        // set by AddMissiles or by the refire delay above.
                        if (fire && !tms.InFlight && tms.CanFire)
                        {

                            // missile prepared...

                            if (MyGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget == null &&
                                MyGamePlayer.MyNpcTargetStructure != null &&
                                MyGamePlayer.MyNpcTargetStructure.MyTargetLockedOnLevel == LockedOnLevel.CanFire)
                            {
                                // An NPC structure is chosen only when no remote player is
                                // targeted and the lock on it has reached CanFire.
                                tms.Fire(MyGamePlayer, MyGamePlayer.MyNpcTargetStructure.MyNpcTarget);
                                idxTrackingMissile++;
                                // Advancing the cursor makes the next missile current, and zeroing
                                // the timer makes it wait the full fireWaitTime before it is
                                // armed.
                                fireWaitTimer = 0;
                            }

                            // This branch tests tms.MyNpcTarget, so whether it also runs after an
                            // NPC launch in the same frame depends on what Fire stored on the
                            // missile.
                            if (tms.MyNpcTarget == null &&
                                MyGamePlayer.MyRemoteGamePlayerTarget != null &&
                                MyGamePlayer.MyRemoteGamePlayerTarget.MyTargetLockedOnLevel == LockedOnLevel.CanFire)
                            {
                                tms.Fire(MyGamePlayer, MyGamePlayer.MyRemoteGamePlayerTarget.MyRemoteTarget);
                                idxTrackingMissile++;
                                fireWaitTimer = 0;
                            }

                        }
                    }
                    // Update all of the tracking missiles including the missiles that have been fired on its way to hunt down an enemy structure...

                    if (!tms.IsExpired)
                    {
                        // Expired missiles stay in the list, which keeps indexes and
                        // MissilesRemaining consistent.
                        tms.Update();
                    }
                }
            }
        }

        public void Draw(Camera camera)
        {
            if (!Program.GameCompleted)
            {
                bool incomingMissile = false;
                float distance = float.MaxValue;
                for (int i = 0; i < MissilesReceived; i++)
                {
                    trackingMissile = MyTrackingMissiles[i];
                    trackingMissile.Draw(camera);
                    // A missile counts as incoming only while it is in flight, neither exploding
                    // nor expired, and its player target has the local player's ID.
                    if (trackingMissile.MyGamePlayerTarget != null && 
                        trackingMissile.MyGamePlayerTarget.MyID == Program.MyLocalGamePlayer.MyID && 
                        !trackingMissile.IsExpired && 
                        !trackingMissile.IsExploding &&
                        trackingMissile.InFlight)
                    {
                        // OK - At least one missile is flying toward our player

                        incomingMissile = true;

                        float dist = Vector3.Distance(trackingMissile.InFlightPosition, trackingMissile.MyGamePlayerTarget.MyPosition);

                        if (dist < distance)
                        {
                            distance = dist;
                        }
                    }
                }

                if (incomingMissile)
                {
                    if (soundAlarmTimer-- <= 0)
                    {
                        
                        Program.Sounds.TrackingMissileActive.Play(0.7f, 0.0f, 0f);
                        // The next alarm waits distance / 200 Draw calls, clamped to 10..60, so
                        // beeps quicken as the missile closes: 5000 gives 25, 20000 gives 100 cut
                        // to 60, and 1000 gives 5 raised to 10. With the post-decrement test, a
                        // timer of 25 plays again on the 26th call after it is set.
                        soundAlarmTimer = (int)distance / 200;

                        if (soundAlarmTimer > 60)
                        {
                            soundAlarmTimer = 60;
                        }

                        if (soundAlarmTimer < 10)
                        {
                            soundAlarmTimer = 10;
                        }
                    }                   
                }
            }
        }
    }
}
