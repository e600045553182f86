using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Attachment;
using Indiefreaks.Xna.Rendering.Gui;
using Indiefreaks.Xna.Rendering.Instancing;
using Indiefreaks.Xna.Rendering.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Microsoft.Xna.Framework.Input;
using SampleFramework;
using SynapseGaming.LightingSystem.Animation;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using Bone=SynapseGaming.LightingSystem.Animation.Bone;
using Timer=Indiefreaks.Xna.Core.Timer;

namespace Menu_Sample_Windows.Layers
{
	/// <summary>
	/// Layer holding a level's scene, its bullet hole decals and the muzzle flash.
	/// </summary>
	public class LevelLayer : SunBurnLayer
	{
		/// <summary>
		/// Size of the ring buffer of bullet-hole decals. Once full, the oldest decal is reused.
		/// </summary>
		private const int MAXBULLETDECALS = 150;

		private Simulation _simulation;
		private readonly string _levelName;
        private SceneObject _levelModel;
        public CollisionObject _levelBulletCollisionMesh;
        /// <summary>
        /// The index is static, so it is shared across LevelLayer instances and continues from
        /// where the previous level left off.
        /// </summary>
        private static int decalIndex = 0;
        public InstanceEntity[] _bulletHoles;
        /// <summary>
        /// Each assignment places the next decal and then advances the index, wrapping from 149
        /// back to 0. Decal 150 overwrites decal 0.
        /// </summary>
        public Matrix bullet { set { _bulletHoles[decalIndex].World = value; decalIndex++; if (decalIndex > MAXBULLETDECALS - 1) decalIndex = 0; } }
        private InstanceFactory _instanceFacotry;
        public MuzzleFlash _muzzleFlash;
        

		/// <summary>
		/// Constructs this Layer object
		/// </summary>
		/// <param name="gameState">The game state this layer belongs to.</param>
		/// <param name="levelName">The name of the level.</param>
		public LevelLayer(GameMainState gameState, string levelName) : base(gameState, "Content", "Scene/scene1")
		{
			_simulation = gameState.Simulation;
			this._levelName = levelName;
		}

		/// <summary>Performs pre-execution initialization of layer and its
		/// contents.</summary>
		/// <remarks>Initialize is called only once, before execution and after
		/// LoadContent.  Resources or references that can be created once and
		/// stay in memory the whole time Layer is loaded should be initialized
		/// here.</remarks>
		/// <seealso cref="ILayer.Initialize"/>
		public override void Initialize()
		{
		    base.Initialize();
		}

		/// <summary>
		/// Loads the level: its model and collision for the camera ray and bullets (group 19),
		/// its static body for the zombies (group 1), the bullet-hole decals and the hidden
		/// muzzle flash.
		/// </summary>
		public override void LoadContent(IContentCatalogue catalogue, ContentManager manager)
		{
			base.LoadContent(catalogue, manager);

			Model model = manager.Load<Model>("Models/Levels/" + _levelName);
			_levelModel = new SceneObject(model) { UpdateType = UpdateType.Automatic, Visibility = ObjectVisibility.RenderedAndCastShadows };
			GameState.SunBurn.ObjectManager.Submit(_levelModel);

			var levelShape = new TriangleMeshShape(CreateTriangleMesh(model));
			_levelBulletCollisionMesh = new CollisionObject(new GeometricObject(levelShape, Pose.Identity)) { CollisionGroup = 19 };
			_simulation.CollisionDomain.CollisionObjects.Add(_levelBulletCollisionMesh);

			var levelBody = new RigidBody(levelShape) { MotionType = MotionType.Static };
			levelBody.CollisionObject.CollisionGroup = 1;
			_simulation.RigidBodies.Add(levelBody);

			_instanceFacotry = GameState.SunBurn.GetManager<InstancingManager>(true).CreateInstanceFactory(
				manager.Load<Model>("Models/Quad"), manager.Load<Texture2D>("Textures/bullethole"));
			_bulletHoles = new InstanceEntity[MAXBULLETDECALS];
			for (int i = 0; i < MAXBULLETDECALS; i++)
			{
				_bulletHoles[i] = _instanceFacotry.CreateInstance();
			}

			_muzzleFlash = new MuzzleFlash { Show = false };
			catalogue.Add(_muzzleFlash);
			GameState.SunBurn.ObjectManager.Submit(_muzzleFlash);
		}

		/// <summary>
		/// Builds a triangle mesh from the positions and 16-bit indices of a model's mesh parts,
		/// in model space.
		/// </summary>
		private static TriangleMesh CreateTriangleMesh(Model model)
		{
			var mesh = new TriangleMesh();
			var transforms = new Matrix[model.Bones.Count];
			model.CopyAbsoluteBoneTransformsTo(transforms);
			foreach (ModelMesh modelMesh in model.Meshes)
			{
				foreach (ModelMeshPart part in modelMesh.MeshParts)
				{
					var positions = new Vector3[part.NumVertices];
					part.VertexBuffer.GetData(part.VertexOffset * part.VertexBuffer.VertexDeclaration.VertexStride, positions, 0, part.NumVertices, part.VertexBuffer.VertexDeclaration.VertexStride);
					var indices = new short[part.PrimitiveCount * 3];
					part.IndexBuffer.GetData(part.StartIndex * 2, indices, 0, indices.Length);
					Matrix world = transforms[modelMesh.ParentBone.Index];
					for (int i = 0; i < indices.Length; i += 3)
					{
						mesh.Add(new Triangle(
							(Vector3F)Vector3.Transform(positions[indices[i]], world),
							(Vector3F)Vector3.Transform(positions[indices[i + 1]], world),
							(Vector3F)Vector3.Transform(positions[indices[i + 2]], world)));
					}
				}
			}

			return mesh;
		}

		/// <summary>
		/// After this runs, the decal array, collision mesh and instance factory are gone. Setting
		/// bullet or using the mesh afterwards will throw.
		/// </summary>
		public void Unload()
		{
            _instanceFacotry.Dispose();
            // The loop stops at Length - 1, so the last slot is not cleared individually. The
            // whole array is released on the next line anyway.
            for (int i = 0; i < _bulletHoles.Length-1;i++)
            {
                _bulletHoles[i] = null;
            }
            _bulletHoles = null;
		    // The geometry is detached before the reference is dropped, so the collision object no
		    // longer holds onto the level mesh.
		    _levelBulletCollisionMesh.GeometricObject = null;
		    _levelBulletCollisionMesh = null;
            _muzzleFlash.UnloadContent(GameState.Content);


		    GC.Collect();
		}

		/// <summary>Unloads content.</summary>
		/// <seealso cref="Indiefreaks.Xna.Core.ILayer.UnloadContent"/>
		public override void UnloadContent(IContentCatalogue catalogue)
		{
		}


    
	}
}
