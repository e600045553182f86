/*
 * Represents one gun. It loads its sounds, model and HUD icon from a content directory, and it
 * seeds its ammo and fire interval from the WeaponData it is given. Fire spends clip ammo and
 * casts randomly scattered rays inside the spread radius against the zombies. It then widens the
 * spread, adds random recoil velocity and shows the muzzle flash. Update, called each frame,
 * shrinks the spread, decays the kick and recentres the view, re-arms semi-auto fire and hides the
 * flash. The spread, kick, fire timer and the dry-fire, put-away and reload sounds are static, so
 * every weapon shares them until the static Unload resets them.
 */
using System;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Indiefreaks.Xna.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Menu_Sample_Windows
{
    public class Weapon
    {
        #region Private Fields
        //Key Variables for kicking
        private const float DEGREETORAD = 0.01745f;
        /// <summary>
        /// Limit on either kick angle; once passed, Update stops the kick velocity so the view
        /// drifts no further.
        /// </summary>
        private const float MAXVIEWKICK = 0.2f;
        /// <summary>
        /// Velocity that pulls the kick angles back to zero; Update builds it up and Fire zeroes
        /// it.
        /// </summary>
        private static Vector2 _centeringVelocity = new Vector2(0.0f, 0.0f);
        private static Vector2 _kickVelocity = new Vector2(0.0f, 0.0f);

        #endregion Private Fields

        #region Public Fields

        /// <summary>
        /// Milliseconds the flash and gun light stay on after a shot.
        /// </summary>
        public const int MUZZLEFLASHTIME = 50;

        // Indices into Player._weaponList passed to Player.SetWeapons: secondaries (pistols 0-4)
        // and primaries (SMGs 5-7, shotguns 8-9, rifles 10-13, snipers 14-15).
        public const int USP = 0;
        public const int REMINTON = 1;
        public const int DEAGLE = 2;
        public const int MP5 = 3;
        public const int GRENADER = 4;
        public const int MP7 = 5;
        public const int SKORPION = 6;
        public const int BIZON = 7;
        public const int FIVESEVEN = 7;
        public const int SPAS12 = 8;
        public const int MINIGUN = 10;
        public const int M4 = 11;
        public const int AK47 = 12;
        public const int FNFAL = 13;
        public const int AWP = 14;
        public const int BAZOOKA = 15;

        /// <summary>
        /// Shared by every weapon and loaded by the first one constructed.
        /// </summary>
        public static SoundEffect _dryFire;
        public static SoundEffect _putAway;
        /// <summary>
        /// One reload sound instance for all weapons; SwapIn and SetReloadSound rebuild it from the
        /// current weapon's _reload.
        /// </summary>
        public static SoundEffectInstance _reloadSoundInstance;

        public SoundEffect _gunFire;
        public SoundEffect _reload;

        /// <summary>
        /// Milliseconds since the last shot; Fire compares it with _fireTime.
        /// </summary>
        public static int _lastFireTime;
        /// <summary>
        /// Current bullet spread radius, shared across weapons; SwapIn resets it to the new
        /// weapon's minimum.
        /// </summary>
        public static float _hipFireRadius;
        public Texture2D _hudIcon;
        public Image _weaponHudImage;
        public WeaponData _weaponData;
        public Matrix _weaponOffsetScaleMatrix;
        public SceneObject _weaponSceneObject;
        #endregion Public Fields

        #region Public Constructors

        public Weapon(Microsoft.Xna.Framework.Game game, GameMainState gameState, PlayerInput input, string directory, WeaponData weaponData)
        {
            _gunFire = game.Content.Load<SoundEffect>(directory + "/fire");
            _reload = game.Content.Load<SoundEffect>(directory + "/reload");

            // Loaded only when missing; Unload nulls these fields, so the next weapon built after
            // it loads them again.
            if (_dryFire == null)
            {
                _dryFire = game.Content.Load<SoundEffect>("Models/Guns/_Common_Sounds/Dry_Fire_Pistol");
            }
            if (_putAway == null)
            {
                _putAway = game.Content.Load<SoundEffect>("Models/Guns/_Common_Sounds/Putaway_Long");
            }
            if (_reloadSoundInstance == null)
            {
                // Runs after _reload is assigned above, because SetReloadSound creates the
                // instance from it.
                SetReloadSound();
            }

            // The model is created hidden, and the automatic update type keeps it updating through
            // the object manager.
            _weaponSceneObject = new SceneObject(game.Content.Load<Model>(directory + "/externalWeaponModel"))
                                     {
                                         UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic,
                                         Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None
                                     };
            Application.SunBurn.ObjectManager.Submit(_weaponSceneObject);

            _hudIcon = game.Content.Load<Texture2D>(directory + "/hud_icon");
            _weaponHudImage = new Image(directory + "/hud_icon")
            {
                IsVisible = true,
                Color = new Color(255, 255, 255, 128),
                Scale = new Vector2(128, 64),
                X = 256,
                Y = 540,
            };

            _weaponData = weaponData;

            // Pistols get 99 spare rounds; other weapons get three magazines, so a 30-round
            // magazine gives 90.
            if (_weaponData._weaponType == Player.WeaponType.Pistol)
            {
                _weaponData._currentCarryAmmo = 99;
            }
            else
            {
                _weaponData._currentCarryAmmo = _weaponData._magazineSize*3;
            }

            _weaponData._currentClipAmmo = _weaponData._magazineSize;

            // Milliseconds between shots from a per-minute rate, using integer division: 600 gives
            // 100 and 700 gives 85. A zero rate throws DivideByZeroException.
            _weaponData._fireTime = 60000 / _weaponData._fireRate;

            // XNA multiplies row vectors left to right: the model is turned 270 degrees about Y,
            // shrunk to 2.5%, and then moved by the offset.
            _weaponOffsetScaleMatrix = Matrix.CreateRotationY(MathHelper.ToRadians(270))*Matrix.CreateScale(0.025f)*Matrix.CreateTranslation(_weaponData._offset);

            _input = input;
            _gameState = gameState;
        }

        #endregion Public Constructors

        #region Private Fields

        /// <summary>
        /// One Random is shared, so every weapon draws from the same sequence.
        /// </summary>
        private static Random _randomGen = new Random();
        #endregion Private Fields

        #region Public Fields

        /// <summary>
        /// Scales the clamped spread radius; Fire treats any value below 0.9 as the tightened mode.
        /// </summary>
        public static float _adsMultiplier = 1f;
        public static float _pitchKick = 0.0f;
        public static float _yawKick = 0.0f;

        /// <summary>
        /// True while a shot is allowed; Fire clears it for non-full-auto fire, and Update sets it
        /// again once the right trigger drops below 0.5.
        /// </summary>
        public bool _semiAutoCheck = true;
        public PlayerInput _input;
        public GameMainState _gameState;
        public int _muzzleFlashTimer;
        public float _randomMuzzleAngle;

        #endregion Public Fields

        #region Public Methods

        /// <summary>
        /// deltaTime scales the spread, kick and centring rates, while deltaMilliseconds advances
        /// the fire and flash timers.
        /// </summary>
        public void Update(float deltaTime, int deltaMilliseconds)
        {
            //hip fire recovery
            _hipFireRadius -= _weaponData._hipFireResetSpeed*deltaTime;
            // Clamping comes before scaling: with min 1, max 5 and a multiplier of 0.5, a radius
            // of 3 becomes 1.5.
            _hipFireRadius = MathHelper.Clamp(_hipFireRadius, _weaponData._minHipFireRadius, _weaponData._maxHipFireRadius)*_adsMultiplier;

            _yawKick += _kickVelocity.X*deltaTime;
            _pitchKick += _kickVelocity.Y*deltaTime;

            if (Math.Abs(_yawKick) > MAXVIEWKICK ||
                Math.Abs(_pitchKick) > MAXVIEWKICK)
            {
                _kickVelocity.X = 0;
                _kickVelocity.Y = 0;
            }

            // Slows the kick by _kickDecayRate in degrees per second each second. If either axis
            // flips sign, both axes are zeroed so the kick cannot reverse. An axis already at zero
            // has sign 0 and is left alone.
            if (_kickVelocity.Length() > 0)
            {
                int kickSignX = Math.Sign(_kickVelocity.X);
                int kickSignY = Math.Sign(_kickVelocity.Y);

                _kickVelocity.X += _weaponData._kickDecayRate*DEGREETORAD*-kickSignX*deltaTime;
                _kickVelocity.Y += _weaponData._kickDecayRate*DEGREETORAD*-kickSignY*deltaTime;

                if (Math.Sign(_kickVelocity.X) != kickSignX ||
                    Math.Sign(_kickVelocity.Y) != kickSignY)
                {
                    _kickVelocity.X = 0;
                    _kickVelocity.Y = 0;
                }
            }

            // Centring starts only after the kick velocity has died. It pushes each angle toward
            // zero, and an axis whose sign changes is snapped to zero with its centring velocity
            // cleared.
            if (_kickVelocity.Length() == 0)
            {
                int signX = Math.Sign(_yawKick);
                int signY = Math.Sign(_pitchKick);

                _centeringVelocity.X += _weaponData._centreSpeed*DEGREETORAD*-signX*deltaTime;
                _centeringVelocity.Y += _weaponData._centreSpeed*DEGREETORAD*-signY*deltaTime;

                _yawKick += _centeringVelocity.X*deltaTime;
                _pitchKick += _centeringVelocity.Y*deltaTime;

                if (Math.Sign(_yawKick) != signX)
                {
                    _yawKick = 0;
                    _centeringVelocity.X = 0;
                }
                if (Math.Sign(_pitchKick) != signY)
                {
                    _pitchKick = 0;
                    _centeringVelocity.Y = 0;
                }
            }

            if (!_semiAutoCheck)
            {
                _semiAutoCheck = _input.Triggers.RightTrigger < 0.5f;
            }

            _lastFireTime += deltaMilliseconds;
            _muzzleFlashTimer += deltaMilliseconds;

            // Hides the flash and light after MUZZLEFLASHTIME. Firing resets the timer, so the flash
            // stays up for that long after each shot.
            if (_gameState.level._muzzleFlash != null && _muzzleFlashTimer > MUZZLEFLASHTIME)
            {
                _gameState.level._muzzleFlash.Show = false;
                _gameState.gunLight.Enabled = false;
                _muzzleFlashTimer = 0;
            }
        }

        /// <summary>
        /// Puts the flash at the muzzle offset of the player's current weapon model, rolled by
        /// _randomMuzzleAngle when _muzzleRandomAngle is set. The gun light sits 2.5 units toward
        /// world -Z from the flash.
        /// </summary>
        public void FlashMove()
        {
            if (_gameState.level._muzzleFlash != null)
            {
                if (_weaponData._muzzleRandomAngle)
                {
                    _gameState.level._muzzleFlash.World = Matrix.CreateScale(_weaponData._muzzleFlashSize)*
                        Matrix.CreateRotationZ(_randomMuzzleAngle)*
                        Matrix.CreateTranslation(_weaponData._muzzleOffset)*
                        _gameState._player._currentWeaponObject._weaponSceneObject.World;
                }
                else
                {
                    _gameState.level._muzzleFlash.World = Matrix.CreateScale(_weaponData._muzzleFlashSize)*
                        Matrix.CreateTranslation(_weaponData._muzzleOffset)*
                        _gameState._player._currentWeaponObject._weaponSceneObject.World;
                }

                _gameState.gunLight.Position = _gameState.level._muzzleFlash.World.Translation - 2.5f*Vector3.UnitZ;
            }
        }

        /// <summary>
        /// Returns true if any ray hit. Nothing happens until the weapon is armed and more than
        /// _fireTime milliseconds have passed.
        /// </summary>
        public bool Fire()
        {
            bool returnvalue = false;

            if (_semiAutoCheck && _lastFireTime > _weaponData._fireTime)
            {
                if (_weaponData._currentClipAmmo > 0)
                {
                    int shots = _weaponData._bulletsPerShot;

                    // Never fires more bullets than are loaded: 8 pellets with 5 in the clip uses
                    // 5.
                    if (shots > _weaponData._currentClipAmmo)
                    {
                        shots = _weaponData._currentClipAmmo;
                    }

                    _weaponData._currentClipAmmo -= shots;
                    // Ammo is charged per bullet, but each bullet casts _scansPerBullet rays.
                    shots *= _weaponData._scansPerBullet;

                    float storeRadius = _hipFireRadius;
                    float tightenRadius = 0;

                    // In tightened mode, 8 rays all use the minimum radius. For 3 rays, the first
                    // ray uses the current spread and the rest use 45% of the minimum.
                    if (_adsMultiplier < 0.9)
                    {
                        if (shots == 8)//Shotgun
                        {
                            _hipFireRadius = _weaponData._minHipFireRadius;
                        }
                        else if (shots == 3)//Burst
                        {
                            tightenRadius = (_weaponData._minHipFireRadius*0.45f);
                        }
                    }

                    for (int i = 0; i < shots; i++)
                    {
                        // Direction is uniform, and the distance is uniform from 0 up to the
                        // spread, so hits cluster toward the centre.
                        double angle = _randomGen.NextDouble() * MathHelper.TwoPi;
                        float radius = (float)_randomGen.NextDouble()*_hipFireRadius;

                        float x = (float)Math.Cos(angle) * radius;
                        float y = (float)Math.Sin(angle) * radius;

                        if(_gameState._zombies.BulletCollisionCheck(_weaponData._minDamage, _weaponData._maxDamage, _weaponData._maxDamageRange,
                            _weaponData._minDamageRange, _weaponData._penatrationFactor, x, y))
                        {
                            returnvalue = true;
                        }

                        if (tightenRadius != 0)
                        {
                            _hipFireRadius = tightenRadius;
                        }
                    }

                    // Restores the spread changed for the rays, then widens it by the per-shot
                    // amount and clamps and scales it as in Update.
                    _hipFireRadius = storeRadius;

                    _hipFireRadius += _weaponData._hipFireSpreadPerFiring;
                    _hipFireRadius = MathHelper.Clamp(_hipFireRadius, _weaponData._minHipFireRadius, _weaponData._maxHipFireRadius)*_adsMultiplier;

                    // Random.Next excludes its upper bound: min 1 and max 4 add 1 to 3 degrees of
                    // kick velocity.
                    _kickVelocity.X += _randomGen.Next(_weaponData._xRecoilMin, _weaponData._xRecoilMax)*DEGREETORAD;
                    _kickVelocity.Y += _randomGen.Next(_weaponData._yRecoilMin, _weaponData._yRecoilMax)*DEGREETORAD;

                    // Clearing the centring velocity stops recentring until this new kick has
                    // decayed.
                    _centeringVelocity.X = 0;
                    _centeringVelocity.Y = 0;

                    _semiAutoCheck = false;

                    if (_weaponData._firingType == WeaponFireType.FullAuto)
                    {
                        _semiAutoCheck = true;
                    }

                    // Carries over extra time for a steady rhythm: with a 100 ms gap, 130 leaves
                    // 30. After a pause of at least two gaps, the timer restarts at 0.
                    if (_lastFireTime < 2*_weaponData._fireTime)
                    {
                        _lastFireTime %= _weaponData._fireTime;
                    }
                    else
                    {
                        _lastFireTime = 0;
                    }

                    // Integer ranges in hundredths: a volume range of 80 to 100 plays at 0.80 to
                    // 0.99. Pitch must end up within SoundEffect's -1 to 1.
                    float volume = _randomGen.Next(_weaponData._gunFireVolumeMin, _weaponData._gunFireVolumeMax)/100f;
                    float pitch = _randomGen.Next(_weaponData._gunFirePitchMin, _weaponData._gunFirePitchMax)/100f;
                    _gunFire.Play(volume, pitch, 0);

                    _gameState.level._muzzleFlash.Show = true;
                    _gameState.gunLight.Enabled = true;
                    // Restarting the flash timer lets Update hide the flash MUZZLEFLASHTIME
                    // milliseconds after this shot.
                    _muzzleFlashTimer = 0;

                    // Next(-5, 5) gives -5 to 4 degrees of roll, which FlashMove uses.
                    _randomMuzzleAngle = MathHelper.ToRadians(_randomGen.Next(-5, 5));
                }
                else
                {
                    _dryFire.Play();
                    // Resetting the timer spaces repeated empty clicks by at least one fire gap.
                    _lastFireTime = 0;
                }
            }

            return returnvalue;
        }

        public void DryFire()
        {
            _dryFire.Play();
        }

        public void SwapOut()
        {
            // Stops any reload sound that is playing before the put-away sound.
            _reloadSoundInstance.Stop();
            _putAway.Play();
        }

        public void SwapIn()
        {
            // Rebuilds the shared reload instance from this weapon's sound without a null check,
            // so the shared instance must already exist.
            _reloadSoundInstance.Dispose();
            _reloadSoundInstance = _reload.CreateInstance();
            _hipFireRadius = _weaponData._minHipFireRadius;    
        }

        /// <summary>
        /// Like SwapIn's rebuild, but it also works when no shared instance exists yet.
        /// </summary>
        public void SetReloadSound()
        {
            if (_reloadSoundInstance != null)
            {
                _reloadSoundInstance.Dispose();
            }

            _reloadSoundInstance = _reload.CreateInstance();
        }

        public void ReloadStart()
        {
            _reloadSoundInstance.Play();
        }

        /// <summary>
        /// Clears the shared statics, disposing the shared reload instance.
        /// </summary>
        public static void Unload()
        {           
            // Afterwards the shared sounds are null until another Weapon is constructed, so no
            // weapon may play them in between.
            _dryFire.Dispose();
            _dryFire = null;
            _putAway.Dispose();
            _putAway = null;
            _reloadSoundInstance.Dispose();
            _reloadSoundInstance = null;

            _centeringVelocity = Vector2.Zero;
            _kickVelocity = Vector2.Zero;
        }

        /// <summary>
        /// Only acts when spare ammo exists. The clip is pooled into the spare ammo and then
        /// refilled up to a magazine. Carry 20, clip 5 and magazine 30 give clip 25 and carry 0.
        /// Pistols then reset to 99 spare rounds and a full clip.
        /// </summary>
        public void ReloadEnd()
        {
            if (_weaponData._currentCarryAmmo > 0)
            {
                _weaponData._currentCarryAmmo += _weaponData._currentClipAmmo;
                _weaponData._currentClipAmmo = 0;

                if (_weaponData._currentCarryAmmo >= _weaponData._magazineSize)
                {
                    _weaponData._currentClipAmmo = _weaponData._magazineSize;
                }
                else
                {
                    _weaponData._currentClipAmmo = _weaponData._currentCarryAmmo;
                }

                _weaponData._currentCarryAmmo -= _weaponData._currentClipAmmo;

                if (_weaponData._weaponType == Player.WeaponType.Pistol)
                {
                    _weaponData._currentCarryAmmo = 99;
                    _weaponData._currentClipAmmo = _weaponData._magazineSize;
                }
            }
        }

        #endregion Public Methods
    }
}
