/*
 * Draws the rigid bodies of one or more physics simulations, each as a shape mesh lit by a shared
 * BasicEffect. Update runs first and gives every body whose UserData is null a DrawableShape,
 * stored in UserData. A body that has the same Shape instance and scale as another body reuses
 * that body's drawable. DrawP must then be called explicitly with the SunBurn active camera in
 * place. It reads the cached drawables, sets fill and cull state per body, colours it by motion
 * type, and leaves counter-clockwise culling set when it returns.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using DigitalRune.Physics;
using Microsoft.Xna.Framework.Graphics;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Geometry;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering.Camera;


namespace Menu_Sample_Windows
{
    /// <summary>
    /// GameComponent has no Draw, so rendering only happens when a caller invokes DrawP after
    /// Initialize has set up the device and effect.
    /// </summary>
    public class RigidBodyRenderer : GameComponent
    {
        private GraphicsDevice graphics;
        private ICamera camera;
        private BasicEffect _basicEffect;

        public bool DrawWireFrame { get; private set; }
        /// <summary>
        /// Both wireframe states are built once and reused every frame; the no-cull variant is for
        /// two-sided shapes so their back faces still show.
        /// </summary>
        private readonly RasterizerState _wireFrameState = new RasterizerState { FillMode = FillMode.WireFrame };
        private readonly RasterizerState _wireFrameNoCullState = new RasterizerState { FillMode = FillMode.WireFrame, CullMode = CullMode.None };

        private bool _showSleeping;

        /// <summary>
        /// Callers add simulations here; Update and DrawP walk every body of every listed
        /// simulation, in list order.
        /// </summary>
        public List<Simulation> Simulations { get; private set; }
        
        public RigidBodyRenderer(Game game) : base(game)
        {
            Simulations = new List<Simulation>();
        }
      
        public override void Initialize()
        {
            // The device comes from the SunBurn device manager, and both Update (LoadContent) and
            // DrawP depend on it, so Initialize must run before either.
            graphics = Application.SunBurn.GraphicsDeviceManager.GraphicsDevice;
            _basicEffect = new BasicEffect(graphics);
            _basicEffect.EnableDefaultLighting();
            _basicEffect.PreferPerPixelLighting = true;
            _basicEffect.SpecularColor = new Vector3(0.2f, 0.1f, 0.1f);
            _basicEffect.SpecularPower = 20.0f;
             
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            foreach (var sim in Simulations)
            {
                try
                {
                    // Only bodies with null UserData get a drawable; bodies whose UserData already
                    // holds some other object, such as an integer index, are left untouched and
                    // are never drawn by DrawP.
                    foreach (var body in sim.RigidBodies)
                    {
                        // Get drawable from UserData.
                        var drawable = body.UserData as DrawableShape;

                        // UserData is not a DrawableShape. Maybe does not have UserData?
                        if (drawable == null && body.UserData == null)
                        {
                            // See if we already have a drawable with the same data (but different scale).
                            foreach (var otherBody in sim.RigidBodies)
                            {
                                // ReSharper disable PossibleUnintendedReferenceComparison
                                if (otherBody.Shape == body.Shape
                                    && otherBody.Scale == body.Scale
                                    && otherBody.UserData is DrawableShape)
                                {
                                    // Shape is compared by reference and Scale by value, so two
                                    // bodies sharing one Shape instance at the same scale share
                                    // one mesh, while an equal but separate Shape instance gets
                                    // its own.
                                    drawable = (DrawableShape)otherBody.UserData;
                                    break;
                                }
                                // ReSharper restore PossibleUnintendedReferenceComparison
                            }

                            // A new mesh is built only when no other body in the same simulation
                            // already offers a matching drawable.
                            if (drawable == null)
                            {
                                // Create new drawable.
                                drawable = new DrawableShape();
                                drawable.LoadContent(graphics, body);
                            }

                            // Cache drawable in UserData property.
                            body.UserData = drawable;
                        }
                    }
                }
                catch
                { }

            }
            base.Update(gameTime);
        }

        public void DrawP(GameTime gameTime)
        {

            // The active camera is looked up on every call, so switching cameras takes effect on
            // the next draw without re-registering anything.
            camera = Application.SunBurn.GetManager<CameraManager>(true).ActiveCamera;

            _basicEffect.View = camera.SceneState.View;
            _basicEffect.Projection = camera.SceneState.Projection;

            // Default depth testing makes overlapping bodies hide each other correctly regardless
            // of drawing order.
            graphics.DepthStencilState = DepthStencilState.Default;


            foreach (var sim in Simulations)
            {
                foreach (var body in sim.RigidBodies)
                {
                    // Bodies named exactly "room" or "box" are never drawn, even if they carry a
                    // drawable.
                    if (body.Name == "room" || body.Name == "box")
                        continue;

                    // ----- Get graphical representation
                    // DrawableShape.UserData is set in Update.
                    var drawable = body.UserData as DrawableShape;
                    // A body with no DrawableShape yet, for example one added after the last
                    // Update, is skipped for this frame.
                    if (drawable != null)
                    {
                        // Set render states.
                        Color color = Color.Gray;

                        // Set desired fill mode.
                        if (DrawWireFrame)
                        {
                            // No CullMode when DrawableShape.IsTwoSided is true.
                            if (drawable.IsTwoSided)
                                graphics.RasterizerState = _wireFrameNoCullState;
                            else
                                graphics.RasterizerState = _wireFrameState;
                        }
                        else
                        {
                            // No CullMode when DrawableShape.IsTwoSided is true.
                            if (drawable.IsTwoSided)
                            {
                                graphics.RasterizerState = RasterizerState.CullNone;
                            }
                            else
                            {
                                graphics.RasterizerState = RasterizerState.CullNone;
                            }
                        }
                        graphics.BlendState = BlendState.Opaque;

                        // Static bodies are always green; sleeping dynamic bodies turn green only
                        // while _showSleeping is set, and all others stay gray.
                        if (body.MotionType == MotionType.Static || (_showSleeping && body.IsSleeping))
                        {
                            color = Color.Green;
                        }

                        // Draw the shape.
                        drawable.Draw(graphics, _basicEffect, body.Pose, color);
                    }
                }
            }

            // Counter-clockwise culling is restored so later drawing does not inherit the
            // wireframe or no-cull state left by the last body.
            graphics.RasterizerState = RasterizerState.CullCounterClockwise;
        }
    }
}
