/*
 * Turns its owning scene object in fixed steps on a timer instead of smoothly every frame.
 * Registration adds the component to the tick list. Each ProcessTick then compares engine time
 * with the time of the last step. Once RotationSpeed has passed, it adds RotationAmount to the
 * owner's Rotation, negated when CounterClockRotation is set. RotationSpeed is the wait between
 * steps, so a larger value turns more slowly.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D
{
  [TorqueXmlSchemaType]
  public class RotationComponent : TorqueComponent, ITickObject
  {
    #region Variables

    private float _rotationSpeed;
    private float _rotationAmount;
    private bool _counterClockRotate;
    private float _gameTime = Game.Instance.Engine.TorqueTime;
    /// <summary>
    /// Both time fields read the engine clock at construction. Starting one unit ahead makes the
    /// first elapsed value negative. Built at time 10 with RotationSpeed 0.5, the first step comes
    /// at the first tick at or after 11.5.
    /// </summary>
    private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1;
    private float _elapsedTime;
    private float _tickTime = 30.0f;
    private float _timeMultiplier;
    private int ticks;

    #endregion

    #region Properties
    public T2DSceneObject SceneObject
    {
      get { return Owner as T2DSceneObject; }
    }

    #region Public Properties

    public float RotationSpeed
    {
      get { return _rotationSpeed; }
      set { _rotationSpeed = value; }
    }

    public float RotationAmount
    {
      get { return _rotationAmount; }
      set { _rotationAmount = value; }
    }

    public bool CounterClockRotation
    {
      get { return _counterClockRotate; }
      set { _counterClockRotate = value; }
    }
    #endregion

    #endregion

    #region ITickObject Interface Methods

    /// <summary>
    /// See ITickObject
    /// </summary>
    public virtual void ProcessTick(Move move, float dt)
    {
      _gameTime = Game.Instance.Engine.TorqueTime;
      _elapsedTime = _gameTime - _lastCallTime;
      // The second test stops a zero or negative RotationSpeed from stepping twice at the same
      // engine time. With zero, it steps on every tick whose time has moved on.
      if (_elapsedTime >= _rotationSpeed && _elapsedTime > 0f)
      {
        if(!_counterClockRotate){
          SceneObject.Rotation += _rotationAmount;
        }
        else{
          SceneObject.Rotation += (-_rotationAmount);
        }
        // This resets to the current time rather than adding the interval, so a late tick pushes
        // every later step back.
        _lastCallTime = Game.Instance.Engine.TorqueTime;
      }
    }

    /// <summary>
    /// See ITickObject
    /// </summary>
    public virtual void InterpolateTick(float k)
    {
      //Not Used
    }
    #endregion
    #region TorqueObject Overrides

    /// <summary>
    /// See TorqueObject
    /// </summary>
    public override void CopyTo(TorqueComponent obj)
    {
      base.CopyTo(obj);

      RotationComponent icObj = (RotationComponent)obj;

      // Only the three configured values are copied. The timing fields keep the clone's own
      // construction-time values.
      icObj._rotationSpeed = _rotationSpeed;
      icObj._counterClockRotate = _counterClockRotate;
      icObj._rotationAmount = _rotationAmount;
    }

    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override bool _OnRegister(TorqueObject owner)
    {
      // Can't do anything if the base class can't do what it needs to do!
      if (!base._OnRegister(owner))
        return false;

      // This component can only be attached to T2DSceneObjects.
      if (!(owner is T2DSceneObject))
        return false;
      
      // This callback is what makes ProcessTick run each tick. An owner that fails the type check
      // above returns before it is added.
      ProcessList.Instance.AddTickCallback(Owner, this);
      
      // Return true to indicate that we can do our job.
      return true;
    }

    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override void _OnUnregister()
    {
      base._OnUnregister();
    }

    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override void _RegisterInterfaces(TorqueObject owner)
    {
      base._RegisterInterfaces(owner);
    }
    #endregion
  }
}
