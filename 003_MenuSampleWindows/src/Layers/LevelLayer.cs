using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Physics;
using Indiefreaks.Xna.DebugWidgetHUD.Group;
using Indiefreaks.Xna.InputExtended;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Attachment;
using Indiefreaks.Xna.Rendering.Gui;
using Indiefreaks.Xna.Rendering.Instancing;
using Indiefreaks.Xna.Rendering.Sprites;
using IndieFreaks.Xna.SkinnedModelInstancing;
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
using XnaShaderPlatform;
using Bone=SynapseGaming.LightingSystem.Animation.Bone;
using Timer=Indiefreaks.Xna.Core.Timer;
using Keys=Indiefreaks.Xna.InputExtended.Keys;
using MouseButtons=Indiefreaks.Xna.InputExtended.MouseButtons;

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
