using System;
using System.Collections.Generic;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D
{
  [TorqueXmlSchemaType]
  public class AnimationComponent : TorqueComponent, ITickObject
  {
    #region Variables

    private T2DSceneObject _sceneObject;
    private T2DAnimatedSprite _animation;
    private T2DSceneObject _otherObject;
    private T2DAnimatedSprite _otherAnimation;
    private string _soundEffect;
    private string _otherSoundEffect;
    private int _scorePoints;                                        //---Change added scorepoints for player.
    private bool _playMyAnimation;                                              //---Change added for selection user wants to play animation.
    private float _otherTimeDelaySeconds;
    private bool _beginMission;
    private bool _missionObject;


    #endregion

    #region Properties
    public T2DSceneObject SceneObject
    {
      get { return Owner as T2DSceneObject; }
    }

    

    #region Public Properties
    [TorqueXmlSchemaType(DefaultValue = "true")]
    public bool PlayMyAnimation
    {
      get { return _playMyAnimation; }
      set { _playMyAnimation = value; }
    }

    public string MyAnimSoundEffect
    {
      get { return _soundEffect; }
      set { _soundEffect = value; }
    }
    public int ScorePoints
    {
      get { return _scorePoints; }
      set { _scorePoints = value; }
    }

    public T2DSceneObject PlayOtherObjAnim
    {
      get { return _otherObject; }
      set { _otherObject = value; _otherAnimation = value as T2DAnimatedSprite; }
    }

    /// <summary>
    /// The default of zero starts the other object's animation at once instead of scheduling it.
    /// </summary>
    [TorqueXmlSchemaType(DefaultValue = "0")]
    public float OtherDelaySeconds
    {
      get { return _otherTimeDelaySeconds; }
      set { _otherTimeDelaySeconds = value; }
    }

    public string OtherAnimSoundEffect
    {
      get { return _otherSoundEffect; }
      set { _otherSoundEffect = value; }
    }

    public bool BeginMission
    {
      get { return _beginMission; }
      set { _beginMission = value; }
    }

    public bool MissionObject
    {
      get { return _missionObject; }
      set { _missionObject = value; }
    }
    #endregion

    #endregion

    #region ITickObject Interface Methods

    /// <summary>
    /// See ITickObject
    /// </summary>
    public virtual void ProcessTick(Move move, float dt)
    {
      
    }

    /// <summary>
    /// See ITickObject
    /// </summary>
    public virtual void InterpolateTick(float k)
    {
    }
    #endregion
    #region TorqueObject Overrides

    /// <summary>
    /// See TorqueObject
    /// </summary>
    public override void CopyTo(TorqueComponent obj)
    {
      base.CopyTo(obj);

      AnimationComponent icObj = (AnimationComponent)obj;

      icObj._soundEffect = _soundEffect;
      icObj._scorePoints = _scorePoints;
      // The copy points at the same other object and animation, so it triggers that same object.
      // _animation is not copied and is set again when the copy registers.
      icObj._otherObject = _otherObject;
      icObj._otherAnimation = _otherAnimation;
      icObj._otherSoundEffect = _otherSoundEffect;

      icObj._playMyAnimation = _playMyAnimation;
      icObj._otherTimeDelaySeconds = _otherTimeDelaySeconds;

      icObj._beginMission = _beginMission;
      icObj._missionObject = _missionObject;

    }
    /// <summary>
    /// This is called by the game-time schedule after the delay. It is only scheduled when an other
    /// object that is an animated sprite is set.
    /// </summary>
    public void TimePlayAnimation(object sender, ScheduledEventArguments scheduleEventArguments)
    {
      if (!_otherAnimation.IsAnimationPlaying)
      {
        _otherAnimation.PlayAnimation();
        // The other sound only plays when a cue name is set and not empty.
        if (_otherSoundEffect != null & _otherSoundEffect != "")
          Game.Instance.SoundGroup.PlaySound(_otherSoundEffect);
      }
    }

    public void PlayAnimation()
    {

      // Points are only awarded when this object's own animation starts. Calling this again while
      // that animation plays adds no score and restarts nothing.
      if (_playMyAnimation && !_animation.IsAnimationPlaying)
      {
        _animation.PlayAnimation();
        if (_soundEffect != null & _soundEffect != "")
          Game.Instance.SoundGroup.PlaySound(_soundEffect);
        
        // The same amount goes to both the total score and the level score.
        Game.Instance.GameState.PlayerTotalScore = Game.Instance.GameState.PlayerTotalScore + _scorePoints;
        Game.Instance.GameState.PlayerLevelScore = Game.Instance.GameState.PlayerLevelScore + _scorePoints;
      }

      // The delay is in seconds and the schedule takes milliseconds, so 1.5 becomes 1500. The
      // fraction below a millisecond is truncated.
      if (_otherTimeDelaySeconds > 0 & _otherAnimation != null)
        Game.Instance.Engine.GameTimeSchedule.Schedule((int)(_otherTimeDelaySeconds * 1000), new ScheduledEventDelegate(TimePlayAnimation));
      else
      {
        //---------------- Other Object Animation
        if (_otherAnimation != null && !_otherAnimation.IsAnimationPlaying)
        {
          _otherAnimation.PlayAnimation();
          if (_otherSoundEffect != null & _otherSoundEffect != "")
            Game.Instance.SoundGroup.PlaySound(_otherSoundEffect);
        }
      }
    }
    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override bool _OnRegister(TorqueObject owner)
    {
      // Can't do anything if the base class can't do what it needs to do!
      if (!base._OnRegister(owner))
        return false;

      // This component can only be attached to T2DAnimatedSprites.
      if (!(owner is T2DAnimatedSprite))
        return false;
    

      _sceneObject = owner as T2DSceneObject;
      // The owner is an animated sprite, checked above. After this the owner is paused, so it only
      // plays when PlayAnimation is called.
      _animation = _sceneObject as T2DAnimatedSprite;

      // The other object's animation is also resolved when PlayOtherObjAnim is set, so setting it
      // after registration takes effect.
      if(_otherObject != null)
        _otherAnimation = _otherObject as T2DAnimatedSprite;

      //---- This is the main animation default for playing these. 
      _animation.PauseAnimation();

      // Return true to indicate that we can do our job.
      return true;
    }

    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override void _OnUnregister()
    {
      base._OnUnregister();
    }

    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override void _RegisterInterfaces(TorqueObject owner)
    {
      base._RegisterInterfaces(owner);
    }
    #endregion
  }
}
