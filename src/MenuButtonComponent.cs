using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Core;

namespace StarterGame2D
{
    /// <summary>
    /// A component that controls how a TorgueUI button behaves. This will control
    /// the appearance and animation when a button is up, down, selected, enabled, 
    /// disabled, etc.
    /// 
    /// Since this component is attached to TorqueSceneObjects, this component
    /// inherits lots of common methods and events to make it easy to control these
    /// UI objects.
    /// </summary>
    [TorqueXmlSchemaType]
    public class MenuButtonComponent : TorqueComponent, ITickObject
    {
        #region Members

        /// <summary>
        /// A call back timer that is updated as the game goes.
        /// </summary>
        private float _gameTime = Game.Instance.Engine.TorqueTime;

        /// <summary>
        /// This is a handle to the current object's animation - but only 
        /// if we find out it's an animated sprite.
        /// </summary>
        private T2DAnimatedSprite _objectAnimation;

        /// <summary>
        /// The original size of the object to calculate the size of the object
        /// as it pops up, then goes back to normal.
        /// </summary>
        private Vector2 _objectSize;

        /// <summary>
        /// The animation that controls the object when it is in the default state.
        /// </summary>
        private T2DAnimationData _defaultAnimation;

        /// <summary>
        /// The animation that controls the object when the object is selected or active.
        /// </summary>
        private T2DAnimationData _selectedAnimation;

        /// <summary>
        /// Indicates whether this button adjusts the game's camera speed.
        /// </summary>
        private bool _adjustCameraMoveSpeed;

        /// <summary>
        /// Indicates whether this button adjusts the cannon object's speed in the game.
        /// </summary>
        private bool _adjustCannonSpeed;

        /// <summary>
        /// Indicates whether this button adjusts the's sound effects volume.
        /// </summary>
        private bool _adjustSFXVolume;

        /// <summary>
        /// Indicates whether this button adjusts the's game music volume.
        /// </summary>
        private bool _adjustMusicVolume;

        /// <summary>
        /// Indicates whether this button turns the game's auto camera feature on and off.
        /// </summary>
        private bool _adjustAutoCamera;

        /// <summary>
        /// Indicates whether this button increases and decreases the player's analog stick sensitivity.
        /// </summary>
        private bool _adjustAnalogSensitivity;

        /// <summary>
        /// The bar object to adjust for a slider, such as cannon move speed.
        /// </summary>
        private T2DSceneObject _adjustBar;

        /// <summary>
        /// The Boolean 'Off' object to adjust Boolean options in the options menu.
        /// </summary>
        private T2DSceneObject _boolOff;

        /// <summary>
        /// The Boolean 'On' object to adjust Boolean options in the options menu.
        /// </summary>
        private T2DSceneObject _boolOn;

        /// <summary>
        /// Indicates whether the first button has been selected.
        /// </summary>
        private bool _firstButtonSelected;

        /// <summary>
        /// The option's current minimum value.
        /// </summary>
        private float _optMin;

        /// <summary>
        /// The option's current maximum value.
        /// </summary>
        private float _optMax;

        /// <summary>
        /// The string describing the option.
        /// </summary>
        private string _adjustDescription;

        /// <summary>
        /// Indicates whether this button will pop up larger than the original image size.
        /// </summary>
        private bool _pop;

        /// <summary>
        /// Sets how big the pop is. 1.1f is recommended.
        /// </summary>
        private float _popSize;

        /// <summary>
        /// Sets how long the pop is, in milliseconds, with 1000 ms = 1 second.
        /// </summary>
        private float _popLength;

        /// <summary>
        /// Indicates whether this button will wobble a little bit back and forth.
        /// </summary>
        private bool _wobble;

        /// <summary>
        /// Sets how much the wobble goes back and forth without going up or down off the screen accidentally. 
        /// Recommended is 4.0f-5.0f maximum.
        /// </summary>
        private float _wobbleAmount;

        /// <summary>
        /// The object's wobble speed.
        /// </summary>
        private float _wobbleSpeed;

        /// <summary>
        /// The object's wobble direction.
        /// </summary>
        private bool _wobbleClockwise = true;

        /// <summary>
        /// The object's wobble rotation.
        /// </summary>
        private float _wobbleRotation;

        /// <summary>
        /// Used to turn wobble off when the object is not selected.
        /// </summary>
        private bool _wobbleOff = true;

        /// <summary>
        /// The last time this object wobbled.
        /// </summary>
        private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1.0f;

        /// <summary>
        /// Elapsed time since wobble was last called.
        /// </summary>
        private float _elapsedTime;

        /// <summary>
        /// Wobble's time multiplier to sync wobbling movement to ticks.
        /// </summary>
        private float _timeMultiplier;

        /// <summary>
        /// Ticks per second for TimeMultiplier
        /// </summary>
        private float _tickTime = 30f;

        /// <summary>
        /// Tick counter.
        /// </summary>
        private int ticks;

        #endregion Members

        #region Properties

        /// <summary>
        /// Provide a nicer way to access our owner's component.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// The button's default animation that it plays when not selected.
        /// </summary>
        public T2DAnimationData DefaultAnimation
        {
            get { return _defaultAnimation; }
            set { _defaultAnimation = value; }
        }

        /// <summary>
        /// The button's selected animation that it plays when selected.
        /// </summary>
        public T2DAnimationData SelectedAnimation
        {
            get { return _selectedAnimation; }
            set { _selectedAnimation = value; }
        }

        /// <summary>
        /// The button's Boolean option to indicate whether the first button has been
        /// selected or not.
        /// </summary>
        public bool FirstButtonSelected
        {
            get { return _firstButtonSelected; }
            set { _firstButtonSelected = value; }
        }

        /// <summary>
        /// Used for the options menu to indicate whether to change the camera move speed.
        /// </summary>
        public bool optCameraMoveSpeed
        {
            get { return _adjustCameraMoveSpeed; }
            set { _adjustCameraMoveSpeed = value; }
        }

        /// <summary>
        /// Used for the options menu to indicate whether to change the cannon move speed.
        /// </summary>
        public bool optCannonMoveSpeed
        {
            get { return _adjustCannonSpeed; }
            set { _adjustCannonSpeed = value; }
        }

        /// <summary>
        /// Used for the options menu to indicate whether to change the sound effects volume.
        /// </summary>
        public bool optSFXVolume
        {
            get { return _adjustSFXVolume; }
            set { _adjustSFXVolume = value; }
        }

        /// <summary>
        /// Used for the options menu to indicate whether to change the music volume.
        /// </summary>
        public bool optMusicVolume
        {
            get { return _adjustMusicVolume; }
            set { _adjustMusicVolume = value; }
        }

        /// <summary>
        /// Used for the options menu to indicate whether to turn the auto camera feature on/off.
        /// </summary>
        public bool optAutoCamera
        {
            get { return _adjustAutoCamera; }
            set { _adjustAutoCamera = value; }
        }

        /// <summary>
        /// Used to increase/decrease the player's analog sensitivity.
        /// </summary>
        public bool optAnalogSensitivity
        {
            get { return _adjustAnalogSensitivity; }
            set { _adjustAnalogSensitivity = value; }
        }

        /// <summary>
        /// Used for Boolean options to indicate the menu object that represents 'OFF.'
        /// </summary>
        public T2DSceneObject BoolOffObject
        {
            get { return _boolOff; }
            set { _boolOff = value; }
        }

        /// <summary>
        /// Used for Boolean options to indicate the menu object that represents 'ON.'
        /// </summary>
        public T2DSceneObject BoolOnObject
        {
            get { return _boolOn; }
            set { _boolOn = value; }
        }

        /// <summary>
        /// A menu object for each option to adjust, such as camera speeds, volumes, etc.
        /// that allows the getting and setting of an option's bar to adjust.
        /// </summary>
        public T2DSceneObject optBar
        {
            get { return _adjustBar; }
            set { _adjustBar = value; }
        }

        /// <summary>
        /// Used for adjusting an options current maximum value.
        /// </summary>
        public float OptionMaxValue
        {
            get { return _optMax; }
            set { _optMax = value; }
        }

        /// <summary>
        /// Used for adjusting an options current minimum value.
        /// </summary>
        public float OptionMinValue
        {
            get { return _optMin; }
            set { _optMin = value; }
        }

        /// <summary>
        /// Used for an option's description.
        /// </summary>
        public string OptionDescription
        {
            get { return _adjustDescription; }
            set { _adjustDescription = value; }
        }

        /// <summary>
        /// Used to control whether the button will pop up bigger than the original size,
        /// giving a nice button feel.
        /// </summary>
        public bool Pop
        {
            get { return _pop; }
            set { _pop = value; }
        }

        /// <summary>
        /// Used to control how big the pop up will be.
        /// I recommend 1.1f for a nice pop up.
        /// </summary>
        public float PopSize
        {
            get { return _popSize; }
            set { _popSize = value; }
        }

        /// <summary>
        /// Controls how long the pop up will last and go back to the original size in
        /// milliseconds with 1000 ms = 1 second.
        /// </summary>
        public float PopLength
        {
            get { return _popLength; }
            set { _popLength = value; }
        }

        /// <summary>
        /// Controls whether this object will wobble like a piece of jello.
        /// </summary>
        public bool Wobble
        {
            get { return _wobble; }
            set { _wobble = value; }
        }

        /// <summary>
        /// Controls how much the wobble will allow the object to move.
        /// It is recommended a value of 2.0f to 5.0f is used to prevent an object moving offscreen
        /// while wobbling.
        /// </summary>
        public float WobbleAmount
        {
            get { return _wobbleAmount; }
            set { _wobbleAmount = value; }
        }

        /// <summary>
        /// Controls how fast the object will wobble.
        /// </summary>
        public float WobbleSpeed
        {
            get { return _wobbleSpeed; }
            set { _wobbleSpeed = value; }
        }

        #endregion Properties

        #region Torque ITickObject Methods

        /// <summary>
        /// Process the button's wobble.
        /// </summary>
        /// <param name="move">Move that provides time since the last tick.</param>
        public virtual void ProcessTick(GarageGames.Torque.Sim.Move move, float dt)
        {
            // If we have selected a button with wobble and the wobble off flag
            // has been turned off
            if (_wobble && !_wobbleOff)
            {
                // Next, the game time updates and determines how much time has elapsed since the last
                // time this wobble method was called
                _gameTime = Game.Instance.Engine.TorqueTime;
                // _lastCallTime starts one second ahead of the engine time, so for roughly the
                // first second this difference is negative and the check below blocks any wobble.
                _elapsedTime = _gameTime - _lastCallTime;

                // Next, when the elapsed time is equal to or passes the wobble speed,
                // we can properly wobble
                if (_elapsedTime >= _wobbleSpeed && _elapsedTime > 0.0f)
                {
                    // Next, determines whether we wobble clockwise or not
                    if (_wobbleClockwise)
                    {
                        // next, determines whether we let wobble go or have it
                        // go back either clockwise or counterclockwise
                        if (_wobbleRotation < _wobbleAmount)
                        {
                            // The step is a fixed 5 degrees per pass whatever WobbleAmount is, so
                            // the rotation can overshoot the amount by up to one step. For
                            // example, with WobbleAmount 12 it goes 5, 10, 15 before the direction
                            // flips.
                            _wobbleRotation += 5.0f;
                            // The scene rotation and _wobbleRotation are changed by the same step,
                            // so _wobbleRotation stays the offset from the rotation the wobble
                            // started at.
                            SceneObject.Rotation += 5.0f;
                        }
                        else
                        {
                            // A pass that flips the direction does not rotate the object, so each
                            // swing pauses for one WobbleSpeed interval at its ends.
                            _wobbleClockwise = false;
                        }
                    }
                    else
                    {
                        // The swing is symmetric: it runs from about +WobbleAmount down to about
                        // -WobbleAmount, in the same 5-degree steps.
                        if (_wobbleRotation > -_wobbleAmount)
                        {
                            _wobbleRotation += -5.0f;
                            SceneObject.Rotation += -5.0f;
                        }
                        else
                        {
                            // Flipping back to clockwise restarts the cycle. With WobbleAmount 0
                            // the direction flips on every pass and the object never moves.
                            _wobbleClockwise = true;
                        }
                    }

                    // Update the last time the wobble code was last called
                    _lastCallTime = Game.Instance.Engine.TorqueTime;
                }  // End of elapsed time is bigger than wobble speed
            } // End of object is currently wobbling
        }

        /// <summary>
        /// Torque ITickObject to smooth out tick-based animation.
        /// </summary>
        /// <param name="k">The smoothing factor between the ticks.</param>
        public virtual void InterpolateTick(float k)
        {
            // Called to interpolate motion between ticks.
        }

        #endregion Torque ITickObject Methods

        #region CopyTo

        /// <summary>
        /// A copy-constructor used during prefab creation to
        /// copy the "default" component to a new instance.
        /// </summary>
        /// <param name="obj">The destination object.</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // copy the parent's data
            base.CopyTo(obj);

            // This is a hard cast, so it throws if the target is not a MenuButtonComponent.
            MenuButtonComponent menuButtonComponent = (MenuButtonComponent)obj;

            // copy our data
            menuButtonComponent._selectedAnimation = this._selectedAnimation;
            // The animations, bar and On/Off objects are reference copies, so prefab instances
            // share the same objects.
            menuButtonComponent._defaultAnimation = this._defaultAnimation;
            menuButtonComponent._adjustCameraMoveSpeed = this._adjustCameraMoveSpeed;
            menuButtonComponent._adjustCannonSpeed = this._adjustCannonSpeed;
            menuButtonComponent._adjustMusicVolume = this._adjustMusicVolume;
            menuButtonComponent._adjustSFXVolume = this._adjustSFXVolume;
            menuButtonComponent._adjustBar = this._adjustBar;
            menuButtonComponent._firstButtonSelected = this._firstButtonSelected;
            menuButtonComponent._optMax = this._optMax;
            menuButtonComponent._optMin = this._optMin;
            menuButtonComponent._adjustAutoCamera = this._adjustAutoCamera;
            menuButtonComponent._boolOff = this._boolOff;
            menuButtonComponent._boolOn = this._boolOn;
            menuButtonComponent._adjustAnalogSensitivity = this._adjustAnalogSensitivity;
            menuButtonComponent._adjustDescription = this._adjustDescription;
            menuButtonComponent._pop = this._pop;
            menuButtonComponent._popSize = this._popSize;
            menuButtonComponent._popLength = this._popLength;
            menuButtonComponent._wobble = this._wobble;
            menuButtonComponent._wobbleAmount = this._wobbleAmount;
            menuButtonComponent._wobbleSpeed = this._wobbleSpeed;
            // The wobble state (direction, rotation, off flag) is copied along with the settings,
            // so a new instance starts mid-swing if its source was wobbling.
            menuButtonComponent._wobbleClockwise = this._wobbleClockwise;
            menuButtonComponent._wobbleRotation = this._wobbleRotation;
            // _lastCallTime, _objectSize and _objectAnimation are not copied. They are set at
            // construction or in _OnRegister.
            menuButtonComponent._wobbleOff = this._wobbleOff;
        }

        #endregion CopyTo

        #region Button Methods

        /// <summary>
        /// Plays the default button animation. This animation should ensure the pop
        /// is off.
        /// </summary>
        public void PlayDefaultAnimation()
        {
            // With no default animation nothing is reset: the rotation and _wobbleOff stay as they
            // are, so a wobbling button keeps wobbling.
            if (_defaultAnimation != null)
            {
                if (SceneObject is T2DAnimatedSprite)
                {
                    T2DAnimatedSprite animationSceneObject = SceneObject as T2DAnimatedSprite;
                    animationSceneObject.PlayAnimation(_defaultAnimation);
                    animationSceneObject.ResumeAnimation();
                    // Resetting both the rotation and the offset to zero keeps them in step, so
                    // the next wobble starts from the upright position.
                    animationSceneObject.Rotation = 0.0f;
                    _wobbleRotation = 0.0f;
                }
                // _wobbleOff is set even when the owner is not an animated sprite, but then the
                // rotation is left where it stopped.
                _wobbleOff = true;
            }
        } // End of PlayDefaultAnimation method

        /// <summary>
        /// Plays the selected animation whenever this object's owner has focus.
        /// </summary>
        public void PlaySelectedAnimation()
        {
            // The wobble is enabled here before the selected-animation checks, so a button with
            // Wobble set wobbles on focus even without a selected animation.
            if (_wobble)
            {
                _wobbleOff = false; // Turn wobble animation back on
            }

            if (_selectedAnimation != null)
            {
                if (SceneObject is T2DAnimatedSprite)
                {
                    // _objectAnimation is the owner cast in _OnRegister, so this call relies on
                    // the component already being registered.
                    _objectAnimation.PlayAnimation(_selectedAnimation);
                    _objectAnimation.ResumeAnimation();

                    if (_pop)
                    {
                        // schedule event to control re-sizing
                        Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule((int)PopLength, OriginalSize);

                        // The pop multiplies the current size, not the stored original. If the
                        // button is selected again before OriginalSize runs, it grows again, for
                        // example 1.1 × 1.1 = 1.21 of the original.
                        _objectAnimation.Size = new Vector2(_objectAnimation.Size.X * _popSize, _objectAnimation.Size.Y * _popSize);
                    }
                }
            }
        } // End of PlaySelectedAnimation method

        /// <summary>
        /// Re-sets the object back to its original size/dimensions.
        /// </summary>
        /// <param name="sender">The object whose dimensions to reset.</param>
        /// <param name="scheduleEventArguments">The ScheduledEventArguments that we are giving
        /// the method.</param>
        public void OriginalSize(Object sender, ScheduledEventArguments scheduleEventArguments)
        {
            // This restores the size captured at registration rather than undoing the multiply, so
            // the button always ends at its registered size, however many pops overlapped.
            _objectAnimation.Size = _objectSize;
        } // End of OriginalSize

        #endregion Button Methods

        #region TorqueComponent Overrides

        /// <summary>
        /// Called when our owner is registered with the simulation.
        /// </summary>
        /// <param name="owner">Our owner.</param>
        /// <returns></returns>
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Registration fails for owners that are not T2DSceneObjects, because SceneObject and
            // the size capture below depend on that cast.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // We want to tick...
            ProcessList.Instance.AddTickCallback(Owner, this);

            // This cast is null when the owner is a plain scene object. The animation paths only
            // use it after checking that the owner is a T2DAnimatedSprite.
            _objectAnimation = SceneObject as T2DAnimatedSprite;
            // This is the size OriginalSize goes back to. It is captured before the first
            // selection below, so it is the unpopped size.
            _objectSize = SceneObject.Size;

            // For determining which button is selected at the start up force this call
            // to obtain the selected animation
            if (_firstButtonSelected)
            {
                // This runs after _objectAnimation and _objectSize are set, because
                // PlaySelectedAnimation uses both.
                PlaySelectedAnimation();
            } // end of check for first button selected

            // Normal return...
            return true;
        }

        /// <summary>
        /// Called when our owner is unregistered.
        /// </summary>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        /// <summary>
        /// Called when registering our dynamic interface.
        /// </summary>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        #endregion TorqueComponent Overrides
    }
}
