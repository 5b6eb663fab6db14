/*
 * Builds and runs each round of NPCs and turns their missile state into totals, a proximity beep
 * and round progression. SetNewRound copies an NPC's script lines into the shared Program.Script
 * buffer just before it constructs that NPC, so the two calls must stay in that order for every
 * NPC. Update runs once per frame. It updates each NPC, sums missile statistics and beeps faster
 * as the nearest hunting missile closes on the local player. When every NPC has expired, it
 * explodes the hunting missiles, counts down RoundCompleteTime and then starts the next round.
 * Between rounds, startIndex slides a window along the cache of script files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using OD_Online.Game;
using OD_Online.User;

// n.b. this class is not static.

namespace OD_Online.Npcs
{
    /// <summary>
    /// Owns the NPC list for the current round; SetNewRound replaces the whole list each time a
    /// round starts.
    /// </summary>
    public class Npc_Manager 
    {
        // The current number of NPCs that are represented as a list.
        private int npcCount; 
        /// <summary>
        /// Number of expired NPCs, recounted from zero on every Update; NpcsRemaining subtracts it
        /// from npcCount.
        /// </summary>
        private int npcsDestroyed;
        /// <summary>
        /// Offset into MyNpcCache of the first NPC in the next round. Round 0 with two NPCs uses
        /// entries 0 and 1, and the next round starts at entry 1.
        /// </summary>
        private int startIndex = 0;

        // For singleton instances created in Update for performance
        private int dx;
        private int dy;
        private int dz;
        /// <summary>
        /// Squared distance from the local player to the nearest hunting missile, kept as a running
        /// minimum over every NPC in one Update.
        /// </summary>
        private long minDistance;
        private long d2;
        private int timeBetweenBeeps;
        /// <summary>
        /// Counts beep checks since the last beep. It starts at 30 and only advances while a
        /// hunting missile is within the beep range.
        /// </summary>
        private int timeSinceLastBeep = 30;

        private Npc_Singularity npc;

        // Reference to the local gamePlayer. This is also available to all
        // the NPCs through a global.
        private Game_Player gamePlayer;

        /// <summary>
        /// Update resets this to 0 and re-sums it from every NPC, so the initial 500 is only seen
        /// before the first Update.
        /// </summary>
        public float AlienMissileScore { 
            get { return alienMissileScore; } 
            set { alienMissileScore = value; } 
        }
        private float alienMissileScore = 500;
        /// <summary>
        /// Negative, so the computed missile speed falls by one unit per round until Missile0Speed
        /// raises it to its floor.
        /// </summary>
        private float roundMissileSpeedIncrement = -1;

        /// <summary>
        /// 42 paths: a 13-entry sequence repeated three times, then three more. The repeats let the
        /// sliding startIndex window keep finding entries through later rounds.
        /// </summary>
        private string[] MyNpcCache = new string[] 
        {
"Game/Npcs/D2 Destroyer 3.npcXBox", "Game/Npcs/D2 Tank Bridge 3.npcXBox",
            "Game/Npcs/Air Shark 4.npcXBox", "Game/Npcs/D2 Tank Building 07.npcXBox",
            "Game/Npcs/D2 Tank Building 14.npcXBox", "Game/Npcs/Air Shark 5.npcXBox",
            "Game/Npcs/D2 Tank Platform 1.npcXBox", "Game/Npcs/D2 Destroyer 5.npcXBox",
            "Game/Npcs/D2 Tank Building 15.npcXBox", "Game/Npcs/Air Shark 6.npcXBox",
            "Game/Npcs/D2 Tank Platform 2.npcXBox", "Game/Npcs/D2 Tank Building 20.npcXBox",
            "Game/Npcs/D2 Destroyer 6.npcXBox",
 
             "Game/Npcs/D2 Destroyer 3.npcXBox", "Game/Npcs/D2 Tank Bridge 3.npcXBox",
            "Game/Npcs/Air Shark 4.npcXBox", "Game/Npcs/D2 Tank Building 07.npcXBox",
            "Game/Npcs/D2 Tank Building 14.npcXBox", "Game/Npcs/Air Shark 5.npcXBox",
            "Game/Npcs/D2 Tank Platform 1.npcXBox", "Game/Npcs/D2 Destroyer 5.npcXBox",
            "Game/Npcs/D2 Tank Building 15.npcXBox", "Game/Npcs/Air Shark 6.npcXBox",
            "Game/Npcs/D2 Tank Platform 2.npcXBox", "Game/Npcs/D2 Tank Building 20.npcXBox",
            "Game/Npcs/D2 Destroyer 6.npcXBox",
 
             "Game/Npcs/D2 Destroyer 3.npcXBox", "Game/Npcs/D2 Tank Bridge 3.npcXBox",
            "Game/Npcs/Air Shark 4.npcXBox", "Game/Npcs/D2 Tank Building 07.npcXBox",
            "Game/Npcs/D2 Tank Building 14.npcXBox", "Game/Npcs/Air Shark 5.npcXBox",
            "Game/Npcs/D2 Tank Platform 1.npcXBox", "Game/Npcs/D2 Destroyer 5.npcXBox",
            "Game/Npcs/D2 Tank Building 15.npcXBox", "Game/Npcs/Air Shark 6.npcXBox",
            "Game/Npcs/D2 Tank Platform 2.npcXBox", "Game/Npcs/D2 Tank Building 20.npcXBox",
            "Game/Npcs/D2 Destroyer 6.npcXBox",

           "Game/Npcs/Air Shark 3.npcXBox", "Game/Npcs/Air Shark 1.npcXBox",
            "Game/Npcs/Air Shark 2.npcXBox"  
        };
 
        /// <summary>
        /// SetNewRound(0) runs right away, so Program.RoundManager, the sounds, the script parser
        /// and the network session must already exist.
        /// </summary>
        public Npc_Manager(Scene scene)
        {
            MyNpcs = new List<Npc_Singularity>();
            MyScene = scene;
            SetNewRound(0);
        }

        /// <summary>
        /// Returns Round0MissileSpeed plus roundMissileSpeedIncrement times the current round,
        /// never below MaxMissileSpeed. For example, with a start of 20 and a floor of 15, round 3
        /// gives 17, while round 6 gives 14 and is raised to 15.
        /// </summary>
        public float Missile0Speed(int npcIndex)
        {
            float speedMin = Program.Npc.Round0MissileSpeed;
            float speedMax = speedMin + roundMissileSpeedIncrement * 
                Program.RoundManager.CurrentRoundNumber;

            if (speedMax < Program.Npc.MaxMissileSpeed)
                speedMax = Program.Npc.MaxMissileSpeed;
            
            return speedMax;
        }


        // Easy levels limit the number of NPCs to be destroyed and consequently
        // the number of initial alien missiles fired.
        private int NumberNpcsAtStart
        {
            // Difficulty levels not listed here fall through to 2.
            get
            {
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                    return 2;

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                    return 3;
                
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                    return 3;
                
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                    return 4;

                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                    return 4;
                 
                if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                    return 4;

                return 2;
            }
        }

        /// <summary>
        /// Checks the id against the list size first, then explodes every matching NPC that is
        /// neither expired nor already exploding, so repeated calls do not restart an explosion.
        /// </summary>
        public void TerminateNpcByID(int id)
        {
            if (id < MyNpcs.Count)
                for (int i = 0; i < MyNpcs.Count; i++)
                    if ((MyNpcs[i].MyID == id) && 
                        (!MyNpcs[i].IsExpired) &&
                        (!MyNpcs[i].IsExploding))
                    {
                        MyNpcs[i].StartExplosion(false);
                    }
        }

        public List<Npc_Singularity> MyNpcs { get; set; }


        // Number of NPCs is greater for fewer players
        public int MaxNpcs
        {
            get
            {
                // Reads the live session size each time it is called, so each new round uses the
                // gamer count at that moment; four or more gamers get 3.
                if (Program.MyOutpostDefender.MyNetworkSession.AllGamers.Count == 1)
                    return 6;

                if (Program.MyOutpostDefender.MyNetworkSession.AllGamers.Count == 2)
                    return 5;

                if (Program.MyOutpostDefender.MyNetworkSession.AllGamers.Count == 3)
                    return 4;

                return 3;
            }
        }

        /// <summary>
        /// Replaces the shared directive list with every line of one cache file and rewinds its
        /// read index to 0. The Npc_Singularity created next in SetNewRound is constructed with
        /// this buffer in place.
        /// </summary>
        private void LoadNpcFromCache(int cacheIdx)
        {
            // Reconfigure the script parser to use the next NPC in the cache list
            Program.Script.NpcDirectives = new List<String>();

            Stream zFileStream = TitleContainer.OpenStream(MyNpcCache[cacheIdx]);

            StreamReader zSR = new StreamReader(zFileStream);

            while (!zSR.EndOfStream)
            {
                Program.Script.NpcDirectives.Add(zSR.ReadLine());
            }

            zFileStream.Close();

            Program.Script.IdxNpcDirectives = 0;
        }

        public void SetNewRound(short roundNumber)
        {
            // Restore the background theme music.
            Program.Sounds.PlaySong(Program.Sounds.Synthasia.Entry);

            // A round past the last valid index ends the game; with MaxRounds of 10, round 10
            // lands here. It returns before MyNpcs is replaced, so the finished round's NPCs stay
            // in the list.
            if (roundNumber > (Program.RoundManager.MaxRounds - 1))
            {
                Program.GameCompleted = true;
                if (Program.MyGameType == GameType.Cooperative)
                {
                    for (int i = 0; i < Program.MyGamePlayerCollection.Count; i++)
                        Program.MyGamePlayerCollection[i].MissionSuccess = true;
                }
                return;
            }

            Program.RoundManager.RoundComplete = false;
            // Number of Update calls to wait after every NPC has expired before the next round is
            // built.
            Program.RoundManager.RoundCompleteTime = 30;

            MyNpcs = new List<Npc_Singularity>();

            // Start count plus round number, clamped first to the cache size and then to MaxNpcs.
            // For example, Adept (4) in round 3 gives 7, which a solo session caps at 6.
            int numberNpcs = NumberNpcsAtStart + roundNumber;

            if (numberNpcs > MyNpcCache.Length)
                numberNpcs = MyNpcCache.Length;

            if (numberNpcs > MaxNpcs)
                numberNpcs = MaxNpcs;

            // Instantiate the initial level of the NPCs							
            for (int npcIndex = 0; npcIndex < numberNpcs; npcIndex++)
            {
                // The clamp below keeps the index inside the cache; any overflow reuses the last
                // entry.
                int cacheIdx = npcIndex + startIndex;

                // There should never be more Npcs than cache entries. If there are we
                // will just use the last one.
                if (cacheIdx > (MyNpcCache.Length - 1))
                    cacheIdx = MyNpcCache.Length - 1;

                LoadNpcFromCache(cacheIdx);

                // Created only after LoadNpcFromCache, while the shared buffer holds this NPC's
                // directives.
                Npc_Singularity zNpc = new Npc_Singularity(this, npcIndex);

                float activationDistanceMin = zNpc.InitialActivationDistance;
                float activationDistanceIncrement = zNpc.ActivationDistanceIncrement;

                // Activation distance grows by the NPC's own increment each round and is capped at
                // MaxActivationDistance. For example, a minimum of 100, an increment of 10 and
                // round 4 give 140.
                float activationDistanceMax = activationDistanceMin + 
                    activationDistanceIncrement * roundNumber;

                if (activationDistanceMax > Program.Npc.MaxActivationDistance)
                    activationDistanceMax = Program.Npc.MaxActivationDistance;

                float speedMax = Missile0Speed(npcIndex);

                if (speedMax < Program.Npc.MaxMissileSpeed)
                    speedMax = Program.Npc.MaxMissileSpeed;

                zNpc.Reset(speedMax, activationDistanceMax);

                MyNpcs.Add(zNpc); 
            }

            // Update the round number in RoundManager that is based on the NPCs.
            Program.RoundManager.CurrentRoundNumber = roundNumber;

            // Our algorithm is to cycle through the NPCs.
            if ((startIndex + numberNpcs) <= MyNpcCache.Length)
                ++startIndex;

            // Since we have done a reset of the NPCs, we should also allocate
            // relatively safe locations for gamePlayers.

            for (int i = 0; i < Program.MyGamePlayerCollection.Count; i++)
            {
                // Every player is made able to respawn again, and any player with a recorded
                // mission failure is respawned straight away.
                Program.MyGamePlayerCollection[i].CanRespawn = true;

                if (Program.MyGamePlayerCollection[i].MyMissionFailure != MissionFailureType.None)
                {
                    Program.MyGamePlayerCollection[i].Respawn();
                }
            }
        }

        public Scene MyScene { get; set; }

        public int AlienShotsFired { get; set; }
        public int AlienShotsActive { get; set; }
        public int AlienShotsInActive { get; set; }

        public List<int> AlienMissileGamePlayerDistances { get; set; }
        /// <summary>
        /// Call once per frame. Totals and the beep timer are rebuilt on each call, and the
        /// round-completion countdown advances by one on each call after every NPC has expired.
        /// </summary>
        public void Update()
        {
            AlienShotsFired = 0;
            AlienShotsActive = 0;
            AlienShotsInActive = 0;
            AlienMissileScore = 0;
            npcsDestroyed = 0;
            // Reset once before the NPC loop, but the beep check below runs inside that loop. As a
            // result, the beep counter can advance once per NPC in a single Update.
            minDistance = Int64.MaxValue; 
            npcCount = MyNpcs.Count;
            for (int i = 0; i < MyNpcs.Count; i++)
            {
                // Updates collisions and missiles.
                npc = MyNpcs[i];
                npc.Update();

                // This is a count of the expired Npcs.
                if (npc.IsExpired)
                    npcsDestroyed++;

                AlienShotsActive += npc.AlienMissilesHunting;
                AlienShotsFired += npc.AlienMissilesFired;
                AlienShotsInActive += npc.AlienMissilesInactive;
                AlienMissileScore += npc.AlienMissileScore;

                // Update distance of closest alien Missile to current gamePlayer sound level ambience.
                AlienMissileGamePlayerDistances = new List<int>();

                gamePlayer = Program.MyLocalGamePlayer;
                if (!gamePlayer.IsExpired)
                {
                    if (!gamePlayer.IsExploding)
                    {
                        for (int alienMissileIndex = 0; alienMissileIndex < npc.MyAlienMissileManager.MyAlienMissiles.Count;
                            alienMissileIndex++)
                        {
                            Alien_Missile_Singularity alienMissile =
                                npc.MyAlienMissileManager.MyAlienMissiles[alienMissileIndex];

                            if (alienMissile.MyMissileState == MissileState.Hunting)
                            {
                                dx = (int)alienMissile.xCurrentPosition - (int)gamePlayer.xPosition;
                                dy = (int)alienMissile.yCurrentPosition - (int)gamePlayer.yPosition;
                                dz = (int)alienMissile.zCurrentPosition - (int)gamePlayer.zPosition;
                                // Widening to long before multiplying keeps the squares of large
                                // int offsets from overflowing.
                                d2 = (long)dx * dx + (long)dy * dy + (long)dz * dz;

                                if (d2 < minDistance)
                                    minDistance = d2;
                            }
                        }
                    }

                    // Zero, meaning exact overlap, is skipped. The upper bound of 1e11 squared
                    // limits beeping to missiles closer than about 316,228 units.
                    if ((minDistance > 0) && (minDistance < 100000000000))
                    {
                        // Since we are dealing with distance squared, factor with sqrt should be 1 / 500.
                        timeBetweenBeeps = (int)(xMath.sqrt(minDistance / 500) * 2);

                        // Post-increment: the counter is compared first and advanced afterwards,
                        // so a beep fires once it exceeds the interval.
                        if (timeSinceLastBeep++ > timeBetweenBeeps)
                        {
                            timeSinceLastBeep = 0;

                            if (Program.Sounds.PlaySoundEffects)
                                Program.Sounds.AlienMissileBeep.Play(0.9f, 0.0f, 0.0f);

                        }
                    }
                }
            }

            // If round is complete we reset the NPCs
            if (MyNpcs.Count > 0)
            {
                // The round ends only when every NPC in the list has expired.
                if (npcsDestroyed == npcCount)
                {
                    // On the first completion frame, this marks the round complete, explodes every
                    // hunting missile and returns. On later frames, the else branch counts down
                    // from 30 and builds the next round once the counter drops below 0, which is
                    // the 31st decrement.
                    if (!Program.RoundManager.RoundComplete && (Program.RoundManager.RoundCompleteTime > 0))
                    {
                        Program.RoundManager.RoundComplete = true;

                        // Blow up all missiles
                        for (int i = 0; i < MyNpcs.Count; i++)
                        {
                            Npc_Singularity npc = MyNpcs[i];

                            for (int j = 0; j < npc.MyAlienMissileManager.MyAlienMissiles.Count; j++)
                            {
                                Alien_Missile_Singularity alienMissile =
                                    npc.MyAlienMissileManager.MyAlienMissiles[j];

                                if (alienMissile.MyMissileState == MissileState.Hunting)
                                {
                                    alienMissile.StartExplosion();
                                }
                            }
                        }
                        return;
                    }
                    else
                    {
                        Program.RoundManager.RoundCompleteTime--;

                        if ((Program.RoundManager.RoundCompleteTime < 0) &&
                            !Program.GameCompleted)
                        {
                            // Reads the current round and adds one to get the next round number.
                            short nextLevel = Program.RoundManager.CurrentRoundNumber; nextLevel++;

                            SetNewRound(nextLevel);

                            // Completion points are set after SetNewRound, from 500 for NewRecruit
                            // down in steps of 50 to 250 for Valiant.
                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.NewRecruit)
                                Program.RoundManager.RoundCompletePoints = 500;

                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Rookie)
                                Program.RoundManager.RoundCompletePoints = 450;

                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Experienced)
                                Program.RoundManager.RoundCompletePoints = 400;

                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Adept)
                                Program.RoundManager.RoundCompletePoints = 350;

                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Elite)
                                Program.RoundManager.RoundCompletePoints = 300;

                            if (Program.MyNpcDifficultyLevel == NpcDifficultyLevel.Valiant)
                                Program.RoundManager.RoundCompletePoints = 250;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// These counts reflect the most recent Update, not the list as it is right now.
        /// </summary>
        public int NpcCount { get { return npcCount; } }
        public int NpcsDestroyed { get { return npcsDestroyed; } }
        public int NpcsRemaining { get { return npcCount - npcsDestroyed; } }

        public void Draw(Camera camera)
        {
            for (int i = 0; i < MyNpcs.Count; i++)
            {
                // Each NPC draws its own missiles.
                MyNpcs[i].Draw(camera); // draws missiles as well.
            }
        }
    }
}
