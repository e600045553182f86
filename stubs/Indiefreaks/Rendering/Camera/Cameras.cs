// Stand-in for the Indiefreaks.Xna game framework's cameras (Indiefreaks.Xna.Rendering.Camera, not
// served): cameras compute their view and projection; the camera manager keeps the active one.
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Rendering.Camera
{
    /// <summary>
    /// A camera giving the scene state a scene is seen with.
    /// </summary>
    public interface ICamera
    {
        /// <summary>
        /// Gets the camera's view and projection.
        /// </summary>
        ISceneState SceneState { get; }
    }

    /// <summary>
    /// A 3D camera.
    /// </summary>
    public abstract class Camera3D : ICamera
    {
        private readonly CameraSceneState sceneState;

        internal Camera3D()
        {
            sceneState = new CameraSceneState(this);
        }

        /// <summary>
        /// Gets the camera's view and projection.
        /// </summary>
        public ISceneState SceneState
        {
            get { return sceneState; }
        }

        /// <summary>
        /// Gets the view matrix.
        /// </summary>
        public Matrix ViewMatrix
        {
            get { return ComputeView(); }
        }

        /// <summary>
        /// Gets the projection matrix.
        /// </summary>
        public Matrix ProjectionMatrix
        {
            get { return ComputeProjection(); }
        }

        internal abstract Matrix ComputeView();

        internal abstract Matrix ComputeProjection();

        private sealed class CameraSceneState : ISceneState
        {
            private readonly Camera3D camera;

            public CameraSceneState(Camera3D camera)
            {
                this.camera = camera;
            }

            public Matrix View
            {
                get { return camera.ViewMatrix; }
            }

            public Matrix Projection
            {
                get { return camera.ProjectionMatrix; }
            }
        }
    }

    /// <summary>
    /// A perspective camera looking from Position at TargetPosition.
    /// </summary>
    public class TargetCamera3D : Camera3D
    {
        private readonly float aspectRatio;
        private readonly float nearPlane;
        private readonly float farPlane;

        /// <summary>
        /// Creates the camera.
        /// </summary>
        /// <param name="aspectRatio">Width over height of the view.</param>
        /// <param name="fieldOfView">Vertical field of view, in radians.</param>
        /// <param name="nearPlane">Distance of the near plane.</param>
        /// <param name="farPlane">Distance of the far plane.</param>
        public TargetCamera3D(float aspectRatio, float fieldOfView, float nearPlane, float farPlane)
        {
            this.aspectRatio = aspectRatio;
            this.nearPlane = nearPlane;
            this.farPlane = farPlane;
            FieldOfView = fieldOfView;
            TargetPosition = Vector3.Forward;
        }

        /// <summary>
        /// Gets or sets the camera's position.
        /// </summary>
        public Vector3 Position { get; set; }

        /// <summary>
        /// Gets or sets the point looked at.
        /// </summary>
        public Vector3 TargetPosition { get; set; }

        /// <summary>
        /// Gets or sets the vertical field of view, in radians.
        /// </summary>
        public float FieldOfView { get; set; }

        internal override Matrix ComputeView()
        {
            return Matrix.CreateLookAt(Position, TargetPosition, Vector3.Up);
        }

        internal override Matrix ComputeProjection()
        {
            return Matrix.CreatePerspectiveFieldOfView(FieldOfView, aspectRatio, nearPlane, farPlane);
        }
    }

    /// <summary>
    /// Keeps the active camera.
    /// </summary>
    public class CameraManager : IManagerService
    {
        internal CameraManager()
        {
        }

        /// <summary>
        /// Gets the active camera.
        /// </summary>
        public ICamera ActiveCamera { get; private set; }

        /// <summary>
        /// Makes a camera the active one.
        /// </summary>
        public void Submit(ICamera camera)
        {
            ActiveCamera = camera;
        }
    }
}
