/*
 * Clones a template scene object and mounts the clone onto the owning scene object at a named link
 * point, either as soon as the component registers or, when TriggeredMount is set, only when
 * Mount() is called. The settable properties are the configuration, and CopyTo carries them to
 * copies of the component, so each copy mounts its own clone of the same template. Each clone is
 * registered with the object database and named after the owner before it is mounted.
 */
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.Math;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{

    /// <summary>
    /// Mounts an object to another when added to it
    /// </summary>
    [TorqueXmlSchemaType]
    public class MountComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Template object: only its clones are mounted, never the template itself.
        /// </summary>
        private T2DSceneObject _mountObject1;
        private T2DSceneObject _obj1Clone;
        private string _object1LinkPoint;
        private bool _object1OwnedByMount;
        /// <summary>
        /// When true, registering does not mount, leaving it to a call to Mount().
        /// </summary>
        private bool _triggeredMount;
        public T2DSceneObject SceneObject => Owner as T2DSceneObject;

        public T2DSceneObject MountObject1
        {
            get
            {
                return _mountObject1;
            }
            set
            {
                _mountObject1 = value;
            }
        }
        public string Obj1LinkPoint
        {
            get
            {
                return _object1LinkPoint;
            }
            set
            {
                _object1LinkPoint = value;
            }
        }

        public bool Obj1OwnedByMount
        {
            get
            {
                return _object1OwnedByMount;
            }
            set
            {
                _object1OwnedByMount = value;
            }
        }
        public bool TriggeredMount
        {
            get
            {
                return _triggeredMount;
            }
            set
            {
                _triggeredMount = value;
            }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }
   
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // Only configuration is copied, so _obj1Clone stays unset and the copy mounts a fresh
            // clone of the same template.
            MountComponent component = (MountComponent)obj;
            component._mountObject1 = _mountObject1;
            component._object1LinkPoint = _object1LinkPoint;
            component._object1OwnedByMount = _object1OwnedByMount;
            component._triggeredMount = _triggeredMount;
        }
        public void Mount()
        {
            _obj1Clone = (T2DSceneObject)_mountObject1.Clone();
            TorqueObjectDatabase.Instance.Register(_obj1Clone);
            // An owner named "Ship" gives the clone the name "ShipMount1".
            _obj1Clone.Name = base.Owner.Name + "Mount1";
            // The last argument passes the Obj1OwnedByMount flag through unchanged.
            _obj1Clone.Mount((T2DSceneObject)base.Owner, _object1LinkPoint, _object1OwnedByMount);
        }
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Rejecting owners that are not scene objects here keeps the later casts of Owner to
            // T2DSceneObject valid.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject)) return false;
            if (!_triggeredMount)
            {
                _obj1Clone = (T2DSceneObject)_mountObject1.Clone();
                TorqueObjectDatabase.Instance.Register(_obj1Clone);
                _obj1Clone.Name = base.Owner.Name + "Mount1";
                _obj1Clone.Mount((T2DSceneObject)base.Owner, _object1LinkPoint, _object1OwnedByMount);
            }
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
