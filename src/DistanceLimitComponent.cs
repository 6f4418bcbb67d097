namespace StarterGame2D
{
    using System;
    using System.Collections.Generic;
    using GarageGames.Torque.Platform;
    using GarageGames.Torque.XNA;
    using GarageGames.Torque.T2D;

    using GarageGames.Torque.Core;
    using GarageGames.Torque.MathUtil;
    using GarageGames.Torque.SceneGraph;
    using GarageGames.Torque.Sim;
    using GarageGames.Torque.GUI;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using GarageGames.Torque.Core.Xml;

    [TorqueXmlSchemaType()]
    public class DistanceLimitComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// This is the staring position of the scene object.  This is where the
        /// distance is measured from.  Once the difference between the position
        /// of the scene object is greater than the distance limit, the scene 
        /// object will be removed from the scene.
        /// </summary>
        private Vector2 _startingPosition;

        /// <summary>
        /// This is distance that the scene object will travel before being removed
        /// from the scene.
        /// </summary>
        private float _distanceLimit;

        /// <summary>
        /// This <b>SceneObject</b> variable allows direct access to the scene object that
        /// this component is attached to.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        ///  The distance this scene object will travel before removal from the scene.
        /// </summary>
        public float DistanceLimit
        {
            set { _distanceLimit = value; }
            get { return _distanceLimit; }
        }

        /// <summary>
        /// The method that is called by the process list.
        /// </summary>
        /// <param name="move"></param>
        /// <param name="dt"></param>
        public virtual void ProcessTick(Move move, float dt)
        {
            // Straight-line distance from the spawn point, not path length travelled, so an object
            // that circles back never reaches the limit. The test is strict: with a limit of 100,
            // an object exactly 100 units away stays and is removed on the first tick beyond it. A
            // limit of zero removes any object that moves at all.
            if (Vector2.Distance(SceneObject.Position, _startingPosition) > _distanceLimit)
            {
                // Only flags the object; the scene removes it later, so this can run again on
                // later ticks until that happens.
                SceneObject.MarkForDelete = true;
            }
        }

        /// <summary>
        /// Called by the process list between ticks; this component does nothing here.
        /// </summary>
        /// <param name="k">a number between 0 and 1 representing the tick position (in between gfx frames).</param>
        public virtual void InterpolateTick(float k)
        {
        }

        public DistanceLimitComponent()
            : base()
        {
        }

        /// <summary>
        /// We use the Copy method to copy one component to another
        /// of the same type. This becomes useful when cloning TorqueObjects.
        /// </summary>
        /// <param name="obj">object to copy to</param>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            DistanceLimitComponent component = (DistanceLimitComponent)obj;
            // The starting position is copied too, but registering the clone overwrites it with
            // the clone's own position.
            component._startingPosition = _startingPosition;
            component._distanceLimit = _distanceLimit;
        }

        protected override bool _OnRegister(GarageGames.Torque.Core.TorqueObject owner)
        {
            if (base._OnRegister(owner) && owner is T2DSceneObject)
            {
                // Captured once at registration, so the object must already be at its spawn
                // position when it is registered; moving it afterwards does not reset the origin.
                _startingPosition = SceneObject.Position;

                // Ticks are only requested when the owner is a T2DSceneObject, which keeps the
                // SceneObject casts in ProcessTick from yielding null.
                ProcessList.Instance.AddTickCallback(Owner, this);

                return true;
            }

            return false;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(GarageGames.Torque.Core.TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
