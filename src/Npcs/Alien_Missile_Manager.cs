/*
 * Owns a fixed set of missiles for one NPC and sequences their firing. Each Update counts fired
 * and hunting missiles, updates every missile, and passes a single arming flag down the list. The
 * first missile reached that has not just fired takes the flag and starts Arming, with a speed set
 * by the current round and its place in the list. A missile that fires passes the flag to the next
 * one, and a new volley starts when the first missile is Dormant again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using OD_Online.Game;

namespace OD_Online.Npcs
{
    public class Alien_Missile_Manager
    {
        /// <summary>
        /// numberAlienMissiles is already 4 here, because field initializers run before the
        /// constructor body. Each missile gets a reference back to this manager.
        /// </summary>
        public Alien_Missile_Manager(Npc_Singularity npc)
        {
            MyNpc = npc;
            MyAlienMissiles = new List<Alien_Missile_Singularity>();
            for (int i = 0; i < numberAlienMissiles; i++)
            {
                MyAlienMissiles.Add(new Alien_Missile_Singularity(this));
            }
        }

        public List<Alien_Missile_Singularity> MyAlienMissiles { get; set; }
        public Npc_Singularity MyNpc { get; set; }

        public int RearmTime = 200;
        public bool armNextMissile = true;
        /// <summary>
        /// Speeds are negative, so a faster missile has a more negative value. Each clamp against
        /// Program.Npc.MaxMissileSpeed keeps the value from going below that bound.
        /// </summary>
        private float forwardSpeed = -6;
        private float speedIncrement = -0.2f;
        private float initialForwardSpeed = -6;
        private int numberAlienMissiles = 4;

        public float ForwardSpeed { get { return forwardSpeed; } set { forwardSpeed = value; } }
        public float SpeedIncrement { get { return speedIncrement; } set { speedIncrement = value; } }
        public float InitialForwardSpeed { get { return initialForwardSpeed; } set { initialForwardSpeed = value; } }
        public int MissilesFired { get { return missilesFired; } set { missilesFired = value; } }
        public int MissilesHunting { get { return missilesHunting; } set { missilesHunting = value; } }

        private int missilesFired;
        private int missilesHunting;
        private int roundNumber;
        public int NumberAlienMissiles { get { return numberAlienMissiles; } set { numberAlienMissiles = value; } }
        public int RoundNumber { get { return roundNumber; } set { roundNumber = value; } }

        public float MissileScore { get; set; }
        public float FiringDistance { get; set; }

        /// <summary>
        /// With the defaults, round 1 gives -6 - (-0.2 x 1) = -5.8 and round 5 gives -5.0, before
        /// the clamp. Update sets its own speed from Program.RoundManager when it arms a missile.
        /// </summary>
        public void NewRound()
        {
            roundNumber++;
            forwardSpeed = InitialForwardSpeed - speedIncrement * roundNumber;
            if (forwardSpeed < Program.Npc.MaxMissileSpeed)
            {
                forwardSpeed = Program.Npc.MaxMissileSpeed;
            }
        }
        /// <summary>
        /// Resets every missile and raises the flag, so the first missile is armed on the next
        /// Update.
        /// </summary>
        public void Reset(float missile0Speed, float firingDistance)
        {
            for (int i = 0, maxi = MyAlienMissiles.Count; i < maxi; i++)
            {
                Alien_Missile_Singularity missile = MyAlienMissiles[i];
                missile.Reset();
            }
            armNextMissile = true;
            forwardSpeed = missile0Speed;
            roundNumber = 0;
            this.FiringDistance = firingDistance;
        }
        public void Update()
        {
            // Rebuilt each frame and counted before missile.Update, so the counts describe states
            // as they were when the frame began.
            MissilesFired = 0;
            MissilesHunting = 0;
            MissileScore = 0;
            for (int i = 0; i < numberAlienMissiles; i++)
            {
                Alien_Missile_Singularity missile = MyAlienMissiles[i];

                if (i == 0)
                {
                    // Once the first missile is dormant again, a new volley is armed.
                    if (missile.MyMissileState == MissileState.Dormant)
                    {
                        armNextMissile = true;
                    }
                }
                if (missile.Fired)
                {
                    missilesFired++;
                }
                if (missile.MyMissileState == MissileState.Hunting)
                {
                    missilesHunting++;
                }

                missile.Update(MyNpc);

                // The flag passes to the next missile, which is visited later in this same pass.
                // The last missile passes nothing on, so the volley ends there.
                if (missile.JustFired)
                {
                    missile.JustFired = false;
                    if (i < numberAlienMissiles - 1)
                    {
                        armNextMissile = true;
                    }
                }
                else if (armNextMissile)
                {
                    // Clearing the flag lets only one missile arm per pass. Example: in round 2,
                    // missile 1 gets Round0MissileSpeed + 2 x RoundMissileSpeedIncrement + 1 x
                    // NextMissileSpeedIncrement, so missiles in a volley differ by one
                    // NextMissileSpeedIncrement each before clamping.
                    missile.TimeToRearm = RearmTime;
                    armNextMissile = false;
                    forwardSpeed = Program.Npc.Round0MissileSpeed +
                                        Program.RoundManager.CurrentRoundNumber * Program.Npc.RoundMissileSpeedIncrement +
                                        i * Program.Npc.NextMissileSpeedIncrement;
                    if (forwardSpeed < Program.Npc.MaxMissileSpeed)
                    {
                        forwardSpeed = Program.Npc.MaxMissileSpeed;
                    }
                    missile.ForwardSpeed = forwardSpeed;
                    missile.MyMissileState = MissileState.Arming;
                    missile.FiringDistance = FiringDistance;
                }
            }
        }
        public void Draw(Camera camera)
        {
            for (int i = 0; i < MyAlienMissiles.Count; i++)
            {
                Alien_Missile_Singularity missile = MyAlienMissiles[i];
                // && binds before ||, so IsExpired is tested only for Targeting. ClearingBarrel
                // and Hunting missiles are drawn whatever the NPC's state.
                if (MyNpc.IsExpired == false && missile.MyMissileState == MissileState.Targeting ||
                    missile.MyMissileState == MissileState.ClearingBarrel ||
                    missile.MyMissileState == MissileState.Hunting)
                {
                    MyAlienMissiles[i].Draw(camera);
                }
            }
        }
    }
}
