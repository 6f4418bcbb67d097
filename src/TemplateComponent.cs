using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.Math;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
   [TorqueXmlSchemaType]
   public class TemplateComponent : TorqueComponent, ITickObject
   {
      /// <summary>
      /// Field initializers run during construction, so each component instance starts from the
      /// engine time at the moment it is created.
      /// </summary>
      private float _gameTime = Game.Instance.Engine.TorqueTime;
      /// <summary>
      /// Starting one unit ahead of the current time keeps the first elapsed value negative, so the
      /// reset cannot fire on the first tick.
      /// </summary>
      private float _lastCallTime = (Game.Instance.Engine.TorqueTime + 1);
      private float _elapsedTime = 0.0f;
      private float _tickTime = 300;
      private float _timeMultiplier;

      private int ticks = 0;

      public T2DSceneObject SceneObject
      {
         get { return Owner as T2DSceneObject; }
      }

      #region ITickObject Members

      /// <summary>
      /// Process the tick, restarting the timer once the tick time has elapsed
      /// </summary>
      /// <param name="move">Move for this tick</param>
      /// <param name="dt">Change in the tick (in seconds)</param> 
      public virtual void ProcessTick(Move move, float dt)
      {
         _gameTime = Game.Instance.Engine.TorqueTime;
         _elapsedTime = _gameTime - _lastCallTime;
         // The interval test compares engine time against _tickTime in the same units as
         // TorqueTime. With _tickTime at 300 and _lastCallTime at 1000, the reset happens once
         // TorqueTime reaches 1300.
         if ((_elapsedTime >= _tickTime) && (_elapsedTime > 0))
         {
            _lastCallTime = Game.Instance.Engine.TorqueTime;
         }
      }

      public virtual void InterpolateTick(float k)
      {

      }

      #endregion

      public override void CopyTo(TorqueComponent obj)
      {
         base.CopyTo(obj);

      }

      /// <summary>
      /// Registration fails unless the owner is a T2DSceneObject, and only then is the tick
      /// callback added.
      /// </summary>
      protected override bool _OnRegister(TorqueObject owner)
      {
         // Make sure we have a T2DSceneObject as our owner object.
         if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
         {
            return false;
         }

         // Add to the process list.
         ProcessList.Instance.AddTickCallback(Owner, this);

         // Ok to register.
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
