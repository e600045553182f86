/*
 * Owns a fixed pool of 50 zombies and the work done for all of them together: placing, spawning,
 * instanced drawing and hit-scan bullet resolution. Initialize fills 450 candidate spawn points,
 * shuffles their order and creates one Zombie component per pool slot at the first 50 shuffled
 * points. Draw copies every zombie's transform and animation frames into one instancing buffer and
 * renders the skinned model in a single call. BulletCollisionCheck casts rays through the shared
 * physics simulation, collects wall and zombie hits in one scratch list and sorts them by
 * distance. It then applies damage that falls off with range and with each wall or zombie passed
 * through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModelInstancing;
using Microsoft.Xna.Framework.Media;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering.Particles;
using ProjectMercury.Controllers;
using ProjectMercury.Modifiers;
using ProjectMercury.Proxies;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Physics;
using ProjectMercury;
using ProjectMercury.Emitters;
using DigitalRune.Mathematics.Algebra;

using DigitalRune;
using DigitalRune.Game;

using DigitalRune.Animation;
using DigitalRune.Animation.Content;
using DigitalRune.Animation.Constraints;
using DigitalRune.Animation.ParameterAccess;
using DigitalRune.Mathematics;
using DigitalRune.Physics.Specialized;

using DigitalRune.Animation.Character;
using Microsoft.Xna.Framework.GamerServices;
using SynapseGaming.LightingSystem.Core;

using Indiefreaks.Xna.Rendering.Camera;
using Indiefreaks.Xna.Rendering.Scene;
using SynapseGaming.LightingSystem.Rendering;
using Indiefreaks.Xna.GameObjects;
using Indiefreaks.Xna;
using Range = ProjectMercury.Range;


namespace Menu_Sample_Windows
{
    public class ZombieSpawnController : GameComponent
    {
        /// <summary>
        /// One hit along a bullet ray; walls and zombies share this type so they can be sorted
        /// together by distance, and index and position are only filled in for zombie hits.
        /// </summary>
        private struct BulletCollisionData
        {
            public int index;
            public float distance;
            public bool isWall;
            public Vector3 position;
        }

        #region Variables

        /// <summary>
        /// Per-mesh instance buffers passed to the model's Draw, where currentIndex counts the
        /// filled slots; each array is sized to MAXZOMBIES in Initialize.
        /// </summary>
        class InstancingData
        {
            public int currentIndex;
            public Matrix[] transforms;
            public int[] animations1;
            public int[] animations2;
            public float[] animationLerpWeights;
        }

        const int MAXZOMBIES = 50;
        const int ZOMBIESPAWNS = 450;
        /// <summary>
        /// Collision group numbers: the bullet ray's own group, and the group that marks a zombie's
        /// rigid body when hits are filtered.
        /// </summary>
        const int BULLETCOLLISIONGROUP = 20;
        const int ZOMBIECOLLISIONGROUP = 11;
        private Zombie[] ZombiePool = new Zombie[MAXZOMBIES];

        /// <summary>
        /// Candidate start positions; _spawnList holds their indices in shuffled order, and only
        /// its first MAXZOMBIES entries are used.
        /// </summary>
        Vector3[] _spawnArray = new Vector3[ZOMBIESPAWNS];
        List<int> _spawnList = new List<int>();

        /// <summary>
        /// Scratch list that is filled and then cleared within each BulletCollisionCheck.
        /// </summary>
        List<BulletCollisionData> bulletCollisions = new List<BulletCollisionData>();
        private GameMainState _gameState;

        private Simulation _simulation;

        private InstancedSkinnedModel _skinnedModel;

        List<InstancingData> meshInstances = new List<InstancingData>();

        private ICamera _camera;       

        /// <summary>
        /// The next pool slot Spawn will use; it wraps from 49 back to 0.
        /// </summary>
        int SpawnIndex;

        /// <summary>
        /// One ray shape, geometric object and collision object are reused for every cast; each
        /// change to the ray is followed by reassigning Shape and GeometricObject.
        /// </summary>
        public RayShape _bulletRay;
        public GeometricObject _bulletRayObject;
        private CollisionObject _bulletCollisionObject;
        private CollisionDomain _domain;

        Player _player;
        Contact _bulletLevel;

        TriggerOffsetController _bloodOffsetTrigger;
        ParticleSystem bloodParticleSystem;

        ParticleEffectProxy bloodParticles;

        #endregion

        #region Initialization

        public ZombieSpawnController(Game game, GameState gameState)
            : base(game)
        {
            _gameState = (GameMainState)gameState;
            _simulation = _gameState.Simulation;
            _camera = ((GameMainState)gameState)._playerCamera;
                        
            // load from content pipeline
            _skinnedModel = game.Content.Load<InstancedSkinnedModel>("Models/Zombies/maleZombie3");
            _skinnedModel.Create(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice);

            _player = _gameState._player;

            // The default ray is 2000 units along +Z; BulletCollisionCheck sets origin, direction
            // and length before each use.
            _bulletRay = new RayShape(Vector3F.Zero, new Vector3F(0, 0, 1), 2000);
            _bulletRay.StopsAtFirstHit = false;

            _bulletRayObject = new GeometricObject(_bulletRay, Pose.Identity);
            _bulletCollisionObject = new CollisionObject(_bulletRayObject);

            _bulletCollisionObject.CollisionGroup = BULLETCOLLISIONGROUP;

            // Blood burst: a point emitter releasing 5 particles per trigger within a budget of
            // 200 and a term of 0.8; each particle spins, grows from scale 1 to 3 and fades from
            // fully opaque to transparent.
            bloodParticleSystem = new ParticleSystem()
            {
                Effect = new ParticleEffect()
                {
                    Emitters = new EmitterCollection()
                    {
                        new PointEmitter()
                        {
                            ParticleTextureAssetPath = "blood",
                            Budget = 200,
                            Term = 0.8f,
                            BlendMode = EmitterBlendMode.Alpha,
                            BillboardStyle = BillboardStyle.NoRotation,
                            BillboardRotationalAxis = new Vector3(0, 0, 0),
                            ReleaseColour = new ColourRange { Red = new Range(1, 1f), Green = new Range(1, 1f), Blue = new Range(1, 1f) },
                            ReleaseOpacity = (Range)1,
                            ReleaseQuantity = 5,
                            ReleaseRotation = new RotationRange { Roll = new Range(-MathHelper.Pi, MathHelper.Pi) },
                            ReleaseScale = new Range(1, 1),
                            ReleaseSpeed = new Range(1, 3)
                        }
                    }
                }
            };
            // The TriggerOffsetController must stay the first controller, because the
            // constructor's last line fetches it by index 0 so Blood can move where particles
            // appear.
            bloodParticleSystem.Effect.Emitters[0].Controllers.Add(new TriggerOffsetController() { TriggerOffset = new Vector3() { X = 0, Y = 0, Z = 0 } });
            bloodParticleSystem.Effect.Emitters[0].Modifiers.Add(new RotationModifier() { RotationRate = new Vector3(0, 0, 1) });
            bloodParticleSystem.Effect.Emitters[0].Modifiers.Add(new ScaleInterpolator2() { InitialScale = 1f, FinalScale = 3f });
            bloodParticleSystem.Effect.Emitters[0].Modifiers.Add(new OpacityInterpolator3() { InitialOpacity = 1.0f, MedianOpacity = 0.7f, Median = 0.5f, FinalOpacity = 0f });
            bloodParticleSystem.Effect.Emitters[0].Initialise();
            var particleSystemManager = Application.SunBurn.GetManager<ParticleSystemManager>();
            particleSystemManager.SubmitParticleSystem(bloodParticleSystem);
            bloodParticles = new ParticleEffectProxy(bloodParticleSystem.Effect);
            _bloodOffsetTrigger = bloodParticleSystem.Effect.Emitters[0].Controllers[0] as TriggerOffsetController;
        }

        #endregion

        public override void Initialize()
        {
            
            SpawnIndex = 0;

            // Setup array
            float xcord = 33.0f;
            float zcord = 15.0f;
            // Five blocks of spawn points, all at height 100. Here x steps down from 33 by 3.3,
            // giving eleven points per row (33 to about 0) before it wraps back to 33 and z drops
            // by 1.2. The 100 points therefore fill nine rows from z 15 down to 5.4, plus one
            // point at z 4.2.
            for (int index = 0; index < 100; index++)
            {
                _spawnArray[index] = new Vector3(xcord, 100.0f, zcord);
                xcord -= 3.3f;
                if (xcord < -3.0f)
                {
                    xcord = 33.0f;
                    zcord -= 1.2f;
                }
                _spawnList.Add(index);
            }

             xcord = 33.0f;
             zcord = -2.8f;
            // Same row layout, starting at z -2.8 with rows 1.1 apart.
            for (int index = 100; index < 200; index++)
            {
                _spawnArray[index] = new Vector3(xcord, 100.0f, zcord);
                xcord -= 3.3f;
                if (xcord < -3.0f)
                {
                    xcord = 33.0f;
                    zcord -= 1.1f;
                }
                _spawnList.Add(index);
            }

            xcord = -13.0f;
            zcord = 14.5f;
            // These two blocks step x from -13 toward -36 by 2.3 and wrap once x passes -36,
            // moving z 1.1 lower each time.
            for (int index = 200; index < 300; index++)
            {
                _spawnArray[index] = new Vector3(xcord, 100.0f, zcord);
                xcord -= 2.3f;
                if (xcord < -36.0f)
                {
                    xcord = -13.0f;
                    zcord -= 1.1f;
                }
                _spawnList.Add(index);
            }

             xcord = -13.0f;
             zcord = -1f;
            for (int index = 300; index < 400; index++)
            {
                _spawnArray[index] = new Vector3(xcord, 100.0f, zcord);
                xcord -= 2.3f;
                if (xcord < -36.0f)
                {
                    xcord = -13.0f;
                    zcord -= 1.1f;
                }
                _spawnList.Add(index);
            }

            xcord = -7f;
            zcord = 25f;
            // The last 50 points step x by 1 from -7, so -7 to -12 gives six per row before
            // wrapping, with rows 4 apart in z starting at 25.
            for (int index = 400; index < ZOMBIESPAWNS; index++)
            {
                _spawnArray[index] = new Vector3(xcord, 100.0f, zcord);
                xcord--;
                if (xcord < -12.5)
                {
                    xcord = -7.0f;
                    zcord -= 4.0f;
                }
                _spawnList.Add(index);
            }

            // Randomize array
            Random rand = new Random();
            // Fisher–Yates shuffle of the index list: each pass swaps position n with a random
            // position from 0 to n, so every ordering is equally likely and no index is repeated
            // or lost.
            int n = _spawnList.Count;
            while (n > 1)
            {
                n--;
                int k = rand.Next(n + 1);
                int value = _spawnList[k];
                _spawnList[k] = _spawnList[n];
                _spawnList[n] = value;
            }

                        

            // Create zombies
            for (int index = 0; index < MAXZOMBIES; index++)
            {
                // Each zombie gets its pool index as an id and a start position from the shuffled
                // list, and is added to Game.Components so it updates on its own.
                ZombiePool[index] = new Zombie(Game, _gameState, _spawnArray[_spawnList[index]], _skinnedModel.SkinningData, index);
                Game.Components.Add(ZombiePool[index]);
            }
            //End of setup array
            meshInstances.Add(new InstancingData());

            // Array.Resize on the still-null arrays of a new InstancingData allocates them with
            // MAXZOMBIES entries.
            Array.Resize(ref meshInstances[0].transforms, MAXZOMBIES);
            Array.Resize(ref meshInstances[0].animations1, MAXZOMBIES);
            Array.Resize(ref meshInstances[0].animations2, MAXZOMBIES);
            Array.Resize(ref meshInstances[0].animationLerpWeights, MAXZOMBIES);



            base.Initialize();
        }

        public void Restart()
        {
            for (int index = 0; index < MAXZOMBIES; index++)
            {
                ZombiePool[index].Death(0);
                ZombiePool[index].ResetPosition();
            }
        }

        public void Spawn(int numberOfZombies, int health, float speed)
        {

            // Requests above the pool size are capped at 50, and slots are taken round-robin from
            // SpawnIndex: from 45, spawning 10 uses slots 45 to 49 then 0 to 4 and leaves
            // SpawnIndex at 5.
            if (numberOfZombies > MAXZOMBIES)
                numberOfZombies = MAXZOMBIES;

            for (int index = 0; index < numberOfZombies; index++)
            {
                ZombiePool[SpawnIndex].Spawn(health, speed);
                SpawnIndex++;
                if (SpawnIndex > 49)
                    SpawnIndex = 0;
            }
        }

        #region Update & Draw
        

        public override void Update(GameTime gameTime)
        {
            
            

            base.Update(gameTime);
        }


        /// <summary>
        /// This is not a GameComponent draw override, so the owner must call it, and it relies on
        /// Initialize having allocated meshInstances[0].
        /// </summary>
        public void Draw(GameTime gameTime)
        {
       
            meshInstances[0].currentIndex = 0;

            // Every pool slot is copied whatever the zombie's state, so currentIndex ends at
            // MAXZOMBIES.
            for (int index = 0; index < MAXZOMBIES; index++)
            {
                int slot = meshInstances[0].currentIndex;
                meshInstances[0].currentIndex++;

                meshInstances[0].transforms[slot] = ZombiePool[index]._zombieTransformMatrix;
                meshInstances[0].animations1[slot] = ZombiePool[index]._animationFrame1;
                meshInstances[0].animations2[slot] = ZombiePool[index]._animationFrame2;
                meshInstances[0].animationLerpWeights[slot] = ZombiePool[index]._animationWeight;
            }

            // Point clamp on the samplers so animation data read from textures is not filtered
            // between frames. MonoGame's DesktopGL device has no vertex sampler slots to set.
            for (int i = 0; i < 16; i++)
            {
                Application.Graphics.GraphicsDevice.SamplerStates[i] =
                     SamplerState.PointClamp;
            }

            // Fix culling
            Application.Graphics.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            Application.Graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            Application.Graphics.GraphicsDevice.BlendState = BlendState.Opaque;

            // Only mesh 0 has instance data, so only the model's first mesh is drawn, using the
            // camera's current view and projection.
            for (int index = 0; index < 1; index++)
            {
                InstancingData data = meshInstances[index];
                if (data.currentIndex > 0)
                {
                    _skinnedModel.Meshes[index].Draw(data.transforms, data.animations1, data.animations2, data.animationLerpWeights, _camera.SceneState.View, _camera.SceneState.Projection);
                }
            }

            Application.Graphics.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }

        #endregion

        public void Unload()
        {
            for (int index = 0; index < MAXZOMBIES; index++)
            {
                ZombiePool[index].Dispose();
                // MonoGame's Dispose leaves a component in Components, where XNA removed it.
                Game.Components.Remove(ZombiePool[index]);
            }

            // Releases the pool and the model and empties meshInstances, so Initialize must run
            // again before Draw.
            _skinnedModel.Unload();
            _skinnedModel = null;
            bulletCollisions.Clear();

            _spawnList.Clear();
            meshInstances.Clear();
        }

        public void Blood(Vector3 position)
        {
            // The offset controller added in the constructor receives the hit position before the
            // proxy is triggered, so the burst is placed at that position.
            _bloodOffsetTrigger.TriggerOffset = position;
            bloodParticles.Trigger(0.0f);
        }

        public bool BulletCollisionCheck(float minDamage, float maxDamage, float maxDamageRange, float minDamageRange, float pentrationFactor,
           float xCord, float yCord)
        {
            // The screen point is given relative to the viewport centre, so (0,0) is the middle.
            // Unprojecting it at depth 1 and at depth 0 gives the far and near points of the
            // camera ray through that pixel.
            Vector3 targetPosition = Application.Graphics.GraphicsDevice.Viewport.Unproject(new Vector3(xCord + Application.Graphics.GraphicsDevice.Viewport.Width / 2, yCord + Application.Graphics.GraphicsDevice.Viewport.Height / 2, 1.0f),
                    _camera.SceneState.Projection,
                    _camera.SceneState.View,
                    Matrix.Identity) ;

            Vector3 startPosition = Application.Graphics.GraphicsDevice.Viewport.Unproject(new Vector3(xCord + Application.Graphics.GraphicsDevice.Viewport.Width / 2, yCord + Application.Graphics.GraphicsDevice.Viewport.Height / 2, 0.0f),
                        _camera.SceneState.Projection,
                        _camera.SceneState.View,
                        Matrix.Identity);
            Vector3 lookDirection = targetPosition - startPosition;
            lookDirection.Normalize();

            // The first cast finds what the crosshair points at so the weapon can aim at it; if
            // nothing is hit, the far-plane point stays the target.
            _bulletRay.Origin = (Vector3F)startPosition;
            _bulletRay.Direction = (Vector3F)lookDirection;
            
            _bulletRay.StopsAtFirstHit = true;
            _bulletRayObject.Shape = _bulletRay;
            _bulletCollisionObject.GeometricObject = _bulletRayObject;

            foreach (ContactSet contactSet in _simulation.CollisionDomain.GetContacts(_bulletCollisionObject))
            {
                foreach (Contact contact in contactSet)
                {
                    // The last contact enumerated wins, so targetPosition ends as the position of
                    // the final contact returned.
                    targetPosition = (Vector3)contact.Position;
                }
            }

            // The bullet itself leaves from the weapon's world position toward that target, and
            // the fire effect is shown along the same direction.
            Vector3F direction = (Vector3F)(targetPosition - _player._currentWeaponObject._weaponSceneObject.World.Translation);
            direction.TryNormalize();
            _player.ShowFire((Vector3)direction);


            

            _bulletRay.Origin = (Vector3F)_player._currentWeaponObject._weaponSceneObject.World.Translation;
            _bulletRay.Direction = direction;
            _bulletRay.Length = 2000;
            // Beyond minDamageRange, damage becomes minDamage times the factor, so with minDamage
            // below 1 (and a factor not above 1) a hit there falls below 1 and ends the scan; the
            // ray is shortened to that range.
            if (minDamage < 1.0f)
            {
                _bulletRay.Length = minDamageRange;
            }
            _bulletRayObject.Shape = _bulletRay;
            _bulletCollisionObject.GeometricObject = _bulletRayObject;

            // Finds up to three wall hits against the level's bullet collision mesh, still
            // stopping at the first hit of each query. Each hit is stored with its distance from
            // the weapon, and the origin then moves 0.05 past it along the ray so the next query
            // finds the next wall instead of the same one.
            for (int numberOfPenetrations = 0;
                numberOfPenetrations < 3;
                numberOfPenetrations++)
            {
                var contactSets = (_simulation.CollisionDomain.GetContacts(_bulletCollisionObject, _gameState.level._levelBulletCollisionMesh));
                if (contactSets == null ||
                    contactSets.Count <= 0)
                {
                    break;
                }

                BulletCollisionData wallData = new BulletCollisionData();
                wallData.distance = (contactSets[0].Position - (Vector3F)_player._currentWeaponObject._weaponSceneObject.World.Translation).Length;
                wallData.isWall = true;

                bulletCollisions.Add(wallData);

                _bulletRay.Origin = contactSets[0].Position + 0.05f * _bulletRay.Direction;
                _bulletRayObject.Shape = _bulletRay;
                _bulletCollisionObject.GeometricObject = _bulletRayObject;

                // Only the first wall hit places the level's bullet mark, as a world matrix offset
                // 0.005 from the hit point along the negated contact normal.
                if (numberOfPenetrations < 1)
                {
                    Vector3 normal = -(Vector3)contactSets[0].Normal;
                    Vector3 pos = (Vector3)contactSets[0].Position;

                    float dot = Vector3.Dot(normal, Vector3.UnitY);
                    Vector3 left = Vector3.UnitZ;

                    // The cross product with UnitY is used only when the normal is not close to
                    // vertical (dot between -0.9 and 0.9); for floors and ceilings it would be
                    // near zero, so UnitZ is kept instead.
                    if (dot > -0.9f && dot < 0.9f)
                    {
                        left = Vector3.Cross(normal, Vector3.UnitY);
                    }

                    left.Normalize();
                    _gameState.level.bullet =
                        Matrix.CreateWorld(pos + 0.005f * normal, normal, left);
                }
            }

            // The final cast runs from the weapon along the same direction and length, now
            // collecting every contact so that all zombies along the ray are found.
            _bulletRay.Origin = (Vector3F)_player._currentWeaponObject._weaponSceneObject.World.Translation;
            _bulletRay.StopsAtFirstHit = false;
            _bulletRayObject.Shape = _bulletRay;
            _bulletCollisionObject.GeometricObject = _bulletRayObject;

            foreach (ContactSet contactSet in _simulation.CollisionDomain.GetContacts(_bulletCollisionObject))
            {
                if (contactSet.Count != 0)
                {
                    // A hit is kept only where one side is in the zombie group; that object's
                    // rigid body carries the zombie's pool index in UserData.
                    if (contactSet.ObjectA.CollisionGroup == ZOMBIECOLLISIONGROUP ||
                              contactSet.ObjectB.CollisionGroup == ZOMBIECOLLISIONGROUP)
                    {
                        // take the rigid body of the zombie that was hit
                        var colObj = (contactSet.ObjectA.CollisionGroup == ZOMBIECOLLISIONGROUP) ?
                        contactSet.ObjectA.GeometricObject as RigidBody :
                        contactSet.ObjectB.GeometricObject as RigidBody;

                        BulletCollisionData bcd = new BulletCollisionData();
                        // The contact's PenetrationDepth serves as the distance used when sorting
                        // against the wall distances.
                        bcd.distance = contactSet[0].PenetrationDepth;
                        bcd.index = (int)colObj.UserData;
                        bcd.isWall = false;
                        bcd.position = (Vector3)contactSet[0].Position;

                        bulletCollisions.Add(bcd);
                    }
                }
            }

            // Sorting by distance puts walls and zombies in the order the bullet meets them.
            bulletCollisions.Sort((bcd1, bcd2) => bcd1.distance.CompareTo(bcd2.distance));

            // The factor starts at 1 and shrinks with each obstacle passed: a wall multiplies it
            // by pentrationFactor cubed, a damaged zombie by pentrationFactor once, and the third
            // wall ends the scan.
            bool target = false;
            float factor = 1.0f;
            int walls = 0;
            foreach (var bcd in bulletCollisions)
            {
                if (bcd.isWall)
                {
                    factor *= 
                        pentrationFactor * pentrationFactor * pentrationFactor; // ^3
                    walls++;
                    if (walls > 2)
                        break;
                }
                else
                {
                    float damage = 1.0f;
              
                    // Full damage inside maxDamageRange, minimum damage past minDamageRange, and
                    // linear in between. With max 100, min 20, ranges 10 and 50 and a distance of
                    // 30, the lerp weight is 0.5, giving 60. After one wall with pentrationFactor
                    // 0.5 the factor is 0.125, giving 7.5, which is applied as 7.
                    if (bcd.distance < maxDamageRange)
                    {
                        damage = maxDamage * factor;
                    }
                    else
                    {
                        if (bcd.distance > minDamageRange)
                        {
                            damage = minDamage * factor;
                        }
                        else
                        {
                            damage = MathHelper.Lerp(maxDamage, minDamage, (bcd.distance - maxDamageRange) / (minDamageRange - maxDamageRange));
                            damage *= factor;
                        }
                    }

                  // The first zombie that would take less than 1 damage ends the scan for all
                  // remaining hits.
                  if (damage < 1.0f)
                    {
                        break;
                    }
                    else
                    {
                        Blood(bcd.position);
                        // Damage is truncated to an int before it is applied.
                        ZombiePool[bcd.index].Damage((int)damage);
                        target = true;
                        factor *= pentrationFactor;
                    }
                }
            }
            // The list is cleared so the next call starts empty; the result is true when at least
            // one zombie took damage.
            bulletCollisions.Clear();
            return target;
        }
    }
}
