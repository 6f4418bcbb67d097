/*
 * A Torque component that can be attached only to a 2D scene object and otherwise adds no
 * behaviour of its own. Its tick methods are empty, and copying, unregistering and interface
 * registration just pass through to the base class.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
 
namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class ColliderActComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }
 
        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {
 
        }
 
        public virtual void InterpolateTick(float k)
        {
 
        }
        #endregion
 
        #region CopyTo
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }
        #endregion
        #region Registration and Component System Methods
 
        /// <summary>
        /// Base registration runs first, so if it fails the owner type is never checked. A
        /// successful register leaves an owner of type T2DSceneObject, and SceneObject's cast
        /// depends on that.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
 
            // If we are not applied to a world object return false for failure.
            if (!(owner is T2DSceneObject))
                return false;
 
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
        #endregion
    }
}
