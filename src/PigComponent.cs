/*
 * Drives a physics-backed object in several ways. It reports through GameState whether the object
 * is still moving, can hold the object in place and later let it bob, spawns objects from a
 * template on a random timer, and counts the object as a kill when it is removed. Registration
 * finds the owner's FSBodyComponent, adjusts a DestructibleComponent's damage speed, freezes the
 * body when floating, records the start time and position, and adds the tick callback. Each
 * unpaused tick then runs the motion check, the float logic and the spawn timer, in that order.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.Util;


namespace StarterGame2D
{
  [TorqueXmlSchemaType]
  public class PigComponent : TorqueComponent, ITickObject
  {
    /// <summary>
    /// Found at registration and read on every motion check and float release, so the owner needs
    /// an FSBodyComponent.
    /// </summary>
    private FSBodyComponent _farseerBody;
    
    private float _gameTime = Game.Instance.Engine.TorqueTime;
    /// <summary>
    /// Set when the component is constructed. Starting one unit ahead delays the first motion
    /// check: constructed at TorqueTime 100, the first check runs once TorqueTime reaches 131 with
    /// the default _tickTime of 30.
    /// </summary>
    private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1;
    private float _elapsedTime;
    private float _tickTime = 30;
    private float _timeMultiplier;
    private int ticks;
    
    private T2DSceneObject _spawnObject;
    
    private bool _float = false;
    /// <summary>
    /// Becomes true once the body has been released, so the release step runs only once.
    /// </summary>
    private bool _floating = false;
    
    private Vector2 _startingPosition;
    private float _distanceLimit;

    private float _bobVelocityUp;
    private float _bobVelocityDown;

    private float _lastFloatTime = Game.Instance.Engine.TorqueTime + 1;
    private float _startTimeOffset;
    private float _startTime;
    
    
    public T2DSceneObject SceneObject
    {
      get
      {
        return Owner as T2DSceneObject;
      }
    }
    
    public bool Float
    {
      get { return _float; }
      set { _float = value; }
    }

    public float DistanceLimit
    {
      get { return _distanceLimit; }
      set { _distanceLimit = value; }
    }

    public float BobVelocityUp
    {
      get { return _bobVelocityUp; }
      set { _bobVelocityUp = value; }
    }

    public float BobVelocityDown
    {
      get { return _bobVelocityDown; }
      set { _bobVelocityDown = value; }
    }

    public float StartTimeOffset
    {
      get { return _startTimeOffset; }
      set { _startTimeOffset = value; }
    }

    /// <summary>
    /// Spawn clock in milliseconds, built from dt. Because it and _nextSpawn both start at zero,
    /// the first enabled tick spawns at once.
    /// </summary>
    private float _currentTime = 0f;
    private float _nextSpawn = 0f;

    private T2DSceneObject _spawnTemplate;
    private bool _spawnEnabled = true;
    private bool _useRandomStartup = true;
    private bool _spawnOnce = true;

    /// <summary>
    /// Spawn delay range in milliseconds; if the maximum is below the minimum when a spawn is
    /// scheduled, the maximum is raised to the minimum.
    /// </summary>
    private float _minSpawnTime = 500f;
    private float _maxSpawnTime = 500f;

    /// <summary>
    /// The template for the object we'll spawn.
    /// </summary>
    public T2DSceneObject SpawnTemplate
    {
      get { return _spawnTemplate; }
      set { _spawnTemplate = value; }
    }

    public bool SpawnOnce
    {
      get { return _spawnOnce; }
      set { _spawnOnce = value; }
    }

    /// <summary>
    /// Are spawns enabled?
    /// </summary>
    public bool SpawnEnabled
    {
      get { return _spawnEnabled; }
      set { _spawnEnabled = value; }
    }

    /// <summary>
    /// Minimum time before spawns
    /// </summary>
    public float MinSpawnTime
    {
      get { return _minSpawnTime; }
      set
      {
        _minSpawnTime = value;
        if (_minSpawnTime < 0)
          _minSpawnTime = 0;
      }
    }

    /// <summary>
    /// Maximum time before spawns
    /// </summary>
    public float MaxSpawnTime
    {
      get { return _maxSpawnTime; }
      set
      {
        _maxSpawnTime = value;
        if (_maxSpawnTime < 0)
          _maxSpawnTime = 0;
      }
    }
    
    /// <summary>
    /// Spawn an object.
    /// </summary>
    public void DoSpawn()
    {
      if (_spawnTemplate != null)
      {
        // Clone the template.
        T2DSceneObject clonedObject = (T2DSceneObject)_spawnTemplate.Clone();

        // Set our position and angle.
        clonedObject.Position = SceneObject.Position;
        clonedObject.Rotation = SceneObject.Rotation;
        
        TorqueObjectDatabase.Instance.Register(clonedObject);
      }
    }

    #region ITickObject implementation

    /// <summary>
    /// From ITickObject, update our behavior tree.
    /// </summary>
    /// <param name="move"> </param>
    public virtual void ProcessTick(Move move, float dt)
    {
      if (!Game.Instance.GameState.Paused)
      {
        _gameTime = Game.Instance.Engine.TorqueTime;
        _elapsedTime = _gameTime - _lastCallTime;

        // Runs at most once per _tickTime. CatAlive becomes false only when both linear speeds and
        // the angular speed are all under 0.04, so a body that is only rotating still counts as
        // moving.
        if (_elapsedTime >= _tickTime && _elapsedTime > 0)
        {
          // Speeds are compared, so motion either way counts as moving; & on bools acts as AND
          // here.
          if (Math.Abs(SceneObject.Physics.VelocityX) < 0.04f & Math.Abs(SceneObject.Physics.VelocityY) < 0.04f & Math.Abs(_farseerBody.AngularVelocity) < 0.04f)
            Game.Instance.GameState.CatAlive = false;
          else
            Game.Instance.GameState.CatAlive = true;

          _lastCallTime = Game.Instance.Engine.TorqueTime;
        }

        if (_float)
        {
          // Once StartTimeOffset has passed since registration, the body stops being static,
          // gravity applies again, and its vertical velocity is set to BobVelocityDown.
          if (_gameTime - _startTime >= _startTimeOffset && !_floating)
          {
            _farseerBody.IsStatic = false;
            _farseerBody.IgnoreGravity = false;
            SceneObject.Physics.VelocityY = _bobVelocityDown;

            _floating = true;
          }

          // Distance is measured in any direction from the registration position. On each tick
          // that the owner is beyond DistanceLimit, its vertical velocity is set to BobVelocityUp.
          if (Vector2.Distance(SceneObject.Position, _startingPosition) > _distanceLimit)
            SceneObject.Physics.VelocityY = _bobVelocityUp;
        }

        // dt is scaled by 1000 to match spawn times in milliseconds. With the defaults of 500, a
        // spawn is due every half second.
        _currentTime += dt * 1000;

        //Check and see if its my turn to spawn a new object in.
        if (_spawnEnabled && _currentTime >= _nextSpawn)
        {
          // With no template nothing spawns, but the lines below still disable a spawn-once
          // component and schedule the next spawn.
          DoSpawn();
          // A spawn-once component stops after its first spawn.
          _spawnEnabled = !_spawnOnce;

          //Ohh this is fun, lets spawn objects every couple secondss.
          if (_maxSpawnTime < _minSpawnTime)
          {
            _maxSpawnTime = _minSpawnTime;
          }

          // Example: with a minimum of 500, a maximum of 800 and a spawn at clock 520, the next
          // spawn falls between 1020 and 1320.
          _nextSpawn = TorqueUtil.GetRandomFloat(_minSpawnTime, _maxSpawnTime);
          if (_nextSpawn < 0)
            _nextSpawn = 0;
          _nextSpawn += _currentTime;
        }
      }
    }

    /// <summary>
    /// From ITickObject.
    /// </summary>
    /// <param name="k"> </param>
    public virtual void InterpolateTick(float k)
    {
    }

    #endregion

    /// <summary>
    /// Copy ourselves to another component object.
    /// </summary>
    /// <param name="obj"> </param>
    public override void CopyTo(TorqueComponent obj)
    {
      base.CopyTo(obj);

      // downcast for the component properties
      PigComponent component = (PigComponent)obj;

      // The direct cast throws if obj is not a PigComponent. Runtime state such as _floating and
      // the timers is copied along with the settings, while _startTime and _startingPosition are
      // reset when the copy registers.
      component._spawnObject = _spawnObject;

      component._float = _float;
      component._distanceLimit = _distanceLimit;
      component._startingPosition = _startingPosition;

      component._bobVelocityUp = _bobVelocityUp;
      component._startTimeOffset = _startTimeOffset;

      component._startTime = _startTime;
      component._lastFloatTime = _lastFloatTime;
      component._gameTime = _gameTime;
      component._lastCallTime = _lastCallTime;
      component._elapsedTime = _elapsedTime;
      component._tickTime = _tickTime;
      component._timeMultiplier = _timeMultiplier;
      component.ticks = ticks;

      component._spawnTemplate = _spawnTemplate;
      component._spawnEnabled = _spawnEnabled;
      component._useRandomStartup = _useRandomStartup;
      component._spawnOnce = _spawnOnce;
      component._minSpawnTime = _minSpawnTime;
      component._maxSpawnTime = _maxSpawnTime;

      component._bobVelocityDown = _bobVelocityDown;

      component._floating = _floating;
    }

    protected override bool _OnRegister(TorqueObject owner)
    {
      if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
        return false;

      _farseerBody = Owner.Components.FindComponent<FSBodyComponent>();
      // A DestructibleComponent that is not yet using its own damage speed is switched to it with
      // a value of 7; one that already uses its own keeps that value.
      DestructibleComponent destructComp = Owner.Components.FindComponent<DestructibleComponent>();
      if (destructComp != null)
      {
        if (!destructComp.UseMyDamageSpeed)
        {
          destructComp.UseMyDamageSpeed = true;
          destructComp.DamageSpeed = 7;
        }
      }

      if (_spawnObject != null)
      {
        //Animation create the animation template.
        T2DSceneObject newObject = (T2DSceneObject)_spawnObject.Clone();
        newObject.Position = SceneObject.Position;

        TorqueObjectDatabase.Instance.Register(newObject);
      }

      // The body stays frozen in place until the tick's release step after StartTimeOffset.
      if (_float)
      {
        //Lets do something different for physics to make the objects float a little longer.
        _farseerBody.IsStatic = true;
        _farseerBody.IgnoreGravity = true;
      }

      // These values anchor the float logic: the release delay counts from _startTime and the
      // distance limit from _startingPosition.
      _startTime = Game.Instance.Engine.TorqueTime;
      _startingPosition = SceneObject.Position;

      ProcessList.Instance.AddTickCallback(Owner, this);

      return true;
    }

    protected override void _OnUnregister()
    {
      // Removal clears CatAlive regardless of the last motion check and adds one to the level's
      // kill count.
      Game.Instance.GameState.CatAlive = false;

      Game.Instance.GameState.LevelKillCount += 1;

      base._OnUnregister();
    }

    protected override void _RegisterInterfaces(TorqueObject owner)
    {
      base._RegisterInterfaces(owner);
    }
  }
}
