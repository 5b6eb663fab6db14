/*
 * Bundles the assets for a reflective skybox source: a cube model, a skybox effect and a cube map
 * texture. All three are loaded at once in the constructor through the game's content manager.
 * Only the cube map name varies between instances, and it is kept alongside the loaded texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace OD_Online.Materials 
{
    public class Reflection_Source
    {
        //Storage for all Reflection Source Info
        public Model MyReflectiveModel { get; set; }
        public Effect MyReflectiveEffect { get; set; }
        public TextureCube MyCubeMap { get; set; }
        public String MyCubeMapAsset { get; set; }

        //Storage constructor
        public Reflection_Source(String cubeMapAsset)
        {
            //storage of CubeMapTexture
            MyCubeMapAsset = cubeMapAsset;

            //Models assets
            MyReflectiveModel = Program.MyOutpostDefender.Content.Load<Model>("Reflection Sources/Cube");

            //Effect assets
            MyReflectiveEffect = Program.MyOutpostDefender.Content.Load<Effect>("Reflection Sources/SkyBoxEffect");

            //CubeMap assets
            MyCubeMap = Program.MyOutpostDefender.Content.Load<TextureCube>(cubeMapAsset);
        }
    }
}
