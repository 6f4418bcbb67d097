/*
 * Gives a bird object in a 2D physics game its per-type special move and its end-of-flight
 * handling. Public flags and template objects pick what SuperMove does: a speed-up, cloned bombs
 * or smaller birds, area damage, a pull on nearby objects, or a changed flight. _OnRegister caches
 * the owner's physics and destructible components, freezes most birds until EnableCollision is
 * called, and registers ProcessTick with the engine. ProcessTick then polls about once per 300
 * units of engine time. Once a launched bird is nearly still it schedules KillBird, which applies
 * full damage through the DestructibleComponent, and while the black hole is active it calls
 * BlackHole.
 */
using System;

using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Math;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Serialization;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Util;
using GarageGames.Torque.FarseerEngine;

namespace StarterGame2D
{
    /// <summary>
    /// Component to handle AngryBird mechanics
    /// </summary>
    [TorqueXmlSchemaType]
    public class AngryBirdComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Null when the owner is not a T2DSceneObject. _OnRegister refuses such owners, so the
        /// members below can use it after registration.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        #region WoodPecker
        /// <summary>
        /// Selects the woodpecker boost in SuperMove: damage dealt is halved, the damage multiplier
        /// doubled and the velocity multiplied by four.
        /// </summary>
        private bool _woodPecker = false;
        /// <summary>
        /// Set by SuperMove. While true, SuperMove and DeathSuperMove do nothing unless the game
        /// state's FlippinFish is on.
        /// </summary>
        private bool _superMoved = false;

        private string _superSound;
        /// <summary>
        /// SuperMove plays it only when it is neither null nor empty. _OnRegister also reads it: a
        /// bomb bird whose value is exactly the empty string is left dynamic with collision on.
        /// </summary>
        public string SuperSound
        {
            get
            {
                return _superSound;
            }
            set
            {
                _superSound = value;
            }
        }
        private T2DSceneObject _superDistortion;
        /// <summary>
        /// Template cloned at the bird's position and registered with the owner's manager at each
        /// super move; null skips it.
        /// </summary>
        public T2DSceneObject SuperDistortion
        {
            get
            {
                return _superDistortion;
            }
            set
            {
                _superDistortion = value;
            }
        }

        public bool WoodPecker
        {
            get{
               return _woodPecker;
            }
            set
            {
               _woodPecker = value;
            }
        }
        #endregion

        #region Red Bird
        private bool _redBird = false;

        public bool RedBird
        {
           get
           {
              return _redBird;
           }
           set
           {
              _redBird = value;
           }
        }
        #endregion

        #region Bomb Bird
        /// <summary>
        /// A bomb bird also runs its super move when DamageBirdMax or DeathSuperMove is called, and
        /// _OnRegister decides whether to freeze it by its SuperSound.
        /// </summary>
        private bool _bombBird = false;
        public bool BombBird
        {
           get
           {
              return _bombBird;
           }
           set
           {
              _bombBird = value;
           }
        }
        private T2DSceneObject _bombMaterial;
        /// <summary>
        /// Template for the bomb bird's shrapnel. Eight clones are fired, so it needs an
        /// FSBodyComponent to take their velocities.
        /// </summary>
        public T2DSceneObject BombMaterial
        {
            get
            {
                return _bombMaterial;
            }
            set
            {
                _bombMaterial = value;
            }
        }
        private T2DSceneObject _bombAnimation;
        /// <summary>
        /// When set, a clone of this replaces the bomb bird at its position and the bird is marked
        /// for delete. When null the bird stays.
        /// </summary>
        public T2DSceneObject BombAnimation
        {
            get
            {
                return _bombAnimation;
            }
            set
            {
                _bombAnimation = value;
            }
        }
        #endregion
        
        #region Blue Jay
        private bool _blueJay = false;
        public bool BlueJay
        {
            get
            {
                return _blueJay;
            }
            set
            {
                _blueJay = value;
            }
        }
        private T2DSceneObject _littleBlueJay;
        /// <summary>
        /// Template for the three birds split off by the blue jay. Each clone needs an
        /// FSBodyComponent and its own AngryBirdComponent, on which SuperMove calls
        /// EnableCollision.
        /// </summary>
        public T2DSceneObject LittleBlueJay
        {
            get
            {
                return _littleBlueJay;
            }
            set
            {
                _littleBlueJay = value;
            }
        }
        #endregion

        #region Bomber Bird
        private bool _bomberBird = false;
        public bool BomberBird
        {
            get
            {
                return _bomberBird;
            }
            set
            {
                _bomberBird = value;
            }
        }
        private T2DSceneObject _bombObject;
        /// <summary>
        /// Template dropped by the bomber bird with a velocity of (0, 50); it needs an
        /// FSBodyComponent.
        /// </summary>
        public T2DSceneObject BombObject
        {
            get
            {
                return _bombObject;
            }
            set
            {
                _bombObject = value;
            }
        }
        #endregion
        #region Implode
        /// <summary>
        /// Selects the implode move. It damages nearby destructible objects according to their
        /// distance, then marks the bird for delete.
        /// </summary>
        private bool _implodeBird = false;
        public bool ImplodeBird
        {
            get
            {
                return _implodeBird;
            }
            set
            {
                _implodeBird = value;
            }
        }
        /// <summary>
        /// Type filter for the objects that the implode move searches; the default covers all
        /// object types.
        /// </summary>
        private TorqueObjectType _implodeObjects = TorqueObjectType.AllObjects;
        public TorqueObjectType ImplodeObjects
        {
            get
            {
                return _implodeObjects;
            }
            set
            {
                _implodeObjects = value;
            }
        }
        /// <summary>
        /// Radius of the implode damage. With the default of zero no object is hit, because a
        /// distance is never below zero.
        /// </summary>
        private float _implodeDistanceLimit = 0.0f;
        public float ImplodeDistance
        {
            get
            {
                return _implodeDistanceLimit;
            }
            set
            {
                _implodeDistanceLimit = value;
            }
        }
        /// <summary>
        /// Scratch distance shared by the implode loop and BlackHole. It holds no state between
        /// calls.
        /// </summary>
        private float _tmpDistance = 0.0f;
        #endregion
        #region CatFish
        /// <summary>
        /// Keeps the bird out of the rest check in ProcessTick and makes SuperMove start the black
        /// hole.
        /// </summary>
        private bool _catFish = false;
        public bool CatFish
        {
            get
            {
                return _catFish;
            }
            set
            {
                _catFish = value;
            }
        }
        /// <summary>
        /// Radius within which BlackHole pulls objects. The default of zero pulls nothing.
        /// </summary>
        private float _blackHoleDistance = 0.0f;
        public float BlackHoleDistance
        {
            get
            {
                return _blackHoleDistance;
            }
            set
            {
                _blackHoleDistance = value;
            }
        }
        #endregion
        #region Nemo
        private bool _nemo = false;
        public bool Nemo
        {
            get
            {
                return _nemo;
            }
            set
            {
                _nemo = value;
            }
        }
        /// <summary>
        /// Becomes the bird's whole Y velocity when the Nemo move runs, with X set to zero.
        /// </summary>
        private float _nemoSpeed;
        public float NemoSpeed
        {
            get
            {
                return _nemoSpeed;
            }
            set
            {
                _nemoSpeed = value;
            }
        }
        /// <summary>
        /// Assigned to the mass of the bird's Farseer body when the Nemo move runs.
        /// </summary>
        private float _nemoMass;
        public float NemoMass
        {
            get
            {
                return _nemoMass;
            }
            set
            {
                _nemoMass = value;
            }
        }
        /// <summary>
        /// Played on the bird when the Nemo move runs, and the bird must then be a
        /// T2DAnimatedSprite. Null leaves the current animation as it is.
        /// </summary>
        private T2DAnimationData _nemoKirbyAnimation;
        public T2DAnimationData NemoKirbyAnimation
        {
            get
            {
                return _nemoKirbyAnimation;
            }
            set
            {
                _nemoKirbyAnimation = value;
            }
        }
        #endregion

        private float _speedVariance=0;
        public float SpeedVariance
        {
            get
            {
                return _speedVariance;
            }
            set
            {
                _speedVariance = value;
            }
        }
        
        /// <summary>
        /// ProcessTick checks a bird for rest only while this is true. It clears the flag when it
        /// schedules KillBird, and KillBird sets it again while the game is paused.
        /// </summary>
        public bool _launched = false;
        private bool _cameraShot = false;

        /// <summary>
        /// Both times are read from the engine when the component is constructed. Starting
        /// _lastCallTime one unit ahead makes the first elapsed time negative, so the first check
        /// comes only once the time has moved _tickTime plus one past construction.
        /// </summary>
        private float _gameTime = Game.Instance.Engine.TorqueTime;
        private float _lastCallTime = Game.Instance.Engine.TorqueTime+1;
        private float _elapsedTime;
        /// <summary>
        /// Minimum engine time between two checks in ProcessTick.
        /// </summary>
        private float _tickTime = 300;
        private float _timeMultiplier;
        private int ticks = 0;

        #region BonusPoints
        /// <summary>
        /// AddBonusPoints clones this at the bird's position; null shows no effect.
        /// </summary>
        private T2DParticleEffect _bonusEffect;


        public T2DParticleEffect BonusEffect
        {
            get
            {
                return _bonusEffect;
            }
            set
            {
                _bonusEffect = value;
            }
        }

        /// <summary>
        /// AddBonusPoints adds this to both the level score and the total score.
        /// </summary>
        private int _bonusPoints;

        public int BonusPoints
        {
            get
            {
                return _bonusPoints;
            }
            set
            {
                _bonusPoints = value;
            }
        }
        #endregion
        
        /// <summary>
        /// Looked up on the owner in _OnRegister. ProcessTick, BlackHole and EnableCollision use
        /// them directly, so these methods expect the owner to carry the components.
        /// </summary>
        private FSBodyComponent _farseerBody;
        private FSGeomComponent _farseerGeom;
        private DestructibleComponent _destructComponent;

        public virtual void ProcessTick(Move move, float dt)
        {
           
           // Runs every tick but does its work at most once per _tickTime, because _lastCallTime
           // moves only when the work is done. Example: a last call at 1000 and a time of 1250
           // give 250, so nothing happens; at 1300 the elapsed 300 passes.
           _gameTime = Game.Instance.Engine.TorqueTime;
           _elapsedTime = _gameTime - _lastCallTime;
           if (_elapsedTime >= _tickTime && _elapsedTime > 0)
           {
              if (_launched & !Game.Instance.GameState.Paused)
              {
                 // A bird counts as at rest when both velocity components and the spin are below
                 // 0.05. The cat fish is never checked here; SuperMove schedules its KillBird
                 // instead. Clearing _launched first keeps the next check from scheduling a second
                 // KillBird.
                 if (!_catFish & Math.Abs(SceneObject.Physics.VelocityX) < 0.05f & Math.Abs(SceneObject.Physics.VelocityY) < 0.05f & Math.Abs(_farseerBody.AngularVelocity) < 0.05f)
                 {
                    _launched = false;
                    Game.Instance.Engine.GameTimeSchedule.Schedule(3000, KillBird);
                 }
              }

              // The cat fish's SuperMove sets this, so the pull repeats at each check until the
              // flag is cleared on unregister.
              if (_activateBlackHole)
              {
                 BlackHole();
              }

              _lastCallTime = Game.Instance.Engine.TorqueTime;
           }
        }
        private bool _activateBlackHole = false;
        /// <summary>
        /// Spawns the bonus particle effect at the bird, adds BonusPoints to both scores and
        /// schedules DelayLevelComplete after a delay of 1500.
        /// </summary>
        public void AddBonusPoints()
        {
            if (_bonusEffect != null)
            {
                T2DParticleEffect p = _bonusEffect.Clone() as T2DParticleEffect;
                p.Position = (Owner as T2DSceneObject).Position;
                TorqueObjectDatabase.Instance.Register(p);
            }
            Game.Instance.GameState.PlayerLevelScore += _bonusPoints;
            Game.Instance.GameState.PlayerTotalScore += _bonusPoints;
            Game.Instance.Engine.GameTimeSchedule.Schedule(1500, DelayLevelComplete);
        }

        public void DelayLevelComplete(object sender, ScheduledEventArguments scheduleEventArguments)
        {
        }

        /// <summary>
        /// Called through the schedules set in ProcessTick or SuperMove. While the game runs it
        /// applies full damage at once; while paused it applies none yet.
        /// </summary>
        public void KillBird(object sender, ScheduledEventArguments scheduleEventArguments)
        {
           if (!Game.Instance.GameState.Paused) {
               DamageBirdMax();
           }
           else {
              // Setting _launched again makes ProcessTick re-check the bird and schedule a new
              // KillBird. Removal therefore waits until the game is unpaused. The cat fish, which
              // that check skips, is scheduled again here.
              _launched = true;
              if (_catFish)
                 Game.Instance.Engine.GameTimeSchedule.Schedule(3000, KillBird);
           }
        }

        public void DelayToStart(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            MoveCamera("start");
        }

        /// <summary>
        /// Reduces health by the whole MaxHealth and names the bird itself as the source. A bomb
        /// bird then also gets its super move, which does nothing if it has already run and
        /// FlippinFish is off.
        /// </summary>
        public void DamageBirdMax()
        {
            if (SceneObject != null)
            {
                DestructibleComponent d = SceneObject.Components.FindComponent<DestructibleComponent>();
                if (d != null)
                {
                    d.ReduceHealth(d.MaxHealth, SceneObject);
                    if (_bombBird)
                    {
                        SuperMove();
                    }
                }
            }

        }
        public void MoveCamera(string location)
        {
        }

        /// <summary>
        /// Required by ITickObject; nothing is interpolated between ticks.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// Copies settings and runtime state to a clone. Template objects and the cached body are
        /// copied as references, not cloned, and SuperMove clones templates at each use, so clones
        /// can share them. The clone's component references are looked up again when _OnRegister
        /// runs for it.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            AngryBirdComponent cloneBird = (AngryBirdComponent)obj;
            cloneBird._woodPecker = _woodPecker;
            cloneBird._redBird = _redBird;
            cloneBird._bombBird = _bombBird;
            cloneBird._blueJay = _blueJay;
            cloneBird._bomberBird = _bomberBird;
            cloneBird._speedVariance = _speedVariance;
            // Runtime state such as _launched, _superMoved and _activateBlackHole is carried over
            // too, so a clone of a bird that has already used its move starts with it used.
            cloneBird._launched = _launched;
            cloneBird._farseerBody = _farseerBody;
            cloneBird._cameraShot = _cameraShot;
            cloneBird._bonusEffect = _bonusEffect;
            cloneBird._bonusPoints = _bonusPoints;
            cloneBird._bombMaterial = _bombMaterial;
            cloneBird._bombAnimation = _bombAnimation;
            cloneBird._superMoved = _superMoved;
            cloneBird._littleBlueJay = _littleBlueJay;
            cloneBird._bombObject = _bombObject;
            cloneBird._superSound = _superSound;
            cloneBird._gameTime = _gameTime;
            cloneBird._lastCallTime = _lastCallTime;
            cloneBird._elapsedTime = _elapsedTime;
            cloneBird._tickTime = _tickTime;
            cloneBird._timeMultiplier = _timeMultiplier;
            cloneBird.ticks = ticks;
            cloneBird._implodeBird = _implodeBird;
            cloneBird._implodeObjects = _implodeObjects;
            cloneBird._superDistortion = _superDistortion;
            cloneBird._implodeDistanceLimit = _implodeDistanceLimit;
            cloneBird._tmpDistance = _tmpDistance;
            cloneBird._catFish = _catFish;
            cloneBird._blackHoleDistance = _blackHoleDistance;
            cloneBird._activateBlackHole = _activateBlackHole;
            cloneBird._nemo = _nemo;
            cloneBird._nemoKirbyAnimation = _nemoKirbyAnimation;
            cloneBird._nemoSpeed = _nemoSpeed;
            cloneBird._nemoMass = _nemoMass;
        }

        /// <summary>
        /// Runs the bomb bird's super move only if it has not run yet, the level is not complete
        /// and the game is not paused.
        /// </summary>
        public void DeathSuperMove()
        {
            if (!_superMoved & !Game.Instance.GameState.LevelComplete & !Game.Instance.GameState.Paused & _bombBird)
            {
                SuperMove();
            }
        }

        public void SuperMove()
        {
            // The move runs once per bird, but the FlippinFish game state lets it run again on
            // every call. Several flags can be set at once, and each selected effect then runs in
            // the order below.
            if (!_superMoved | Game.Instance.GameState.FlippinFish)
            {
                if (_superSound != null & _superSound != "")
                {
                    Game.Instance.SoundGroup.PlaySound(_superSound);
                }
                if (_superDistortion != null)
                {
                    T2DSceneObject distortion = _superDistortion.Clone() as T2DSceneObject;
                    distortion.Position = this.SceneObject.Position;
                    Owner.Manager.Register(distortion);
                }
                _superMoved = true;
                if (_woodPecker)
                {
                    DestructibleComponent d = SceneObject.Components.FindComponent<DestructibleComponent>();
                    if (d != null)
                    {
                        // Example: DamageDealt 10 and DamageMultiplier 1 become 5 and 2, and a
                        // velocity of (10, -5) becomes (40, -20).
                        d.DamageDealt = d.DamageDealt * 0.5f;
                        d.DamageMultiplier = d.DamageMultiplier * 2.0f;
                    }
                    SceneObject.Physics.VelocityX = SceneObject.Physics.VelocityX * 4.0f;
                    SceneObject.Physics.VelocityY = SceneObject.Physics.VelocityY * 4.0f;
                }

                if (_bombBird)
                {
                    // The camera shakes, with arguments 500 and 10, even when neither the
                    // animation template nor the shrapnel template is set.
                    Game.Instance.Camera.StartShake(500.0f, 10.0f);
                    if (_bombAnimation != null)
                    {
                        T2DSceneObject i = _bombAnimation.Clone() as T2DSceneObject;
                        i.Position = (Owner as T2DSceneObject).Position;
                        TorqueObjectDatabase.Instance.Register(i);
                        // The bird is removed only when the animation clone replaces it.
                        Owner.MarkForDelete = true;
                    }
                    if (_bombMaterial != null)
                    {
                        // Each of the eight clones starts at the bird's position with 100 on each
                        // axis it moves along, one clone per compass direction: (100, -100), (0,
                        // -100), (100, 0), (-100, -100), (0, 100), (-100, 100), (-100, 0) and
                        // (100, 100).
                        T2DSceneObject so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        FSBodyComponent fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(100f, -100f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(0.0f, -100f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(100f, 0f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(-100f, -100f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");

                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(0.0f, 100f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(-100f, 100f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(-100f, 0f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        so = _bombMaterial.Clone() as T2DSceneObject;
                        so.Position = (Owner as T2DSceneObject).Position;
                        fsb = so.Components.FindComponent<FSBodyComponent>();
                        fsb.LinearVelocity = new Vector2(100f, 100f);
                        TorqueObjectDatabase.Instance.Register(so);
                        Console.WriteLine("throwing bombs!");
                        
                    }
                   
                }
                
                if (_blueJay)
                {
                    // The split birds take their speeds from the parent's current Farseer body
                    // velocity.
                    FSBodyComponent c = ((T2DSceneObject)Owner).Components.FindComponent<FSBodyComponent>();
                    T2DSceneObject so;
                    FSBodyComponent fsb;
                    //Spawn three of the blue jays
                    //up
                    so = _littleBlueJay.Clone() as T2DSceneObject;
                    so.Position = (Owner as T2DSceneObject).Position;
                    fsb = so.Components.FindComponent<FSBodyComponent>();

                    // Example: a parent velocity of (20, -10) gives this bird (21, -12), the
                    // middle bird (20, -10) and the last bird (19, -8).
                    fsb.LinearVelocity = new Vector2(1.05f * c.LinearVelocity.X, 1.2f * c.LinearVelocity.Y);
                    TorqueObjectDatabase.Instance.Register(so);

                    // Register runs the clone's _OnRegister, which freezes it, so EnableCollision
                    // must come after Register to make it fly.
                    AngryBirdComponent b = so.Components.FindComponent<AngryBirdComponent>();
                    b.EnableCollision();
                    //middle
                    so = _littleBlueJay.Clone() as T2DSceneObject;
                    so.Position = (Owner as T2DSceneObject).Position;
                    fsb = so.Components.FindComponent<FSBodyComponent>();
                    fsb.LinearVelocity = new Vector2(c.LinearVelocity.X , c.LinearVelocity.Y);
                    
                    TorqueObjectDatabase.Instance.Register(so);

                    // Once this middle clone can collide, the camera is mounted on it; it keeps
                    // the parent's own velocity.
                    b = so.Components.FindComponent<AngryBirdComponent>();
                    b.EnableCollision();

                    //mount camera
                    Game.Instance.CameraControl.MountCamera(so);
                    //down
                    so = _littleBlueJay.Clone() as T2DSceneObject;
                    so.Position = (Owner as T2DSceneObject).Position;
                    fsb = so.Components.FindComponent<FSBodyComponent>();
                    fsb.LinearVelocity = new Vector2(0.95f * c.LinearVelocity.X, 0.8f * c.LinearVelocity.Y);
                    TorqueObjectDatabase.Instance.Register(so);

                    b = so.Components.FindComponent<AngryBirdComponent>();
                    b.EnableCollision();

                    (Owner as T2DSceneObject).MarkForDelete = true;
                }

                if (_bomberBird)
                {
                    // X speed doubles, and Y becomes minus five times its size whatever its sign:
                    // (10, 8) and (10, -8) both become (20, -40).
                    SceneObject.Physics.VelocityX = SceneObject.Physics.VelocityX * 2.0f;
                    SceneObject.Physics.VelocityY = Math.Abs(SceneObject.Physics.VelocityY) * -5.0f;
                    T2DSceneObject bomb = _bombObject.Clone() as T2DSceneObject;
                    bomb.Position = (Owner as T2DSceneObject).Position;
                    FSBodyComponent c = bomb.Components.FindComponent<FSBodyComponent>();
                    
                    // The dropped bomb starts at the bird's position with a velocity of (0, 50).
                    c.LinearVelocity = new Vector2(0.0f, 50.0f);
                    TorqueObjectDatabase.Instance.Register(bomb);
                }

                if (_implodeBird)
                {
                    // Damage falls off linearly from twice MaxHealth at the centre to zero at the
                    // radius. Example: with a radius of 100, an object 25 away takes (100 - 25) /
                    // 100 * 2 = 1.5 times its MaxHealth, and one 90 away takes 0.2 times.
                    foreach(T2DSceneObject tso in  TorqueObjectDatabase.Instance.FindObjectsOfObjectType<T2DSceneObject>(_implodeObjects))
                    {
                        DestructibleComponent c = tso.Components.FindComponent<DestructibleComponent>();
                        if (c != null)
                        {
                            // If the bird itself matches the type filter and has a
                            // DestructibleComponent, it sits at distance zero and takes twice its
                            // MaxHealth.
                            _tmpDistance = Vector2.Distance(SceneObject.Position, tso.Position);
                            if (_tmpDistance < _implodeDistanceLimit)
                            {
                                Console.WriteLine("MaxHealth:" + c.MaxHealth);
                                Console.WriteLine("DamageDone:" + (((_implodeDistanceLimit - _tmpDistance) / _implodeDistanceLimit) * (2.0f * c.MaxHealth)));
                                c.ReduceHealth(((_implodeDistanceLimit - _tmpDistance) / _implodeDistanceLimit) * (2.0f * c.MaxHealth), SceneObject);
                            }
                        }
                    }
                    (Owner as T2DSceneObject).MarkForDelete = true;
                }
                                
                // The cat fish does not pull at once. The flag makes ProcessTick call BlackHole at
                // each check, and KillBird follows after a delay of 3000, because ProcessTick
                // never schedules it for this bird.
                if (_catFish)
                {
                   _activateBlackHole = true;
                   Game.Instance.Engine.GameTimeSchedule.Schedule(3000, KillBird);
                }

                if (_nemo)
                {
                    T2DAnimatedSprite anim = SceneObject as T2DAnimatedSprite;
                    if (_nemoKirbyAnimation != null)
                    {
                        anim.PlayAnimation(_nemoKirbyAnimation);
                        anim.ResumeAnimation();
                    }
                    // Horizontal motion stops and the bird moves on Y alone at NemoSpeed. Its
                    // DestructibleComponent's AnimatedObject is turned off, and its body takes
                    // NemoMass as its mass.
                    SceneObject.Physics.VelocityX = 0.0f;
                    SceneObject.Physics.VelocityY = _nemoSpeed;
                    DestructibleComponent c = SceneObject.Components.FindComponent<DestructibleComponent>();
                    c.AnimatedObject = false;
                    FSBodyComponent body = SceneObject.Components.FindComponent<FSBodyComponent>();
                    body.Mass = _nemoMass;
                }
            }
            // This check sits outside the once-only gate, so the boost repeats on every SuperMove
            // call while the game state's SuperYellowBird is set. On a first call with WoodPecker
            // set it stacks with the boost above: the velocity ends at sixteen times its start and
            // DamageDealt at a quarter.
            if (_woodPecker & Game.Instance.GameState.SuperYellowBird)
            {
               DestructibleComponent d = SceneObject.Components.FindComponent<DestructibleComponent>();
               if (d != null)
               {
                  d.DamageDealt = d.DamageDealt * 0.5f;
                  d.DamageMultiplier = d.DamageMultiplier * 2.0f;
               }
               SceneObject.Physics.VelocityX = SceneObject.Physics.VelocityX * 4.0f;
               SceneObject.Physics.VelocityY = SceneObject.Physics.VelocityY * 4.0f;
            }
        }

        /*******************************
         * This method is for the cat fish bird to pull
         * nearby destructible objects towards it
         * *****************************/
        public void BlackHole()
        {
            // Scans every registered scene object that has a DestructibleComponent. For each one
            // inside BlackHoleDistance, the cat fish is pinned in place and set to be destroyed on
            // impact, and the object is sent toward it at a speed that falls from 400 at the
            // centre to zero at the edge. Example: a distance of 200 and an object 50 away give
            // (200 - 50) / 200 * 400 = 300.
            foreach (T2DSceneObject tso in TorqueObjectDatabase.Instance.FindRegisteredObjects<T2DSceneObject>())
            {
                DestructibleComponent c = tso.Components.FindComponent<DestructibleComponent>();
                if (c != null)
                {
                    _tmpDistance = Vector2.Distance(SceneObject.Position, tso.Position);
                    if (_tmpDistance < _blackHoleDistance)
                    {
                        _farseerBody.IsStatic = true;
                        _destructComponent.DestroyOnImpact = true;
                        // Hidden objects get a non-static body again so that the pull can move
                        // them.
                        if (tso.Visible == false)
                        {
                            FSBodyComponent body = tso.Components.FindComponent<FSBodyComponent>();
                            body.IsStatic = false;
                        }
                        Console.WriteLine("MaxHealth:" + c.MaxHealth);
                        Console.WriteLine("Velocity:" + (((_blackHoleDistance - _tmpDistance) / _blackHoleDistance) * (400.0f)));

                        // The new velocity replaces any earlier one and points from the object
                        // toward the bird.
                        tso.Physics.Velocity = new Vector2(0f, 0f);
                        tso.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(tso.Position, SceneObject.Position, (((_blackHoleDistance - _tmpDistance) / _blackHoleDistance) * (400.0f)));
                    }
                }
            }
        }

        public void checkImplode()
        {

        }

        /// <summary>
        /// Undoes the freeze from _OnRegister: the body becomes dynamic and its geometry collides.
        /// _OnRegister must have run first, since this uses the components it cached.
        /// </summary>
        public void EnableCollision()
        {
            _farseerBody.IsStatic = false;
            _farseerGeom.CollisionEnabled = true;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Registration fails for owners that are not T2DSceneObjects.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;
            _farseerBody = SceneObject.Components.FindComponent<FSBodyComponent>();
            _farseerGeom = SceneObject.Components.FindComponent<FSGeomComponent>();
            _destructComponent = SceneObject.Components.FindComponent<DestructibleComponent>();
            // Every bird starts static and without collision, except a bomb bird whose SuperSound
            // is exactly the empty string; a null SuperSound counts as different from the empty
            // string here. Frozen birds stay in place until EnableCollision is called.
            if ((_bombBird & (_superSound != "")) | (!_bombBird))
            {
                _farseerBody.IsStatic = true;
                _farseerGeom.CollisionEnabled = false;
            }
            //Updates the movement limits to make sure that birds can fly
            //outside the bounds of the screen
            T2DWorldLimitComponent c = SceneObject.Components.FindComponent<T2DWorldLimitComponent>();
            if (c != null)
            {
                // Only the Y minimum changes, to -3000; the X minimum and the maximum limits are
                // kept.
                c.MoveLimitMin = new Vector2(c.MoveLimitMin.X, -3000);
            }
            // From here on the engine calls ProcessTick for this component on each tick.
            ProcessList.Instance.AddTickCallback(Owner, this);

            return true;
        }
        protected override void _OnUnregister()
        {
            // Clearing the flag stops any later ProcessTick call on this component from pulling
            // objects.
            _activateBlackHole = false;
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
