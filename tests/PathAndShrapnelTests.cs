/*
 * Checks how a path built from NPC directive lines moves between segment starts, and how an
 * explosion counts its updates until it expires. Path hands Path_Point_Manager its lines through
 * Program.Script, and Elapse winds back the active segment's start time before each Update, so no
 * test waits in real time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using OD_Online.Materials;
using OD_Online.Npcs;
using OD_Online.User;
using Xunit;

namespace OD_Online.Tests
{
    public class PathAndShrapnelTests
    {
        // A path of an NPC file: label, count, then 19 lines a segment.
        static Path_Point_Manager Path(params string[] segments)
        {
            // Each segment string is "enabled x y z yaw"; the halfway checks below depend on the
            // fixed 1000 on every segment.
            List<string> lines = new List<string> { "Path", segments.Length.ToString() };
            foreach (string segment in segments)
            {
                string[] v = segment.Split(' ');
                lines.AddRange(new[] { "Segment", v[0], "1000", "0", "", "Position", v[1], v[2], v[3], "", "Rotation", "0", v[4], "0", "", "Scale", "1", "1", "1" });
            }
            // The manager reads these shared directives from index 0 when it is built, so both
            // must be set before the constructor runs.
            Program.Script.NpcDirectives = lines;
            Program.Script.IdxNpcDirectives = 0;
            return new Path_Point_Manager(null);
        }

        // Moves the active segment's clock back, as if the time had passed.
        static void Elapse(Path_Point_Manager path, int milliseconds)
        {
            // Only the active segment's clock moves; after a switch, the next call moves the new
            // segment's clock.
            Path_Segment active = path.MyPathSegments[path.CurrentActiveIndex];
            active.InitialTime -= milliseconds;
            path.Update();
        }

        [Fact]
        public void APathMovesBetweenSegmentStartsAndWrapsToTheFirst()
        {
            Path_Point_Manager path = Path("True 0 0 0 0", "True 1000 200 -400 90");
            path.Update();

            // 500 of 1000 is halfway: X 0→1000 gives about 500, Z 0→-400 about -200, and yaw 0→90
            // about 45 degrees.
            Elapse(path, 500);
            Assert.Equal(0, path.CurrentActiveIndex);
            Assert.InRange(path.CurrentPosition.X, 480, 520);
            Assert.InRange(path.CurrentPosition.Z, -208, -192);
            Assert.InRange(MathHelper.ToDegrees(path.CurrentRotation.Y), 43, 47);

            // 1100 in all passes the first segment's end, so the second becomes active at its
            // exact start.
            Elapse(path, 600);
            Assert.Equal(1, path.CurrentActiveIndex);
            Assert.Equal(new Vector3(1000, 200, -400), path.CurrentPosition);

            // The last segment holds its own start, then the path goes back to the first.
            Elapse(path, 1100);
            Assert.Equal(0, path.CurrentActiveIndex);
            Assert.Equal(0, path.MyPathPointIndex);
        }

        [Fact]
        public void ADisabledNextSegmentHoldsThePathAtTheEndOfTheCurrentOne()
        {
            // With the second segment disabled, the first ends at the second's start and stays
            // there instead of moving on.
            Path_Point_Manager path = Path("True 0 0 0 0", "False 1000 0 0 0");
            path.Update();

            Elapse(path, 1500);
            Elapse(path, 1500);

            Assert.Equal(0, path.CurrentActiveIndex);
            Assert.Equal(new Vector3(1000, 0, 0), path.CurrentPosition);
        }

        [Fact]
        public void ASegmentMadeFromItsStartPoseHoldsThatPose()
        {
            Vector3 start = new Vector3(100, 200, 300);
            Path_Segment segment = new Path_Segment(start, Vector3.Zero, Vector3.One, "Hold");
            segment.InitiateSegment(start);
            segment.Update();

            Assert.Equal(start, segment.ActualPosition);
        }

        [Fact]
        public void AnExplosionExpiresAfterItsSetNumberOfUpdates()
        {
            Program.Script.GamePlayerDirectives = new List<string> { "Shrapnel", "0" };
            Program.Script.IdxGamePlayerDirectives = 0;
            Shrapnel_Manager explosion = new Shrapnel_Manager((Game_Player)null);

            // Before IsExploding is set, an update counts no time.
            explosion.Update();
            Assert.Equal(0, explosion.TimeElapsed);

            explosion.IsExploding = true;
            for (int i = 0; i < explosion.MaxLife; i++)
            {
                explosion.Update();
            }
            Assert.True(explosion.IsExploding);
            Assert.False(explosion.IsExpired);

            // Update number MaxLife + 1 ends the explosion and marks it expired.
            explosion.Update();
            Assert.False(explosion.IsExploding);
            Assert.True(explosion.IsExpired);
        }
    }
}
