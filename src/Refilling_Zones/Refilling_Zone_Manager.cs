/*
 * Creates one refilling zone each for fuel, laser beams and tracking missiles, then updates and
 * draws them in list order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace OD_Online.Refilling_Zones
{
    public class Refilling_Zone_Manager
    {
        public Refilling_Zone_Manager(OD_Online.Game.Scene scene)
        {
            MyScene = scene;
            MyRefillingZones = new List<Refilling_Zone_Singularity>();

            // No Health zone is created here, though the zone class has settings for that type.
            MyRefillingZones.Add(new Refilling_Zone_Singularity(this, RefillingZoneType.Fuel));
            MyRefillingZones.Add(new Refilling_Zone_Singularity(this, RefillingZoneType.LaserBeam));
            MyRefillingZones.Add(new Refilling_Zone_Singularity(this, RefillingZoneType.TrackingMissile));
        }

        public List<Refilling_Zone_Singularity> MyRefillingZones { get; set; }
        public OD_Online.Game.Scene MyScene { get; set; }

        public float RefillingZoneFillingDistance = 1000f;

        public void Update()
        {
            // The global refill flags are cleared before the zones run, so each is true only if
            // some zone sets it during this Update.
            Program.RefillingZones.CanReLaser = false;
            Program.RefillingZones.CanReMissile = false;
            for (int i = 0; i < MyRefillingZones.Count; i++)
            {
                MyRefillingZones[i].Update();
            }
        }
        public void Draw(OD_Online.Game.Camera camera)
        {
            for (int i = 0; i < MyRefillingZones.Count; i++)
            {
                MyRefillingZones[i].Draw(camera);
            }
        }
    }
}
