/*
 * Holds warp settings for a 2D scene object as editable properties: a target object, a sound name,
 * a delay, X and Y velocities, score points, lives and random-warp flags, a warp group name, a
 * warp count and a mission flag. Apart from copying them, nothing in this class acts on these
 * settings. The tick methods are empty, and the component only checks its owner type when
 * registering.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
 
namespace StarterGame2D
{
    /// <summary>
    /// component to warp an object
    /// </summary>
    [TorqueXmlSchemaType]
    public class WarpComponent : TorqueComponent, ITickObject
    {
        #region private variables
        /// <summary>
        /// CopyTo copies this reference, so a clone refers to the same target object rather than a
        /// copy of it.
        /// </summary>
        private T2DSceneObject _warpToObject;
        
        string _soundEffect;
        float _delaySeconds;
        float _velocityX;
        float _velocityY;
        int _scorePoints;
        bool _reduceLives;
        bool _randomWarp;

        string _warpGroupName; // name of the class of objects to warp to
        int _NumOfWarps; // number of times to warp with this kind of warp

        /// <summary>
        /// The object must always be present for the level to finish
        /// </summary>
        bool _missionObject;
        #endregion
        
        #region Public properties for editting
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public T2DSceneObject WarpToObject
        {
            set { _warpToObject = value; }
            get { return _warpToObject; }
        }

        public string SoundEffect
        {
            set { _soundEffect = value; }
            get { return _soundEffect; }
        }

        /// <summary>
        /// The schema defaults are "0" for the delay, velocities and score, and "false" for
        /// RandomWarp and ReduceLives. WarpToObject, SoundEffect, WarpGroupName, NumOfWarps and
        /// MissionObject have no such attribute.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "0")]
        public float DelaySeconds
        {
            set { _delaySeconds = value; }
            get { return _delaySeconds; }
        }

        [TorqueXmlSchemaType(DefaultValue = "0")]
        public float X_Velocity
        {
            set { _velocityX = value; }
            get { return _velocityX; }
        }

        [TorqueXmlSchemaType(DefaultValue = "0")]
        public float Y_Velocity
        {
            set { _velocityY = value; }
            get { return _velocityY; }
        }

        [TorqueXmlSchemaType(DefaultValue = "0")]
        public int ScorePoints
        {
            set { _scorePoints = value; }
            get { return _scorePoints; }
        }

        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool RandomWarp
        {
            set { _randomWarp = value; }
            get { return _randomWarp; }
        }

        public string WarpGroupName
        {
            set { _warpGroupName = value; }
            get { return _warpGroupName; }
        }

        public int NumOfWarps
        {
            set { _NumOfWarps = value; }
            get { return _NumOfWarps; }
        }

        [TorqueXmlSchemaType(DefaultValue="false")]
        public bool ReduceLives
        {
            set { _reduceLives = value; }
            get { return _reduceLives; }
        }
        public bool MissionObject
        {
            set { _missionObject = value; }
            get { return _missionObject; }
        }
        #endregion

        #region ITickObject Members
        /// <summary>
        /// Both tick methods are empty and virtual, so a subclass can override them.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {

        }

        public virtual void InterpolateTick(float k)
        {

        }
        #endregion

        #region CopyTo
        /// <summary>
        /// The direct cast throws InvalidCastException if obj is not a WarpComponent. All eleven
        /// fields are copied by plain assignment, so the strings and the target object are shared
        /// with the clone rather than duplicated.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            WarpComponent warp = (WarpComponent) obj;

            warp._warpToObject = this._warpToObject;
            warp._soundEffect = this._soundEffect;
            warp._delaySeconds = this._delaySeconds;
            warp._velocityX = this._velocityX;
            warp._velocityY = this._velocityY;
            warp._scorePoints = this._scorePoints;
            warp._reduceLives = this._reduceLives;
            warp._randomWarp = this._randomWarp;
            warp._warpGroupName = this._warpGroupName;
            warp._NumOfWarps = this._NumOfWarps;
            warp._missionObject = this._missionObject;

        }
        #endregion
                #region Registration and Component System Methods
 
        /// <summary>
        /// Only the owner type is checked here. None of the warp settings, such as a null
        /// WarpToObject, are validated at registration.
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
