/*
 * Scene entity that draws a textured quad at 0.7 alpha as a muzzle flash, drawn by the scene
 * through IRenderEntity. LoadContent loads the texture and quad model, wraps them in a basic
 * effect and recomputes the bounds. CalculateObjectBounds takes those bounds from the first mesh's
 * tag once the quad exists. Render turns off culling and turns on alpha blending, draws every mesh
 * with the effect at the entity's World, then restores opaque blending and counter-clockwise
 * culling.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;

namespace Menu_Sample_Windows
{
    public class MuzzleFlash : SceneEntity, IRenderEntity, IContentHost
    {
        Texture2D _texture;

        Model _quad;

        SunBurnBasicEffect _shader;

        public MuzzleFlash()
            : base("Transparent Quad", false)
        {
            Show = true;
        }

        protected override void CalculateObjectBounds(ref BoundingBox objectboundingbox, ref BoundingSphere objectboundingsphere)
        {
            base.CalculateObjectBounds(ref objectboundingbox, ref objectboundingsphere);

            // Until LoadContent has loaded the quad, the base class bounds are kept.
            if (_quad == null) return;

            // The first mesh's Tag is cast to BoundingVolume, so a model without one throws here.
            var bounds = (BoundingVolume)_quad.Meshes[0].Tag;

            objectboundingsphere = bounds.BoundingSphere;
            objectboundingbox = bounds.BoundingBox; 
        }

        public void Render(ISceneState sceneState, GraphicsDevice graphicsDevice)
        {
            // No culling, so the quad shows from both sides.
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            graphicsDevice.BlendState = BlendState.AlphaBlend;

            _shader.View = sceneState.View;
            _shader.Projection = sceneState.Projection;
            _shader.World = World;

            foreach (var mesh in _quad.Meshes)
            {
                foreach (var meshpart in mesh.MeshParts)
                {
                    meshpart.Effect = _shader;
                }

                mesh.Draw();
            }
            
            // These are fixed values, not the states that were set before Render ran.
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }

        public bool Show { get; set; }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            _texture = manager.Load<Texture2D>("Textures/flash94");

            _quad = manager.Load<Model>("Models/Quad2");

            _shader = new SunBurnBasicEffect(Application.Graphics.GraphicsDevice) { TextureEnabled = true, Texture = _texture, Alpha = 0.7f };

            CalculateBounds();
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
            
        }
    }
}
