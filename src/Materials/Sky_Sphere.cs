/*
 * Draws a cube-mapped sky mesh that follows the camera. The constructor loads the mesh, the cube
 * texture named by the caller and the sky effect, binds the texture to the effect's cube-map
 * parameter and puts that effect on the model. Draw turns off depth testing and forces opaque
 * blending for the sky pass only. It then sets depth back to the default state and restores the
 * caller's blend state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using OD_Online.Game;

namespace OD_Online.Materials
{
    public class Sky_Sphere
    {
        private Effect effect;

        private cModel MycModel { get; set; }
        public string MyAssetName { get; set; }

        private string SkySphereMesh = "Reflection Sources/skysphere_mesh";
        private string SkySphereEffect = "Effects/skysphere_effect";

        public Sky_Sphere(string ddsFileName)
        {
            MycModel = new cModel("Sky Box", 
                Program.MyOutpostDefender.Content.Load<Model>(SkySphereMesh)
                 , Vector3.Zero, Vector3.Zero, Vector3.One);

            MyAssetName = ddsFileName;

            TextureCube textureCube = Program.MyOutpostDefender.Content.Load<TextureCube>(ddsFileName);
            effect = Program.MyOutpostDefender.Content.Load<Effect>(SkySphereEffect);
            effect.Parameters[Program.EffectParameters.CubeMap].SetValue(textureCube);
            MycModel.SetModelEffect(effect, false);
        }

        public void Draw(Matrix View, Matrix Projection, Vector3 CameraPosition)
        {
            // With depth testing off, the sky writes no depth, so anything drawn after it appears
            // in front of it. Afterwards the depth state is set to Default rather than to whatever
            // the caller had before.
            Program.MyOutpostDefender.GraphicsDevice.DepthStencilState = DepthStencilState.None;
            BlendState previousBlend = Program.MyOutpostDefender.GraphicsDevice.BlendState;
            Program.MyOutpostDefender.GraphicsDevice.BlendState = BlendState.Opaque;

            // Moving the sphere to the camera each frame keeps it centred on the viewer, so the
            // sky stays at a fixed distance however far the camera travels.
            MycModel.MyPosition = CameraPosition;
            MycModel.Draw(View, Projection, CameraPosition);

            Program.MyOutpostDefender.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            Program.MyOutpostDefender.GraphicsDevice.BlendState = previousBlend;
        }
    }
}
