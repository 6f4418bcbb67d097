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
    /// Moves the owner at Speed through scene objects named PathName plus a number, e.g. "Path1",
    /// "Path2".
    /// </summary>
    [TorqueXmlSchemaType]
    public class AiPathFollowingComponent : TorqueComponent, ITickObject
    {
        private T2DSceneObject _sceneObject;
        private T2DSceneObject _targetObject;
        private string _pathName;
        private int _currentPathNode;
        private T2DSceneObject _destinationObjects;
        private float _speed = 5.0f;
        private bool _reverseAtEnd = true;
        private bool _movingForward = true;
        private bool _destinationReached = true;
        private bool _active = true;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public string PathName
        {
            get { return _pathName; }
            set { _pathName = value; }
        }

        public int CurrentPathNode
        {
            get { return _currentPathNode; }
        }

        [TorqueXmlSchemaType(DefaultValue = "10.0")]
        public float Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool ReverseAtEndOfPath
        {
            get { return _reverseAtEnd; }
            set { _reverseAtEnd = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// When inactive, the velocity is left as it was, so the object keeps its last motion.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            // Return if not Active.
            if (!_active)
            {
                return;
            }

            // Go to the next patch node.
            _GoToNextPathNode(dt);
        }

        public virtual void InterpolateTick(float k)
        {
            // Note that this method is only used for objects that require interpolation
            // in order to perform correctly, like the camera or motion driven animations.
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            AiPathFollowingComponent component = (AiPathFollowingComponent)obj;
            // Only these settings are copied. The copy's progress starts fresh at node 1, and
            // Active keeps its default of true.
            component.PathName = PathName;
            component.ReverseAtEndOfPath = ReverseAtEndOfPath;
            component.Speed = Speed;
        }

        // The method is invoked when this component has been attached
        // to it's owner.
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Bail if the base registration or ownership fails.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // Cached for the path code; ownership was already checked above.
            _sceneObject = Owner as T2DSceneObject;

            // Register for tick processing.
            ProcessList.Instance.AddTickCallback(Owner, this, 0.8f);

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

        private void _GoToNextPathNode(float elapsed)
        {
            string pathNodeName;

            // _currentPathNode starts at 0 and this flag starts true, so the first target is node
            // 1. A tick that picks a target does not update the velocity.
            if (_destinationReached)
            {
                // Get the next path node.
                if (_movingForward)
                {
                    _currentPathNode++;
                }
                else
                {
                    _currentPathNode--;
                }

                pathNodeName = _pathName + _currentPathNode;
                _targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(pathNodeName);

                // Did we make it to the end of the path?
                if (_targetObject == null)
                {
                    if (_reverseAtEnd)
                    {
                        // Reverse.
                        _movingForward = !_movingForward;

                        if (_movingForward)
                        {
                            // Steps back over the missing number and the node just reached. With
                            // nodes 1 to 3, a missing 4 becomes 2; going back, a missing 0 becomes
                            // 2.
                            _currentPathNode = _currentPathNode + 2;
                        }
                        else
                        {
                            _currentPathNode = _currentPathNode - 2;
                        }
                    }
                    else
                    {
                        // Without reversing, the path restarts at node 1, its first node.
                        _currentPathNode = 1;
                    }

                    // Try the next path node after reversing direction.
                    pathNodeName = _pathName + _currentPathNode;
                    _targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(pathNodeName);
                }

                // A failed lookup (a single-node path that reverses) leaves the flag set, so the
                // next tick picks a node again instead of reading a null target's position.
                _destinationReached = _targetObject == null;
            }
            else
            {
                // Calculate the direction vector and move towards the _target.
                float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position, _targetObject.Position);

                // Velocity is re-aimed at the target every tick, so the object follows a node that
                // moves.
                _sceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _targetObject.Position, _speed);

                // Did we make it to the _target?
                float dx = Math.Abs(_sceneObject.Position.X - _targetObject.Position.X);
                float dy = Math.Abs(_sceneObject.Position.Y - _targetObject.Position.Y);

                double d = Math.Sqrt(dx * dx + dy * dy);

                // Arrival tolerance is 1 unit: dx 0.6 and dy 0.8 give d = 1.0, which counts as
                // reached.
                if (d <= 1.0)
                {
                    _destinationReached = true;
                }
            }
        }

        public T2DSceneObject DestinationObjects
        {
            get { return _destinationObjects; }
            set { _destinationObjects = value; }
        }

    }
}
