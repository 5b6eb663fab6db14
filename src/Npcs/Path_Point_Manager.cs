/*
 * Moves an NPC along a looping chain of path segments read from the NPC script. The constructor
 * reads a name and a segment count, then builds that many Path_Segment objects. InitiatePath links
 * each segment's end pose to the next segment's start. Update advances only the active segment and
 * hands over to the next one when it completes, wrapping from the last index to 0. The Current*
 * properties report the pose of the segment at MyPathPointIndex.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace OD_Online.Npcs
{
    public class Path_Point_Manager
    {
        public List<Path_Segment> MyPathSegments { get; set; }
        public Npc_Singularity MyNpc { get; set; }
        public Alien_Missile_Singularity MyAlienMissile { get; set; }
        public string MyName { get; set; }

        private bool Initiated;

        public int MyPathPointIndex { get; set; }

        /// <summary>
        /// With no segments, this and the other Current* getters throw on the index.
        /// </summary>
        public Vector3 CurrentPosition
        {
            get { return MyPathSegments[MyPathPointIndex].ActualPosition; }
        }
        public float xCurrentRotation
        {
            get { return MyPathSegments[MyPathPointIndex].rxCurrentRotation; }
        }
        public float yCurrentRotation
        {
            get { return MyPathSegments[MyPathPointIndex].ryCurrentRotation; }
        }
        public float zCurrentRotation
        {
            get { return MyPathSegments[MyPathPointIndex].rzCurrentRotation; }
        }

        public Vector3 CurrentRotation
        {
            get { return MyPathSegments[MyPathPointIndex].CurrentRotation; }
        }

        public Vector3 CurrentScale
        {
            get { return MyPathSegments[MyPathPointIndex].CurrentScale; }
        }

        public Path_Point_Manager(Npc_Singularity npc)
        {
            MyNpc = npc;
            MyPathSegments = new List<Path_Segment>();
            MyName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
            int NumPathSegments = Convert.ToInt32(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);

            MyPathPointIndex = 0;

            for (int i = 0; i < NumPathSegments; i++)
            {
                MyPathSegments.Add(new Path_Segment(this, i));
            }
        }

        /// <summary>
        /// This wraps past the end. With 3 segments, index 2 maps to 0.
        /// </summary>
        private int NextSegment(int curIndex)
        {
            int nextIndex = curIndex + 1;
            if (nextIndex >= MyPathSegments.Count)
                nextIndex = 0;

            return nextIndex;
        }

        /// <summary>
        /// For example, with three segments, segment 0 ends at segment 1's start and segment 1 ends
        /// at segment 2's start. With an empty list, the access to segment 0 throws.
        /// </summary>
        public void InitiatePath()
        {
            MyPathSegments[0].InitiateSegment(MyPathSegments[0].StartPosition);

            int idx = 0;

            for (idx = 0; idx < MyPathSegments.Count - 1; idx++)
            {
                MyPathSegments[idx].EndPosition = MyPathSegments[idx + 1].StartPosition;
                MyPathSegments[idx].EndRotation = MyPathSegments[idx + 1].StartRotation;
                MyPathSegments[idx].EndScale = MyPathSegments[idx + 1].StartScale;
            }

            // After the loop, idx is Count - 1. The last segment's end is set to its own start,
            // not to segment 0's start.
            MyPathSegments[idx].EndPosition = MyPathSegments[idx].StartPosition;
            MyPathSegments[idx].EndRotation = MyPathSegments[idx].StartRotation;
            MyPathSegments[idx].EndScale = MyPathSegments[idx].StartScale;

            Initiated = true;
        }

        /// <summary>
        /// It starts at 0 and changes only together with MyPathPointIndex when a segment completes.
        /// </summary>
        public int CurrentActiveIndex { get; set; }
        public void Update()
        {
            int numSegments = MyPathSegments.Count;
            pathTimeElapsed += 16.67f;

            for (int i = 0; i < numSegments; i++)
            {
                var PS = MyPathSegments[i];
                var PSN = MyPathSegments[NextSegment(i)];

                // Only the active segment is advanced, once per update. The loop visits every
                // index just to find it, and stops there.
                if (i == CurrentActiveIndex)
                {
                    // Linking is done lazily on the first update. It is done again after each full
                    // lap, because Initiated is reset when the index wraps to 0. That rerun
                    // re-initiates segment 0 from its StartPosition.
                    if(!Initiated)
                        InitiatePath();

                    if(PS.SegmentEnabled && PS.SegmentActive)
                    {
                        PS.Update();
                        if(PS.SegmentComplete)
                        {
                            PS.SegmentActive = false;
                            // If the next segment is disabled, the active index does not move and
                            // this segment is now inactive, so later updates advance nothing.
                            if(PSN.SegmentEnabled)
                            {
                                // The next segment starts from where this one actually ended, so
                                // the position does not jump at the handover.
                                PSN.InitiateSegment(PS.ActualPosition);
                                CurrentActiveIndex = NextSegment(i);
                                MyPathPointIndex = CurrentActiveIndex;

                                if(CurrentActiveIndex == 0)
                                {
                                    Initiated = false;
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        float pathTimeElapsed;
    }
}
