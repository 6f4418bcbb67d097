/*
 * Moves its owning T2DSceneObject to a destination described by a WarpComponent. Warp picks the
 * destination, either a random object named WarpGroupName plus a number or a fixed WarpToObject,
 * plays an optional sound, and sets velocity and position. With a positive delay, the owner is
 * hidden and its body made static, and the scheduled TimeWarp restores both. Warp then adds score
 * points and, when ReduceLives is set, spends a continue or, with none left, deletes the owner and
 * schedules GameOver. _random is created in _OnRegister, so a random warp needs the component to
 * be registered first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.FarseerEngine;



namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class WarpObjectComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Holds the destination of the most recent Warp; it is copied along with the component.
        /// </summary>
        private Vector2 _warpToPosition;
        private Random _random;
       
        /// <summary>
        /// Null if the owner is not a T2DSceneObject, though _OnRegister refuses such owners.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        #region ITickObject Implementation

        /// <summary>
        /// Process sim tick.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            
        }

        /// <summary>
        /// Interpolate.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {
            
        }

        #endregion

        /// <summary>
        /// See <see cref="TorqueObject.CopyTo"/>.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            var component = (WarpObjectComponent)obj;
            component._warpToPosition = _warpToPosition;
            // Random is a reference type, so the copy shares this instance rather than getting its
            // own sequence.
            component._random = _random;


        }


       

        public void TimeWarp(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            try
            {
                //Re-activate Physics Component 
                var bodyComponent = (SceneObject.Components.FindComponent<FSBodyComponent>());

                // If the owner has no FSBodyComponent, bodyComponent is null and the next line
                // throws, and the empty catch below swallows that.
                SceneObject.Visible = true;
                bodyComponent.IsStatic = false;

            }
            catch { }

        }
    

        public void Warp(WarpComponent _warpToComponent)
        {
            var bodyComponent = (SceneObject.Components.FindComponent<FSBodyComponent>());

            if (_warpToComponent.RandomWarp)
            {
                // Next's upper bound is exclusive, so with NumOfWarps 3 this yields 1, 2 or 3, and
                // the lookup below searches for the group name followed by that digit.
                int rndNum = _random.Next(1, _warpToComponent.NumOfWarps+1);
                T2DSceneObject rndInterior= TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_warpToComponent.WarpGroupName + rndNum.ToString());
                _warpToPosition = rndInterior.Position;
                
            }
            else { 
             _warpToPosition = _warpToComponent.WarpToObject.Position;
            }

            // The sound plays only when SoundEffect is neither null nor empty.
            if (!(_warpToComponent.SoundEffect == null) & (_warpToComponent.SoundEffect != ""))
            {
                Game.Instance.SoundGroup.PlaySound(_warpToComponent.SoundEffect);

            }
            if (_warpToComponent.DelaySeconds > 0)
            {
                //Deactivate Physics Component 
                SceneObject.Visible = false;
                // Static keeps the hidden body fixed at its new spot until TimeWarp clears the
                // flag.
                bodyComponent.IsStatic = true;
                
                SceneObject.Physics.VelocityY = _warpToComponent.Y_Velocity;
                SceneObject.Physics.VelocityX = _warpToComponent.X_Velocity;
                SceneObject.WarpToPosition(_warpToPosition, 0f);
                // DelaySeconds is converted to milliseconds for the scheduler, e.g. 1.5 s becomes
                // 1500.
                Game.Instance.Engine.GameTimeSchedule.Schedule((int)(_warpToComponent.DelaySeconds * 1000), TimeWarp);

            }
            else
            {

                SceneObject.Physics.VelocityY = _warpToComponent.Y_Velocity;
                SceneObject.Physics.VelocityX = _warpToComponent.X_Velocity;
                SceneObject.WarpToPosition(_warpToPosition, 0f);
            }

            // Total and level scores both grow by the same ScorePoints.
            Game.Instance.GameState.PlayerTotalScore += _warpToComponent.ScorePoints;
            Game.Instance.GameState.PlayerLevelScore += _warpToComponent.ScorePoints;

            if (_warpToComponent.ReduceLives)
            {
                // With Continues at 1, this warp takes it to 0, and the next life-reducing warp
                // ends the game.
                if (Game.Instance.GameState.Continues > 0)
                {
                    Game.Instance.GameState.Continues -= 1;
                }
                else
                {
                    SceneObject.MarkForDelete = true;
                    Game.Instance.GameState.LevelComplete = true;
                    Game.Instance.GameState.CurrentMission = "GAME OVER";
                    // GameOver runs 5000 ms later, leaving the "GAME OVER" mission text in place
                    // meanwhile.
                    Game.Instance.Engine.GameTimeSchedule.Schedule(5000, GameOver);
                }
               
            }



        }
        public void GameOver(object sender, ScheduledEventArguments scheduleEventArguments)
        {
                Game.Instance.GameOver();

        }
        #region TorqueObject Registration

        /// <summary>
        /// See <see cref="TorqueComponent._OnRegister"/>.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Handshake with base class.
            if (!base._OnRegister(owner))
                return false;

            // Must be registered by a T2DSceneObject.
            if (!(owner is T2DSceneObject))
                return false;

            // The seed is the current tick count truncated to an int.
            _random = new Random((int)DateTime.Now.Ticks);
            return true;
        }

        /// <summary>
        /// See <see cref="TorqueComponent._OnUnregister"/>.
        /// </summary>
        protected override void _OnUnregister()
        {
            // Handshake with base class.
            base._OnUnregister();
            
        }

        /// <summary>
        /// See <see cref="TorqueComponent._RegisterInterfaces"/>.
        /// </summary>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
            
        }

        #endregion

    }
}
