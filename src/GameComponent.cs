using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace StarterGame2D
{
    /// <summary>
    /// This class provides an example of how to create a game specific component that
    /// can be added to a game object/entity.  Components are what provide character to
    /// a game object/entity.  They are the building blocks of how a object will look and move.
    /// </summary>
    /// <remarks>
    /// It is suggested to change the name of this class to more accurately describe 
    /// what it actually does, if you actually do use this in your game.
    /// </remarks>
    [TorqueXmlSchemaType]
   // specify that this class will support serialization, reading/writing to xml
    public class GameComponent : TorqueComponent, ITickObject
    {
        #region Properties

        /// <summary>
        /// The object this component is attached to.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            // This is null when the owner is not a T2DSceneObject. Registration fails for such
            // owners.
            get { return Owner as T2DSceneObject; }
        }

        #endregion
        
        #region Process Tick

        /// <summary>
        /// Tick Processing method - called every Tick, which is generally sixty times
        /// a second.
        /// </summary>
        /// <param name="move">
        /// The current Move, filled by empty clients if not done by the InputManager.
        /// </param>
        /// <param name="dt">Elapsed time.</param>
        public virtual void ProcessTick(Move move, float dt)
        {

            // The stage threshold grows by 4 with each difficulty step. At difficulty 1, passing
            // stage 4 scales time by 1.1 and raises difficulty to 2. The next step then waits for
            // a stage above 8 and scales by 1.2. At difficulty 0, any stage above 0 scales by 1.0
            // and moves difficulty to 1.
            if (Game.Instance.GameState.PlayerStage > Game.Instance.GameState.LevelDifficulty * 4)
            {
                
                // The 10f keeps the division in floating point. The factors compound, so 1.1 then
                // 1.2 gives 1.32 times the starting scale.
                Game.Instance.GameState.GameTimeScale = Game.Instance.GameState.GameTimeScale * (1f + (Game.Instance.GameState.LevelDifficulty / 10f));
                // Raising difficulty raises the threshold too, so at most one step fires per tick.
                // A stage well past the threshold catches up over several ticks.
                Game.Instance.GameState.LevelDifficulty = Game.Instance.GameState.LevelDifficulty + 1;
            }
          

            // Play pauses when the window loses focus, the system guide is showing, or the pad for
            // the player's index is disconnected.
            if ((!Game.Instance.IsActive) || (Guide.IsVisible) || (!(GamePad.GetState(Game.Instance.GameState.PlayerIndex).IsConnected)))
            {
                // GuidePaused marks a pause set here. It stops the pause from being reapplied
                // every tick, and the else branch lifts a pause only when this flag is set.
                if (!Game.Instance.GameState.GuidePaused)
                {
                    Game.Instance.GameState.Paused = true;
                    Game.Instance.GameState.GuidePaused = true;
                }

            }
            else
            {
                if (Game.Instance.GameState.GuidePaused)
                {
                    Game.Instance.GameState.Paused = false;
                    Game.Instance.GameState.GuidePaused = false;
                }

            }
            
        }

        #endregion
        
        #region Interpolate Tick

        /// <summary>
        /// Interpolation of variables between a previous and current tick.
        /// </summary>
        /// <param name="k">from 0 to 1 indicating value 'between' the last tick and the current tick</param>
        public virtual void InterpolateTick(float k)
        {
        }

        #endregion


        #region Initialization

        /// <summary>
        /// Cloning method to make deep copy of component, used by serialization.
        /// </summary>
        /// <param name="obj">Clone destination.</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // The component declares no fields of its own, so the base copy is the whole clone.
            base.CopyTo(obj);
        }

        /// <summary>
        /// Called when the component is registered to an object.
        /// </summary>
        /// <remarks>
        /// Use this to do any sort of first time initializations.
        /// </remarks>
        /// <param name="owner">Object component is to be registered too.</param>
        /// <returns>Whether the component was successfully registered.</returns>
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Only T2DSceneObject owners are accepted, which keeps SceneObject non-null once
            // registered.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;


            T2DAnimatedSprite _Player1 = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>("Player");
            MovementComponent playerMoveComponent = _Player1.Components.FindComponent<MovementComponent>();

            // This call puts the component on the tick list for its owner, and that is what drives
            // ProcessTick.
            ProcessList.Instance.AddTickCallback(Owner, this);

            return true;
        }

        /// <remarks>
        /// Use this to clean up anything you need to when you are removed
        /// from an object.  For instance state clean up.
        /// </remarks>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        /// <summary>
        /// Expose our interfaces to interested parties, called
        /// during T2DSceneObject's registration process.
        /// </summary>
        /// <param name="owner">Object this component is registered too.</param>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        #endregion

    }
}
