/*
 * Wraps a loaded XNA Model with a position, rotation, scale and Material, and draws it with either
 * its built-in BasicEffect or a custom effect. The constructor caches absolute bone transforms,
 * merges the meshes' bounding spheres and tags each BasicEffect part with its diffuse colour,
 * texture and specular power. SetModelEffect reads those tags to carry the values into a
 * replacement effect, so it only works after construction. Draw rebuilds the world matrix on each
 * call and updates every part's effect before drawing each mesh.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace OD_Online.Materials
{
    /// <summary>
    /// The base material adds no effect settings and returns zero for every light colour component.
    /// Draw calls SetEffectParameters only for parts whose effect is not a BasicEffect.
    /// </summary>
    public class Material
    {
        public virtual void SetEffectParameters(Effect effect) { }
        public virtual float LightColor(int lightIndex, int colorIndex) { return 0.0f; }
    }
    /// <summary>
    /// A MeshTag records a part's original BasicEffect material so it can be reapplied after the
    /// effect is replaced.
    /// </summary>
    public class MeshTag
    {
        public Vector3 Color;
        public Texture2D Texture;
        public float SpecularPower;
        public Effect CachedEffect = null;

        public MeshTag(Vector3 color, Texture2D texture, float specularPower)
        {
            Color = color;
            Texture = texture;
            SpecularPower = specularPower;
        }
    }
    public class cModel
    {
        public Vector3 MyPosition { get; set; }
        /// <summary>
        /// Draw reads these values as radians, with Y as yaw, X as pitch and Z as roll.
        /// </summary>
        public Vector3 MyRotation { get; set; }
        public Vector3 MyScale { get; set; }

        public string MyName { get; set; }

        public Model MyModel { get; set; }
        private Matrix[] ModelTransforms { get; set; }

        public Material MyMaterial { get; set; }

        /// <summary>
        /// Parts without a MeshTag cause a null reference here. Only parts that had a BasicEffect
        /// when the model was built have one.
        /// </summary>
        public void SetModelEffect(Effect effect, bool CopyEffect)
        {
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    Effect effectToSet = effect;

                    // Without a copy, every part gets the same instance. The texture, colour and
                    // specular power written for the last part are then what all parts share when
                    // drawn. Cloning lets each part keep its own tag's values.
                    if (CopyEffect)
                    {
                        effectToSet = effect.Clone();
                    }

                    MeshTag tag = ((MeshTag)meshPart.Tag);

                    // TextureEnabled is set to false when there is no texture, so a shared effect
                    // does not keep a true value left by a previously processed part.
                    if (tag.Texture != null)
                    {
                        setEffectParameter(effectToSet, "BasicTexture", tag.Texture);
                        setEffectParameter(effectToSet, "TextureEnabled", true);
                    }
                    else
                        setEffectParameter(effectToSet, "TextureEnabled", false);

                    setEffectParameter(effectToSet, "DiffuseColor", tag.Color);
                    setEffectParameter(effectToSet, "SpecularPower", tag.SpecularPower);

                    meshPart.Effect = effectToSet;
                }
            }
        }

        /// <summary>
        /// The merged sphere is in model space: bone transforms are applied, but not the position,
        /// rotation or scale used in Draw.
        /// </summary>
        private BoundingSphere boundingSphere { get; set; }
        private void BuildBoundingSphere()
        {
            // The merge starts from the first mesh's sphere, so the result encloses the meshes
            // alone.
            BoundingSphere sphere = MyModel.Meshes[0].BoundingSphere.Transform(ModelTransforms[MyModel.Meshes[0].ParentBone.Index]);
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                BoundingSphere transformed = mesh.BoundingSphere.Transform(ModelTransforms[mesh.ParentBone.Index]);
                sphere = BoundingSphere.CreateMerged(sphere, transformed);
            }
            boundingSphere = sphere;
        }
        private void generateTags()
        {
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    // Parts with any other effect get no tag. Running this again replaces existing
                    // tags with the current effect's values.
                    if (meshPart.Effect is BasicEffect)
                    {
                        BasicEffect effect = (BasicEffect)meshPart.Effect;
                        MeshTag tag = new MeshTag(effect.DiffuseColor, effect.Texture, effect.SpecularPower);
                        meshPart.Tag = tag;
                    }
                }
            }
        }

        public cModel(string name, Model myModel, Vector3 myPosition, Vector3 myRotation, Vector3 myScale)
        {
            MyModel = myModel;
            MyPosition = myPosition;
            MyRotation = myRotation;
            MyScale = myScale;
            MyName = name;

            // The absolute bone transforms are cached once. Draw, BuildBoundingSphere and
            // generateTags all depend on them, so this copy has to come first.
            ModelTransforms = new Matrix[myModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

            BuildBoundingSphere();
            generateTags();

            MyMaterial = new Material();
        }

        /// <summary>
        /// This does nothing if the effect lacks the parameter. Values of a type not listed below
        /// are silently ignored.
        /// </summary>
        private void setEffectParameter(Effect effect, string paramName, object val)
        {
            if (effect.Parameters[paramName] == null)
                return;

            // Matching uses the boxed type exactly. An int such as 16 passed for SpecularPower
            // matches no branch and sets nothing, so callers must pass 16f.
            if (val is Vector3)
                effect.Parameters[paramName].SetValue((Vector3)val);
            else if (val is bool)
                effect.Parameters[paramName].SetValue((bool)val);
            else if (val is float)
                effect.Parameters[paramName].SetValue((float)val);
            else if (val is Matrix)
                effect.Parameters[paramName].SetValue((Matrix)val);
            else if (val is Texture2D)
                effect.Parameters[paramName].SetValue((Texture2D)val);
        }

        public void Draw(Matrix View, Matrix Projection, Vector3 CameraPosition)
        {
            // XNA multiplies row vectors left to right, so vertices are scaled, then rotated, then
            // moved. For example, scale 2 and position (10,0,0) with no rotation take a vertex at
            // (1,0,0) to (12,0,0).
            Matrix worldMatrix = Matrix.CreateScale(MyScale) * Matrix.CreateFromYawPitchRoll(MyRotation.Y, MyRotation.X, MyRotation.Z) * Matrix.CreateTranslation(MyPosition);

            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                // The bone transform comes first, so each mesh is placed within the model before
                // the whole model is placed in the world.
                Matrix localWorld = ModelTransforms[mesh.ParentBone.Index] * worldMatrix;
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    Effect effect = meshPart.Effect;
                    // A BasicEffect gets its matrices through its own properties. Any other effect
                    // gets them through named parameters and then the material's extra settings.
                    if (effect is BasicEffect)
                    {
                        ((BasicEffect)effect).World = localWorld;
                        ((BasicEffect)effect).View = View;
                        ((BasicEffect)effect).Projection = Projection;
                        ((BasicEffect)effect).EnableDefaultLighting();
                    }
                    else
                    {
                        setEffectParameter(effect, "World", localWorld);
                        setEffectParameter(effect, "View", View);
                        setEffectParameter(effect, "Projection", Projection);
                        setEffectParameter(effect, "CameraPosition", CameraPosition);

                        // This runs after the matrices are set, so a Material subclass can
                        // overwrite World, View, Projection or CameraPosition as well as set its
                        // own parameters.
                        MyMaterial.SetEffectParameters(effect);

                    }
                }

                // Each mesh is drawn once, after the effects of all its parts have been updated.
                mesh.Draw();
            }

        }
    }
}
