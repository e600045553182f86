/*
 * Draws a sky dome as a layer behind the scene, using a custom effect and only the rotation of the
 * active 3D camera. LoadContent loads the dome model and the effect and builds the dome's world
 * matrix. Draw first checks whether the model has loaded. If it has, Draw clears depth and
 * stencil, turns off depth testing and draws every mesh with the effect swapped in. If not, it
 * clears the whole target to black. Depth testing is set back to the default afterwards, so layers
 * drawn later still depth-test normally.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Camera;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Menu_Sample_Windows.Layers
{
    public class Skybox2 : Layer, IContentHost
    {
        Model _skybox;
        Effect _shader;

        Matrix _skyboxWorld = Matrix.Identity;
        
        public Skybox2(GameState gameState) : base(gameState)
        {        
            
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            _skybox = manager.Load<Model>("Models/dome");

            // The zero translation changes nothing, so the world matrix is a uniform 100x scale
            // about the origin.
            _skyboxWorld = Matrix.CreateTranslation(0, 0, 0) * Matrix.CreateScale (100);

            _shader = manager.Load<Effect>("Shaders/Effect2");
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
            
        }

        public override void Draw(GameTime gameTime)
        {
            var device = GameState.Application.GraphicsDeviceManager.GraphicsDevice;

            if (_skybox != null)
            {
                // Only depth (reset to 1) and stencil (reset to 0) are cleared, so the colour
                // target keeps what was drawn before this layer.
                device.Clear(ClearOptions.DepthBuffer | ClearOptions.Stencil, Color.Orange, 1.0f, 0);

                device.BlendState = BlendState.Opaque;
                // With depth testing and depth writes off, the dome never hides anything drawn
                // after it, whatever its size.
                device.DepthStencilState = DepthStencilState.None;
                device.RasterizerState = RasterizerState.CullCounterClockwise;

                // All 16 sampler slots are set to point filtering with clamped addressing before
                // the dome is drawn.
                for (int i = 0; i < 16; i++)
                    device.SamplerStates[i] = SamplerState.PointClamp;

                var cameraManager = GameState.SunBurn.GetManager<CameraManager>(true);

                // The cast expects the active camera to be a Camera3D; any other camera type
                // throws InvalidCastException here.
                var camera = (Camera3D)cameraManager.ActiveCamera;

                var view = camera.ViewMatrix;

                // Zeroing the view translation keeps the dome centred on the viewer, so it turns
                // with the camera but never gets nearer or farther.
                view.Translation = Vector3.Zero;

                _shader.CurrentTechnique = _shader.Techniques["Technique1"];

                _shader.Parameters["View"].SetValue(view);
                _shader.Parameters["World"].SetValue(_skyboxWorld);
                _shader.Parameters["Projection"].SetValue(camera.ProjectionMatrix);

                foreach (var mesh in _skybox.Meshes)
                {
                    foreach (var meshpart in mesh.MeshParts)
                    {
                        // Each frame replaces every mesh part's effect, so the effects the model
                        // was loaded with are never used.
                        meshpart.Effect = _shader;
                    }

                    mesh.Draw();
                }

                device.DepthStencilState = DepthStencilState.Default;

            }
            else
                device.Clear(ClearOptions.Target | ClearOptions.Stencil | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); 
        }
    }
}
