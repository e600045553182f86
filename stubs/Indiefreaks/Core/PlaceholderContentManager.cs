// Stand-in for the Indiefreaks.Xna game framework's content loading (not served): loads the assets
// that Content holds and answers every missing one with a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Indiefreaks.Xna.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Indiefreaks.Xna.Core
{
    /// <summary>
    /// A ContentManager whose missing assets are blank placeholders: a 1x1 transparent Texture2D, a
    /// silent SoundEffect, a Song of Content/Silence.ogg, a Model with one empty mesh (its Tag a
    /// <see cref="BoundingVolume"/>), a BasicEffect for an Effect, else new T(GraphicsDevice) or new T().
    /// </summary>
    internal sealed class PlaceholderContentManager : ContentManager
    {
        private readonly Dictionary<string, object> placeholders = new Dictionary<string, object>();

        public PlaceholderContentManager(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider, rootDirectory)
        {
        }

        public override T Load<T>(string assetName)
        {
            string name = assetName.Replace('\\', '/');
            if (File.Exists(AssetPath(name + ".xnb")))
            {
                return base.Load<T>(name);
            }

            string key = typeof(T).FullName + "|" + name;
            object placeholder;
            if (!placeholders.TryGetValue(key, out placeholder))
            {
                placeholder = CreatePlaceholder<T>(name);
                placeholders[key] = placeholder;
            }

            return (T)placeholder;
        }

        /// <summary>
        /// Unloads the real assets and forgets the placeholders (the game disposes some of them
        /// itself, so they are not disposed here).
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            placeholders.Clear();
        }

        private string AssetPath(string relativePath)
        {
            return Path.Combine(AppContext.BaseDirectory, RootDirectory, relativePath);
        }

        private object CreatePlaceholder<T>(string name)
        {
            GraphicsDevice device = ((IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            Type type = typeof(T);
            if (type == typeof(Texture2D))
            {
                Texture2D texture = new Texture2D(device, 1, 1);
                texture.SetData(new[] { Color.Transparent });
                return texture;
            }

            if (type == typeof(SoundEffect))
            {
                return new SoundEffect(new byte[2 * 2205], 22050, AudioChannels.Mono);
            }

            if (type == typeof(Song))
            {
                return Song.FromUri(name, new Uri(Path.GetFullPath(AssetPath("Silence.ogg")), UriKind.Absolute));
            }

            if (type == typeof(Model))
            {
                return CreateModel(device);
            }

            if (type == typeof(Effect))
            {
                return new BasicEffect(device);
            }

            ConstructorInfo withDevice = type.GetConstructor(new[] { typeof(GraphicsDevice) });
            if (withDevice != null)
            {
                return withDevice.Invoke(new object[] { device });
            }

            return Activator.CreateInstance(type);
        }

        private static Model CreateModel(GraphicsDevice device)
        {
            ModelBone bone = new ModelBone { Name = "Root", Index = 0, Transform = Matrix.Identity, ModelTransform = Matrix.Identity };
            ModelMesh mesh = new ModelMesh(device, new List<ModelMeshPart>())
            {
                Name = "Placeholder",
                ParentBone = bone,
                BoundingSphere = new BoundingSphere(Vector3.Zero, 0.5f)
            };
            mesh.Tag = new BoundingVolume(
                new BoundingBox(new Vector3(-0.5f), new Vector3(0.5f)),
                new BoundingSphere(Vector3.Zero, 0.5f));
            bone.AddMesh(mesh);
            Model model = new Model(device, new List<ModelBone> { bone }, new List<ModelMesh> { mesh });
            model.Root = bone;
            return model;
        }
    }
}
