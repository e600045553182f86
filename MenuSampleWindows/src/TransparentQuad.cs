using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Effects;
using Indiefreaks.Xna.Rendering;

namespace Menu_Sample_Windows {
/// <summary>
	/// A simple entity that lets you draw a quad somewhere in the world to display transparent texture.
	/// </summary>
	public class TransparentQuad : SceneEntity, IRenderEntity {
		#region Members

		Texture2D _texture;
		Model _quad;

		SunBurnBasicEffect _shader;
		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor for the quad. Makes it visible.
		/// </summary>
		public TransparentQuad() : base( "Transparent Quad", false ) {
			Show = true;
		}

		#endregion

		#region Bounds Calculation

		/// <summary>
		/// Bounds come from the BoundingVolume stored in the first mesh's Tag. Until the model has
		/// loaded, the base bounds are used.
		/// </summary>
		protected override void CalculateObjectBounds( ref BoundingBox objectboundingbox, ref BoundingSphere objectboundingsphere ) {
			base.CalculateObjectBounds( ref objectboundingbox, ref objectboundingsphere );

			if( _quad == null ) return;

			BoundingVolume bounding = (BoundingVolume)_quad.Meshes[0].Tag;
			objectboundingsphere = bounding.BoundingSphere;
			objectboundingbox = bounding.BoundingBox;
		}

		#endregion

		#region Render

		/// <summary>
		/// Draws the mesh in the current world transformation.
		/// </summary>
		public void Render( ISceneState sceneState, GraphicsDevice graphicsDevice ) {
            // Culling is turned off so the quad shows from either side, and alpha blending lets
            // the texture's transparency through.
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            graphicsDevice.BlendState = BlendState.AlphaBlend;

			_shader.View = sceneState.View;
			_shader.Projection = sceneState.Projection;
			_shader.World = World;

			foreach( ModelMesh mesh in _quad.Meshes ) {
				foreach( ModelMeshPart part in mesh.MeshParts ) {
					// Every part is given the shared shader before drawing, whatever effect the
					// model was loaded with.
					part.Effect = _shader;
				}
				mesh.Draw();
			}

            // Device state is put back to opaque with counter-clockwise culling for whatever draws
            // next. Render assumes LoadContent has already run, because _shader and _quad are null
            // before that.
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

		}
		#endregion

		#region Editing

        public bool Show { get; set; }

		#endregion

    	#region Content Loading

		/// <summary>
		/// Recursively called by the content catalogue to allow loading resources
		/// </summary>
        public void LoadContent( IContentCatalogue catalogue, ContentManager manager ) {
            _texture = manager.Load<Texture2D>("Textures/bullethole");
            _quad = manager.Load<Model>( "Models/Quad" );

			_shader = new SunBurnBasicEffect( Application.Graphics.GraphicsDevice ) {
				TextureEnabled = true,
				Texture = _texture,
                Alpha = .8f
			};

            // Bounds are recalculated now that _quad exists. Before this point they came only from
            // the base class.
            CalculateBounds();
		}
		
		/// <summary>
		/// Recursively called by the content catalogue to allow unloading resources
		/// </summary>
        public void UnloadContent( IContentCatalogue catalogue ) {
            _shader.Dispose();
		}
		#endregion
	}
}
