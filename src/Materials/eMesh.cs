/*
 * Wraps a model mesh so it can be drawn with a custom shader loaded by name, with a reflection
 * cube map. Each constructor reads an effect file name and a reflection source, taken from the
 * player, NPC or scene script or passed in directly. It then calls init. init saves each part's
 * original BasicEffect material into a MeshTag and replaces every part's effect with its own clone
 * of the loaded shader. Draw later sets the per-frame matrices, camera position and cube map on
 * those clones before drawing.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using OD_Online.Game;
using OD_Online.User;
using OD_Online.Npcs;

namespace OD_Online.Materials
{
    public class eMesh
    {
        #region Mesh Type Assignments

        public Effect MyEffect { get; set; }
        public ModelMesh MyBaseMesh { get; set; }
        public string MyName { get; set; }
        public string SkyBoxFileNameDDS { get; set; }
        public Reflection_Source MyReflectionSource { get; set; }
        public string FxFile { get; set; }
        public eModel MyEModel { get; set; }

        #endregion

        #region Texture Effect Logic

        /// <summary>
        /// Each part's texture, diffuse color and specular power are copied from its MeshTag into
        /// the effect. Each parameter is written only if the effect declares it, so shaders lacking
        /// some of these still work.
        /// </summary>
        public void SetMeshEffect(Effect effect, bool copyEffect)
        {
            foreach (ModelMeshPart meshPart in MyBaseMesh.MeshParts)
            {
                Effect effectToSet = effect;

                // Without cloning, every part would share one Effect object, and the last part's
                // texture and color would overwrite the others.
                if (copyEffect)
                    effectToSet = effect.Clone();

                // This relies on init having stored a MeshTag on the part. A part whose original
                // effect was not a BasicEffect gets no tag here.
                MeshTag tag = ((MeshTag)meshPart.Tag);

                // With no texture, TextureEnabled is set to false so the shader can fall back to
                // the diffuse color alone.
                if (tag.Texture != null)
                {
                    if (effectToSet.Parameters[Program.EffectParameters.BasicTexture] != null)
                        effectToSet.Parameters[Program.EffectParameters.BasicTexture].SetValue(tag.Texture);
                    if (effectToSet.Parameters[Program.EffectParameters.TextureEnabled] != null)
                        effectToSet.Parameters[Program.EffectParameters.TextureEnabled].SetValue(true);
                }
                else
                    if (effectToSet.Parameters[Program.EffectParameters.TextureEnabled] != null)
                        effectToSet.Parameters[Program.EffectParameters.TextureEnabled].SetValue(false);

                if (effectToSet.Parameters[Program.EffectParameters.DiffuseColor] != null)
                    effectToSet.Parameters[Program.EffectParameters.DiffuseColor].SetValue(tag.Color);

                if (effectToSet.Parameters[Program.EffectParameters.SpecularPower] != null)
                    effectToSet.Parameters[Program.EffectParameters.SpecularPower].SetValue(tag.SpecularPower);

                meshPart.Effect = effectToSet;                
            }
        }

        #endregion

        #region initiate

        /// <summary>
        /// The material must be read from the original BasicEffect before SetMeshEffect replaces
        /// it, because afterwards the color, texture and specular power would no longer be
        /// reachable from the part.
        /// </summary>
        private void init(string fxFile)
        {
            FxFile = fxFile;
            MyEffect = Program.MyOutpostDefender.Content.Load<Effect>(fxFile);
            foreach (ModelMeshPart meshPart in MyBaseMesh.MeshParts)
            {
                if (meshPart.Effect is BasicEffect)
                {
                    BasicEffect currentEffect = (BasicEffect)meshPart.Effect;
                    MeshTag tag = new MeshTag(currentEffect.DiffuseColor, currentEffect.Texture, currentEffect.SpecularPower);
                    meshPart.Tag = tag;
                }
            }

            SetMeshEffect(MyEffect, true);
        }

        #endregion

        #region Game Player Initiate

        /// <summary>
        /// Two player directives are read in order: the effect file name, then the reflection
        /// source name. This advances the shared player directive index by two.
        /// </summary>
        public eMesh(Game_Player gamePlayer, ModelMesh mesh)
        {
            MyBaseMesh = mesh;
            FxFile = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
            MyReflectionSource = new Reflection_Source(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);

            init(FxFile);
        }

        #endregion

        #region Npc Initiate

        /// <summary>
        /// Same two-entry read as the player constructor, but from the NPC directive list.
        /// </summary>
        public eMesh(Npc_Singularity npc, ModelMesh mesh)
        {
            MyBaseMesh = mesh;
            FxFile = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
            MyReflectionSource = new Reflection_Source(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);

            init(FxFile);
        }

        #endregion

        #region Scene Initiate

        /// <summary>
        /// Same two-entry read, from the scene directive list, and the owning eModel is kept.
        /// </summary>
        public eMesh(eModel model, ModelMesh mesh)
        {
            MyEModel = model;
            MyBaseMesh = mesh;
            FxFile = Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++];
            MyReflectionSource = new Reflection_Source(Program.Script.SceneDirectives[Program.Script.IdxSceneDirectives++]);

            init(FxFile);
        }

        #endregion

        #region Game Player Shrapnel Initiate

        public eMesh(Game_Player gamePlayer, Shrapnel_Singularity shrapnel, ModelMesh mesh)
        {
            MyBaseMesh = mesh;
            FxFile = Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++];
            MyReflectionSource = new Reflection_Source(Program.Script.GamePlayerDirectives[Program.Script.IdxGamePlayerDirectives++]);

            init(FxFile);
        }

        #endregion

        #region Npc Shrapnel Initiate

        public eMesh(Npc_Singularity npc, Shrapnel_Singularity shrapnel, ModelMesh mesh)
        {
            MyBaseMesh = mesh;
            FxFile = Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++];
            MyReflectionSource = new Reflection_Source(Program.Script.NpcDirectives[Program.Script.IdxNpcDirectives++]);

            init(FxFile);
        }

        #endregion

        #region Other

        /// <summary>
        /// The effect and reflection names are taken as arguments, so no script index advances.
        /// FxFile is set inside init.
        /// </summary>
        public eMesh(eModel model, ModelMesh mesh, string effect, string reflection)
        {
            MyEModel = model;
            MyBaseMesh = mesh;
            MyReflectionSource = new Reflection_Source(reflection);

            init(effect);
        }

        #endregion

        /// <summary>
        /// This array is reused on every Draw so no array is allocated per frame. It is passed as
        /// one parameter holding world, view and projection in that order.
        /// </summary>
        private Matrix[] WorldViewProjection = new Matrix[3];

        /// <summary>
        /// The per-frame values are set on each part's own effect clone, then the whole mesh is
        /// drawn. Unlike SetMeshEffect, these parameters are not null-checked, so the loaded shader
        /// is assumed to declare all three.
        /// </summary>
        public void Draw(Matrix localWorld, Camera camera)
        {
            WorldViewProjection[0] = localWorld;
            WorldViewProjection[1] = camera.View;
            WorldViewProjection[2] = camera.Projection;

            foreach (ModelMeshPart meshPart in MyBaseMesh.MeshParts)
            {
                Effect effect = meshPart.Effect;

                effect.Parameters[Program.EffectParameters.WorldViewProjection].SetValue(WorldViewProjection);
                effect.Parameters[Program.EffectParameters.CameraPosition].SetValue(camera.MyPosition);
                effect.Parameters[Program.EffectParameters.CubeMap].SetValue(MyReflectionSource.MyCubeMap);
            }

            MyBaseMesh.Draw();
        }
    }
}
