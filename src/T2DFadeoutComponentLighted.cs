/*
 * Fades the owning scene object's VisibilityLevel down or up over time, and can delete the object
 * once it is fully faded out. On registration it marks the owner's lighting material as
 * translucent, optionally starts a fade-out, and adds itself as a tick callback. From then on,
 * ProcessTick changes visibility by dt / FadeSeconds per tick in whichever direction FadeOut or
 * FadeIn last chose. The public properties carry the schema attributes used when the component is
 * set from XML, and CopyTo carries them to clones.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using StarterGame2D;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Util;

namespace StarterGame2D
{
    /// <summary>
    /// Component for handling fade-outs and fade-ins of lighted objects.
    /// </summary>
    [TorqueXmlSchemaType]
    public class T2DFadeoutComponentLighted : TorqueComponent, ITickObject
    {
        private float _startOpacity = 1.0f;
        private float _endOpacity = 0.0f;
        private float _fadeSeconds = 1.0f;
        /// <summary>
        /// FadeOut and FadeIn each clear the other flag, so after either call only one direction is
        /// active; with both flags false, ticks leave visibility untouched.
        /// </summary>
        private bool _isFadingOut;
        private bool _isFadingIn;
        private bool _removeOnFadeout;
        private bool _fadeOutOnCreate;

        /// <summary>
        /// This is null for owners that are not T2DSceneObject, but _OnRegister rejects such owners
        /// before the tick callback is added, so ProcessTick always has an object to work on.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1.0")]
        public float StartOpacity
        {
            get
            {
                return _startOpacity;
            }
            set
            {
                _startOpacity = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "0.0")]
        public float EndOpacity
        {
            get
            {
                return _endOpacity;
            }
            set
            {
                _endOpacity = value;
            }
        }

        /// <summary>
        /// This divides the per-tick step, so 0.5 makes a full fade take half a second and 2 makes
        /// it take two seconds.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "1.0")]
        public float FadeSeconds
        {
            get
            {
                return _fadeSeconds;
            }
            set
            {
                _fadeSeconds = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "true")]
        public bool RemoveOnFadeout
        {
            get
            {
                return _removeOnFadeout;
            }
            set
            {
                _removeOnFadeout = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "false")]
        public bool FadeOutOnCreate
        {
            get
            {
                return _fadeOutOnCreate;
            }
            set
            {
                _fadeOutOnCreate = value;
            }
        }

        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {
            if (_isFadingOut)
            {
                // Each tick moves visibility by dt / FadeSeconds, so a full fade lasts FadeSeconds.
                // StartOpacity and EndOpacity are not read here.
                SceneObject.VisibilityLevel -= (dt / _fadeSeconds);
                // With dt 0.02 and FadeSeconds 1, visibility drops 0.02 per tick, so a fade from
                // 1.0 reaches 0 after about 50 ticks and the object is then marked for deletion if
                // removal is enabled.
                if (SceneObject.VisibilityLevel <= 0 && _removeOnFadeout)
                {
                    SceneObject.MarkForDelete = true;
                }
            }
            else if (_isFadingIn)
            {
                SceneObject.VisibilityLevel += (dt / _fadeSeconds);
            }
        }

        public virtual void InterpolateTick(float k) { }
        #endregion

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // obj must be a T2DFadeoutComponentLighted, since the result of the cast is used
            // without a check; the fading flags are copied too, so a clone made mid-fade keeps
            // fading.
            T2DFadeoutComponentLighted t2dfo = obj as T2DFadeoutComponentLighted;
            t2dfo._startOpacity = _startOpacity;
            t2dfo._endOpacity = _endOpacity;
            t2dfo._isFadingOut = _isFadingOut;
            t2dfo._isFadingIn = _isFadingIn;
            t2dfo._removeOnFadeout = _removeOnFadeout;
            t2dfo._fadeOutOnCreate = _fadeOutOnCreate;
            t2dfo._fadeSeconds = _fadeSeconds;
        }

        public void FadeOut()
        {
            // The opacity fields are only set for record here; the fade starts from whatever
            // VisibilityLevel the object currently has.
            _startOpacity = 1.0f;
            _endOpacity = 0.0f;
            _isFadingIn = false;
            _isFadingOut = true;
        }

        public void FadeIn()
        {
            _startOpacity = 0.0f;
            _endOpacity = 0.1f;
            _isFadingOut = false;
            _isFadingIn = true;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Returning false for a non-scene owner ends registration before the material lookup
            // and the tick callback.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
             {
                 return false;
             }

            LightingMaterial m = null;

            // Each of these is a direct cast, so a sprite or scroller whose material is not a
            // LightingMaterial throws here; other scene object types leave m null and skip the
            // translucency step.
            if (SceneObject is T2DStaticSprite) m = (LightingMaterial)((T2DStaticSprite)SceneObject).Material;
            if (SceneObject is T2DAnimatedSprite) m = (LightingMaterial)((T2DAnimatedSprite)SceneObject).AnimationData.Material;
            if (SceneObject is T2DScroller) m = (LightingMaterial)((T2DScroller)SceneObject).Material;

            if (m != null) m.IsTranslucent = true;

             // The fade-out starts before the tick callback is added, so the first tick after
             // registration already lowers visibility.
             if (_fadeOutOnCreate)
             {
                 FadeOut();
             }

             // we manipulate the objects visiblity level, so we need to be customTickCallback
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
    }
}
