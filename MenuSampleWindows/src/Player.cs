/*
 * Drives the player character as a game component: the constructor builds a bullet tracer effect,
 * a camera ray and a list of sixteen Weapon objects, Initialize creates the kinematic character
 * controller and two animation controllers on one skinned model, and Update runs each frame while
 * the game is active, unpaused and loaded. Update handles input in a fixed order (vibration,
 * hitmarker, death, healing, jump, speed and zoom, crouch, swap, reload, fire), then turns the
 * view, reads the move stick, picks lower and upper body animation states and blends them before
 * moving the controller. Afterwards it places the model, the held weapon, eight ground targets and
 * an over-the-shoulder camera whose distance comes from a ray cast against the level mesh. View
 * angles are shared with Weapon through its static kick and ADS fields, and Initialize must run
 * before anything that reads CharacterController or Pose.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics;
using DigitalRune.Physics.ForceEffects;
using DigitalRune.Physics.Materials;
using DigitalRune.Physics.Specialized;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Camera;
using Indiefreaks.Xna.Rendering.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Proxies;
using SgMotion;
using SgMotion.Controllers;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Matrix = Microsoft.Xna.Framework.Matrix;
using Quaternion = Microsoft.Xna.Framework.Quaternion;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = Microsoft.Xna.Framework.Vector3;
using Range = ProjectMercury.Range;
#endregion

namespace Menu_Sample_Windows
{
    /// <summary>
    /// The component is only active through Update and the public methods below; Draw adds nothing,
    /// since the model and weapon are scene objects submitted elsewhere and drawn by the rendering
    /// system.
    /// </summary>
    public class Player : DrawableGameComponent
    {
        #region Movement Variables
        /// <summary>
        /// Base turn rate in radians per second at full stick, before the stick curve, the power
        /// factor of 3, the user sensitivity and the zoom scale are multiplied in by
        /// UpdateOrientation.
        /// </summary>
        private const float AngularVelocityMagnitude = 0.2f;
        private const float JumpVelocity = 3f;
        const float DynamicJumpTime = 0.16666667f;
        # endregion

        #region Game State
        private GameMainState _gameState;
        private PlayerInput _playerInput;
        /// <summary>
        /// Health starts at 100; Update switches to the death branch once it is zero or below, and
        /// Heal and Reset are the only methods here that raise it again.
        /// </summary>
        public int _health = 100;
        private Simulation _simulation;
        #endregion

        #region Player Movement Variables
        /// <summary>
        /// Recomputed every frame in Update from the sprint, crouch and aim inputs, so the initial
        /// value only matters before the first update.
        /// </summary>
        private float _playerSpeed = 8f;
        public RayShape _cameraRay;
        public GeometricObject _cameraRayObject;
        public CollisionObject _cameraCollisionObject;

        /// <summary>
        /// Position the controller is placed at by Initialize, Reset and LevelSet, taken from the
        /// constructor argument.
        /// </summary>
        private DigitalRune.Mathematics.Algebra.Vector3F _startPosition = Vector3F.Zero;

        /// <summary>
        /// Yaw starts at pi and holds only stick input plus recoil; the weapon kick is added
        /// separately into _totalYaw so it can return without moving this base angle.
        /// </summary>
        private float _yaw = MathHelper.Pi;
        /// <summary>
        /// Recoil impulse added by FireWeapon; UpdateOrientation integrates it into _yawRecoil and
        /// _pitchRecoil and then zeroes it, so each impulse lasts exactly one frame.
        /// </summary>
        public Vector2 _recoilVector = new Vector2(0f, 0f);
        /// <summary>
        /// Divisor used to shrink accumulated recoil each frame once no new impulse arrives; at 60
        /// fps the recoil is divided by 1000 × 0.0167 ≈ 16.7 per frame.
        /// </summary>
        private float _centreSpeed = 1000f;
        /// <summary>
        /// Fraction of the accumulated recoil added to yaw and pitch every frame in
        /// UpdateOrientation.
        /// </summary>
        private float _recoilResidule = 0.2f;
        #endregion

        #region Weapon And Animation Data
        /// <summary>
        /// Reload duration in milliseconds; a weapon swap takes a third of it, 2200 / 3 = 733 ms
        /// with integer division.
        /// </summary>
        private int _currentWeaponReloadTime = 2200;
        public bool _primaryEquiped = true;
        
        /// <summary>
        /// Order matters: SetWeapons treats indices 0–4 as secondaries and 5 to the last index as
        /// primaries, so inserting a weapon shifts both ranges.
        /// </summary>
        public List<Weapon> _weaponList = new List<Weapon>();
       
        /// <summary>
        /// Index 8 is the "Swat Shotgun" entry in the list built by the constructor; SetWeapons
        /// replaces it.
        /// </summary>
        private int _primaryWeaponIndex = 8;
        /// <summary>
        /// Defaults to 0, the "M9" entry, until SetWeapons sets it.
        /// </summary>
        private int _secondaryWeaponIndex;
        //Primary Secondary Weapon Placements
        public Weapon _currentWeaponObject;
        
        public Weapon _primary;
        public Weapon _seconday;

        /// <summary>
        /// Raised after a timed swap completes in Update, at the end of SetWeapons and by
        /// SwapWeapon, with this player as sender.
        /// </summary>
        public EventHandler _swapEvent;

        private Matrix _weaponPlacementMatrix = Matrix.Identity;
       
        /// <summary>
        /// Effects
        /// </summary>
        ParticleSystem bulletParticles;
        /// <summary>
        /// Proxy that ShowFire positions at the muzzle and triggers; it shares the effect instance
        /// of bulletParticles.
        /// </summary>
        ParticleEffectProxy bulletProxy;

        #endregion

       #region Animation Controls and Methods
        /// <summary>
        /// Last states start different from the current ones so the first Select call actually
        /// crossfades; the Select methods compare current against last to detect a change.
        /// </summary>
        AnimationStateLowerBody _lastAnimationStateLowerBody = AnimationStateLowerBody.Running;
        AnimationStateUpperBody _lastAnimationStateUpperBody = AnimationStateUpperBody.Idle;
        AnimationStateUpperBody _currentAnimationStateUpperBody = AnimationStateUpperBody.Idle;
        AnimationStateLowerBody _currentAnimationStateLowerBody;
        /// <summary>
        /// Crossfade length of 125 ms used for every animation transition.
        /// </summary>
        TimeSpan _crossFadeTime = new TimeSpan(0, 0, 0, 0, 125);

        /// <summary>
        /// Bone indices are looked up by name in Initialize; AnimatePlayer relies on the skeleton
        /// order, copying every bone from _higherTorsoBoneIndex through _rightHandEndBoneIndex from
        /// the upper body controller.
        /// </summary>
        int _firespotBoneIndex;
        int _higherTorsoBoneIndex;
        int _lowerTorsoBoneIndex;
        int _headBoneIndex;
        int _leftHandBoneIndex;
        int _rightHandBoneIndex;
        int _leftSholderBoneIndex;
        int _leftHandEndBoneIndex;
        int _rightSholderBoneIndex;
        int _rightHandEndBoneIndex;
        int _leftThighBoneIndex;
        int _rightThighBoneIndex;



        //Angle for shoving the head into the direction the player is facing
        float _headRotationAngle;
        /// <summary>
        /// Torso yaw is clamped to ±0.275 rad and head yaw to ±_headYawLimit in UpdateOrientation;
        /// both are applied as roll on their bones in AnimatePlayer.
        /// </summary>
        float _torsoRotationAngle;
        /// <summary>
        /// Kept in [0, 5°] by ShowFire and decayed at 20° per second in Update, then clamped to [0,
        /// 0.1] there.
        /// </summary>
        float _handRecoilAngle;

        /// <summary>
        /// Difference between the lower and upper controllers' torso positions, recomputed every
        /// frame so the upper body can be moved onto the lower body's hips.
        /// </summary>
        Vector3 _torsoAnimationOffset = new Vector3();
        Vector3 _leftSholderOffset = new Vector3();

        SkinnedModel _playerCharacterModel;
        AnimationController _animationControllerLowerBody;
        AnimationController _animationControllerUpperBody;
        /// <summary>
        /// Milliseconds since the last animation switch; starting at 100 lets the first state
        /// change pass the 100 ms gate immediately. Firing is also blocked while the upper counter
        /// is 100 or less.
        /// </summary>
        int _upperBodyAnimationCoolDown = 100;
        int _lowerBodyAnimationCoolDown = 100;

        //Offset For Weapon Placement
        public float _weaponOffsetX;
        /// <summary>
        /// Public offsets not read in this file.
        /// </summary>
        public float _weaponOffsetY;
        public float _weaponOffsetZ;

        #endregion
        /// <summary>
        /// Chooses the pistol, rifle or unarmed variant of each clip; updated whenever the current
        /// weapon changes.
        /// </summary>
        WeaponType _currentPlayerWeaponType = WeaponType.Rifle;

        #region Transform Properties
        /// <summary>
        /// Null until Initialize runs, so Pose, CharacterPose, Reset, LevelSet and Spawn must not
        /// be used before then.
        /// </summary>
        public KinematicCharacterController CharacterController { get; private set; }
        /// <summary>
        /// The Player Pose which is updated for the camera 
        /// </summary>
        public Pose Pose
        {
            // Camera-facing pose: rotation is yaw then pitch, both including the weapon kick from
            // UpdateOrientation, so recoil tilts the view and the camera ray built from it.
            get
            {
                Vector3F position = CharacterController.Position;
                QuaternionF orientation = QuaternionF.CreateRotationY(_totalYaw) * QuaternionF.CreateRotationX(_totalPitch);
                return new Pose(position, orientation);
            }
        }

        /// <summary>
        /// The Character Pose which is updated for the model display of the player
        /// </summary>
        public Pose CharacterPose
        {
            // Model-facing pose: 0.85 below the controller position so the feet meet the ground,
            // and yaw only, without pitch or kick, so the body stays upright.
            get
            {
                Vector3F position = CharacterController.Position - 0.85f * Vector3F.UnitY;
                QuaternionF orientation = QuaternionF.CreateRotationY(_yaw);
                return new Pose(position, orientation);
            }
        }

        /// <summary>
        /// _totalPitch and _totalYaw are _pitch and _yaw plus Weapon's static kicks, recomputed in
        /// UpdateOrientation; pitch is clamped to ±_pitchLimit there.
        /// </summary>
        private float _totalPitch;
        private float _totalYaw;
        private float _pitch;
        private float _pitchRecoil;
        private float _yawRecoil;
        /// <summary>
        /// Yaw-only rotation used in Update to turn the view-space move direction into world space.
        /// </summary>
        private QuaternionF _playerOrientationQuaternion;


        /// <summary>
        /// Direction of movement input in view space (Value between 0 and 1).
        /// </summary>
        private Vector3F _playerMovementDirection;
        /// <summary>
        /// Stick deflection after the response curve; below _walkThreshold Update sets it to zero,
        /// and strafing scales it by 0.7.
        /// </summary>
        private float _playerMovementMagnitude;



        private const float _playerAnimationSpeedFactor = 1f;
        /// <summary>
        /// Nonzero only in the frame the jump button is pressed; Update passes it to Move and
        /// resets it to zero on every other frame.
        /// </summary>
        private float _jumpVelocity;

        /// <summary>
        /// Exponents for the stick response curves: a half deflection becomes 0.5³ = 0.125 for
        /// looking and 0.5^2.5 ≈ 0.177 for moving.
        /// </summary>
        private const float _viewThumbStickMassagePowerFactor = 3f;
        private const float _movementThumbStickMassagePowerFactor = 2.5f;

        /// <summary>
        /// Curved move magnitude below 0.15 counts as standing still and below 0.6 as walking.
        /// _runThreshold is also used as the 0.6 speed factor while aiming and as the lower clamp
        /// of the look-speed zoom scale.
        /// </summary>
        private const float _walkThreshold = 0.15f;
        private const float _runThreshold = 0.6f;

        /// <summary>
        /// Widest field of view in radians (65°), used as every weapon's _zoomMin and as the
        /// reference for scaling look speed.
        /// </summary>
        private const float FOVZOOMOUT = 1.134464f;
        
        /// <summary>
        /// Pitch is kept within ±1.22 rad (about 70°) both before and after the weapon kick is
        /// added.
        /// </summary>
        private const float _pitchLimit = 1.22f;
        private const float _headYawLimit = 0.25f;
        private const float _torsoYawLimit = 0.55f;
        /// <summary>
        /// Accumulated recoil below this magnitude is snapped to zero so the decay ends.
        /// </summary>
        private const float _minRecoilMagnitude = 0.001f;
        // controls state
        private bool _crouched;
        /// <summary>
        /// Set when a jump starts and cleared only once the controller reports ground contact;
        /// while set, crouching is blocked and the lower body keeps the Jumping state.
        /// </summary>
        private bool _jumping;
        private bool _reloading;
        /// <summary>
        /// Both timers count milliseconds of game time from when the reload or swap began.
        /// </summary>
        private int _reloadTimer;
        private bool _swappingWeapons;
        /// <summary>
        /// _canFire is not read in this file.
        /// </summary>
        private int _swapWeaponTimer;
        private bool _canFire;

        public SceneObject _playerModel;

        /// <summary>
        /// Position change over the last frame, not per second; Update refreshes it only when the
        /// frame took longer than 0.01 s.
        /// </summary>
        public DigitalRune.Mathematics.Algebra.Vector3F _trueVelocity = new DigitalRune.Mathematics.Algebra.Vector3F();
        public Vector3F _lastFramePosition = new Vector3F();
        #endregion

        #region Player Data
        /// <summary>
        /// Each pack restores 50 health through Heal.
        /// </summary>
        public int _healthPacks = 1;
        public int _playerMoney = 100;
        #endregion

        /// <summary>
        /// Current field of view in radians; Update moves it between the current weapon's _zoomMax
        /// (narrow) and _zoomMin (wide) and copies it to the camera.
        /// </summary>
        public float _fov = FOVZOOMOUT;

        /// <summary>
        /// True while _hitmarkerTimer is under 300 ms.
        /// </summary>
        public bool _hitmarkerDisplay;
        /// <summary>
        /// Starts above HITMARKERTIMER so no hitmarker shows before the first hit; Update sets it
        /// to 0 when Fire returns true.
        /// </summary>
        private int _hitmarkerTimer = 351;
        private const int HITMARKERTIMER = 300;
        /// <summary>
        /// Counts Update calls since the last shot, not milliseconds; pad vibration stops after 5
        /// calls for semi-auto weapons and 2 for full-auto.
        /// </summary>
        private int vibrationTimer = 100;

        /// <summary>
        /// Target position in the world that the zombie targets
        /// </summary>
        public Vector3[] _zombieTargets = new Vector3[8];
        
        #region Contructor

        /// <summary>
        /// Builds everything that doesn't need the physics character: the tracer effect, the camera
        /// ray and the weapon list. Initialize must still run before the first Update.
        /// </summary>
        public Player(Game game, PlayerInput input, GameMainState gameState, Vector3 startposition) : base(game)
        {
            // The particle manager is fetched from the game state's renderer; passing true to
            // GetManager lets the lookup fail loudly if it is missing.
            ParticleSystemManager particleSystemManager = gameState.SunBurn.GetManager<ParticleSystemManager>(true);
            bulletParticles = new ParticleSystem();

            bulletParticles.Effect = new ParticleEffect
            {
                Emitters = new EmitterCollection()
                {
                    
                    new LineEmitter()
                    {
                        // Line emitter with zero length, so all seven particles per trigger leave
                        // one point; ShowFire later aims it by setting the world matrix and
                        // rotational axis.
                        ParticleTextureAssetPath = "bullet",
                        Budget = 200,
                        Term = 1f,
                        BlendMode = EmitterBlendMode.Add,
                        BillboardStyle = BillboardStyle.Cylindrical,
                        BillboardRotationalAxis = new Vector3(0f, 0f, 1f),
                        Length = 0f,
                        Rectilinear = true,
                        EmitBothWays = false,

                        ReleaseColour = new ColourRange()
                        {
                            Red = new Range(0.5f, 0.8f),
                            Green = new Range(0.2f, 0.35f),
                            Blue = new Range(0, 0)
                        },
                        ReleaseOpacity = 1f,
                        ReleaseQuantity = 7,
                        ReleaseRotation = new RotationRange()
                        {
                            Pitch = new Range(-MathHelper.ToRadians(80f),-MathHelper.ToRadians(80f)),
                            Yaw = new Range(-MathHelper.PiOver4, MathHelper.PiOver4)

                        },
                        ReleaseScale = (Range) 1f,
                        ReleaseSpeed = (Range) 200f,

                    }
                }
            };

            // The emitter must be initialised before Update calls its Update each frame.
            bulletParticles.Effect.Emitters[0].Initialise();

            // Submitted to the particle system manager to allow further interaction later
            particleSystemManager.SubmitParticleSystem(bulletParticles);

          
            // World is rotated 90° about Y here, but ShowFire overwrites it on every shot.
            bulletProxy = new ParticleEffectProxy(bulletParticles.Effect);
            bulletProxy.World = Matrix.Identity * Matrix.CreateRotationY(MathHelper.ToRadians(90));

            // The XNA vector is converted to the physics library's vector type used by the
            // character controller.
            _startPosition = (Vector3F) startposition;

            _playerInput = input;
            _gameState = gameState;

            _simulation = gameState.Simulation;

            // Unit ray along +Z; Update rewrites its origin, direction and length each frame
            // before testing it against the level mesh.
            _cameraRay = new RayShape(Vector3F.Zero, new Vector3F(0f, 0f, 1), 1f);
            _cameraRay.StopsAtFirstHit = true;
            _cameraRayObject = new GeometricObject(_cameraRay, Pose.Identity);
            // The ray gets its own collision group so the camera test can be kept apart from other
            // collision pairs.
            _cameraCollisionObject = new CollisionObject(_cameraRayObject)
            {
                CollisionGroup = (int) GameCollisionGroups.CameraRayTest
            };

            // Each block below overwrites every field of the same local before handing it to a new
            // Weapon, so a new entry must set all fields again. List order gives the indices: 0–4
            // pistols, 5–7 SMGs, 8–9 shotguns, 10–13 assault rifles, 14–15 sniper rifles.
            WeaponData hgun = new WeaponData();
            hgun._name = "M9";
            hgun._offset = new Vector3(-0.07f, 0.07f, 0.06f);
            hgun._weaponType = WeaponType.Pistol;
            hgun._firingType = WeaponFireType.SemiAuto;
            hgun._magazineSize = 15;
            hgun._bulletsPerShot = 1;
            hgun._scansPerBullet = 1;
            hgun._fireRate = 630;
            hgun._maxDamage = 40;
            hgun._minDamage = 20;
            hgun._maxDamageRange = 10;
            hgun._minDamageRange = 20;
            hgun._penatrationFactor = 0.25f;
            hgun._deathForce = 300;
            hgun._maxHipFireRadius = 67;
            hgun._minHipFireRadius = 28;
            hgun._hipFireResetSpeed = 70;
            hgun._hipFireSpreadPerFiring = 25;
            hgun._xRecoilMin = -25;
            hgun._xRecoilMax = 25;
            hgun._yRecoilMin = 15;
            hgun._yRecoilMax = 35;
            hgun._kickDecayRate = 350;
            hgun._centreSpeed = 70;
            hgun._zoomMax = MathHelper.ToRadians(55);
            hgun._zoomMin = FOVZOOMOUT;
            hgun._zoomRate = MathHelper.ToRadians(100);

            hgun._gunFireVolumeMax = 85;
            hgun._gunFireVolumeMin = 65;
            hgun._gunFirePitchMax = 10;
            hgun._gunFirePitchMin = -10;
            hgun._muzzleOffset = new Vector3(-1.2f, 2.2f, 7.5f);
            hgun._muzzleFlashSize = 1f;
            hgun._muzzleRandomAngle = true;
            //M9

            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Pistols/M9", hgun));
            
            //M1911

            hgun._name = "M1911";
            // Index 1 in the weapon list.
            hgun._offset = new Vector3(-0.05f, 0.07f, 0.06f);
            hgun._weaponType = WeaponType.Pistol;
            hgun._firingType = WeaponFireType.SemiAuto;
            hgun._magazineSize = 8;
            hgun._bulletsPerShot = 1;
            hgun._scansPerBullet = 1;
            hgun._fireRate = 500;
            hgun._maxDamage = 50;
            hgun._minDamage = 25;
            hgun._maxDamageRange = 12;
            hgun._minDamageRange = 20;
            hgun._penatrationFactor = 0.35f;
            hgun._deathForce = 600;
            hgun._maxHipFireRadius = 90;
            hgun._minHipFireRadius = 28;
            hgun._hipFireResetSpeed = 40;
            hgun._hipFireSpreadPerFiring = 20;
            hgun._xRecoilMin = -35;
            hgun._xRecoilMax = 35;
            hgun._yRecoilMin = 35;
            hgun._yRecoilMax = 55;
            hgun._kickDecayRate = 320;
            hgun._centreSpeed = 60;
            hgun._zoomMax = MathHelper.ToRadians(55);
            hgun._zoomMin = FOVZOOMOUT;
            hgun._zoomRate = MathHelper.ToRadians(100);

            hgun._gunFireVolumeMax = 85;
            hgun._gunFireVolumeMin = 65;
            hgun._gunFirePitchMax = 10;
            hgun._gunFirePitchMin = -10;
            hgun._muzzleOffset = new Vector3(-1f, 2.2f, 8.6f);
            hgun._muzzleFlashSize = 1f;
            hgun._muzzleRandomAngle = true;

            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Pistols/1911", hgun));
            //44 Mag

            hgun._name = "44MAG";
            hgun._offset = new Vector3(-0.07f, 0.04f, 0.08f);
            hgun._weaponType = WeaponType.Pistol;
            hgun._firingType = WeaponFireType.SemiAuto;
            hgun._magazineSize = 6;
            hgun._bulletsPerShot = 1;
            hgun._scansPerBullet = 1;
            hgun._fireRate = 400;
            hgun._maxDamage = 65;
            hgun._minDamage = 35;
            hgun._maxDamageRange = 20;
            hgun._minDamageRange = 25;
            hgun._penatrationFactor = 0.5f;
            hgun._deathForce = 900;
            hgun._maxHipFireRadius = 90;
            hgun._minHipFireRadius = 28;
            hgun._hipFireResetSpeed = 60;
            hgun._hipFireSpreadPerFiring = 25;
            hgun._xRecoilMin = -35;
            hgun._xRecoilMax = 35;
            hgun._yRecoilMin = 25;
            hgun._yRecoilMax = 45;
            hgun._kickDecayRate = 245;
            hgun._centreSpeed = 50;
            hgun._zoomMax = MathHelper.ToRadians(55);
            hgun._zoomMin = FOVZOOMOUT;
            hgun._zoomRate = MathHelper.ToRadians(100);

            hgun._gunFireVolumeMax = 85;
            hgun._gunFireVolumeMin = 65;
            hgun._gunFirePitchMax = 10;
            hgun._gunFirePitchMin = -10;
            hgun._muzzleOffset = new Vector3(-1.2f, 2.8f, 10.1f);
            hgun._muzzleFlashSize = 1.2f;
            hgun._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Pistols/44Combat", hgun));
            //P93B

            hgun._name = "P93B";
            hgun._offset = new Vector3(-0.07f, 0.07f, 0.06f);
            hgun._weaponType = WeaponType.Pistol;
            hgun._firingType = WeaponFireType.SemiAuto;
            hgun._magazineSize = 21;
            hgun._bulletsPerShot = 3;
            hgun._scansPerBullet = 1;
            hgun._fireRate = 450;
            hgun._maxDamage = 40;
            hgun._minDamage = 30;
            hgun._maxDamageRange = 12;
            hgun._minDamageRange = 16;
            hgun._penatrationFactor = 0.25f;
            hgun._deathForce = 500;
            hgun._maxHipFireRadius = 79;
            hgun._minHipFireRadius = 28;
            hgun._hipFireResetSpeed = 60;
            hgun._hipFireSpreadPerFiring = 20;
            hgun._xRecoilMin = -25;
            hgun._xRecoilMax = 25;
            hgun._yRecoilMin = 25;
            hgun._yRecoilMax = 45;
            hgun._kickDecayRate = 250;
            hgun._centreSpeed = 50;
            hgun._zoomMax = MathHelper.ToRadians(55);
            hgun._zoomMin = FOVZOOMOUT;
            hgun._zoomRate = MathHelper.ToRadians(100);

            hgun._gunFireVolumeMax = 85;
            hgun._gunFireVolumeMin = 65;
            hgun._gunFirePitchMax = 10;
            hgun._gunFirePitchMin = -10;
            hgun._muzzleOffset = new Vector3(-1.3f, 2.8f, 9.2f);
            hgun._muzzleFlashSize = 1f;
            hgun._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Pistols/93R", hgun));
            //Artic Eagle

            hgun._name = "Artic Eagle";
            hgun._offset = new Vector3(-0.07f, 0.07f, 0.06f);
            hgun._weaponType = WeaponType.Pistol;
            hgun._firingType = WeaponFireType.SemiAuto;
            hgun._magazineSize = 7;
            hgun._bulletsPerShot = 1;
            hgun._scansPerBullet = 1;
            hgun._fireRate = 630;
            hgun._maxDamage = 90;
            hgun._minDamage = 35;
            hgun._maxDamageRange = 15;
            hgun._minDamageRange = 20;
            hgun._penatrationFactor = 0.65f;
            hgun._deathForce = 1200;
            hgun._maxHipFireRadius = 101;
            hgun._minHipFireRadius = 34;
            hgun._hipFireResetSpeed = 40;
            hgun._hipFireSpreadPerFiring = 35;
            hgun._xRecoilMin = -25;
            hgun._xRecoilMax = 60;
            hgun._yRecoilMin = 45;
            hgun._yRecoilMax = 65;
            hgun._kickDecayRate = 225;
            hgun._centreSpeed = 45;
            hgun._zoomMax = MathHelper.ToRadians(35);
            hgun._zoomMin = FOVZOOMOUT;
            hgun._zoomRate = MathHelper.ToRadians(200);

            hgun._gunFireVolumeMax = 85;
            hgun._gunFireVolumeMin = 65;
            hgun._gunFirePitchMax = 10;
            hgun._gunFirePitchMin = -10;
            hgun._muzzleOffset = new Vector3(-1.3f, 2.6f, 9.3f);
            hgun._muzzleFlashSize = 1.5f;
            hgun._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Pistols/XIX_Pistol_Scoped", hgun));


            //MP5 Subs
            //SMG5

            WeaponData smg = new WeaponData();
            // Index 5, the lowest index SetWeapons accepts as a primary; these SMGs are typed
            // Rifle, so they use the rifle animations.
            smg._name = "SMG5";
            smg._offset = new Vector3(-0.02f, 0.07f, 0.08f);
            smg._weaponType = WeaponType.Rifle;
            smg._firingType = WeaponFireType.FullAuto;
            smg._magazineSize = 30;
            smg._bulletsPerShot = 1;
            smg._scansPerBullet = 1;
            smg._fireRate = 800;
            smg._maxDamage = 45;
            smg._minDamage = 20;
            smg._maxDamageRange = 12;
            smg._minDamageRange = 20;
            smg._penatrationFactor = 0.35f;
            smg._deathForce = 400;
            smg._maxHipFireRadius = 79;
            smg._minHipFireRadius = 34;
            smg._hipFireResetSpeed = 40;
            smg._hipFireSpreadPerFiring = 6;
            smg._xRecoilMin = -70;
            smg._xRecoilMax = 80;
            smg._yRecoilMin = -30;
            smg._yRecoilMax = 70;
            smg._kickDecayRate = 1350;
            smg._centreSpeed = 280;
            smg._zoomMax = MathHelper.ToRadians(55);
            smg._zoomMin = FOVZOOMOUT;
            smg._zoomRate = MathHelper.ToRadians(100);

            smg._gunFireVolumeMax = 85;
            smg._gunFireVolumeMin = 65;
            smg._gunFirePitchMax = 10;
            smg._gunFirePitchMin = -10;
            smg._muzzleOffset = new Vector3(-2f, 2.9f, 18.3f);
            smg._muzzleFlashSize = 1.9f;
            smg._muzzleRandomAngle = true;

            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Smgs/Mp5", smg));
            //SMG10

            smg._name = "SMG10";
            smg._offset = new Vector3(-0.05f, 0.07f, 0.05f);
            smg._weaponType = WeaponType.Rifle;
            smg._firingType = WeaponFireType.FullAuto;
            smg._magazineSize = 32;
            smg._bulletsPerShot = 1;
            smg._scansPerBullet = 1;
            smg._fireRate = 950;
            smg._maxDamage = 35;
            smg._minDamage = 20;
            smg._maxDamageRange = 10;
            smg._minDamageRange = 12;
            smg._penatrationFactor = 0.2f;
            smg._deathForce = 600;
            smg._maxHipFireRadius = 56;
            smg._minHipFireRadius = 22;
            smg._hipFireResetSpeed = 45;
            smg._hipFireSpreadPerFiring = 5;
            smg._xRecoilMin = -40;
            smg._xRecoilMax = 40;
            smg._yRecoilMin = -40;
            smg._yRecoilMax = 75;
            smg._kickDecayRate = 1250;
            smg._centreSpeed = 275;
            smg._zoomMax = MathHelper.ToRadians(55);
            smg._zoomMin = FOVZOOMOUT;
            smg._zoomRate = MathHelper.ToRadians(100);

            smg._gunFireVolumeMax = 85;
            smg._gunFireVolumeMin = 65;
            smg._gunFirePitchMax = 10;
            smg._gunFirePitchMin = -10;
            smg._muzzleOffset = new Vector3(-0.6f, 2.1f, 17f);
            smg._muzzleFlashSize = 0.7f;
            smg._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Smgs/Ingram_Suppressed", smg));
            //SMG90

            smg._name = "SMG90";
            smg._offset = new Vector3(-0.09f, 0.08f, 0.07f);
            smg._weaponType = WeaponType.Rifle;
            smg._firingType = WeaponFireType.FullAuto;
            smg._magazineSize = 50;
            smg._bulletsPerShot = 1;
            smg._scansPerBullet = 1;
            smg._fireRate = 925;
            smg._maxDamage = 50;
            smg._minDamage = 25;
            smg._maxDamageRange = 20;
            smg._minDamageRange = 25;
            smg._penatrationFactor = 0.35f;
            smg._deathForce = 550;
            smg._maxHipFireRadius = 67;
            smg._minHipFireRadius = 22;
            smg._hipFireResetSpeed = 40;
            smg._hipFireSpreadPerFiring = 6;
            smg._xRecoilMin = -60;
            smg._xRecoilMax = 70;
            smg._yRecoilMin = -30;
            smg._yRecoilMax = 60;
            smg._kickDecayRate = 1300;
            smg._centreSpeed = 270;
            smg._zoomMax = MathHelper.ToRadians(55);
            smg._zoomMin = FOVZOOMOUT;
            smg._zoomRate = MathHelper.ToRadians(100);

            smg._gunFireVolumeMax = 85;
            smg._gunFireVolumeMin = 65;
            smg._gunFirePitchMax = 10;
            smg._gunFirePitchMin = -10;
            smg._muzzleOffset = new Vector3(-1.9f, 1.5f, 10.3f);
            smg._muzzleFlashSize = 1.5f;
            smg._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Smgs/P90", smg));

            //Shotguns
            //Swat Shotgun
            WeaponData shotgun = new WeaponData();
             
            // Index 8, the default primary; shotgun weapons skip tracers in ShowFire and the
            // sustained vibration in Update, and they fall back to rifle clips in the animation
            // switches.
            shotgun._name = "Swat Shotgun";
            shotgun._offset = new Vector3(-0.06f, 0.03f, 0.07f);
            shotgun._weaponType = WeaponType.Shotgun;
            shotgun._firingType = WeaponFireType.SemiAuto;
            shotgun._magazineSize = 4;
            shotgun._bulletsPerShot = 1;
            shotgun._scansPerBullet = 8;
            shotgun._fireRate = 60;
            shotgun._maxDamage = 50;
            shotgun._minDamage = 0;
            shotgun._maxDamageRange = 10;
            shotgun._minDamageRange = 20;
            shotgun._penatrationFactor = 0.5f;
            shotgun._deathForce = 1500;
            shotgun._maxHipFireRadius = 67;
            shotgun._minHipFireRadius = 45;
            shotgun._hipFireResetSpeed = 25;
            shotgun._hipFireSpreadPerFiring = 20;
            shotgun._xRecoilMin = 50;
            shotgun._xRecoilMax = 85;
            shotgun._yRecoilMin = 80;
            shotgun._yRecoilMax = 100;
            shotgun._kickDecayRate = 400;
            shotgun._centreSpeed = 40;
            shotgun._zoomMax = MathHelper.ToRadians(55);
            shotgun._zoomMin = FOVZOOMOUT;
            shotgun._zoomRate = MathHelper.ToRadians(100);

            shotgun._gunFireVolumeMax = 85;
            shotgun._gunFireVolumeMin = 65;
            shotgun._gunFirePitchMax = 10;
            shotgun._gunFirePitchMin = -10;
            shotgun._muzzleOffset = new Vector3(-1.6f, 2.9f, 23.1f);
            shotgun._muzzleFlashSize = 2f;
            shotgun._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Shotguns/MCS870", shotgun));
            //Auto Shotgun


            shotgun._name = "Auto Shotgun";
            shotgun._offset = new Vector3(-0.05f, 0.07f, 0.07f);
            shotgun._weaponType = WeaponType.Shotgun;
            shotgun._firingType = WeaponFireType.FullAuto;
            shotgun._magazineSize = 16;
            shotgun._bulletsPerShot = 1;
            shotgun._scansPerBullet = 8;
            shotgun._fireRate = 450;
            shotgun._maxDamage = 40;
            shotgun._minDamage = 0;
            shotgun._maxDamageRange = 8;
            shotgun._minDamageRange = 12;
            shotgun._penatrationFactor = 0.25f;
            shotgun._deathForce = 1200;
            shotgun._maxHipFireRadius = 90;
            shotgun._minHipFireRadius = 56;
            shotgun._hipFireResetSpeed = 40;
            shotgun._hipFireSpreadPerFiring = 30;
            shotgun._xRecoilMin = -25;
            shotgun._xRecoilMax = 35;
            shotgun._yRecoilMin = 50;
            shotgun._yRecoilMax = 60;
            shotgun._kickDecayRate = 300;
            shotgun._centreSpeed = 75;
            shotgun._zoomMax = MathHelper.ToRadians(55);
            shotgun._zoomMin = FOVZOOMOUT;
            shotgun._zoomRate = MathHelper.ToRadians(100);

            shotgun._gunFireVolumeMax = 85;
            shotgun._gunFireVolumeMin = 65;
            shotgun._gunFirePitchMax = 10;
            shotgun._gunFirePitchMin = -10;
            shotgun._muzzleOffset = new Vector3(-2.2f, 2.6f, 17.9f);
            shotgun._muzzleFlashSize = 2.4f;
            shotgun._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/Shotguns/MK3A1_Jackhammer", shotgun));
            //Assualt Rifles

            //M16
            WeaponData ar = new WeaponData();
            // Index 10; like P93B it is semi-auto with three bullets per shot.
            ar._name = "M16";
            ar._offset = new Vector3(-0.04f, 0.05f, 0.04f);
            ar._weaponType = WeaponType.Rifle;
            ar._firingType = WeaponFireType.SemiAuto;
            ar._magazineSize = 30;
            ar._bulletsPerShot = 3;
            ar._scansPerBullet = 1;
            ar._fireRate = 450;
            ar._maxDamage = 60;
            ar._minDamage = 30;
            ar._maxDamageRange = 30;
            ar._minDamageRange = 35;
            ar._penatrationFactor = 0.65f;
            ar._deathForce = 700;
            ar._maxHipFireRadius = 80;
            ar._minHipFireRadius = 28;
            ar._hipFireResetSpeed = 22;
            ar._hipFireSpreadPerFiring = 15;
            ar._xRecoilMin = -45;
            ar._xRecoilMax = 45;
            ar._yRecoilMin = -5;
            ar._yRecoilMax = 60;
            ar._kickDecayRate = 420;
            ar._centreSpeed = 20;
            ar._zoomMax = MathHelper.ToRadians(50);
            ar._zoomMin = FOVZOOMOUT;
            ar._zoomRate = MathHelper.ToRadians(100);

            ar._gunFireVolumeMax = 85;
            ar._gunFireVolumeMin = 65;
            ar._gunFirePitchMax = 10;
            ar._gunFirePitchMin = -10;
            ar._muzzleOffset = new Vector3(-0.9f, 2.7f, 27.9f);
            ar._muzzleFlashSize = 2f;
            ar._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/AssualtRifles/M16A4", ar));
            //M4

            ar._name = "M4";
            ar._offset = new Vector3(-0.04f, 0.05f, 0.04f);
            ar._weaponType = WeaponType.Rifle;
            ar._firingType = WeaponFireType.FullAuto;
            ar._magazineSize = 30;
            ar._bulletsPerShot = 1;
            ar._scansPerBullet = 1;
            ar._fireRate = 855;
            ar._maxDamage = 45;
            ar._minDamage = 20;
            ar._maxDamageRange = 25;
            ar._minDamageRange = 30;
            ar._penatrationFactor = 0.45f;
            ar._deathForce = 600;
            ar._maxHipFireRadius = 80;
            ar._minHipFireRadius = 40;
            ar._hipFireResetSpeed = 35;
            ar._hipFireSpreadPerFiring = 10;
            ar._xRecoilMin = -40;
            ar._xRecoilMax = 40;
            ar._yRecoilMin = -30;
            ar._yRecoilMax = 50;
            ar._kickDecayRate = 1500;
            ar._centreSpeed = 120;
            ar._zoomMax = MathHelper.ToRadians(50);
            ar._zoomMin = FOVZOOMOUT;
            ar._zoomRate = MathHelper.ToRadians(100);

            ar._gunFireVolumeMax = 85;
            ar._gunFireVolumeMin = 65;
            ar._gunFirePitchMax = 10;
            ar._gunFirePitchMin = -10;
            ar._muzzleOffset = new Vector3(-0.9f, 2.8f, 18.4f);
            ar._muzzleFlashSize = 1.8f;
            ar._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/AssualtRifles/M4CQBR", ar));
            //AK74

            ar._name = "AK74";
            ar._offset = new Vector3(-0.03f, 0.05f, 0.05f);
            ar._weaponType = WeaponType.Rifle;
            ar._firingType = WeaponFireType.FullAuto;
            ar._magazineSize = 40;
            ar._bulletsPerShot = 1;
            ar._scansPerBullet = 1;
            ar._fireRate = 750;
            ar._maxDamage = 60;
            ar._minDamage = 30;
            ar._maxDamageRange = 30;
            ar._minDamageRange = 35;
            ar._penatrationFactor = 0.7f;
            ar._deathForce = 800;
            ar._maxHipFireRadius = 90;
            ar._minHipFireRadius = 40;
            ar._hipFireResetSpeed = 35;
            ar._hipFireSpreadPerFiring = 10;
            ar._xRecoilMin = -45;
            ar._xRecoilMax = 45;
            ar._yRecoilMin = -20;
            ar._yRecoilMax = 65;
            ar._kickDecayRate = 1500;
            ar._centreSpeed = 90;
            ar._zoomMax = MathHelper.ToRadians(50);
            ar._zoomMin = FOVZOOMOUT;
            ar._zoomRate = MathHelper.ToRadians(100);

            ar._gunFireVolumeMax = 85;
            ar._gunFireVolumeMin = 65;
            ar._gunFirePitchMax = 10;
            ar._gunFirePitchMin = -10;
            ar._muzzleOffset = new Vector3(-1.2f, 2.7f, 28.8f);
            ar._muzzleFlashSize = 2.5f;
            ar._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/AssualtRifles/AK74M", ar));
            //L85

            ar._name = "British Bullpup";
            ar._offset = new Vector3(-0.01f, 0.06f, 0.07f);
            ar._weaponType = WeaponType.Rifle;
            ar._firingType = WeaponFireType.FullAuto;
            ar._magazineSize = 30;
            ar._bulletsPerShot = 1;
            ar._scansPerBullet = 1;
            ar._fireRate = 900;
            ar._maxDamage = 50;
            ar._minDamage = 30;
            ar._maxDamageRange = 30;
            ar._minDamageRange = 35;
            ar._penatrationFactor = 0.5f;
            ar._deathForce = 500;
            ar._maxHipFireRadius = 67;
            ar._minHipFireRadius = 34;
            ar._hipFireResetSpeed = 35;
            ar._hipFireSpreadPerFiring = 10;
            ar._xRecoilMin = -30;
            ar._xRecoilMax = 30;
            ar._yRecoilMin = -30;
            ar._yRecoilMax = 50;
            ar._kickDecayRate = 1500;
            ar._centreSpeed = 80;
            ar._zoomMax = MathHelper.ToRadians(35);
            ar._zoomMin = FOVZOOMOUT;
            ar._zoomRate = MathHelper.ToRadians(200);

            ar._gunFireVolumeMax = 85;
            ar._gunFireVolumeMin = 65;
            ar._gunFirePitchMax = 10;
            ar._gunFirePitchMin = -10;
            ar._muzzleOffset = new Vector3(-2.3f, 2.9f, 19.8f);
            ar._muzzleFlashSize = 2f;
            ar._muzzleRandomAngle = true;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/AssualtRifles/L85A1", ar));


            //SNIPER RIFLES
            WeaponData sn = new WeaponData();
            // Sniper entries zoom to 15° at 300° per second, reaching full zoom in about 0.17 s,
            // and use a fixed muzzle flash angle.
            sn._name = "Swat Sniper Rifle";
            sn._offset = new Vector3(-0.04f, 0.07f, 0.05f);
            sn._weaponType = WeaponType.Rifle;
            sn._firingType = WeaponFireType.SemiAuto;
            sn._magazineSize = 20;
            sn._bulletsPerShot = 1;
            sn._scansPerBullet = 1;
            sn._fireRate = 500;
            sn._maxDamage = 120;
            sn._minDamage = 50;
            sn._maxDamageRange = 40;
            sn._minDamageRange = 50;
            sn._penatrationFactor = 0.8f;
            sn._deathForce = 1100;
            sn._maxHipFireRadius = 171;
            sn._minHipFireRadius = 67;
            sn._hipFireResetSpeed = 30;
            sn._hipFireSpreadPerFiring = 50;
            sn._xRecoilMin = -60;
            sn._xRecoilMax = -10;
            sn._yRecoilMin = 30;
            sn._yRecoilMax = 60;
            sn._kickDecayRate = 450;
            sn._centreSpeed = 25;
            sn._zoomMax = MathHelper.ToRadians(15);
            sn._zoomMin = FOVZOOMOUT;
            sn._zoomRate = MathHelper.ToRadians(300);

            sn._gunFireVolumeMax = 85;
            sn._gunFireVolumeMin = 65;
            sn._gunFirePitchMax = 10;
            sn._gunFirePitchMin = -10;
            sn._muzzleOffset = new Vector3(-1f, 2.2f, 28.9f);
            sn._muzzleFlashSize = 2f;
            sn._muzzleRandomAngle = false;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/SniperRifles/MSG90", sn));
            //50 Cal Sniper

            sn._name = "50Cal Sniper";
            sn._offset = new Vector3(-0.02f, 0.02f, 0.1f);
            sn._weaponType = WeaponType.Rifle;
            sn._firingType = WeaponFireType.SemiAuto;
            sn._magazineSize = 10;
            sn._bulletsPerShot = 1;
            sn._scansPerBullet = 1;
            sn._fireRate = 350;
            sn._maxDamage = 350;
            sn._minDamage = 100;
            sn._maxDamageRange = 50;
            sn._minDamageRange = 80;
            sn._penatrationFactor = 0.9f;
            sn._deathForce = 2200;
            sn._maxHipFireRadius = 171;
            sn._minHipFireRadius = 79;
            sn._hipFireResetSpeed = 25;
            sn._hipFireSpreadPerFiring = 50;
            sn._xRecoilMin = 45;
            sn._xRecoilMax = 95;
            sn._yRecoilMin = 75;
            sn._yRecoilMax = 110;
            sn._kickDecayRate = 330;
            sn._centreSpeed = 17;
            sn._zoomMax = MathHelper.ToRadians(15);
            sn._zoomMin = FOVZOOMOUT;
            sn._zoomRate = MathHelper.ToRadians(300);

            sn._gunFireVolumeMax = 85;
            sn._gunFireVolumeMin = 65;
            sn._gunFirePitchMax = 10;
            sn._gunFirePitchMin = -10;
            sn._muzzleOffset = new Vector3(-1.1f, 2.8f, 33.6f);
            sn._muzzleFlashSize = 3f;
            sn._muzzleRandomAngle = false;
            _weaponList.Add(new Weapon(game, gameState, input, "Models/Guns/SniperRifles/LRSR", sn));

            //Primary and Secondary Declarations
            _primary = _weaponList[_primaryWeaponIndex];
            // A Weapon is created for each of the sixteen entries, but only the primary is made
            // visible here; the secondary stays as the Weapon class leaves it until swapped in.
            _seconday = _weaponList[_secondaryWeaponIndex];

            
            _currentWeaponObject = _primary;
            // Sets the animation weapon type so the first clip selection matches the shotgun
            // primary (rifle clips).
            _currentPlayerWeaponType = _currentWeaponObject._weaponData._weaponType;
            _currentWeaponObject._weaponSceneObject.Visibility =
            ObjectVisibility.RenderedAndCastShadows;

            // Called once on the starting weapon; SetWeapons and swaps call SwapIn instead.
            _currentWeaponObject.SetReloadSound();

        }
        #endregion

        #region Reset and Level Set
        /// <summary>
        /// Restores start position, base pitch, yaw and full health; kick, recoil and other state
        /// are left as they are.
        /// </summary>
        public void Reset()
        {
            CharacterController.Position = _startPosition;
            _pitch = 0;
            _yaw = MathHelper.Pi;
            _health = 100;
        }

        /// <summary>
        /// Same as Reset except that health is kept.
        /// </summary>
        public void LevelSet()
        {
            CharacterController.Position = _startPosition;
            _pitch = 0;
            _yaw = MathHelper.Pi;
        }
        #endregion

        #region Initialise Methods

        public override void Initialize()
        {
            // Create and initialize the character controller.
            CharacterController = new KinematicCharacterController(_simulation);
            // Continuous collision detection keeps the fast-moving kinematic body from passing
            // through thin geometry between steps.
            CharacterController.Body.CcdEnabled = true;
            CharacterController.Position = _startPosition;
            CharacterController.Gravity = 10;

            // Modify force fields so that the virtual character is not influenced by them.
            var aoe = new GlobalAreaOfEffect { Exclude = (body) => body == CharacterController.Body };
            // The world's first Gravity and Damping effects are told to skip the character body,
            // because the controller applies its own gravity of 10. First() throws if the
            // simulation has no such effect.
            _simulation.ForceEffects.OfType<Gravity>().First().AreaOfEffect = aoe;
            _simulation.ForceEffects.OfType<Damping>().First().AreaOfEffect = aoe;

            // Assign "Player" collision group.
            CharacterController.CollisionGroup = (int)GameCollisionGroups.Player;

            // Set size of collision object, similar to the size of the character model.
            CharacterController.Width = 0.6f;

            // Set a UniformMaterial for the character controller. This physics material defines 
            // the physical surface properties, such as the coefficient of friction.
            CharacterController.Body.Material = new UniformMaterial()
            {
                Restitution = 0.1f,
                StaticFriction = 0.01f,
                DynamicFriction = 0.5f
            };

            // The model is submitted to the scene manager with automatic updates; bone poses are
            // pushed into it each frame by AnimatePlayer.
            _playerCharacterModel = Game.Content.Load<SkinnedModel>("Models/Characters/Swat");
            _playerModel = new SceneObject(_playerCharacterModel.Model);
            _playerModel.UpdateType = UpdateType.Automatic;
            Application.SunBurn.ObjectManager.Submit(_playerModel);

            // Two controllers run on the same skeleton: the lower one drives legs and hips, the
            // upper one drives spine, arms and head, and AnimatePlayer merges them.
            _animationControllerLowerBody = new AnimationController(_playerCharacterModel.SkeletonBones);
            _animationControllerLowerBody.TranslationInterpolation = InterpolationMode.Linear;
            _animationControllerLowerBody.OrientationInterpolation = InterpolationMode.Spherical;
            _animationControllerLowerBody.ScaleInterpolation = InterpolationMode.Linear;
            _animationControllerLowerBody.LoopEnabled = true;
            _animationControllerLowerBody.StartClip(_playerCharacterModel.AnimationClips["IdlePistol"]);

            _animationControllerUpperBody = new AnimationController(_playerCharacterModel.SkeletonBones);
            _animationControllerUpperBody.TranslationInterpolation = InterpolationMode.Linear;
            _animationControllerUpperBody.OrientationInterpolation = InterpolationMode.Spherical;
            _animationControllerUpperBody.ScaleInterpolation = InterpolationMode.Linear;
            _animationControllerUpperBody.LoopEnabled = true;
            // The upper controller starts on the lower one's clip, IdlePistol, so both halves
            // begin in step.
            _animationControllerUpperBody.StartClip(_animationControllerLowerBody.AnimationClip);

            #region Assign Bone Values
            // Names must match the skeleton exactly; the FIRESPOT bone anchors the held weapon,
            // and the unnamed bones mark the hand ends that bound the upper body range.
            _firespotBoneIndex = _playerCharacterModel.SkeletonBones["FIRESPOT"].Index;

            _higherTorsoBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_Spine1"].Index;

            _lowerTorsoBoneIndex = _playerCharacterModel.SkeletonBones["_no_name_1"].Index;

            _headBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_Head"].Index;

            _leftHandBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_L_Hand"].Index; ;
            _rightHandBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_R_Hand"].Index; ;

            _leftSholderBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_L_UpperArm"].Index;
            _leftHandEndBoneIndex = _playerCharacterModel.SkeletonBones["_no_name_14"].Index;

            _rightSholderBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_R_UpperArm"].Index;
            _rightHandEndBoneIndex = _playerCharacterModel.SkeletonBones["_no_name_21"].Index;

            _leftThighBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_L_Thigh"].Index;
            _rightThighBoneIndex = _playerCharacterModel.SkeletonBones["Bip01_R_Thigh"].Index;

            #endregion

            // Targets start at the player's position and are spread into a ring by every Update.
            for (int i = 0; i < 8; i++)
            {
                _zombieTargets[i] = new Vector3(Pose.Position.X, Pose.Position.Y,Pose.Position.Z);
            }




            // The base call runs last, after the controller and model exist.
            base.Initialize();
        }
        #endregion

        #region Animation Methods
        /// <summary>
        /// Crossfades the lower body to a clip chosen by lower state and weapon type. A change is
        /// applied only when the state differs from the last applied one and at least 100 ms have
        /// passed since the previous switch.
        /// </summary>
        private void SelectLowerBodyAnimation(ref GameTime gameTime)
        {
            // The counter grows only on this early-return path. Example: a switch at 0 ms, then a
            // new state 40 ms later is deferred; if the state returns before 100 ms pass, no
            // crossfade happens at all.
            if (_currentAnimationStateLowerBody == _lastAnimationStateLowerBody || _lowerBodyAnimationCoolDown < 100)
            {
                _lowerBodyAnimationCoolDown += gameTime.ElapsedGameTime.Milliseconds;
                return;
            }
            _lastAnimationStateLowerBody = _currentAnimationStateLowerBody;
            _lowerBodyAnimationCoolDown = 0;


            // Looping is restored on every switch because the Jumping and Death cases turn it off.
            _animationControllerLowerBody.LoopEnabled = true;
            switch (_currentAnimationStateLowerBody)
            {


                case AnimationStateLowerBody.Idle:


                    // Shotguns reuse rifle clips; weapon types without a case here (MachineGun,
                    // Rocket) get no crossfade, though the state is still recorded as applied.
                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["IdleUnarmed"],_crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["IdlePistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["IdleRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["IdleRifle"], _crossFadeTime);
                            break;
                            
                    }
                    break;
                case AnimationStateLowerBody.CrouchIdle:
                     switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["CrouchIdleUnarmed"], _crossFadeTime);
                            break; 
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchIdlePistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchIdleRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchIdleRifle"], _crossFadeTime);
                            break;       
                    }
                    break;
                case AnimationStateLowerBody.Walking:
                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["WalkUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["WalkPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["WalkRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["WalkRifle"], _crossFadeTime);
                            break;
                    }
                    break;
                case AnimationStateLowerBody.CrouchWalk:
                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkRifle"], _crossFadeTime);
                            break;
                    }
                    break;
                case AnimationStateLowerBody.Running:
                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["RunUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["RunPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["RunRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["RunRifle"], _crossFadeTime);
                            break;
                    }
                    break;
                // Crouch running reuses the crouch walk clips.
                case AnimationStateLowerBody.CrouchRun:
                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["CrouchWalkRifle"], _crossFadeTime);
                            break;
                    }
                    break;
                case AnimationStateLowerBody.StrafeLeft:
                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["StrafeLeftUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["StrafeLeftPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["StrafeLeftRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["StrafeLeftRifle"], _crossFadeTime);
                            break;
                    }
                        break;
                case AnimationStateLowerBody.StrafeRight:
                        switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["StrafeRightUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["StrafeRightPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["StrafeRightRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["StrafeRightRifle"], _crossFadeTime);
                            break;
                    }
                        break;
                // Climb uses one clip regardless of weapon type.
                case AnimationStateLowerBody.Climb:
                        _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["ClimbLadder"], _crossFadeTime);
                        break;
                // Jump and death clips play once and then hold instead of looping.
                case AnimationStateLowerBody.Jumping:
                        _animationControllerLowerBody.LoopEnabled = false;
                        _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["Jump"], _crossFadeTime);
                        break;
                case AnimationStateLowerBody.DeathBackwards:
                        _animationControllerLowerBody.LoopEnabled = false;
                        _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["DeathBackwards"], _crossFadeTime);
                        break;
                case AnimationStateLowerBody.DeathForwards:
                        _animationControllerLowerBody.LoopEnabled = false;
                        _animationControllerLowerBody.CrossFade(_playerCharacterModel.AnimationClips["DeathForwards"], _crossFadeTime);
                        break;
                // Any state without a case falls back to the unarmed idle clip.
                default:
                        _animationControllerLowerBody.CrossFade( _playerCharacterModel.AnimationClips["IdleUnarmed"], _crossFadeTime);
                        break;
            }
        }

        /// <summary>
        /// Same gate and crossfade scheme as the lower body, applied to the upper controller and
        /// the upper body state.
        /// </summary>
        private void SelectUpperBodyAnimation(ref GameTime gameTime)
        {
            if (_currentAnimationStateUpperBody == _lastAnimationStateUpperBody || _upperBodyAnimationCoolDown < 100)
            {
                _upperBodyAnimationCoolDown += gameTime.ElapsedGameTime.Milliseconds;
                return;
            }
            _lastAnimationStateUpperBody = _currentAnimationStateUpperBody;
            _upperBodyAnimationCoolDown = 0;
            _animationControllerUpperBody.LoopEnabled = true;
            switch (_currentAnimationStateUpperBody)
            {
                case AnimationStateUpperBody.Idle:

                    switch (_currentPlayerWeaponType)
                    {
                        case WeaponType.Unarmed:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["IdleUnarmed"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["IdlePistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["IdleRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["IdleRifle"], _crossFadeTime);
                            break;
                    }
                    break;
                case AnimationStateUpperBody.Reloading:
                    switch (_currentPlayerWeaponType)
                    {
                        // Unarmed reload borrows the pistol reload clip.
                        case WeaponType.Unarmed:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ReloadPistol"], _crossFadeTime);
                            break;
                           
                        case WeaponType.Pistol:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ReloadPistol"], _crossFadeTime);
                            break;
                        case WeaponType.Rifle:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ReloadRifle"], _crossFadeTime);
                            break;
                        case WeaponType.Shotgun:
                            _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ReloadRifle"], _crossFadeTime);
                            break;
                    }
                    break;
                // Swapping plays the pistol reload clip for every weapon type.
                case AnimationStateUpperBody.Swapping:
                     _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ReloadPistol"], _crossFadeTime);
                     break;
                case AnimationStateUpperBody.Climb:
                   
                    _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ClimbLadder"], _crossFadeTime);
                    break;
                case AnimationStateUpperBody.ThrowGrenade:
                    _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["ThrowGrenade"], _crossFadeTime);
                    break;
                case AnimationStateUpperBody.DeathBackwards:
                    _animationControllerUpperBody.LoopEnabled = false;
                    _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["DeathBackwards"], _crossFadeTime);
                    break;
                case AnimationStateUpperBody.DeathForwards:
                    _animationControllerUpperBody.LoopEnabled = false;
                    _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["DeathForwards"], _crossFadeTime);
                    break;
                default:
                    _animationControllerUpperBody.CrossFade( _playerCharacterModel.AnimationClips["IdleUnarmed"], _crossFadeTime);
                    break;
            }
        }


       
        /// <summary>
        /// Advances both controllers with their bone overrides, then copies the upper controller's
        /// spine-to-hand bones into the lower controller's array, shifted onto the lower torso, and
        /// hands that array to the model.
        /// </summary>
        public void AnimatePlayer(ref GameTime gameTime)
        {
            _animationControllerLowerBody.Speed = _playerAnimationSpeedFactor;
            // The view pitch is passed as the yaw argument and the negated torso angle as roll;
            // which bone axes these turn depends on the skeleton's local frames. The same override
            // is set on both controllers so their torsos agree.
            _animationControllerLowerBody.SetBoneController(_higherTorsoBoneIndex, Quaternion.CreateFromYawPitchRoll(_totalPitch, 0f, -_torsoRotationAngle));
            _animationControllerLowerBody.Update(gameTime.ElapsedGameTime, Matrix.Identity);

            _animationControllerUpperBody.Speed = _playerAnimationSpeedFactor;
            _animationControllerUpperBody.SetBoneController(_higherTorsoBoneIndex, Quaternion.CreateFromYawPitchRoll(_totalPitch, 0f, -_torsoRotationAngle));
            // Only the upper controller gets head and hand overrides, since those bones are taken
            // from it below.
            _animationControllerUpperBody.SetBoneController(_headBoneIndex, Quaternion.CreateFromYawPitchRoll(0f, 0f, -_headRotationAngle));
            _animationControllerUpperBody.SetBoneController(_leftHandBoneIndex, Quaternion.CreateFromYawPitchRoll(_handRecoilAngle, 0f, 0f));
            _animationControllerUpperBody.SetBoneController(_rightHandBoneIndex, Quaternion.CreateFromYawPitchRoll(_handRecoilAngle, 0f, 0f));
            _animationControllerUpperBody.Update(gameTime.ElapsedGameTime, Matrix.Identity);

            // Each controller's torso sits where its own clip puts it; this offset moves the upper
            // body bones onto the lower body's torso so the two halves join without a gap.
            _torsoAnimationOffset = _animationControllerLowerBody.GetBoneAbsoluteTransform(_higherTorsoBoneIndex).Translation - _animationControllerUpperBody.GetBoneAbsoluteTransform(_higherTorsoBoneIndex).Translation;

            for (int i = 0; i < _animationControllerLowerBody.SkinnedBoneTransforms.Length; i++)
            {
                // The range relies on the skeleton listing spine, head and both arms contiguously
                // from the upper torso bone to the right hand end bone.
                if (i >= _higherTorsoBoneIndex && i <= _rightHandEndBoneIndex)
                {
                    _animationControllerLowerBody.SkinnedBoneTransforms[i] = _animationControllerUpperBody.SkinnedBoneTransforms[i] * Matrix.CreateTranslation(_torsoAnimationOffset);
                }
            }
            // The model uses the lower controller's array, which now holds the merged pose.
            _playerModel.SkinBones = _animationControllerLowerBody.SkinnedBoneTransforms;
            

        }
        #endregion

        #region Main Update

        /// <summary>
        /// Per-frame logic; the order of the steps below matters because orientation must be
        /// updated before the move direction is rotated, and the controller must move before the
        /// model, weapon and camera are placed.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Nothing updates while inactive, paused or loading, so timers and vibration state
            // freeze as they are.
            if (!Game.IsActive ||_gameState.PAUSED || !_gameState.IsLoadingComplete)
            {
                return;
            }
            // ShowFire resets this counter to 0 and starts the vibration.
            vibrationTimer++;

            // Semi-auto shots vibrate for 5 updates and full-auto for 2; within that window,
            // non-shotgun semi-auto weapons re-apply the strength each update.
            int timerAmount = (_currentWeaponObject._weaponData._firingType == WeaponFireType.SemiAuto) ? 5 : 2;
            if (vibrationTimer > timerAmount)
            {
                GamePad.SetVibration(_playerInput.PlayerIndex,0f,0f);
            }
            else
            {
                if (_currentWeaponObject._weaponData._weaponType != WeaponType.Shotgun)
                {
                    if (_currentWeaponObject._weaponData._firingType == WeaponFireType.SemiAuto)
                    {
                        // Strength scales with the weapon's death force and is clamped to [0, 1].
                        float amount = _currentWeaponObject._weaponData._deathForce/1500;

                        if (amount > 1f)
                        {
                            amount = 1;

                        }
                        if (amount < 0)
                        {
                            amount = 0;
                        }
                        GamePad.SetVibration(_playerInput.PlayerIndex, amount, amount);    
                    }
                    
                }
                
            }

            // Seconds feed physics, zoom and look speed; whole milliseconds feed the weapon and
            // the game timers.
            float deltaTime = (float) gameTime.ElapsedGameTime.TotalSeconds;
            int miliDeltatime = gameTime.ElapsedGameTime.Milliseconds;

            //Update Particle Effects

            bulletParticles.Effect.Emitters[0].Update(deltaTime);

            //Check for Hitmarker time

            if (_hitmarkerTimer < HITMARKERTIMER)
            {
                // Time accumulates only while under 300 ms, so the marker shows for about 300 ms
                // after a hit.
                _hitmarkerTimer += miliDeltatime;
                _hitmarkerDisplay = true;
            }
            else
            {
                _hitmarkerDisplay = false;
            }

            //Death Logic


            if (_health <= 0)
            {
                // A dead player plays the backward death animation, hides the weapon and returns
                // early, so no input, movement, firing or camera ray runs while dead.
                _currentAnimationStateLowerBody = AnimationStateLowerBody.DeathBackwards;
                _currentAnimationStateUpperBody = AnimationStateUpperBody.DeathBackwards;

                SelectLowerBodyAnimation(ref gameTime);
                SelectUpperBodyAnimation(ref gameTime);
                AnimatePlayer(ref gameTime);
                _currentWeaponObject._weaponSceneObject.Visibility = ObjectVisibility.None;

                // The camera target is pinned to the player's position while the model is still
                // placed as in CharacterPose.
                _gameState._playerCamera.TargetPosition = (Vector3)Pose.Position;
                Vector3F position = CharacterController.Position - 0.85f * Vector3F.UnitY;
                QuaternionF orientation = QuaternionF.CreateRotationY(_yaw);
                Pose pose = new Pose(position, orientation);
                _playerModel.World = pose.ToXna();

                return;
            }
            // Hand recoil decays at 20° per second and is kept within [0, 0.1] rad.
            _handRecoilAngle -= MathHelper.ToRadians(20) * deltaTime;
            _handRecoilAngle = MathHelper.Clamp(_handRecoilAngle, 0f, 0.1f);

            // The weapon is updated before any fire or reload request this frame.
            _currentWeaponObject.Update(deltaTime, miliDeltatime);


            // The right shoulder button uses a health pack on the frame it is pressed.
            if (_playerInput.Buttons.RightShoulder.IsPressed)
            {
                Heal();
            }


            // Ground contact ends the jump state, so a new jump needs the character back on the
            // ground.
            if (CharacterController.HasGroundContact)
            {
                _jumping = false;
            }

            // Jumping cancels crouch and sets the Jumping lower state, which the state logic below
            // keeps until landing.
            if (_playerInput.Buttons.A.IsPressed && !_jumping)
            {
                _jumpVelocity = JumpVelocity;
                _crouched = false;
                _jumping = true;

                _currentAnimationStateLowerBody = AnimationStateLowerBody.Jumping;
            }
            else
            {
                _jumpVelocity = 0f;
            }



            // Holding the left stick click sprints at 8; otherwise speed is 6.
            if (_playerInput.Buttons.LeftStickClick.IsDown)
            {
                _playerSpeed = 8f;
            }
            else
            {
                _playerSpeed = 6f;
            }

            // Crouching keeps 40 % of the speed: 6 × 0.4 = 2.4, or 3.2 when sprinting.
            if (_crouched)
            {
                _playerSpeed *= 0.4f;
            }

            // Aiming with the left trigger above 0.3 slows movement to 60 % and narrows the field
            // of view by the weapon's zoom rate per second. Example: an M4 goes from 65° to 50° at
            // 100° per second in 0.15 s.
            if (_playerInput.Triggers.LeftTrigger > 0.3f)
            {
                _playerSpeed *= _runThreshold;
                _fov -= deltaTime * _currentWeaponObject._weaponData._zoomRate;
                _fov = MathHelper.Clamp(_fov, _currentWeaponObject._weaponData._zoomMax, _currentWeaponObject._weaponData._zoomMin);
                _gameState._playerCamera.FieldOfView = _fov;
            }
            else
            {
                // Releasing the trigger widens the view back toward the weapon's _zoomMin at the
                // same rate; the clamp also snaps the view into range after a swap to a weapon
                // with a different zoom.
                _fov += deltaTime * _currentWeaponObject._weaponData._zoomRate;
                _fov = MathHelper.Clamp(_fov, _currentWeaponObject._weaponData._zoomMax, _currentWeaponObject._weaponData._zoomMin);
                _gameState._playerCamera.FieldOfView = _fov;
            }

            // Zoom progress for the current weapon: 1 fully zoomed out, 0 fully zoomed in.
            // Example: M4 at 57.5° gives (57.5 − 50) / (65 − 50) = 0.5.
            Weapon._adsMultiplier = ((_fov - _currentWeaponObject._weaponData._zoomMax) / (_currentWeaponObject._weaponData._zoomMin - _currentWeaponObject._weaponData._zoomMax));

            // B toggles crouch on press, except mid-jump; here crouching only affects speed and
            // the animation state choice.
            if (_playerInput.Buttons.B.IsPressed && !_jumping)
            {
                _crouched = !_crouched; 
            }

            // Starting a swap cancels any reload without calling ReloadEnd, plays the swap
            // animation and tells the outgoing weapon to swap out.
            if (_playerInput.Buttons.Y.IsPressed && !_swappingWeapons)
            {
                _swappingWeapons = true;
                _reloading = false;
                _swapWeaponTimer = 0;
                _currentAnimationStateUpperBody = AnimationStateUpperBody.Swapping;
                _currentWeaponObject.SwapOut();
            }
            else if (_swappingWeapons)
            {
                // After 733 ms the current weapon is hidden, primary and secondary are exchanged,
                // the new one is shown and swapped in, and the animation weapon type and
                // _swapEvent follow.
                _swapWeaponTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (_swapWeaponTimer > _currentWeaponReloadTime / 3)
                {
                    _swappingWeapons = false;
                    _currentWeaponObject._weaponSceneObject.Visibility = ObjectVisibility.None;
                   
                    if (_primaryEquiped)
                    {
                        _currentWeaponObject = _seconday;
                        _primaryEquiped = false;
                    }
                    else
                    {
                        _currentWeaponObject = _primary;
                        _primaryEquiped = true;
                    }
                    _currentWeaponObject._weaponSceneObject.Visibility = ObjectVisibility.RenderedAndCastShadows;
                    _currentPlayerWeaponType = _currentWeaponObject._weaponData._weaponType;
                   _currentWeaponObject.SwapIn();
                   if (_swapEvent != null)
                   {
                       _swapEvent(this, EventArgs.Empty);
                   }
                }

            }

            // Marks the frame a reload began so its timer starts counting from the next frame.
            bool reloadStarted = false;
            // A reload starts on X, or automatically when firing with an empty magazine, but only
            // if not already reloading or swapping, carry ammo is left and the magazine isn't
            // full.
            if (_playerInput.Buttons.X.IsPressed || (_playerInput.Triggers.RightTrigger > 0.3f && _currentWeaponObject._weaponData._currentClipAmmo == 0))
            {
                if (!_reloading && !_swappingWeapons && _currentWeaponObject._weaponData._currentCarryAmmo > 0 && _currentWeaponObject._weaponData._currentClipAmmo != _currentWeaponObject._weaponData._magazineSize)
                {
                    _reloading = true;
                    _reloadTimer = 0;
                    _currentAnimationStateUpperBody = AnimationStateUpperBody.Reloading;
                    _currentWeaponObject.ReloadStart();
                    reloadStarted = true;
                }
            }
            // After 2200 ms of reloading the weapon is told to finish, which ends the reload
            // state.
            if (_reloading && !reloadStarted)
            {
                _reloadTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (_reloadTimer > _currentWeaponReloadTime)
                {
                    _reloading = false;
                    _currentWeaponObject.ReloadEnd();
                }
            }

            // With no reload or swap under way the upper body returns to its idle state.
            if (!_reloading && !_swappingWeapons)
            {
                _currentAnimationStateUpperBody = AnimationStateUpperBody.Idle;
                _animationControllerUpperBody.Speed = _playerAnimationSpeedFactor;
            }

          
            

            if (!_reloading && !_swappingWeapons)
            {
                // Firing needs the right trigger past 0.5 and more than 100 ms since the last
                // upper body animation switch, so shots are held back briefly after a reload or
                // swap ends.
                if (_playerInput.Triggers.RightTrigger > 0.5f && _upperBodyAnimationCoolDown > 100)
                {
                    // A true result from Fire restarts the hitmarker timer.
                    if (_currentWeaponObject.Fire())
                    {
                        _hitmarkerTimer = 0;
                        //HitMarker
                    }
                }
              
            }

            // Orientation runs first so _playerOrientationQuaternion is current when the move
            // direction is rotated below.
            UpdateOrientation(deltaTime);
            UpdateMovement(deltaTime);

            // Lower state from the curved stick input: under 0.15 is idle, mostly sideways input
            // strafes when not crouched, under 0.6 walks, otherwise runs. Example: half forward
            // stick gives 0.177, so Walking.
            if (!_jumping)
            {
                if (_playerMovementMagnitude < _walkThreshold)
                {
                    _playerMovementMagnitude = 0f;
                    if (!_crouched)
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.Idle;
                    }
                    else
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.CrouchIdle;
                    }
                }
                else if (Math.Abs(_playerMovementDirection.X) > Math.Abs(_playerMovementDirection.Z) && !_crouched)
                {

                    // Strafing moves at 70 % of the stick magnitude; full right stick gives 0.7.
                    _playerMovementMagnitude *= 0.7f;
                    _animationControllerLowerBody.Speed = 1.25f;
                    if (_playerMovementDirection.X < 0)
                    {
                        
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.StrafeLeft;

                    }
                    else
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.StrafeRight;
                        
                    }

                }
                else if (_playerMovementMagnitude < _runThreshold)
                {
                    _animationControllerLowerBody.Speed *= 1.4f;
                    if (!_crouched)
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.Walking;
                    }
                    else
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.CrouchWalk;
                    }
                }
                else
                {
                    if (!_crouched)
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.Running;
                    }
                    else
                    {
                        _currentAnimationStateLowerBody = AnimationStateLowerBody.CrouchRun;
                    }
                }
            }

            // States are applied only after all input and movement logic has set them for this
            // frame.
            SelectLowerBodyAnimation(ref gameTime);
            SelectUpperBodyAnimation(ref gameTime);
            AnimatePlayer(ref gameTime);
            
            // The view-space direction is turned by yaw, normalized and scaled by speed and
            // magnitude. Example: half forward stick at speed 6 gives a velocity of 6 × 0.177 ≈
            // 1.06; below the walk threshold the magnitude is zero, so the velocity is zero.
            _playerMovementDirection = _playerOrientationQuaternion.Rotate(_playerMovementDirection);
            _playerMovementDirection.TryNormalize();
            _playerMovementDirection *= _playerSpeed * _playerMovementMagnitude;
            
            // An exception thrown by Move is discarded and the rest of the update still runs.
            try
            {
                CharacterController.Move(_playerMovementDirection, _jumpVelocity, deltaTime);
            }
            catch
            {
            }
            

            #region Update Transforms
            // Model sits 0.85 below the controller position, matching CharacterPose.
            Vector3F modelPosition = CharacterController.Position - 0.85f * Vector3F.UnitY;
            Matrix targetDirectionRotationMatrix = Matrix.CreateRotationY(MathHelper.PiOver4);
            Vector3 currentTargetDirection = Pose.ToWorldDirection(Vector3F.UnitZ).ToXna();
            // Eight targets on a ring of radius 14 around the model, 45° apart, starting along the
            // pose's +Z axis, which is opposite the camera's look direction. Because the pose
            // direction includes pitch, looking down at 1.22 rad shrinks the ring to about 14 ×
            // cos 1.22 ≈ 4.8.
            for (int i = 0; i < 8; i++)
            {

                _zombieTargets[i].X = modelPosition.X + 14f*(currentTargetDirection.X);
                _zombieTargets[i].Y = 0f;
                _zombieTargets[i].Z = modelPosition.Z + 14f*(currentTargetDirection.Z);

                // Targets are kept inside X from −48 to 46 and Z from −24 to 29, and all lie at
                // height 0.
                if (_zombieTargets[i].X > 46)
                {
                    _zombieTargets[i].X = 46;
                }
                else if (_zombieTargets[i].X < -48)
                {
                    _zombieTargets[i].X = -48;
                }

                if (_zombieTargets[i].Z < -24)
                {
                    _zombieTargets[i].Z = -24;
                }
                else if (_zombieTargets[i].Z > 29)
                {
                    _zombieTargets[i].Z = 29;
                }
                // Rotating 45° about Y turns (0, 0, 1) into about (0.707, 0, 0.707), so with the
                // player at the origin and level view the second target is near (9.9, 0, 9.9).
                currentTargetDirection = Vector3.Transform(currentTargetDirection, targetDirectionRotationMatrix);
            }

            // The model uses base yaw only, so weapon kick turns the camera but not the body.
            QuaternionF modelRotation = QuaternionF.CreateRotationY(_yaw);
            Pose modelPose = new Pose(modelPosition, modelRotation);
            _playerModel.World = modelPose.ToXna();


            if (_currentWeaponObject != null)
            {
                // The weapon follows the FIRESPOT bone of the merged pose, shifted up 0.85 to undo
                // the model's foot offset, then moved into world space by the model's world
                // matrix.
                _currentWeaponObject._weaponSceneObject.World = _currentWeaponObject._weaponOffsetScaleMatrix * this._animationControllerLowerBody.GetBoneAbsoluteTransform(_firespotBoneIndex) * Matrix.CreateTranslation(0, .85f, 0) * _playerModel.World;
            }


            // The camera looks along the negative of the pose's +Z, so +Z points back toward the
            // camera.
            Vector3 cameraForward = (Vector3)Pose.ToWorldDirection(Vector3F.UnitZ);

            //Calculates Ray Test for camera distance
            _cameraRay.Origin = Pose.Position + 1.7f * Vector3F.UnitY;
            // The ray starts 1.7 above the controller and runs back and to the side (1 back, 0.7
            // right before normalizing) for 1.845 units, so the camera sits over the shoulder.
            Vector3F cameraDir = Pose.ToWorldDirection(Vector3F.UnitZ) + 0.7f * Pose.ToWorldDirection(Vector3F.UnitX);
            cameraDir.Normalize();
            _cameraRay.Direction = cameraDir;
            _cameraRay.Length = 1.845f;
            _cameraRayObject.Shape = _cameraRay;
            _cameraCollisionObject.GeometricObject = _cameraRayObject;
            // Only the level's bullet collision mesh is tested, so other objects don't pull the
            // camera in.
            cameraContact = _simulation.CollisionDomain.GetContacts(_cameraCollisionObject, _gameState.level._levelBulletCollisionMesh);


            // When the ray hits the level with penetration depth above 0.2, the camera is placed
            // 0.2 before the contact point along the ray; otherwise it sits 1.65 along the ray,
            // inside the ray's 1.845 length.
            if (cameraContact != null && cameraContact.Count > 0 && cameraContact[0].PenetrationDepth > 0.2f)
            {
                _gameState._playerCamera.Position = (Vector3)cameraContact[0].Position - 0.2f * (Vector3)cameraDir;
            }
            else
            {
                _gameState._playerCamera.Position = (Vector3)(_cameraRay.Origin + 1.65f * _cameraRay.Direction);
            }

            // The target is 5 units ahead of the camera along the look direction.
            _gameState._playerCamera.TargetPosition = _gameState._playerCamera.Position - 5f * cameraForward;

            #endregion


            // Very short frames leave the previous delta in place, while the last position is
            // still recorded each update.
            if (gameTime.ElapsedGameTime.TotalSeconds > 0.01f)
            {
                _trueVelocity = (this.Pose.Position - _lastFramePosition);
               
            }
            _lastFramePosition = this.Pose.Position;

            // The muzzle flash is moved after the weapon's world matrix is set for this frame.
            _currentWeaponObject.FlashMove();
            
            base.Update(gameTime);
        }

        private DigitalRune.Geometry.Collisions.ContactSet cameraContact;

        #endregion

        #region Draw
        /// <summary>
        /// Nothing is drawn here directly; the base call is kept so the component still takes part
        /// in the draw cycle.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
        #endregion

        #region Firing
        /// <summary>
        /// Plays the gun fire sound at a random volume and pitch and adds recoil
        /// </summary>
        private void FireWeapon(float deltaTime)
        {
            //Set Original Gun Fire
            Random random = new Random();
            // Volume falls in 0.65–0.84 and pitch in −0.10–0.09, since Random.Next excludes its
            // upper bound; pan is 0.
            float vol = random.Next(65, 85);
            float pitch = random.Next(-10, 10);
            
            vol /= 100f;
            pitch /= 100f;            
            _currentWeaponObject._gunFire.Play(vol, pitch, 0);


            // Adds 0.5 to both recoil components; UpdateOrientation integrates them over one frame
            // and then clears the vector.
            _recoilVector.X += 0.5f;


            _recoilVector.Y += 0.5f;
        }

        

     
        #endregion

        #region Player Control
      

        private void UpdateMovement(float deltaTime)
        {
            // Stick up is negated into −Z so pushing forward moves along the camera's look
            // direction after the yaw rotation in Update.
            _playerMovementDirection = Vector3F.Zero;
            _playerMovementDirection.X += _playerInput.ThumbSticks.LeftStick.X;
            _playerMovementDirection.Z += -_playerInput.ThumbSticks.LeftStick.Y;

            // Curves the stick magnitude with exponent 2.5 while keeping its direction.
            ThumbStickMassageMovement(ref _playerMovementDirection.X, ref _playerMovementDirection.Z);

            // This magnitude drives both the lower state choice and the final speed in Update.
            _playerMovementMagnitude = _playerMovementDirection.Length;

            // Animation speed follows the stick magnitude here, before Update's state logic and
            // AnimatePlayer set it again.
            _animationControllerLowerBody.Speed = _playerMovementMagnitude * _playerAnimationSpeedFactor;
        }

        public void Unload()
        {
            // After this the player holds no model, animation controllers or particle content, so
            // Update and AnimatePlayer must not run again.
            _playerCharacterModel = null;
            _animationControllerLowerBody = null;
            _animationControllerUpperBody = null;
            bulletParticles.UnloadContent(_gameState.Content);


            // Clears the emitters of the effect shared by the proxy and the particle system.
            bulletProxy.Effect.Emitters.Clear();


            // Forces a full garbage collection after the content is released.
            System.GC.Collect();
        }

       
        

        #endregion

        #region Orientation
        /// <summary>
        /// Turns right-stick input into yaw and pitch, combines them with weapon kick into the
        /// totals used by Pose, steers torso and head lean, and applies and decays recoil.
        /// </summary>
        private void UpdateOrientation(float deltaTime)
        {
            // Update yaw and pitch.
            float thumbStickX = -_playerInput.ThumbSticks.RightStick.X;
            // Stick X is negated so pushing right lowers yaw.
            float thumbStickY = _playerInput.ThumbSticks.RightStick.Y;

            // Cubes the stick magnitude while keeping its direction, so small deflections turn
            // slowly.
            ThumbStickMassageOrientation(ref thumbStickX, ref thumbStickY);

            float ratioScale;
            // Look speed scales with the square of the zoom ratio, floored at 0.6. Example: a
            // sniper zoomed to 15° gives 0.2618 / 1.1345 ≈ 0.23, clamped to 0.6, so turning runs
            // at 0.36 of normal.
            ratioScale = _fov / FOVZOOMOUT;


            ratioScale = MathHelper.Clamp(ratioScale, _runThreshold, 1);
            // At full stick, 60 fps and sensitivity 1 with no zoom, yaw changes by 0.0167 × 0.2 ×
            // 3 = 0.01 rad per frame, or 0.6 rad per second; pitch also takes the invert-Y factor.
            _yaw += thumbStickX * deltaTime * AngularVelocityMagnitude * _viewThumbStickMassagePowerFactor * MenuSampleApplication._gameData._sensitivity * ratioScale*ratioScale;
            _pitch += thumbStickY * deltaTime * AngularVelocityMagnitude * _viewThumbStickMassagePowerFactor * MenuSampleApplication._gameData._sensitivity*MenuSampleApplication._gameData._invertY * ratioScale*ratioScale;
            
            
            // Base pitch is clamped before kick is added, and the sum is clamped again below.
            _pitch = MathHelper.Clamp(_pitch, -_pitchLimit, _pitchLimit);

   
            //Motion Recoil adds or takes away from the thumbstick input, this allows recoil and look to work in tandem
            _yawRecoil += _recoilVector.X*deltaTime;
            // Recoil impulses build up into these accumulators instead of setting angles directly.
            _pitchRecoil += _recoilVector.Y * deltaTime;

            // Weapon's static kick angles are added on top of the base angles each frame; yaw
            // total is not clamped.
            _totalPitch = MathHelper.Clamp(_pitch + Weapon._pitchKick, -_pitchLimit, _pitchLimit);
            _totalYaw = _yaw + Weapon._yawKick;
            _playerOrientationQuaternion = QuaternionF.CreateRotationY(_totalYaw);

            // Turning past a 0.1 stick deflection leans the torso at 1.5 rad/s and the head at
            // 0.75 rad/s in the turn direction, up to ±0.275 and ±0.25 rad.
            if (Math.Abs(thumbStickX) > 0.1f )
            {
                _torsoRotationAngle += 1.5f*Math.Sign(thumbStickX+_pitchRecoil)*deltaTime;
                _headRotationAngle += 0.75f*Math.Sign(thumbStickX)*deltaTime;
                _torsoRotationAngle = MathHelper.Clamp(_torsoRotationAngle, -0.275f, 0.275f);
                _headRotationAngle = MathHelper.Clamp(_headRotationAngle, -_headYawLimit, _headYawLimit);
            }
            else if (Math.Abs(_torsoRotationAngle) > 0.055f)
            {
                // Without turning input, both lean angles move back toward zero in the torso's
                // direction until the torso is within 0.055 rad, when both snap to zero.
                _torsoRotationAngle -= 1.5f*Math.Sign(_torsoRotationAngle)*deltaTime;
                _headRotationAngle -= 0.75f*Math.Sign(_torsoRotationAngle)*deltaTime;
            }
            else
            {
                _torsoRotationAngle = 0f;
                _headRotationAngle = 0f;
            }
           

            // A fifth of the accumulated recoil is added to the base angles every frame, so the
            // view keeps drifting until the accumulators decay.
            _yaw += _yawRecoil*_recoilResidule;
            _pitch += _pitchRecoil*_recoilResidule;

            // Decay starts only in frames with no new impulse; a frame that received one instead
            // clears the impulse so it isn't added again.
            if (_recoilVector.Length() == 0)
            {
                try
                {
                    // Dividing by 1000 × Δt shrinks recoil about 16.7 times per frame at 60 fps.
                    _yawRecoil /= _centreSpeed*deltaTime;
                    _pitchRecoil /= _centreSpeed*deltaTime;
                }
                catch
                {
                }
                
                // Values under 0.001 are snapped to zero so the decay ends.
                if (Math.Abs(_yawRecoil) < _minRecoilMagnitude)
                {
                    _yawRecoil = 0f;
                }
                if (Math.Abs(_pitchRecoil) < _minRecoilMagnitude)
                {
                    _pitchRecoil = 0f;
                }
            }
            else
            {
                _recoilVector = Vector2.Zero;
            }
        }
        #endregion


       
        #region Particles
        public void ShowFire(Vector3 normal)
        {
            // Each shot adds 3° of hand recoil, capped at 5°, which AnimatePlayer applies to both
            // hands.
            _handRecoilAngle += MathHelper.ToRadians(3.0f);
            _handRecoilAngle = MathHelper.Clamp(_handRecoilAngle, 0f, MathHelper.ToRadians(5f));


            //Set Vibration
            vibrationTimer = 0;
            // Vibration strength is death force over 1500, clamped to [0, 1]; for example 1200
            // gives 0.8 and 2200 is clamped to 1.
            float amount = _currentWeaponObject._weaponData._deathForce / 1500f;

            if (amount > 1f)
            {
                amount = 1;

            }
            if (amount < 0)
            {
                amount = 0;
            }
            GamePad.SetVibration(_playerInput.PlayerIndex, amount, amount);
            // Shotguns vibrate but spawn no tracer particles; the normal argument is not used.
            if (_currentWeaponObject._weaponData._weaponType == WeaponType.Shotgun)
            {
                return;
            }
            // The tracer faces the base yaw and pitch, with pitch offset by −90°, and is moved to
            // the level's muzzle flash position.
            Quaternion q = Quaternion.CreateFromYawPitchRoll(_yaw, _pitch - MathHelper.PiOver2, 0);
            Matrix m = Matrix.CreateFromQuaternion(q);

            bulletProxy.World = m *
                                Matrix.CreateTranslation(_gameState.level._muzzleFlash.World.Translation);

            // The cylindrical billboards turn around the proxy's forward axis so the line reads
            // along the shot.
            bulletProxy.Effect.Emitters[0].BillboardRotationalAxis = bulletProxy.World.Forward;
            bulletProxy.Trigger(0);
        }

        #endregion

        #region Spawning and Death
     
        /// <summary>
        /// Places the controller at the world origin, not the start position, and restores full
        /// health.
        /// </summary>
        public void Spawn()
        {
            CharacterController.Position = new Vector3F( 0f,0f,0f);
            _health = 100;
        }
        private void Crouch()
        {
            // Lowers the controller to height 1; StandUp restores 1.8.
            CharacterController.Height = 1f;
        }
        private void StandUp()
        {
            // Is space for standing up?
            var shape = new CapsuleShape(0.38f, 1.6f);
            // A capsule 1.6 high is tested 1 unit above the controller as a trigger in the player
            // group, and the character stands to 1.8 only if it touches nothing; otherwise it
            // stays crouched.
            var geometry = new GeometricObject(shape, new Pose(CharacterController.Position + 1f * Vector3F.UnitY));
            var collisionObject = new CollisionObject(geometry)
            {
                CollisionGroup = (int)GameCollisionGroups.Player,
                Type = CollisionObjectType.Trigger,
            };
            if (!_simulation.CollisionDomain.HasContact(collisionObject))
            {
                CharacterController.Height = 1.8f;
                CharacterController.Body.UserData = null;
            }
        }

        private void Heal()
        {
           // Uses a pack only below full health and adds 50, capped at 100: at 70 health the pack
           // is spent and health ends at 100, not 120.
           if (_health < 100 && _healthPacks > 0)
           {
               _healthPacks--;
               _health += 50;
               if (_health > 100)
               {
                   _health = 100;
               }
           }
        }


        #endregion

        /// <summary>
        /// Installs new primary and secondary weapons, loads their magazines and carry ammo, equips
        /// the primary and forces the idle animations to be selected.
        /// </summary>
        public void SetWeapons(int primaryIndex, int secondaryIndex, int primaryClips)
        {
            //Primary Weapon Capacity and Starting Capacity Logic
            if (primaryIndex > _weaponList.Count-1)
            {
                // The primary index is held between 5 and the last list index, and the secondary
                // between 0 and 4, so primaries come from SMGs onward and secondaries from the
                // pistols.
                primaryIndex = (_weaponList.Count - 1);
            }

            if (primaryIndex < 5)
            {
                primaryIndex = 5;
            }


            if (secondaryIndex < 0)
            {
                secondaryIndex = 0;
            }


            if (secondaryIndex > 4)
            {
                secondaryIndex = 4;
            }


            // Carry ammo is clips × magazine size clamped to [0, 999]: 3 clips of the 40-round
            // AK74 give 120, and 50 clips give 2000, cut to 999.
            int primaryAmmo = (primaryClips*_weaponList[primaryIndex]._weaponData._magazineSize);

            if (primaryAmmo > 999)
            {
                primaryAmmo = 999;
            }

            if (primaryAmmo < 0)
            {
                primaryAmmo = 0;
            }



            // The primary gets a full magazine plus carry ammo, while the secondary only gets its
            // magazine refilled and keeps its carry ammo.
            _weaponList[primaryIndex]._weaponData._currentClipAmmo = _weaponList[primaryIndex]._weaponData._magazineSize;
            _weaponList[primaryIndex]._weaponData._currentCarryAmmo = primaryAmmo;

            _weaponList[secondaryIndex]._weaponData._currentClipAmmo =
                _weaponList[secondaryIndex]._weaponData._magazineSize;
            // The old weapon is hidden before the references change so it doesn't stay drawn.
            _currentWeaponObject._weaponSceneObject.Visibility = ObjectVisibility.None;

            _primaryWeaponIndex = primaryIndex;
            _secondaryWeaponIndex = secondaryIndex;
            _primary = _weaponList[primaryIndex];
            _seconday = _weaponList[secondaryIndex];

            _primaryEquiped = true;
            _currentWeaponObject = _primary;
            _currentWeaponObject._weaponSceneObject.Visibility = ObjectVisibility.RenderedAndCastShadows;
            _currentPlayerWeaponType = _currentWeaponObject._weaponData._weaponType;
            _currentWeaponObject.SwapIn();



            // Last states are set to values different from Idle so the calls below see a change;
            // the crossfade still only happens if each cooldown is at least 100 ms, since the
            // empty GameTime adds no time.
            _lastAnimationStateLowerBody = AnimationStateLowerBody.CrouchWalk;
            _lastAnimationStateUpperBody = AnimationStateUpperBody.Swapping;
            _currentAnimationStateLowerBody = AnimationStateLowerBody.Idle;
            _currentAnimationStateUpperBody = AnimationStateUpperBody.Idle;

            // A default GameTime has zero elapsed time, so these calls switch clips without
            // advancing any timer.
            GameTime gameTime = new GameTime();
            
            SelectLowerBodyAnimation(ref gameTime);
            SelectUpperBodyAnimation(ref gameTime);

            // Listeners are told about the new loadout once the primary is equipped.
            if ( _swapEvent!=null)
            {
                _swapEvent(this, EventArgs.Empty);
            }
            
        }


        /// <summary>
        /// Only raises _swapEvent; the actual timed swap is driven by the Y button in Update.
        /// </summary>
        public void SwapWeapon()
        {
            if ( _swapEvent!=null)
            {
                _swapEvent(this, EventArgs.Empty);
            }
            
        }

        #region ThumbStick Control Massage
        /// <summary>
        /// The thumbstick controller tends to overcompensate when you are not pushing the thumbstick
        /// all the way.  This method massages the thumbstick values to make them more linear and responsive.
        /// </summary>
        private static void ThumbStickMassageMovement(ref float x, ref float y)
        {
            // Raises the stick length to a power and rebuilds x and y at the original angle. At
            // full deflection straight ahead the length stays 1, while lengths above 1 grow: (1,
            // 1) has length 1.414 and comes out as about 2.38.
            double ts = Math.Sqrt(x*x + y*y);
            double v = Math.Pow(ts, _movementThumbStickMassagePowerFactor);
            double angle = Math.Atan2(y, x);
            x = (float) (v*Math.Cos(angle));
            y = (float) (v*Math.Sin(angle));
        }

        private static void ThumbStickMassageOrientation(ref float x, ref float y)
        {
            // Same curve with exponent 3: half deflection becomes 0.125 and zero input stays zero.
            double ts = Math.Sqrt(x*x + y*y);
            double v = Math.Pow(ts, _viewThumbStickMassagePowerFactor);
            double angle = Math.Atan2(y, x);
            x = (float) (v*Math.Cos(angle));
            y = (float) (v*Math.Sin(angle));
        }
        #endregion



       


        #region Contents Cleanup
        protected override void UnloadContent()
        {
            // Clears the weapon list and the player's scene object after the base content unload.
            base.UnloadContent();
            _weaponList.Clear();
            _playerModel.Clear();
        }
        #endregion

        #region Enums

        /// <summary>
        /// Lower body states chosen in Update and turned into clips by SelectLowerBodyAnimation.
        /// </summary>
        private enum AnimationStateLowerBody
        {
            Idle,
            Running,
            Walking,
            StrafeLeft,
            StrafeRight,
            Jumping,
            Climb,
            CrouchIdle,
            CrouchWalk,
            CrouchRun,
            DeathBackwards,
            DeathForwards
        }

        /// <summary>
        /// Upper body states set by reload, swap, idle and death logic and played by
        /// SelectUpperBodyAnimation.
        /// </summary>
        private enum AnimationStateUpperBody
        {
            Reloading,
            ThrowGrenade,
            DeathBackwards,
            DeathForwards,
            Idle,
            Climb,
            Swapping
        }

        /// <summary>
        /// MachineGun and Rocket have no case in the animation switches, so switching to them plays
        /// no new clip.
        /// </summary>
        public enum WeaponType
        {
            Unarmed, Pistol, Rifle, MachineGun, Rocket, Shotgun
        }
        #endregion
    }
}
