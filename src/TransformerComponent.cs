/*
 * Turns the owning scene object into something else. Transform clones a template object and a
 * particle effect at offsets from the owner, marks the owner for deletion when an animation
 * template is set, and adds ScorePoints to both player scores. Transform can be called directly,
 * or ProcessTick fires it once when TimedTranform is set and TranformLength has passed since
 * registration. Registration records the game timer as the start time and adds the tick callback.
 * The templates are shared references that every copy of the component clones from.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.SceneGraph;
using Microsoft.Xna.Framework;




namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class TransformerComponent : TorqueComponent, ITickObject
    {


        #region Public Properties
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// This component never registers the templates themselves, only their clones. Each clone
        /// is placed at the owner's position plus its offset at the moment Transform runs.
        /// </summary>
        T2DSceneObject _tranformerAnimation;
        public T2DSceneObject TransformerAnimationTemplate{ get { return _tranformerAnimation; } set{_tranformerAnimation = value;} }
        
        Vector2 _tranformAnimationOffset;
        public Vector2 TransformAnimationOffset { get { return _tranformAnimationOffset; } set { _tranformAnimationOffset = value; } }
       
        T2DParticleEffect _transformEffect;
        public T2DParticleEffect TransformEffect {get { return _transformEffect; } set{_transformEffect = value;}}
        
        Vector2 _effectOffset;
        public Vector2 EffectOffset { get { return _effectOffset; } set { _effectOffset = value; } }

        /// <summary>
        /// ScorePoints is added to both scores as it is, with no range check.
        /// </summary>
        int _scorePoints;
        public int ScorePoints { get { return _scorePoints; } set { _scorePoints = value; } }
        
        /// <summary>
        /// TimedTranform also serves as the not-yet-fired flag: ProcessTick clears it before it
        /// calls Transform.
        /// </summary>
        bool _timedTranform;
        public bool TimedTranform { get { return _timedTranform; } set { _timedTranform = value; } }

        float _tranformInTime;
        public float TranformLength { get { return _tranformInTime; } set { _tranformInTime = value; } }
        #endregion

        #region ITickObject Members
        float _starTime;
        public virtual void ProcessTick(Move move, float dt)
        {
            // The elapsed time is measured on GameState.GameTimer and must strictly exceed the
            // length. For example, registering at 12.0 with a length of 3 fires on the first tick
            // after the timer passes 15.0. It happens once, as the owner may stay in place.
            if (_timedTranform && 
                ((Game.Instance.GameState.GameTimer - _starTime) > _tranformInTime))
            {
                _timedTranform = false;
                Transform();
            }
            
        }

        public virtual void InterpolateTick(float k) { }

        #endregion

        #region Copying
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            TransformerComponent comp = (TransformerComponent)obj;
            comp._tranformerAnimation = _tranformerAnimation;
            comp._tranformAnimationOffset = _tranformAnimationOffset;
            comp._transformEffect = _transformEffect;
            comp._effectOffset = _effectOffset;
            comp._scorePoints = _scorePoints;
            // _starTime is copied, but registering the copy overwrites it with the current timer,
            // so a clone's timed transform counts from its own registration.
            comp._starTime = _starTime;
            comp._tranformInTime = _tranformInTime;
            comp._timedTranform = _timedTranform;
        }
        #endregion

        #region Transform method

        /// <summary>
        /// Nothing here guards against repeat calls: each call spawns new clones and adds the
        /// points again.
        /// </summary>
        public void Transform()
        {
            if(_tranformerAnimation != null)
            {
                T2DSceneObject tranformAnim = (T2DSceneObject)_tranformerAnimation.Clone();
                tranformAnim.Position = SceneObject.Position + _tranformAnimationOffset;
                TorqueObjectDatabase.Instance.Register(tranformAnim);
                // Deleting the owner depends only on the animation template. With only an effect
                // set, the owner stays and the effect plays at its position.
                Owner.MarkForDelete = true;


            }

            if(_transformEffect != null)
            {
                T2DParticleEffect transformEffect = _transformEffect.Clone() as T2DParticleEffect;
                transformEffect.Position = SceneObject.Position + _effectOffset;
                TorqueObjectDatabase.Instance.Register(transformEffect);
            }
             
            
            // With ScorePoints 50, a total of 200 and a level score of 30, the scores become 250
            // and 80. The points are added even when neither template is set.
            Game.Instance.GameState.PlayerTotalScore = Game.Instance.GameState.PlayerTotalScore + _scorePoints;
            Game.Instance.GameState.PlayerLevelScore = Game.Instance.GameState.PlayerLevelScore + _scorePoints;
        }

        #endregion

        #region Register Methods
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            // An owner that is not a scene object fails registration before the start time is
            // taken or the tick callback is added.
            if (!(owner is T2DSceneObject))
                return false;



            _starTime = Game.Instance.GameState.GameTimer;
            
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
        #endregion
    }
}
