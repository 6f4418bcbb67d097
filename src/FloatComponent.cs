using System;
using System.Collections.Generic;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Core;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Util;
using GarageGames.Torque.Sim;
using GarageGames.Torque.MathUtil;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;
using GarageGames.Torque.FarseerEngine;

namespace StarterGame2D
{
/// <summary>
/// Makes the owner bob when Float is set and spawns clones of SpawnTemplate at random intervals
/// (only once with SpawnOnce, none with SpawnEnabled off). It must be registered on a T2DSceneObject.
/// </summary>
[TorqueXmlSchemaType]
public class FloatComponent : TorqueComponent, ITickObject
{
    /// <summary>
    /// These initializers read Game.Instance.Engine, so the component can only be constructed once
    /// the engine exists.
    /// </summary>
    private float _gameTime = Game.Instance.Engine.TorqueTime;
    private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1;
    private float _tickTime = 30;
    private float _lastFloatTime = Game.Instance.Engine.TorqueTime + 1;

    public T2DSceneObject SceneObject
    {
        get { return Owner as T2DSceneObject; }
    }

    // Note: this body component reference is not predictable -- do not serialize!
    private FSBodyComponent _farseerBody;
    private float _elapsedTime;
    private float _timeMultiplier;
    private int ticks;

    private T2DSceneObject _spawnObject;
    private bool _float;
    private bool _floating;
    private bool _spawnEnabled = true;
    private Vector2 _startingPosition;
    private float _distanceLimit;
    private float _bobVelocityUp;
    private float _bobVelocityDown;
    private float _startTimeOffset;
    private float _startTime;
    private float _currentTime;
    private bool _useRandomStartup = true;
    private bool _spawnOnce = true;
    private float _nextSpawn;
    private float _minSpawnTime = 500f;
    private float _maxSpawnTime = 500f;
    private T2DSceneObject _spawnTemplate;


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
        set { _startTimeOffset = value;}
    }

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

    public bool SpawnEnabled
    {
        get { return _spawnEnabled; }
        set { _spawnEnabled = value; }
    }

    public float MinSpawnTime
    {
        get { return _minSpawnTime; }
        set { 
            _minSpawnTime = value;
            // Negative times clamp to 0, as MaxSpawnTime does.
            if (_minSpawnTime < 0)
                _minSpawnTime = 0;
        }
    }

    public float MaxSpawnTime
    {
        get { return _maxSpawnTime; }
        set { 
            _maxSpawnTime = value;
            if (_maxSpawnTime < 0)
                _maxSpawnTime = 0;
        }
    }

    public void DoSpawn()
    {
        // Does nothing without a template. The clone takes the owner's current position and
        // rotation.
        if (_spawnTemplate != null)
        {
            T2DSceneObject clone = (T2DSceneObject)_spawnTemplate.Clone();

            clone.Position = SceneObject.Position;
            clone.Rotation = SceneObject.Rotation;

            TorqueObjectDatabase.Instance.Register(clone);
        }
    }

    public virtual void ProcessTick(Move move, float dt)
    {

        // While paused, neither the bobbing nor the spawn clock advances.
        if (!Game.Instance.GameState.Paused)
        {
            _gameTime = Game.Instance.Engine.TorqueTime;

            if (_float)
            {
                // _startTime is taken at registration. The switch from static to dynamic runs
                // once, guarded by _floating.
                if ((_gameTime - _startTime >= _startTimeOffset) && (_floating == false))
                {
                    // Needs an FSBodyComponent on the owner whenever Float is true.
                    _farseerBody.IsStatic = false;
                    _farseerBody.IgnoreGravity = false;
                    SceneObject.Physics.VelocityY = _bobVelocityDown;
                    _floating = true;
                }

                // This measures full 2D distance from the starting position. Nothing here sets a
                // downward velocity again; with gravity on, the object falls back.
                if (Vector2.Distance(SceneObject.Position, _startingPosition) > _distanceLimit)
                {
                    SceneObject.Physics.VelocityY = _bobVelocityUp;
                }
            }

            // Adds dt * 1000 per tick, e.g. dt 0.016 adds 16. _nextSpawn starts at 0, so the first
            // unpaused tick spawns while spawning is enabled; a spawn-once component then stops.
            _currentTime += dt * 1000;
            if (_spawnEnabled && _currentTime >= _nextSpawn)
            {
                DoSpawn();
                _spawnEnabled = !_spawnOnce;
   
                // spacing
                if (_maxSpawnTime < _minSpawnTime)
                    _maxSpawnTime = _minSpawnTime;

                // Max is raised to Min first, so a reversed pair gives a fixed interval of
                // MinSpawnTime.
                _nextSpawn = TorqueUtil.GetRandomFloat(_minSpawnTime, _maxSpawnTime);
                if (_nextSpawn < 0)
                    _nextSpawn = 0;
                // The next spawn is measured from now, so at most one clone spawns per tick. With
                // the default Min and Max of 500, a clone spawns every half second.
                _nextSpawn += _currentTime;
            }       
        }
    }

    public virtual void InterpolateTick(float k)
    {
        // Note that this method is only used for objects that require interpolation
        // in order to perform correctly, like the camera or motion driven animations.
    }

    /// <summary>
    /// _farseerBody, _currentTime and _nextSpawn are not copied. The body is found again on
    /// register, and the copy's spawn clock starts over at 0.
    /// </summary>
    public override void CopyTo(TorqueComponent obj)
    {
        base.CopyTo(obj);
        FloatComponent component = (FloatComponent)obj;
        component._spawnObject = this._spawnObject;
        component._float = this._float;
        component._distanceLimit = this._distanceLimit;
        component._startingPosition = this._startingPosition;
        component._bobVelocityUp = this._bobVelocityUp;
        component._startTimeOffset = this._startTimeOffset;
        component._startTime = this._startTime;
        component._lastFloatTime = this._lastFloatTime;
        component._gameTime = this._gameTime;
        component._lastCallTime = this._lastCallTime;
        component._elapsedTime = this._elapsedTime;
        component._tickTime = this._tickTime;
        component._timeMultiplier = this._timeMultiplier;
        component.ticks = this.ticks;
        component._spawnTemplate = this._spawnTemplate;
        component._spawnEnabled = this._spawnEnabled;
        component._useRandomStartup = this._useRandomStartup;
        component._spawnOnce = this._spawnOnce;
        component._minSpawnTime = this._minSpawnTime;
        component._maxSpawnTime = this._maxSpawnTime;
        component._bobVelocityDown = this._bobVelocityDown;
        component._floating = this._floating;
    }

    // The method is invoked when this component has been attached
    // to it's owner.
    protected override bool _OnRegister(TorqueObject owner)
    {
        // Bail if the base registration or ownership fails.
        if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            return false;

        // Looked up here rather than copied, because the body reference is not serialized.
        _farseerBody = SceneObject.Components.FindComponent<FSBodyComponent>();

        if (_spawnObject != null)
        {
            T2DSceneObject clone = (T2DSceneObject)_spawnObject.Clone();
            clone.Position = ((T2DSceneObject)Owner).Position;
            TorqueObjectDatabase.Instance.Register(clone);
        }

        // Holds the body still, with no gravity, until StartTimeOffset has passed.
        if (_float)
        {
            _farseerBody.IsStatic = true;
            _farseerBody.IgnoreGravity = true;
        }

        // Overwrites any copied values, so both anchors come from the moment of registration.
        _startTime = Game.Instance.Engine.TorqueTime;
        _startingPosition = SceneObject.Position;

        ProcessList.Instance.AddTickCallback(Owner, this);

        return true;
    }

    // This method is invoked when this component has been removed from
    // it's owner.
    protected override void _OnUnregister()
    {
        // Pass it on to the base.
        base._OnUnregister();
    }

    protected override void _RegisterInterfaces(TorqueObject owner)
    {
        base._RegisterInterfaces(owner);
    }
}
}
