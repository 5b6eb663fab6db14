/*
 * Path_Segment moves an object's pose from a start to an end over TotalSegmentTime milliseconds.
 * Position, rotation and scale are each stored as three floats, with Vector3 properties that pack
 * and unpack them. A segment is built from the shared NPC script directives or from explicit
 * vectors, and its end pose equals its start until SetEndpoints sets new values. InitiateSegment
 * records the start clock and marks the segment active. Each Update then turns elapsed time into a
 * 0 to 1 fraction, moves DesiredPosition along a straight line, springs ActualPosition toward it
 * with MyLerp, and sets ActualRotation directly.
 */
using System;
using Microsoft.Xna.Framework;

namespace OD_Online.Npcs
{
    public class Path_Segment
    {
        public float xStartPosition { get; set; }
        public float yStartPosition { get; set; }
        public float zStartPosition { get; set; }
        /// <summary>
        /// The getter builds a new Vector3 each time, so changing the returned value does not
        /// change the segment; assign a whole vector to update all three floats.
        /// </summary>
        public Vector3 StartPosition
        {
            get { return new Vector3(xStartPosition, yStartPosition, zStartPosition); }
            set {
                xStartPosition = value.X;
                yStartPosition = value.Y;
                zStartPosition = value.Z;
            }
        }

        public float xStartRotation { get; set; }

        public float yStartRotation { get; set; }

        public float zStartRotation { get; set; }

        public Vector3 StartRotation
        {
            get { return new Vector3(xStartRotation, yStartRotation, zStartRotation); }
            set
            {
                xStartRotation = value.X;
                yStartRotation = value.Y;
                zStartRotation = value.Z;
            }
        }

        public float xStartScale { get; set; }
        public float yStartScale { get; set; }
        public float zStartScale { get; set; }

        public Vector3 StartScale
        {
            get { return new Vector3(xStartScale, yStartScale, zStartScale); }
            set
            {
                xStartScale = value.X;
                yStartScale = value.Y;
                zStartScale = value.Z;
            }
        }

        public float xEndPosition { get; set; }
        public float yEndPosition { get; set; }
        public float zEndPosition { get; set; }
        public Vector3 EndPosition
        {
            get { return new Vector3(xEndPosition, yEndPosition, zEndPosition); }
            set
            {
                xEndPosition = value.X;
                yEndPosition = value.Y;
                zEndPosition = value.Z;
            }
        }

        public float xEndRotation { get; set; }
        public float yEndRotation { get; set; }
        public float zEndRotation { get; set; }
        public Vector3 EndRotation
        {
            get { return new Vector3(xEndRotation, yEndRotation, zEndRotation); }
            set
            {
                xEndRotation = value.X;
                yEndRotation = value.Y;
                zEndRotation = value.Z;
            }
        }

        public float xEndScale { get; set; }
        public float yEndScale { get; set; }
        public float zEndScale { get; set; }
        public Vector3 EndScale
        {
            get { return new Vector3(xEndScale, yEndScale, zEndScale); }
            set
            {
                xEndScale = value.X;
                yEndScale = value.Y;
                zEndScale = value.Z;
            }
        }

        /// <summary>
        /// Starts at 1 so Update never divides by zero. The setter ignores zero, negative and NaN
        /// values, so TotalSegmentTime = 0 keeps the previous duration.
        /// </summary>
        private float totalSegmentTime = 1f;
        public float TotalSegmentTime
        {
            get { return totalSegmentTime; }
            set
            {
                if (value > 0f)
                    totalSegmentTime = value;
            }
        }

        private bool segmentActive;
        private bool segmentEnabled;
        public double SegmentElapsedTime { get; set; }
        
        /// <summary>
        /// The range is end minus start: for a start x of 10 and an end x of 30 it is 20. It stays
        /// 0 until SetEndpoints runs, because both constructors copy the start into the end.
        /// </summary>
        public float pxPositionRange
        {
            get {
                return xEndPosition - xStartPosition;
            } 
        }

        public float pyPositionRange
        {
            get
            {
                return yEndPosition - yStartPosition;
            }
        }

        public float pzPositionRange
        {
            get
            {
                return zEndPosition - zStartPosition;
            }
        }

        public Vector3 PositionRange
        {
            get
            {
                return new Vector3(pxPositionRange, pyPositionRange, pzPositionRange);
            }
        }
        
        
        /// <summary>
        /// Script-built start rotations are in radians, but SetEndpoints stores the end rotation
        /// exactly as passed, so callers must also pass radians or this range mixes units.
        /// </summary>
        public float rxRotationRange
        {
            get
            {
                return xEndRotation - xStartRotation;
            }
        }

        public float ryRotationRange
        {
            get
            {
                return yEndRotation - yStartRotation;
            }
        }

        public float rzRotationRange
        {
            get
            {
                return zEndRotation - zStartRotation;
            }
        }

        public Vector3 RotationRange
        {
            get
            {
                return new Vector3(rxRotationRange, ryRotationRange, rzRotationRange);
            }
        }



        public float xScaleRange
        {
            get
            {
                return xEndScale - xStartScale;
            }
        }

        public float yScaleRange
        {
            get
            {
                return yEndScale - yStartScale;
            }
        }

        public float zScaleRange
        {
            get
            {
                return zEndScale - zStartScale;
            }
        }

        public Vector3 ScaleRange
        {
            get
            {
                return new Vector3(xScaleRange, yScaleRange, zScaleRange);
            }
        }


        /// <summary>
        /// The sprung position that Update writes. The vector constructor and InitiateSegment set
        /// its starting value, and the script constructor leaves it at zero until InitiateSegment
        /// runs.
        /// </summary>
        public float pxActualPosition { get; set; }
        public float pyActualPosition { get; set; }
        public float pzActualPosition { get; set; }
        public Vector3 ActualPosition
        {
            get { return new Vector3(pxActualPosition, pyActualPosition, pzActualPosition); }
            set { 
                pxActualPosition = value.X; 
                pyActualPosition = value.Y; 
                pzActualPosition = value.Z; 
            }
            
        }

        public float rxActualRotation { get; set; }

        public float ryActualRotation { get; set; }

        public float rzActualRotation { get; set; }

        public Vector3 ActualRotation
        {
            get { return new Vector3(rxActualRotation, ryActualRotation, rzActualRotation); }
            set { 
                rxActualRotation = value.X; 
                ryActualRotation = value.Y; 
                rzActualRotation = value.Z; 
            }
        }


        public float pxCurrentVelocity { get; set; }
        public float pyCurrentVelocity { get; set; }
        public float pzCurrentVelocity { get; set; }
        public Vector3 CurrentVelocity
        {
            get { return new Vector3(pxCurrentVelocity, pyCurrentVelocity, pzCurrentVelocity); }
            set
            {
                pxCurrentVelocity = value.X;
                pyCurrentVelocity = value.Y;
                pzCurrentVelocity = value.Z;
            }

        }

        public float rxCurrentAnglocity { get; set; }

        public float ryCurrentAnglocity { get; set; }

        public float rzCurrentAnglocity { get; set; }

        public Vector3 CurrentAnglocity
        {
            get { return new Vector3(rxCurrentAnglocity, ryCurrentAnglocity, rzCurrentAnglocity); }
            set
            {
                rxCurrentAnglocity = value.X;
                ryCurrentAnglocity = value.Y;
                rzCurrentAnglocity = value.Z;
            }
        }



        /// <summary>
        /// Milliseconds since system start, so segment times are in milliseconds. A double keeps
        /// every millisecond however long the system has run; TickCount wraps after about 24.9
        /// days of uptime.
        /// </summary>
        public double SystemTime
        {
            get
            {
                return System.Environment.TickCount;
            }
        }


        /// <summary>
        /// Milliseconds since InitiateSegment, stored as a float by Update.
        /// </summary>
        public float SegmentTimeElapsed { get; set; }


        public Vector3 DesiredPosition {get; set;}

        public float LinearSpringyNuss { get; set; }
        public float AngularSpringyNuss { get; set; }


        /// <summary>
        /// The fraction of the segment completed, written by Update and capped at 1. Every current
        /// and desired rotation and scale property reads it.
        /// </summary>
        public float SegmentTraversed { get; set; }

        /// <summary>
        /// Weights the actual value by springyNuss and the desired value by (1 - springyNuss), the
        /// reverse of Vector3.Lerp's amount. With 0.9, an actual of 0 and a desired of 10 give 1,
        /// and the next call gives 1.9. A weight of 0 jumps straight to the desired value, 1 never
        /// moves, and values outside 0 to 1 overshoot.
        /// </summary>
        public Vector3 MyLerp(Vector3 actualPosition, Vector3 desiredPosition, float springyNuss)
        {
            Vector3 spring_a = actualPosition * springyNuss;
            Vector3 spring_b = desiredPosition * (1 - springyNuss);
            Vector3 result = spring_a + spring_b;
            return result;
        }




        public string MyName { get; set; }

        /// <summary>
        /// Linear rotation at the current fraction. This uses the same formula as the desired
        /// rotation properties, so CurrentRotation and DesiredRotation always hold equal values.
        /// </summary>
        public float rxCurrentRotation
        {
            get { return xStartRotation + rxRotationRange * SegmentTraversed; }
        }

        public float ryCurrentRotation
        {
            get { return yStartRotation + ryRotationRange * SegmentTraversed; }
        }

        public float rzCurrentRotation
        {
            get { return zStartRotation + rzRotationRange * SegmentTraversed; }
        }

        public Vector3 CurrentRotation
        {
            get { return new Vector3(rxCurrentRotation, ryCurrentRotation, rzCurrentRotation); }
        }

        public float rxDesiredRotation
        {
            get { return xStartRotation + rxRotationRange * SegmentTraversed; }
        }

        public float ryDesiredRotation
        {
            get { return yStartRotation + ryRotationRange * SegmentTraversed; }
        }

        public float rzDesiredRotation
        {
            get { return zStartRotation + rzRotationRange * SegmentTraversed; }
        }

        public Vector3 DesiredRotation
        {
            get { return new Vector3(rxDesiredRotation, ryDesiredRotation, rzDesiredRotation); }
        }



        /// <summary>
        /// Scale is worked out from SegmentTraversed each time it is read, with no spring; Update
        /// does not store it.
        /// </summary>
        public float sxCurrentScale
        {
            get { return xStartScale + xScaleRange * SegmentTraversed; }
        }

        public float syCurrentScale
        {
            get { return yStartScale + yScaleRange * SegmentTraversed; }
        }

        public float szCurrentScale
        {
            get { return zStartScale + zScaleRange * SegmentTraversed; }
        }

        public Vector3 CurrentScale
        {
            get { return new Vector3(sxCurrentScale, syCurrentScale, szCurrentScale); }
        }


        /// <summary>
        /// Changes only the end pose. The range and interpolation properties read the ends each
        /// time, so calling this mid-segment changes the path at once while the start stays fixed.
        /// </summary>
        public void SetEndpoints(Vector3 endPosition, Vector3 endRotation, Vector3 endScale)
        {
            EndPosition = endPosition;
            EndRotation = endRotation;
            EndScale = endScale;
        }

        /// <summary>
        /// Reads 19 consecutive entries from the shared NPC directive list, moving the shared index
        /// once per entry, in this order: name, enabled flag, duration, linear spring weight, two
        /// skipped entries, start position xyz, two skipped, start rotation xyz, two skipped, start
        /// scale xyz. Convert.ToBoolean accepts only "True" or "False" in any letter case and
        /// throws otherwise. A duration of zero or less keeps the default 1.
        /// </summary>
        public Path_Segment(Path_Point_Manager manager, int index)
        {
            MyName = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
            SegmentEnabled = Convert.ToBoolean(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            TotalSegmentTime = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            LinearSpringyNuss = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            // The skipped entries are still counted so that the position, rotation and scale reads
            // that follow line up with the right entries.
            Program.Script.IdxNpcDirectives++;
            Program.Script.IdxNpcDirectives++;
            xStartPosition = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            yStartPosition = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            zStartPosition = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            Program.Script.IdxNpcDirectives++;
            Program.Script.IdxNpcDirectives++;
            // The script gives rotations in degrees and they are stored as radians; the vector
            // constructor stores rotation exactly as passed.
            xStartRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]));
            yStartRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]));
            zStartRotation = MathHelper.ToRadians(xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]));
            Program.Script.IdxNpcDirectives++;
            Program.Script.IdxNpcDirectives++;
            xStartScale = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            yStartScale = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);
            zStartScale = xMath.ToFloat(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);

            SegmentActive = false;

            // The end pose equals the start pose, so every range is zero and the segment holds
            // still until SetEndpoints is called.
            EndPosition = StartPosition;
            EndRotation = StartRotation;
            EndScale = StartScale;
        }

        /// <summary>
        /// Starts and ends at the given pose until SetEndpoints supplies real end values. Defaults
        /// to a 1000 ms duration and a spring weight of 0.9.
        /// </summary>
        public Path_Segment(Vector3 startPosition, Vector3 startRotation, Vector3 startScale, string myName)
        {
            StartPosition = startPosition;
            StartRotation = startRotation;
            StartScale = startScale;
            EndPosition = startPosition;
            EndRotation = startRotation;
            EndScale = startScale;
            TotalSegmentTime = 1000f;
            SegmentActive = false;
            SegmentEnabled = true;
            MyName = myName;
            // Seeds the spring at the start position, so an Update after InitiateSegment starts
            // from a known point rather than the origin.
            ActualPosition = startPosition;
            LinearSpringyNuss = 0.9f;
        }

        public int LoopCount { get; set; }

        public double InitialTime { get; set; }

        /// <summary>
        /// Update does nothing until this sets SegmentActive. Calling it restarts the clock and
        /// clears SegmentComplete and LoopCount. The caller's position becomes the spring's
        /// starting point, so a running object moves on from where it is instead of jumping to
        /// StartPosition.
        /// </summary>
        public void InitiateSegment(Vector3 actualPosition)
        {
            InitialTime = SystemTime;

            SegmentActive = true;
            SegmentComplete = false;
            LoopCount = 0;

            ActualPosition = actualPosition;
        }

        public bool SegmentActive
        {
            get { return segmentActive; }
            set { segmentActive = value; }
        }

        public bool SegmentEnabled
        {
            get { return segmentEnabled; }
            set { segmentEnabled = value; }
        }

        public bool SegmentComplete {get;set;}
        
        public void Update()
        {
            if (SegmentActive)
            {
                // Elapsed time is the difference of two TickCount readings, in milliseconds. With
                // a duration of 1000 and 250 ms elapsed, SegmentTraversed is 0.25.
                SegmentTimeElapsed = (float)(SystemTime - InitialTime);

                SegmentTraversed = SegmentTimeElapsed / TotalSegmentTime;
                

                // Caps the fraction so the desired position stops at the end: 1500 ms over a
                // duration of 1000 gives 1.5, which becomes 1. SegmentActive stays true, so later
                // updates keep springing ActualPosition toward the end point.
                if (SegmentTraversed >= 1)
                {
                    SegmentTraversed = 1f;
                    SegmentComplete = true;
                }

                // Moves along the straight line from start to end. A start x of 10, an end x of 30
                // and a fraction of 0.25 give a desired x of 15.
                Vector3 currentRange = PositionRange * SegmentTraversed;

                DesiredPosition = StartPosition + currentRange;


                // With the default weight of 0.9, each update closes a tenth of the remaining gap,
                // so ActualPosition trails the desired position and is still moving toward the end
                // after SegmentComplete is set.
                ActualPosition = MyLerp(ActualPosition, DesiredPosition, LinearSpringyNuss);


                // Rotation jumps straight to the interpolated value on each update, with no spring
                // weight applied.
                ActualRotation = DesiredRotation;
            }
        }
    }
}
