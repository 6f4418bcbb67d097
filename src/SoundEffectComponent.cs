/*
 * Plays a sound once, when the component is registered on a scene object, either as a one-shot
 * effect or as the game's single music track. A plain effect is just played through the game's
 * SoundGroup. With MainMusic set, any music still playing is stopped at once. The new cue is then
 * kept in Game.Instance.MusicCue so the next music component can stop it in turn. The tick methods
 * do nothing.
 */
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
  public class SoundEffectComponent : TorqueComponent, ITickObject
  {
    #region Variables

    private string _soundEffect;
    private bool _mainMusic;

    #endregion

    #region Properties
    public T2DSceneObject SceneObject
    {
      get { return Owner as T2DSceneObject; }
    }

    #region Public Properties
    public string SoundEffect
    {
      get { return _soundEffect; }
      set { _soundEffect = value; }
    }

    public bool MainMusic
    {
      get { return _mainMusic; }
      set { _mainMusic = value; }
    }
    #endregion

    #endregion

    #region ITickObject Interface Methods

    /// <summary>
    /// See ITickObject
    /// </summary>
    public virtual void ProcessTick(Move move, float dt)
    {
      //Not Used
    }

    /// <summary>
    /// See ITickObject
    /// </summary>
    public virtual void InterpolateTick(float k)
    {
      //Not Used
    }
    #endregion
    #region TorqueObject Overrides

    /// <summary>
    /// See TorqueObject
    /// </summary>
    public override void CopyTo(TorqueComponent obj)
    {
      base.CopyTo(obj);

      SoundEffectComponent icObj = (SoundEffectComponent)obj;

      // A clone gets the same sound name and mode, so it plays the same sound when it is
      // registered itself.
      icObj._soundEffect = _soundEffect;
      icObj._mainMusic = _mainMusic;

    }

    /// <summary>
    /// See TorqueObject
    /// </summary>
    protected override bool _OnRegister(TorqueObject owner)
    {
      // Can't do anything if the base class can't do what it needs to do!
      if (!base._OnRegister(owner))
        return false;

      // This component can only be attached to T2DSceneObjects.
      if (!(owner is T2DSceneObject))
        return false;

      // The sound starts during registration, so it plays each time an object with this component
      // registers. A null or empty SoundEffect plays nothing in either mode.
      if (!_mainMusic)
      {
        if (_soundEffect != null & _soundEffect != "")
        {
          Game.Instance.SoundGroup.PlaySound(_soundEffect);
        }
      }
      else
      {
        if (_soundEffect != null & _soundEffect != "")
        {
          // Stopping with Immediate cuts the old track without a fade before its cue reference is
          // replaced below.
          if (Game.Instance.MusicCue.IsPlaying == true)
            Game.Instance.MusicCue.Stop(AudioStopOptions.Immediate);
          Game.Instance.MusicCue = Game.Instance.SoundGroup.PlaySound(_soundEffect);
          
        }
      }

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
