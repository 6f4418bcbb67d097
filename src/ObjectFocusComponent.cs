/*
 * Makes the owning scene object appear at a fixed offset from a named camera, fade in, stay for a
 * set time, then fade out. Registration looks up the camera and the owner's sprite material, makes
 * that material translucent and colour blended, sets visibility to zero and adds a tick callback.
 * While both Enable and Activate are true, each tick runs one of three phases, tracked by
 * _beginDisplyTimer and _currentTime: raise VisibilityLevel, count the hold time, or lower
 * VisibilityLevel. Setting Activate starts the sequence, and the component clears Activate itself
 * when the fade-out ends.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Materials;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class ObjectFocusComponent : TorqueComponent, ITickObject
    {
        #region Private Varables
        /// <summary>
        /// _camera is cached after the first lookup that finds it. _material is used only at
        /// registration, to switch on translucency.
        /// </summary>
        T2DSceneCamera _camera;
        SimpleMaterial _material;
        #endregion
        #region Public Properties
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }
        string _cameraName;
        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool Activate { get { return _activate; } set { _activate = value; } }
        public string CameraName { get { return _cameraName; } set { _cameraName = value; } }
        /// <summary>
        /// Position is an offset from the camera, not a world position; ProcessTick adds it to the
        /// camera position on each active tick.
        /// </summary>
        Vector2 _position;
        public Vector2 Position { get { return _position; } set { _position = value; } }
        int _displayTime;
        bool _activate;
        bool _unregister;
        /// <summary>
        /// While _beginDisplyTimer is false the object is fading in. While it is true the object is
        /// either holding or fading out, and _currentTime compared with DisplayTime tells which.
        /// </summary>
        bool _beginDisplyTimer;
        /// <summary>
        /// DisplayTime is counted in the same units as dt and compared with the float _currentTime.
        /// With the default of 10 and a dt of 0.5, twenty hold ticks bring _currentTime to 10.0,
        /// and the fade-out starts on the twenty-first.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "10")]
        public int DisplayTime { get { return _displayTime; } set { _displayTime = value; }}
        float _fadeInSpeed;
        /// <summary>
        /// Speeds are visibility per unit of dt: a FadeInSpeed of 1 takes a total dt of 1 to go
        /// from 0 to 1, and a speed of 2 halves that.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "1")]
        public float FadeInSpeed { get{ return _fadeInSpeed; } set{ _fadeInSpeed = value; }}
        float _fadeOutSpeed;
        [TorqueXmlSchemaType(DefaultValue = "1")]
        public float FadeOutSpeed { get { return _fadeOutSpeed; } set { _fadeOutSpeed = value; } }
        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool UnregisterOnFadeOut { get { return _unregister; } set { _unregister = value; } }
        /// <summary>
        /// ProcessTick does nothing unless Enable and Activate are both true. Clearing Enable
        /// pauses the sequence mid-fade without resetting its phase or time.
        /// </summary>
        bool _enabled = true;
        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool Enable { get { return _enabled; } set { _enabled = value; } }

        float _currentTime;
        #endregion

        #region ITickObject Members

        public virtual void ProcessTick(Move move, float dt)
        {
            if (_enabled && _activate )
            {
                 
                // The position is refreshed every tick so the object follows the camera. A camera
                // registered after this object is looked up again here.
                if (_camera == null) _camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>(_cameraName);
                SceneObject.Position = _camera.Position + _position;

                // The tick that pushes VisibilityLevel past 1 leaves it above 1. The next tick
                // clamps it to 1, starts the hold and returns, so the hold count begins one tick
                // later.
                if (!_beginDisplyTimer)
                {
                    if (SceneObject.VisibilityLevel >= 1.0f)
                    {
                        SceneObject.VisibilityLevel = 1.0f;
                        _beginDisplyTimer = true;

                        return;
                    }

                    SceneObject.VisibilityLevel += (_fadeInSpeed * dt);
                }
                else
                {
                    if (_currentTime >= _displayTime)
                    {
                        // The fade-out ends on the first tick that finds VisibilityLevel at or
                        // below zero, so the last decrement can leave it briefly negative before
                        // it is clamped.
                        if (SceneObject.VisibilityLevel <= 0.0f)
                        {
                            SceneObject.VisibilityLevel = 0.0f;
                            // Deactivation comes only after visibility reaches zero, and
                            // unregistering happens only when UnregisterOnFadeOut is set. The fade
                            // and hold start over when Activate is set again.
                            _activate = false;
                            _beginDisplyTimer = false;
                            _currentTime = 0;
                            if (_unregister) TorqueObjectDatabase.Instance.Unregister(SceneObject);
                        }
                        else
                        {
                            SceneObject.VisibilityLevel -= (_fadeOutSpeed * dt);
                        }
                    }
                    else
                    {
                        _currentTime += dt;
                    }
                }

            }
        }

        /// <summary>
        /// No interpolation is done, so the object follows the camera only when a tick runs.
        /// </summary>
        public virtual void InterpolateTick(float k) { }

        #endregion

        #region Copying
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // A clone of a template keeps the template's settings; its fade starts fresh.
            ObjectFocusComponent component = (ObjectFocusComponent)obj;
            component.Activate = Activate;
            component.CameraName = CameraName;
            component.Position = Position;
            component.DisplayTime = DisplayTime;
            component.FadeInSpeed = FadeInSpeed;
            component.FadeOutSpeed = FadeOutSpeed;
            component.UnregisterOnFadeOut = UnregisterOnFadeOut;
            component.Enable = Enable;
        }
        #endregion

        #region Register Methods
        /// <summary>
        /// Returns false, with no tick callback added, when the owner is not a T2DSceneObject.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            if (!(owner is T2DSceneObject))
                return false;

            _camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>(_cameraName);
            // The material is taken from whichever sprite type the owner is; other owners have
            // none. Translucency and colour blending are turned on so partial VisibilityLevel
            // values show as a fade.
            if (SceneObject is T2DStaticSprite)
                _material = (SimpleMaterial)((T2DStaticSprite)SceneObject).Material;
            if (SceneObject is T2DAnimatedSprite)
                _material = (SimpleMaterial)((T2DAnimatedSprite)SceneObject).AnimationData.Material;
            if (SceneObject is T2DScroller)
                _material = (SimpleMaterial)((T2DScroller)SceneObject).Material;
            if (_material != null)
            {
                _material.IsTranslucent = true;
                _material.IsColorBlended = true;
            }

            // The owner starts fully invisible at registration and stays hidden until Activate
            // begins the fade-in.
            SceneObject.VisibilityLevel = 0.0f;
            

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
