/*
 * Replaces its owner with up to two spawned objects, once, either when the owner's sprite
 * animation stops or when a set time has passed since registration. Registration records the start
 * time and adds the component to the tick list. Each tick calls ChangeAnimation, which clones each
 * non-null template, places the clone at the owner's position plus its offset and registers it. It
 * then optionally unregisters the owner or turns off its collisions. The _changed flag latches
 * after the first change so that later ticks do nothing.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
  /// <summary>
  /// Spawns replacement animations once the owner's animation finishes or a set time has passed.
  /// </summary>
  [TorqueXmlSchemaType]
  public class ChangeAnimationComponent : TorqueComponent, ITickObject
  {
    /// <summary>
    /// Null when the owner is not a T2DAnimatedSprite; registration allows that only in timed mode,
    /// and the timed path never reads this field.
    /// </summary>
    private T2DAnimatedSprite _sprite;

    private T2DSceneObject _changeAnimation;
    private Vector2 _changeAnimationOffset;

    private T2DSceneObject _changeAnimation2;
    private Vector2 _changeAnimationOffset2;
    
    private bool _removeWhenFinished = false;
    private bool _disableCollision = true;
    
    /// <summary>
    /// Set to true after the first change, so the spawns and the owner removal happen at most once
    /// per component even though ChangeAnimation keeps running every tick.
    /// </summary>
    private bool _changed = false;
    private bool _timedChangeAnim = false;

    /// <summary>
    /// Game timer value captured at registration; the timed change fires once the timer has moved
    /// more than ChangeTimeLength past it.
    /// </summary>
    private float _startChangeTime = 0f;
    private float _changeAnimInTime = 0f;

    public T2DSceneObject SceneObject
    {
      get
      {
        return Owner as T2DSceneObject;
      }
    }

    public T2DSceneObject ChangeAnimationTemplate
    {
      get { return _changeAnimation; }
      set { _changeAnimation = value; }
    }

    public Vector2 ChangeAnimationOffset
    {
      get { return _changeAnimationOffset; }
      set { _changeAnimationOffset = value; }
    }

    public T2DSceneObject ChangeAnimationTemplate2
    {
      get { return _changeAnimation2; }
      set { _changeAnimation2 = value; }
    }

    public Vector2 ChangeAnimationOffset2
    {
      get { return _changeAnimationOffset2; }
      set { _changeAnimationOffset2 = value; }
    }
    
    [TorqueXmlSchemaType(DefaultValue = "true")]
    public bool RemoveWhenFinished
    {
      get { return _removeWhenFinished; }
      set { _removeWhenFinished = value; }
    }

    [TorqueXmlSchemaType(DefaultValue = "true")]
    public bool DisableCollision
    {
      get { return _disableCollision; }
      set { _disableCollision = value; }
    }

    public bool TimedChangeAnim
    {
      get { return _timedChangeAnim; }
      set { _timedChangeAnim = value; }
    }

    /// <summary>
    /// Delay for the timed change, in GameState.GameTimer units. For example, a component
    /// registered at timer 10 with a length of 3 changes on the first tick where the timer exceeds
    /// 13.
    /// </summary>
    public float ChangeTimeLength
    {
      get { return _changeAnimInTime; }
      set { _changeAnimInTime = value; }
    }

    #region ITickObject implementation

    /// <summary>
    /// From ITickObject, update our behavior tree.
    /// </summary>
    /// <param name="move"> </param>
    public virtual void ProcessTick(Move move, float dt)
    {
      // This timed check only avoids calling ChangeAnimation early, since ChangeAnimation repeats
      // it; in untimed mode the call happens every tick and waits on the sprite itself.
      if (_timedChangeAnim)
      {
        if (Game.Instance.GameState.GameTimer - _startChangeTime > _changeAnimInTime)
        {
          ChangeAnimation();
        }
      }
      else
      {
        ChangeAnimation();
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
      
      ChangeAnimationComponent component = obj as ChangeAnimationComponent;

      //Copy.
      component._changeAnimation = _changeAnimation;
      // obj must be a ChangeAnimationComponent, because the as cast yields null otherwise and
      // these assignments throw. The templates are shared by reference.
      component._changeAnimationOffset = _changeAnimationOffset;
      component._changeAnimation2 = _changeAnimation2;
      component._changeAnimationOffset2 = _changeAnimationOffset2;

      //Removal
      component._removeWhenFinished = _removeWhenFinished;
      component._disableCollision = _disableCollision;

      
      // Copying the latch means a copy of a component that has already changed will not change
      // again. The start time copied below is replaced when the copy registers.
      component._changed = _changed;

      component._startChangeTime = _startChangeTime;
      component._changeAnimInTime = _changeAnimInTime;
      component._timedChangeAnim = _timedChangeAnim;

    }

    public void ChangeAnimation()
    {
      if (_timedChangeAnim)
      {
        if ((Game.Instance.GameState.GameTimer - _startChangeTime > _changeAnimInTime) && !_changed)
        {
          if (_changeAnimation != null)
          {
            //Animation create the animation template.
            T2DSceneObject newAnimation = (T2DSceneObject)_changeAnimation.Clone();
            // The offset is added to the owner's position at change time, so the spawn appears
            // where the owner is now, not where it was registered.
            newAnimation.Position = SceneObject.Position + _changeAnimationOffset;

            TorqueObjectDatabase.Instance.Register(newAnimation);
          }
          if (_changeAnimation2 != null)
          {
            //Animation create the animation template.
            T2DSceneObject newAnimation = (T2DSceneObject)_changeAnimation2.Clone();
            newAnimation.Position = SceneObject.Position + _changeAnimationOffset2;

            TorqueObjectDatabase.Instance.Register(newAnimation);
          }

          
          if (_removeWhenFinished)
          {
            Owner.Manager.Unregister(Owner);
          }
          // In the timed path, collision is turned off only when the owner stays in the scene.
          if (_disableCollision & !_removeWhenFinished)
          {
            SceneObject.CollisionsEnabled = false;
          }

          _changed = true;
        }
      }
      else if (!_sprite.IsAnimationPlaying)
      {
        
        if (!_changed)
        {
          if (_changeAnimation != null)
          {
            //Animation create the animation template.
            T2DSceneObject newAnimation = (T2DSceneObject)_changeAnimation.Clone();
            newAnimation.Position = SceneObject.Position + _changeAnimationOffset;

            TorqueObjectDatabase.Instance.Register(newAnimation);
          }

          if (_changeAnimation2 != null)
          {
            //Animation create the animation template.
            T2DSceneObject newAnimation = (T2DSceneObject)_changeAnimation2.Clone();
            newAnimation.Position = SceneObject.Position + _changeAnimationOffset2;

            TorqueObjectDatabase.Instance.Register(newAnimation);
          }


          if (_removeWhenFinished)
          {
            Owner.Manager.Unregister(Owner);
          }
          // In the untimed path, collision is turned off whenever DisableCollision is set, whether
          // or not the owner was just unregistered.
          if (_disableCollision)
          {
            SceneObject.CollisionsEnabled = false;
          }

          _changed = true;
        }
      }
    }

    protected override bool _OnRegister(TorqueObject owner)
    {
      // Owners that are not scene objects are rejected, because SceneObject is cast from Owner
      // throughout. An untimed change waits on the owner's animation, so it needs an animated
      // sprite.
      if (!base._OnRegister(owner) || !(owner is T2DSceneObject) || (!_timedChangeAnim && !(owner is T2DAnimatedSprite)))
      {
        return false;
      }

      //Get the animated sprite.
      _sprite = Owner as T2DAnimatedSprite;
      
      // Each registration restarts the delay, so a clone times its change from its own
      // registration.
      _startChangeTime = Game.Instance.GameState.GameTimer;

      //Register for tick callbacks.
      ProcessList.Instance.AddTickCallback(Owner, this);

      return true;
    }


    protected override void _OnUnregister()
    {
      base._OnUnregister();
    }

    protected override void _RegisterInterfaces(TorqueObject owner)
    {
      base._RegisterInterfaces(owner);
    }
  }  
}
