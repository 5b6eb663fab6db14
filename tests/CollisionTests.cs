/*
 * Checks cuboid collision geometry by building Cuboid_Singularity objects from hand-written
 * vehicle-file records, fed through Program.Script's shared directive list and read index. The
 * theory compares the face-pair sign rule with a direct inside test in the slave box's own frame.
 * The fact checks where the corners of a rotated, offset box are centred.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using OD_Online.Collision_Detection;
using OD_Online.User;
using Xunit;

namespace OD_Online.Tests
{
    public class CollisionTests
    {
        // One cuboid record of a vehicle file: name, offset, rotation (degrees), scale.
        static Cuboid_Singularity Cuboid(string position, string rotation, string scale)
        {
            List<string> lines = new List<string> { "Box", "", "Position" };
            lines.AddRange(position.Split(' '));
            lines.AddRange(new[] { "", "Rotation" });
            lines.AddRange(rotation.Split(' '));
            lines.AddRange(new[] { "", "Scale" });
            lines.AddRange(scale.Split(' '));
            // The constructor reads from this shared static list starting at the index, so both
            // must be reset before each cuboid is built.
            Program.Script.GamePlayerDirectives = lines;
            Program.Script.IdxGamePlayerDirectives = 0;
            return new Cuboid_Singularity((Game_Player)null);
        }

        // Game_Player's rule: a corner is inside when it lies between faces 3 and 1, 0 and 5, and 4 and 2.
        static bool InsideByFacePairs(Cuboid_Singularity master, int corner)
        {
            // A product below zero puts the corner on opposite sides of the two faces, meaning it
            // lies between them; a distance of exactly zero counts as outside.
            int pairs = 0;
            if (master.Distances[corner, 3] * master.Distances[corner, 1] < 0) { pairs++; }
            if (master.Distances[corner, 0] * master.Distances[corner, 5] < 0) { pairs++; }
            if (master.Distances[corner, 4] * master.Distances[corner, 2] < 0) { pairs++; }
            return pairs == 3;
        }

        [Theory]
        [InlineData("0 0 0", "0 0 0", "100 100 100", "120 0 0", "0 0 0", "50 50 50")]
        [InlineData("0 0 0", "45 0 -30", "300 40 80", "-125 216.5 0", "0 0 -60", "100 30 10")]
        public void ACornerIsInsideTheOtherBoxExactlyWhenAllThreeFacePairsGiveOppositeSigns(string slavePosition, string slaveRotation, string slaveScale, string masterPosition, string masterRotation, string masterScale)
        {
            Cuboid_Singularity slave = Cuboid(slavePosition, slaveRotation, slaveScale);
            Cuboid_Singularity master = Cuboid(masterPosition, masterRotation, masterScale);
            // A record is 3 + 3 + 2 + 3 + 2 + 3 = 16 lines, so an index of 16 after the master
            // shows that its constructor consumed the whole record.
            Assert.Equal(16, Program.Script.IdxGamePlayerDirectives);

            CollisionDetection.UpdateDistancesToSlave(master, slave);

            // The slave's own frame: -1..1 on each axis of its unit cube.
            Matrix rotation = Matrix.CreateFromYawPitchRoll(slave.yRotation, slave.xRotation, slave.zRotation);
            // Row vectors apply scale, then rotation, then translation, so the inverse takes a
            // world corner back into the slave's frame.
            Matrix toLocal = Matrix.Invert(Matrix.CreateScale(slave.MyScale) * rotation * Matrix.CreateTranslation(slave.MyPosition));
            int inside = 0;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = Vector3.Transform(master.Locations[corner], toLocal);
                bool expected = Math.Abs(local.X) < 1 && Math.Abs(local.Y) < 1 && Math.Abs(local.Z) < 1;
                Assert.Equal(expected, InsideByFacePairs(master, corner));
                inside += expected ? 1 : 0;
            }
            // Each case must be a partial overlap, so that both outcomes of the rule are
            // exercised.
            Assert.True(inside > 0 && inside < 8, "corners inside: " + inside);
        }

        [Fact]
        public void TheOffsetOfABoxTurnsWithItsOwnerNotWithTheBoxItself()
        {
            Cuboid_Singularity box = Cuboid("100 0 0", "0 90 0", "10 20 30");

            Vector3 center = Vector3.Zero;
            // Adding corner / 8 for the eight corners gives their mean; the 100 offset must stay
            // on X even though the box itself is turned 90 degrees.
            box.Locations.ForEach(corner => center += corner / 8);
            Assert.Equal(100, center.X, 3);
            Assert.Equal(0, center.Z, 3);
        }
    }
}
