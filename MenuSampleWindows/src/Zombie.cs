/*
 * Controls one reusable zombie enemy, made of a capsule rigid body in the shared physics
 * simulation plus frame state for an instanced skinned animation. Spawn activates it. Each later
 * Update while ACTIVE runs AnimationSelect, then SetAction, then PlayAnimation. AnimationSelect
 * loads a clip when the state changes, SetAction chases, attacks and ends clips, and PlayAnimation
 * advances frames. Draw rebuilds the transform matrix from the body pose and _yaw, and the next
 * Update reads that matrix for facing and hit checks. Damage, Death and leaving the arena bounds
 * change state from outside the loop; after the death clip ends the zombie stays inactive until
 * Spawn is called again. Sound effects and the counters zombiesAlive and targetGroupAssignment are
 * static and shared by all instances.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Physics;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics.Materials;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering.Camera;
using SkinnedModelInstancing;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace Menu_Sample_Windows
{
    public class Zombie : DrawableGameComponent
    {
        private const float MODEL_Y_OFFSET = 0.9f;

        private const int INVULNERABILTYTIME = 500;
        private const int SOUNDTIMER = 1000;
        /// <summary>
        /// The alive group is set in Spawn; the death group is set in Initialize and in Death.
        /// </summary>
        private const int ALIVECOLISIONFILTER = 11;
        private const int DEATHCOLISIONFILTER = 12;
        /// <summary>
        /// DEAD makes Death run its effects once per life, so a kill is counted only once;
        /// INVULNERABLE stays true until SetAction sees the spawn clip reach its end row.
        /// </summary>
        public bool DEAD = true;
        public bool INVULNERABLE = true;

        /// <summary>
        /// These scale the spawn speed each time the run animation is selected, so a flinch or an
        /// attack does not slow the zombie down.
        /// </summary>
        private const float RUNSPEED = 0.8f;
        private const float WALKSPEED = 0.8F;
        private const float FASTRUNSPEED = 1.0f;
        private const float FOOTDRAGSPEED = 0.8f;

        /// <summary>
        /// The middle of three turn rates used by Rotation and Rotation2: 3.14, 1.57 and 0.785
        /// radians per second.
        /// </summary>
        private const float TURNRATE = 1.57f;

        /// <summary>
        /// Every STUCKCHECKTIME ms SetDirection checks whether the zombie moved at least
        /// STUCKRADIUS units; if not, it steers sideways for UNSTICKTIME ms.
        /// </summary>
        private const float STUCKRADIUS = 2.0f;
        private const int STUCKCHECKTIME = 3000;
        private const int UNSTICKTIME = 1500;

        private GameMainState _gameState;
        private DigitalRune.Physics.Simulation _simulation;
        private Player _player;
        private static Random _random = new Random();

        private static SoundEffect _bulletHitSound1;
        private static SoundEffect _bulletHitSound2;
        private static SoundEffect _death;
        private static SoundEffect _death2;
        private static SoundEffect _death3;
        private static SoundEffect _death4;
        private static SoundEffect _death5;
        private static SoundEffect _death6;

        /// <summary>
        /// _speed is the current movement speed; _spawnSpeed is the base from Spawn that
        /// AnimationSelect scales by the run type each time the run state is entered.
        /// </summary>
        private float _speed =1f;
        private float _spawnSpeed = 1f;

        /// <summary>
        /// UserData holds _zombieIndex, so a renderer that only fills null UserData leaves this
        /// body alone.
        /// </summary>
        public RigidBody _zombieRigidBody;
        public int _zombieIndex;
        public int _health = 100;
        private float _yaw;
        DigitalRune.Mathematics.Algebra.Vector3F _targetPosition = DigitalRune.Mathematics.Algebra.Vector3F.Zero;
        private bool targetPlayerFlag = false;
        /// <summary>
        /// Incremented in Spawn and decremented in Death.
        /// </summary>
        public static int zombiesAlive = 0;
        /// <summary>
        /// Hands out target groups round-robin from 0 to 7, one per constructed zombie.
        /// </summary>
        private static int targetGroupAssignment = 0;

     

        /// <summary>
        /// Update skips all behaviour while false; SetAction clears it when the death clip reaches
        /// its end row.
        /// </summary>
        public bool ACTIVE =false;
        /// <summary>
        /// Set after a successful hit and cleared when the attack clip ends, so each swing damages
        /// the player at most once.
        /// </summary>
        private bool ATTACKEDPERSWING;

        private int _lastSoundTime;
        private DigitalRune.Mathematics.Algebra.Vector3F _starPosition;
        private int _targetGroup;

        private bool _stuck;
        private bool _unSticking;
        /// <summary>
        /// lastPosition holds the model position at the previous stuck check; the distance moved
        /// since then decides whether the zombie is stuck.
        /// </summary>
        private Vector3 lastPosition;
        private int _stuckCheckTimer;
        private int _stuckTimer;
        private int _unStickTimer;
        private Vector3 unstickDirection;
        //------zombies animation stuff
        private Pose _zombieModelPose
        {
            get
            {
                // model position differs from rigidbody position. the rigidbody is two meters heigh, the model is more like 1.35 meters
                // so we need to shift the model origin down by some amount. We can either use anything from 0.0f - 0.6f depending
                // on in which position the model root is. Which is easiest to fudge into place using trial and error.

                // setup the constants to position the character in world space
                DigitalRune.Mathematics.Algebra.Vector3F position = _zombieRigidBody.Pose.Position - MODEL_Y_OFFSET * DigitalRune.Mathematics.Algebra.Vector3F.UnitY;


                // Orientation comes from _yaw alone, because the rigid body's rotation is fully
                // locked and never turns.
                DigitalRune.Mathematics.Algebra.QuaternionF orientation = DigitalRune.Mathematics.Algebra.QuaternionF.CreateRotationY(_yaw);

                return new Pose(position, orientation);
            }
        }

        /// <summary>
        /// Refreshed in Draw, Initialize, ResetPosition and Spawn; Attack, SetDirection and the
        /// rotation methods read its Translation, Forward and Right, so in Update they see the pose
        /// from the last Draw.
        /// </summary>
        public Matrix _zombieTransformMatrix;

        /// <summary>
        /// Starting the last state as death, so that it differs from the current state, makes the
        /// first AnimationSelect load a clip; Spawn repeats this.
        /// </summary>
        private ZombieAnimationStates _lastAnimationState = ZombieAnimationStates.death;
        private ZombieAnimationStates _currentAnimationState = ZombieAnimationStates.run;

        private enum ZombieAnimationStates
        {
            spawn,
            run,
            death,
            attack,
            hitReactionBig,
            hitReactionSmall
        }

        private enum RunType
        {
            walker,
            runner,
            fastRunner,
            footDragger
        }

        private enum DeathType
        {
            backwardsDeath,
            forwardsDeath,
            sidewaysDeath
        }

        private SkinnedModelInstancing.InstancedSkinningData _animationData;
        private SkinnedModelInstancing.InstancedAnimationClip _currentAnimation;

        /// <summary>
        /// _animationFrame is a fractional row; _animationFrame1 and _animationFrame2 are the two
        /// rows blended by _animationWeight.
        /// </summary>
        private float _animationFrame;
        public int _animationFrame1;
        public int _animationFrame2;
        public float _animationWeight;
        /// <summary>
        /// PlayAnimation divides this by 0.6, so a value of 0.6 plays a clip at its own frame rate.
        /// </summary>
        private float _animationSpeed = 1.0f;
        private bool _repeatAnimation = true;

        private RunType _runType;
        private DeathType _deathType;


        //constructors
        public Zombie(Microsoft.Xna.Framework.Game game, GameMainState gameState, Vector3 position, SkinnedModelInstancing.InstancedSkinningData skinningData, int index) : base(game)
        {
            _gameState = gameState;
            
            _starPosition = (DigitalRune.Mathematics.Algebra.Vector3F)position;
            _player = gameState._player;
            _simulation = gameState.Simulation;
            _animationData = skinningData;

            // With eight groups, the ninth zombie constructed gets group 0 again.
            _targetGroup = Zombie.targetGroupAssignment;
            Zombie.targetGroupAssignment++;
            if (Zombie.targetGroupAssignment > 7)
            {
                Zombie.targetGroupAssignment = 0;
            }

            // The starting facing is a random whole number of degrees from 0 to 359.
            _yaw = MathHelper.ToRadians(_random.Next(360));
            _zombieIndex = index;

#region grunt sound effects
            // Only the first instance loads sounds; later instances reuse the static ones until
            // Unload clears them.
            if (_bulletHitSound1 == null)
            {
                _bulletHitSound1 = game.Content.Load<SoundEffect>("Sounds/Body_Hit_03");
                _bulletHitSound2 = game.Content.Load<SoundEffect>("Sounds/Body_Hit_02");
                _death = game.Content.Load<SoundEffect>("Sounds/death");
                _death2 = game.Content.Load<SoundEffect>("Sounds/death2");
                _death3 = game.Content.Load<SoundEffect>("Sounds/death3");
                _death4 = game.Content.Load<SoundEffect>("Sounds/death4");
                _death5 = game.Content.Load<SoundEffect>("Sounds/death5");
                _death6 = game.Content.Load<SoundEffect>("Sounds/death6");

            }
            #endregion
        }

        public override void Initialize()
        {
            CapsuleShape zombieCapsule = new CapsuleShape(0.6f, 1.8f);
            MassFrame zombieMass = MassFrame.FromShapeAndMass(zombieCapsule, DigitalRune.Mathematics.Algebra.Vector3F.One, 700, .05f, 3);
            UniformMaterial bounceMaterial = new UniformMaterial { Restitution = 0.2f, StaticFriction = 0.01f, DynamicFriction = 0.5f };
            // The body starts 100 units below its start position, so it sits out of the way until
            // it is spawned.
            _zombieRigidBody = new RigidBody(zombieCapsule)
            {
                Pose = Pose.FromMatrix(Matrix.CreateTranslation((Vector3)_starPosition - 100 * Vector3.UnitY)),
                MassFrame = zombieMass,
                Material = bounceMaterial,
                UserData = _zombieIndex
            };

            _zombieRigidBody.CollisionObject.CollisionGroup = DEATHCOLISIONFILTER;
            _zombieRigidBody.LockRotationX = true;
            _zombieRigidBody.LockRotationZ = true;
            // All rotation is locked, so collisions cannot tip or spin the capsule; facing changes
            // only through _yaw.
            _zombieRigidBody.LockRotationY = true;

            _simulation.RigidBodies.Add(_zombieRigidBody);

            _zombieTransformMatrix = _zombieModelPose.ToXna();
            ACTIVE = false;
            DEAD = true;
          

            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // While paused, loading or with the Guide open, nothing runs and no timers advance.
            if (_gameState.PAUSED || !_gameState.IsLoadingComplete || Guide.IsVisible)
            {
                return;
            }
            
            if (ACTIVE)
            {
                _lastSoundTime += gameTime.ElapsedGameTime.Milliseconds;

                // The clip must be chosen before SetAction compares frames against its rows and
                // before PlayAnimation advances it.
                AnimationSelect();
                SetAction((float)(gameTime.ElapsedGameTime.TotalSeconds));
                PlayAnimation((float)gameTime.ElapsedGameTime.TotalSeconds);

                // The arena is X from -51 to 48, Z from -26 to 31 and Y from -0.2 to 3; outside it
                // the zombie dies.
                if (_zombieRigidBody.Pose.Position.X < -51 || _zombieRigidBody.Pose.Position.X > 48 || _zombieRigidBody.Pose.Position.Z > 31 || _zombieRigidBody.Pose.Position.Z < -26 || _zombieRigidBody.Pose.Position.Y > 3 || _zombieRigidBody.Pose.Position.Y < -0.2f)
                {
                    // Damage 0 is at most 2, so this death is silent, and it does nothing if the
                    // zombie is already DEAD.
                    Death(0);
                }
            }

            base.Update(gameTime);
           
        }

        public override void Draw(GameTime gameTime)
        {
            _zombieTransformMatrix = _zombieModelPose.ToXna();
            base.Draw(gameTime);
        }

        public void SetAction(float deltaTime)
        {
            switch (_currentAnimationState)
            {
               case ZombieAnimationStates.spawn:
                    // For a non-repeating clip, PlayAnimation clamps _animationFrame1 at EndRow,
                    // so this equality is reached and holds once the clip finishes.
                    if (_animationFrame1 == _currentAnimation.EndRow)
                    {
                        _currentAnimationState = ZombieAnimationStates.run;
                        INVULNERABLE = false;
                    }
                   
                    break;
                case ZombieAnimationStates.death:
              
                    // At the end of a non-repeating clip PlayAnimation also clamps
                    // _animationFrame2 to EndRow, which is what ends the death state.
                    if (_animationFrame2 == _currentAnimation.EndRow)
                    {
                        ACTIVE = false;
                        
                    }
                    break;
                case ZombieAnimationStates.attack:
                    // The zombie keeps turning toward the player during the swing, three times
                    // faster than normal.
                    Rotation(deltaTime, true);
                    if (_animationFrame1 == _currentAnimation.EndRow)
                    {
                        _currentAnimationState = ZombieAnimationStates.run;
                        ATTACKEDPERSWING = false;
                    }
                    //set time flag window in hit recognition
                    else if (ATTACKEDPERSWING == false && _animationFrame > ((_currentAnimation.StartRow + _currentAnimation.EndRow) / 2) && _animationFrame < (_currentAnimation.EndRow - 10))
                    {
                        // The hit window is from the clip's middle row to ten rows before the end:
                        // for rows 100 to 160 it is frames above 130 and below 150.
                        Attack(deltaTime);
                    }
                    break;
                case ZombieAnimationStates.run:
                    SetDirection(deltaTime);
                    break;
                case ZombieAnimationStates.hitReactionBig:
                    if (_animationFrame1 == _currentAnimation.EndRow)
                    {
                        _currentAnimationState = ZombieAnimationStates.run;
                    }
                    break;
                case ZombieAnimationStates.hitReactionSmall:
                    if (_animationFrame1 == _currentAnimation.EndRow)
                    {
                        _currentAnimationState = ZombieAnimationStates.run;
                    }
                    break;
                
            }
        }

        public void Attack(float deltaTime)
        {
            // The hurt box is one unit in front of the model origin along its facing.
            Vector3 hurtBox = _zombieTransformMatrix.Translation + _zombieTransformMatrix.Forward;

            DigitalRune.Mathematics.Algebra.Vector3F pPosition = _player.Pose.Position;
            Vector3 playerTargetVector = pPosition.ToXna() - hurtBox;


            // A player within 1.5 units of the hurt box is hit, bleeds, and loses 10 health, which
            // is clamped at 0.
            if (playerTargetVector.Length() < 1.5f)
            {
                _bulletHitSound2.Play();

                _gameState._zombies.Blood(_player.Pose.Position.ToXna());
                ATTACKEDPERSWING = true;
                _player._health -= 10;
                if (_player._health < 0)
                {
                    _player._health = 0;
                }
            }

            #region Movement Logic
            // While swinging, the zombie creeps forward at 0.3 of its speed.
            _zombieRigidBody.LinearVelocity = _speed * 0.3f * (DigitalRune.Mathematics.Algebra.Vector3F)_zombieTransformMatrix.Forward;
            _zombieRigidBody.LinearVelocity += _zombieRigidBody.LinearVelocity += 2 * (DigitalRune.Mathematics.Algebra.Vector3F)_zombieTransformMatrix.Down;// gravity

            #endregion
        }

        public void SetDirection(float deltaTime)
        {
            #region additional unstcking logic
            //the thought is to plot a course for the zombie to follow until it has gone some set distance to avoid wall grinding
            //it works because we're always tracking the last position the zombie was in
            
            if (!INVULNERABLE & !_stuck)
            {
                // Elapsed seconds are converted to whole milliseconds before being added.
                _stuckCheckTimer = _stuckCheckTimer + ((int)(deltaTime * 1000));
                if (_stuckCheckTimer > STUCKCHECKTIME)
                {
                    _stuckCheckTimer = 0;
                    Vector3 distancetraveled = _zombieTransformMatrix.Translation - lastPosition;

                    // For example, moving only 1.2 units in 3 s counts as stuck, and the zombie
                    // then steers sideways.
                    if (distancetraveled.Length() < STUCKRADIUS)
                    {
                        _stuck = true;
                        // The sideways direction is the zombie's right or left, picked at random
                        // and flattened to the horizontal.
                        int dir = _random.Next(2);
                        switch (dir)
                        {
                            case 1:
                                unstickDirection = _zombieTransformMatrix.Right;
                                unstickDirection.Y = 0;
                                break;
                            case 2:
                                unstickDirection = _zombieTransformMatrix.Left;
                                unstickDirection.Y = 0;
                                break;
                            default:
                                unstickDirection = _zombieTransformMatrix.Left;
                                unstickDirection.Y = 0;
                                break;
                        }
                    }
                    // The sample position is updated at every check, stuck or not, so each check
                    // measures only the last interval.
                    lastPosition = _zombieTransformMatrix.Translation;
                }
            }

            if (_stuck)
            {
                // After 1500 ms of steering sideways the zombie resumes chasing and stuck checks
                // resume.
                _unStickTimer = _unStickTimer + ((int)(deltaTime * 1000));
                if (_unStickTimer > UNSTICKTIME)
                {
                    _unStickTimer = 0;
                    _stuck = false;
                }

                // While unsticking, the zombie turns toward the sideways direction and keeps
                // walking forward; the early return skips the chase logic.
                Rotation2(deltaTime);
                _zombieRigidBody.LinearVelocity = _speed * (DigitalRune.Mathematics.Algebra.Vector3F)_zombieTransformMatrix.Forward;
                _zombieRigidBody.LinearVelocity += _zombieRigidBody.LinearVelocity += 2 * (DigitalRune.Mathematics.Algebra.Vector3F)_zombieTransformMatrix.Down;

                return;
            }
            #endregion

            // The target is the player's position plus _trueVelocity, so the zombie aims where the
            // player is heading.
            DigitalRune.Mathematics.Algebra.Vector3F targetECS = (_player.Pose.Position + _player._trueVelocity) - _zombieRigidBody.Pose.Position; //this puts us in the player's reference frame
            targetECS.Y = 0; //don't select a new target when we are switching floors
            float targetDistance = targetECS.Length;

            // Within 2.2 units horizontally the zombie switches to attacking, and its velocity is
            // not set again in this step.
            if (targetDistance < 2.2f)
            {
                //start attack sequence
                _currentAnimationState = ZombieAnimationStates.attack;
            }
            else
            {
                
                _zombieRigidBody.LinearVelocity = _speed * (DigitalRune.Mathematics.Algebra.Vector3F)_zombieTransformMatrix.Forward;
                _zombieRigidBody.LinearVelocity += _zombieRigidBody.LinearVelocity += 2 * (DigitalRune.Mathematics.Algebra.Vector3F)_zombieTransformMatrix.Down;// gravity

                // Between 15 and 20 units the flag keeps its previous value, so the zombie does
                // not flip between the player and its group target at one boundary.
                if (targetDistance < 15.0f)
                {
                    targetPlayerFlag = true;
                }
                else if (targetDistance > 20.0f)
                {
                    targetPlayerFlag = false;
                }

                Rotation(deltaTime, targetPlayerFlag);

            }
        }

        public void Damage(int damage)
        {
            // Hits during the spawn clip are ignored entirely, with no damage, sound or reaction.
            if (!INVULNERABLE)
            {
                this._health -= damage;
                // Each hit plays one of the two impact sounds with equal chance.
                if (_random.Next(2) < 1)
                {
                    _bulletHitSound1.Play();

                }
                else
                {
                    _bulletHitSound2.Play();
                }

                if (_currentAnimationState == ZombieAnimationStates.hitReactionSmall || _currentAnimationState == ZombieAnimationStates.hitReactionBig)
                {
                    // Reassigning the same state would not reload the clip, so an ongoing reaction
                    // is restarted from its first row by hand.
                    this._animationFrame = this._currentAnimation.StartRow;
                }
                this._currentAnimationState = ZombieAnimationStates.hitReactionSmall;
                // Hits above 50 damage play the big reaction; others play the small one.
                if (damage > 50)
                {
                    _currentAnimationState = ZombieAnimationStates.hitReactionBig;
                }
                // A hit that brings health to 0 or below calls Death, which overrides the reaction
                // state with the death state.
                if (_health < 1)
                {
                    Death(damage);
                }
            }
        }
        public void ResetPosition()
        {
            // Sends the body back to 100 units below its start, matching the placement in
            // Initialize.
            _zombieRigidBody.Pose = Pose.FromMatrix(Matrix.CreateTranslation((Vector3)_starPosition - 100 * Vector3.UnitY));

            _zombieTransformMatrix = _zombieRigidBody.Pose.ToXna();
            // This large step pushes a non-repeating clip to its last row, while a repeating clip
            // wraps to its start row.
            PlayAnimation(5000f);
        }

        public void Death(int damage)
        {
            // Only the first call per life has any effect.
            if (!DEAD)
            {
                #region Deathsound

                // Only deaths from more than 2 damage play a sound, so bounds deaths from Death(0)
                // are silent.
                if (damage > 2)
                {
                    // Next(1, 7) returns 1 to 6, choosing each of the six death sounds with equal
                    // chance.
                    int soundNumber = _random.Next(1, 7);
                    switch (soundNumber)
                    {
                        case 1:
                            _death.Play();
                            break;
                        case 2:
                            _death2.Play();
                            break;
                        case 3:
                            _death3.Play();
                            break;
                        case 4:
                            _death4.Play();
                            break;
                        case 5:
                            _death5.Play();
                            break;
                        case 6:
                            _death6.Play();
                            break;
                        default:
                            _death.Play();
                            break;
                    }

                }
                #endregion


                DEAD = true;

                // With speed 1 the death clip plays at 1/0.6, about 1.67 times its frame rate.
                _animationSpeed = 1;

                _zombieRigidBody.CollisionObject.CollisionGroup = DEATHCOLISIONFILTER;
                //there is no way to set the force that a collision will cause on the
                //recieving body, so we're going to calculate the impulse ourselves
                DigitalRune.Mathematics.Algebra.Vector3F zombieForceVector = _zombieRigidBody.Pose.Position - _player.Pose.Position;
                zombieForceVector.Y = 0;
                zombieForceVector.TryNormalize();
                // The push is horizontal away from the player with a fixed upward part: a zombie 3
                // and 4 units off the player on X and Z gives (0.6, 0, 0.8), then (0.6, 0.4, 0.8).
                zombieForceVector.Y = 0.4f;
                Zombie.zombiesAlive--;
                // The impulse scales with the current weapon's death force times 10.
                _zombieRigidBody.ApplyLinearImpulse(_player._currentWeaponObject._weaponData._deathForce * zombieForceVector * 10);
                int rand = _random.Next(5);
                // Below 1000 death force the death falls backwards 2 times in 5, sideways 1 in 5
                // and forwards 2 in 5; otherwise backwards 3 in 5 and forwards 2 in 5.
                if (_player._currentWeaponObject._weaponData._deathForce < 1000)
                {
                    if (rand < 2)
                    {
                        this._deathType = DeathType.backwardsDeath;
                    }
                    else if (rand < 3)
                    {
                        this._deathType = DeathType.sidewaysDeath;
                    }
                    else
                    {
                        this._deathType = DeathType.forwardsDeath;
                    }
                }
                else
                {
                    if (rand < 3)
                    {
                        this._deathType = DeathType.backwardsDeath;
                    }
                    else
                    {
                        this._deathType = DeathType.forwardsDeath;
                    }
                }
                this._currentAnimationState = ZombieAnimationStates.death;
                MenuSampleApplication._gameData._zombiesKilled++;
            }
                

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="health"></param>
        /// <param name="speed">This value is always defined as (_wave+10)/20, this keeps it between 1 and 1.5ish</param>
        public void Spawn(int health, float speed)
        {
            // The zombie starts active, alive and invulnerable until its rise clip finishes.
            ACTIVE = true;
            DEAD = false;
            INVULNERABLE = true;
            Zombie.zombiesAlive++;
            this._health = health;

            // With speed 1.0, _speed becomes 2 and _animationSpeed 0.6, so clips play at their own
            // frame rate.
            this._speed = 2 * speed;
            this._spawnSpeed = _speed;
            this._animationSpeed = _speed * 0.3f;

            // Each life picks one of the four run styles at random.
            this._runType = (RunType)_random.Next(4);

            this._deathType = DeathType.forwardsDeath;
            // The last state is reset so the spawn clip is loaded even if the previous life also
            // began in the spawn state.
            this._lastAnimationState = ZombieAnimationStates.death;
            this._currentAnimationState = ZombieAnimationStates.spawn;
           
            // The rise clip is loaded here so the first Update already has a clip to advance.
            AnimationSelect();

            _targetPosition = _player.Pose.Position;
            _targetPosition.Y = _starPosition.Y;

            // Switching to the alive group and waking the body lets it collide and move again
            // after a previous death.
            _zombieRigidBody.CollisionObject.CollisionGroup = ALIVECOLISIONFILTER;
            _zombieRigidBody.WakeUp();
            _zombieRigidBody.Pose = Pose.FromMatrix(Matrix.CreateTranslation((Vector3)_starPosition - 100 * Vector3.UnitY));
            _zombieTransformMatrix = _zombieRigidBody.Pose.ToXna();
            // Resetting the sample point makes the first stuck check measure from the spawn
            // position.
            lastPosition = _zombieTransformMatrix.Translation;
            _zombieRigidBody.AngularVelocity = DigitalRune.Mathematics.Algebra.Vector3F.Zero;
            // Velocities are cleared so leftover motion from a death impulse does not carry into
            // the new life.
            _zombieRigidBody.LinearVelocity = DigitalRune.Mathematics.Algebra.Vector3F.Zero;
        }

        public void PlayAnimation(float deltaTime)
        {
            if (this._currentAnimation != null)
            {
                // For example, at 0.016 s, 30 rows per second and _animationSpeed 0.6, the frame
                // advances 0.48 rows.
                this._animationFrame += deltaTime * this._currentAnimation.FrameRate * (_animationSpeed / 0.6f);
                this._animationFrame1 = (int)_animationFrame;
                this._animationFrame2 = (_animationFrame1 + 1);
                this._animationWeight = (_animationFrame - _animationFrame1);

                // A repeating clip wraps to its start row; a non-repeating clip holds its end row
                // with zero blend, which SetAction relies on to detect the end.
                if (this._animationFrame1 > this._currentAnimation.EndRow)
                {
                    if (_repeatAnimation)
                    {
                        this._animationFrame1 = this._currentAnimation.StartRow;
                        this._animationFrame2 = this._animationFrame1 + 1;
                        this._animationFrame = this._animationFrame1;
                    }
                    else
                    {
                        this._animationFrame1 = this._currentAnimation.EndRow;
                        this._animationFrame2 = this._animationFrame1;
                        this._animationWeight = 0;
                    }
                }
                // On the last row the next row would pass EndRow, so it wraps to the start for a
                // loop or stays on the end row for a one-shot clip.
                if (this._animationFrame2 > this._currentAnimation.EndRow)
                {
                    if (_repeatAnimation)
                    {
                        this._animationFrame2 = this._currentAnimation.StartRow;
                    }
                    else
                    {
                        this._animationFrame2 = this._currentAnimation.EndRow;
                        this._animationWeight = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the sounds makes the next constructed zombie load them again.
        /// </summary>
        public static void Unload()
        {
            _bulletHitSound1 = null;
            _bulletHitSound2 = null;
            _death = null;
            _death2 = null;
            _death3 = null;
            _death4 = null;
            _death5 = null;
            _death6 = null;

        }

        public void AnimationSelect()
        {
            // A clip loads only on a state change, so _speed is set once per return to run, not
            // once per frame.
            if (_currentAnimationState != _lastAnimationState)
            {
                // Recording the state first means the clip is reloaded only on the next change,
                // not every frame.
                _lastAnimationState = this._currentAnimationState;
                switch (_currentAnimationState)
                {
                    case ZombieAnimationStates.run:
                        //randomly animate
                        switch (_runType)
                        {
                            case RunType.walker:
                                // Each run style sets its own clip and multiplies _spawnSpeed by
                                // that style's speed factor.
                                _speed = RUNSPEED * _spawnSpeed;
                                this._currentAnimation = _animationData.Animations["walk"];
                                break;
                            case RunType.runner:
                                _speed = WALKSPEED * _spawnSpeed;
                                this._currentAnimation = _animationData.Animations["run"];

                                break;
                            case RunType.fastRunner:
                                _speed = FASTRUNSPEED * _spawnSpeed;
                                this._currentAnimation = _animationData.Animations["runFast"];
                                break;
                            case RunType.footDragger:
                                _speed = FOOTDRAGSPEED * _spawnSpeed;
                                this._currentAnimation = _animationData.Animations["lunaticWalk"];
                                break;
                        }
                        _repeatAnimation = true;
                        break;
                    case ZombieAnimationStates.death:
                        switch (_deathType)
                        {
                            case DeathType.backwardsDeath:
                                this._currentAnimation = _animationData.Animations["death1"];
                                break;
                            case DeathType.forwardsDeath:
                                this._currentAnimation = _animationData.Animations["death2"];
                                break;
                            case DeathType.sidewaysDeath:
                                this._currentAnimation = _animationData.Animations["death3"];
                                break;
                        }
                        _repeatAnimation = false;
                        break;

                    case ZombieAnimationStates.attack:
                        this._currentAnimation = _animationData.Animations["attack1"];
                        _repeatAnimation = false;
                        break;
                    case ZombieAnimationStates.spawn:
                        this._currentAnimation = _animationData.Animations["arise1"];
                        _repeatAnimation = false;
                        break;
                    case ZombieAnimationStates.hitReactionBig:
                        this._currentAnimation = _animationData.Animations["hitReaction1"];
                        _repeatAnimation = false;
                        break;
                    case ZombieAnimationStates.hitReactionSmall:
                        this._currentAnimation = _animationData.Animations["hitReaction2"];
                        _repeatAnimation = false;
                        break;
                    default:
                        _speed = RUNSPEED * _spawnSpeed;
                        this._currentAnimation = _animationData.Animations["walk"];
                        _repeatAnimation = true;
                        break;
                }
                // Every clip change starts from the new clip's first row.
                this._animationFrame = this._currentAnimation.StartRow;
            }
        }

        public void Rotation2(float deltaTime)
        {
            // Alignment is the cosine between the facing and the sideways direction; below 0.98,
            // about 11 degrees off, the zombie keeps turning.
            float Alignment = Vector3.Dot(unstickDirection, _zombieTransformMatrix.Forward);

            if (Alignment < 0.8f)
            {
                // A positive dot with Right means the target lies to the right, which lowers the
                // yaw.
                if (Vector3.Dot(unstickDirection, _zombieTransformMatrix.Right) > 0)
                {
                    _yaw -= 3.14f * deltaTime;
                }
                else
                {
                    _yaw += 3.14f * deltaTime;
                }
                MathHelper.WrapAngle(_yaw);
            }
            else if (Alignment < 0.93f)
            {
                if (Vector3.Dot(unstickDirection, _zombieTransformMatrix.Right) > 0)
                {
                    _yaw -= TURNRATE * deltaTime;
                }
                else
                {
                    _yaw += TURNRATE * deltaTime;
                }
                MathHelper.WrapAngle(_yaw);
            }
            else if (Alignment < 0.98f)
            {
                if (Vector3.Dot(unstickDirection, _zombieTransformMatrix.Right) > 0)
                {
                    _yaw -= 0.785f * deltaTime;
                }
                else
                {
                    _yaw += 0.785f * deltaTime;
                }
                MathHelper.WrapAngle(_yaw);
            }
        }
        public void Rotation(float deltaTime, bool targetPlayer)
        {
            Vector3 targetVector;
            if (targetPlayer)
            {
                // Aims at the player's position plus _trueVelocity, the same prediction
                // SetDirection uses.
                targetVector = (_player.Pose.Position.ToXna() + _player._trueVelocity.ToXna()) - _zombieRigidBody.Pose.Position.ToXna();
        
                //rotate towards target
                
            }
            else
            {
                // Otherwise the zombie aims at its group's target point plus the player's
                // velocity, so groups of zombies converge from different points.
                targetVector = (_player._zombieTargets[_targetGroup] + _player._trueVelocity.ToXna()) - _zombieRigidBody.Pose.Position.ToXna();
            }

            if (_currentAnimationState == ZombieAnimationStates.attack)
            {
                // Tripling deltaTime makes an attacking zombie turn three times faster.
                deltaTime = deltaTime * 3f;
            }

            // The vector is normalized so the dot products below are cosines.
            targetVector.Normalize();

            float Alignment = Vector3.Dot(targetVector, _zombieTransformMatrix.Forward);

            // Turning slows as facing improves: 3.14 rad/s beyond about 37 degrees, 1.57 beyond
            // about 22 degrees, and 0.785 beyond about 11 degrees, with no turn inside that.
            if (Alignment < 0.8f)
            {
                if (Vector3.Dot(targetVector, _zombieTransformMatrix.Right) > 0)
                {
                    _yaw -= 3.14f * deltaTime;
                }
                else
                {
                    _yaw += 3.14f * deltaTime;
                }
                MathHelper.WrapAngle(_yaw);
            }
            else if (Alignment < 0.93f)
            {
                if (Vector3.Dot(targetVector, _zombieTransformMatrix.Right) > 0)
                {
                    _yaw -= TURNRATE * deltaTime;
                }
                else
                {
                    _yaw += TURNRATE * deltaTime;
                }
                MathHelper.WrapAngle(_yaw);
            }
            else if (Alignment < 0.98f)
            {
                if (Vector3.Dot(targetVector, _zombieTransformMatrix.Right) > 0)
                {
                    _yaw -= 0.785f * deltaTime;
                }
                else
                {
                    _yaw += 0.785f * deltaTime;
                }
                MathHelper.WrapAngle(_yaw);
            }
        }
    }
}
