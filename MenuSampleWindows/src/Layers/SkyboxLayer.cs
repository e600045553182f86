/*
 * Draws a sky dome behind the rest of the scene. LoadContent loads the dome model and a custom
 * effect, and builds a fixed world matrix. Until the model is loaded, Draw only clears the screen
 * to black. After that, Draw clears depth and stencil and disables depth testing. It then draws
 * every mesh with the effect, using the camera's view matrix with its translation removed, and
 * finally restores the default depth state.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Camera;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Menu_Sample_Windows.Layers
{
    public class SkyboxLayer : Layer, IContentHost
    {
        Model _skybox;
        Effect _shader;
        Matrix _skyboxWorld = Matrix.Identity;

        public SkyboxLayer(GameState gameState)
            : base(gameState)
        {
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            _skybox = manager.Load<Model>("Models/dome");

            // XNA matrices use row vectors, so the product applies left to right. The zero
            // translation changes nothing, then the dome is scaled by 100, then it is rotated 90
            // degrees about X.
            _skyboxWorld = Matrix.CreateTranslation(0, 0, 0) *
                Matrix.CreateScale(100.0f) *
                Matrix.CreateRotationX(MathHelper.ToRadians(90));

            _shader = manager.Load<Effect>("Shaders/Effect1");          
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            var graphics = GameState.Application.GraphicsDeviceManager.GraphicsDevice;

            if (_skybox == null)
            {
                graphics.Clear(Color.Black);
                return;
            }

            // The colour buffer is left untouched, and only depth is reset to 1.0 and stencil to
            // 0.
            graphics.Clear(ClearOptions.DepthBuffer | ClearOptions.Stencil, Color.Black, 1.0f, 0);
            graphics.BlendState = BlendState.Opaque;
            // With depth testing off, the dome neither tests against nor writes depth, so anything
            // drawn later appears in front of it.
            graphics.DepthStencilState = DepthStencilState.None;
            graphics.RasterizerState = RasterizerState.CullCounterClockwise;

            for (int i = 0; i < 16; i++)
            {
                // All 16 sampler slots are set to point filtering with clamped addressing.
                graphics.SamplerStates[i] = SamplerState.PointClamp;
            }

            // This assumes the active camera is a Camera3D; any other camera type makes the cast
            // throw.
            var camera = (Camera3D) GameState.SunBurn.GetManager<CameraManager>(true).ActiveCamera;
            Matrix view = camera.ViewMatrix;
            // Zeroing the translation keeps the dome centred on the viewer, so it turns with the
            // camera but never moves closer.
            view.Translation = Vector3.Zero;

            _shader.CurrentTechnique = _shader.Techniques["Technique1"];
            _shader.Parameters["View"].SetValue(view);
            _shader.Parameters["World"].SetValue(_skyboxWorld);
            _shader.Parameters["Projection"].SetValue(camera.ProjectionMatrix);


            foreach (var mesh in _skybox.Meshes)
            {
                foreach (var part in mesh.MeshParts)
                {
                    // The dome's own effects are replaced with the loaded shader each frame,
                    // before every mesh is drawn.
                    part.Effect = _shader;                    
                }
                mesh.Draw();
            }

            // Restoring the default depth state lets later layers depth-test normally.
            graphics.DepthStencilState = DepthStencilState.Default;
        }
    }
}
