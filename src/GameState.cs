/*
 * Holds game-wide state in one Torque component: score and kill counts, level and world position,
 * timers, pause and menu flags, UI size multipliers, cheat-code strings and the flags they switch
 * on. Almost every member is a plain get/set property over a private field, so other code reads
 * and writes this state directly. For example, GuiLevelComplete reads PlayerTotalScore through
 * Game.Instance.GameState. ResetGame is the only method with logic: it clears the Farseer physics
 * simulator and returns per-run values to their starting points. The tick methods do nothing, and
 * the component accepts only T2DSceneObject owners.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.FarseerEngine;
using GarageGames.Torque.Frameworks;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Net;
using GarageGames.Torque.Platform;
using GarageGames.Torque.RenderManager;
using GarageGames.Torque.Sample.Util;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.XNA;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using GarageGames.Torque.Core.Xml;
using FarseerGames.FarseerPhysics.Factories;
namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class GameState : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Has no initializer and is assigned only through the PlayerIndex property.
        /// </summary>
        private PlayerIndex _playerIndex;
        /// <summary>
        /// ResetGame does not touch this value, so a zoom set through MaxZoom survives a new game.
        /// </summary>
        private float _maxZoom = .10f;
        /// <summary>
        /// These counts are separate fields. 63 is 3 × 21, but TotalLevels is not computed from
        /// LevelsPerWorld, so setting one does not update the other. TotalTrialLevels is likewise a
        /// fixed 7 unless set.
        /// </summary>
        int _levelsPerWorld = 21;
        int _totalLevels = 63;
        int _totalTrialLevels = 7;
        private int _currentPlayer;
        private int _playerTotalScore = 0;
        private int _playerLevelScore = 0;// Score earned on the current level
        private int _playerLevelStars = 0;
        /// <summary>
        /// Starts at 1 rather than 0, and ResetGame restores 1.
        /// </summary>
        int _levelDifficulty = 1;
        private int _totalKillCount = 0;
        private int _levelKillCount = 0;

        private int _playerLevelScoreFinal = 0;// Total score earned AFTER bonus calcs.
        /// <summary>
        /// Read once from the game window when the component is constructed, so Game.Instance and
        /// its window must exist by then. A later resize shows up here only if ClientWidth or
        /// ClientHeight is set.
        /// </summary>
        private int _clientWidth = Game.Instance.Window.ClientBounds.Width;
        private int _clientHeight = Game.Instance.Window.ClientBounds.Height;

        /// <summary>
        /// ResetGame clears the level timers below but not _gameTimer, so its value carries over
        /// into a new game.
        /// </summary>
        private float _gameTimer = 0;
        private float _levelTimer = 0;
        private float _pausedTime = 0;
        private float _levelDuration = 0;
        private float _nitroTimer = 0;
        private float _uiSizeXMult = 0.0f;
        private float _uiSizeYMult = 0.0f;

        /// <summary>
        /// The game begins in the menu state. ResetGame changes neither this flag nor _inStory.
        /// </summary>
        private bool _inMenu = true;
        private bool _inStory = false;

        private bool _timedLevel = false;
        private bool _levelComplete = false;

        private string _nextLevel;
        private string _currentLevel;

        private bool _paused = false;
        /// <summary>
        /// The initial value 1.05 is repeated in ResetGame, so keep the two in step when changing
        /// it.
        /// </summary>
        private float _gameTimeScale = 1.05f;
        /// <summary>
        /// ResetGame restores three, matching this initializer.
        /// </summary>
        private int _continues = 3;// how many lives the player has
        private bool _guidePaused = false;

        private int _playerStage = 0;
        /// <summary>
        /// Null stands for no current mission, and ResetGame sets it back to null.
        /// </summary>
        private string _currentMission = null;

        private string _gamerTag = null;
        private string _gameMessage = "";
        private bool _playLevelMusic = true;
        private bool _highScore = false;
        private float _damageSpeed = 0;
        private int _currentLevelID;
        private bool _cameraLocked = false;

        //Level info on the world map:
        private string _worldLevelText;
        private int _worldNumber;
        /// <summary>
        /// Schedule IDs are held as plain ints for other code to store and read. Nothing in this
        /// class starts or cancels a schedule.
        /// </summary>
        private int _scheduleID = 0;
        private int _cameraScheduleID = 0;
        private int _currentLevelNumber;
        /// <summary>
        /// Has no initializer, so it starts false.
        /// </summary>
        private bool _catAlive;
        private bool _codeMode = false;
        private string _codeString = "";
        private bool _saveLoaded = false;
        /// <summary>
        /// Like SaveFileLoaded and CodeMode, trial mode is kept when ResetGame runs.
        /// </summary>
        private bool _trialMode = false;


        private bool _exitOptionOn = true;
        private string _optionDescription = "";


        /// <summary>
        /// Code strings are button names joined with no separator. Of the code properties, only
        /// YellowBirdCode has a setter; the rest are read-only.
        /// </summary>
        private string _neverDieCode = "upupdowndownyab";
        private string _flippinFishCode = "abyrightleftright";

        private bool _disablePause = false;//Used for level select screen.

        private string _yellowBirdCode = "yyy";
        private string _clearEyesCode = "bbb";
        private string _konamiCode = "upupdowndownleftrightleftrightbaselect";
        private string _r2d2Code = "rightrightdowndown";
        private string _resetTrialsCode = "aaa";
        private string _fishCraft = "upupupupupupupupup";

        /// <summary>
        /// These cheat flags start false and ResetGame does not clear them, so an enabled cheat
        /// stays on through a new game.
        /// </summary>
        private bool _superYellowBird = false;
        private bool _flippinFish = false;
        private bool _neverDie = false;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        #region ITickObject Members

        /// <summary>
        /// None of the score or count setters check bounds, so any int, including a negative one,
        /// is stored as given.
        /// </summary>
        public int PlayerTotalScore
        {
            get { return _playerTotalScore; }
            set { _playerTotalScore = value; }
        }
        public int PlayerLevelScore
        {
            get { return _playerLevelScore; }
            set { _playerLevelScore = value; }
        }
        public int TotalKillCount
        {
            get { return _totalKillCount; }
            set { _totalKillCount = value; }
        }
        public int LevelKillCount
        {
            get { return _levelKillCount; }
            set { _levelKillCount = value; }
        }
         public float GameTimer
        {
            get { return _gameTimer; }
            set { _gameTimer = value; }
        }
         public float LevelTimer
        { 
            get {return _levelTimer;}
            set {_levelTimer = value;}
        }
         public bool LevelComplete
        {
            get { return _levelComplete; }
            set { _levelComplete = value; }
        }
         public string NextLevel
         {
             get { return _nextLevel; }
             set { _nextLevel = value; }
         }
         public string CurrentLevel
         {
             get { return _currentLevel; }
             set { _currentLevel = value; }
         }
         public bool TimedLevel
        {
            get { return _timedLevel; }
            set { _timedLevel = value; }
        }
         public bool Paused
         {
             get { return _paused; }
             set { _paused = value; }
         }
         public float GameTimeScale
         {
             get { return _gameTimeScale; }
             set { _gameTimeScale = value; }
         }
         public float PausedTime
         {
             get { return _pausedTime; }
             set { _pausedTime = value; }
         }
         public int Continues
         {
             get { return _continues; }
             set { _continues = value; }
         }
         public float LevelDuration
         {
             get { return _levelDuration; }
             set { _levelDuration = value; }
         }
         public int ClientWidth
         {
             get { return _clientWidth; }
             set { _clientWidth = value; }
         }
         public int ClientHeight
         {
             get { return _clientHeight; }
             set { _clientHeight = value; }
         }
         public float NitroTimer
         {
             get { return _nitroTimer; }
             set { _nitroTimer = value; }
         }
         public float UISizeXMult
         {
             get { return _uiSizeXMult; }
             set { _uiSizeXMult = value; }
         }
         public float UISizeYMult
         {
             get { return _uiSizeYMult; }
             set { _uiSizeYMult = value; }
         }
         public bool InMenu
         {
             get { return _inMenu; }
             set { _inMenu = value; }
         }
         public PlayerIndex PlayerIndex
         {
             get { return _playerIndex; }
             set { _playerIndex = value; }
         }
         public int PlayerStage
         {
             get { return _playerStage; }
             set { _playerStage = value; }
         }
         public int LevelDifficulty
         {
             get { return _levelDifficulty; }
             set { _levelDifficulty = value; }
         }

         public bool GuidePaused
         {
             get { return _guidePaused; }
             set { _guidePaused = value; }
         }
         public string CurrentMission
         {
             get { return _currentMission; }
             set { _currentMission = value; }
         }
         public string GamerTag
         {
             get { return _gamerTag; }
             set { _gamerTag = value; }
         }
         public string GameMessage
         {
             get { return _gameMessage; }
             set { _gameMessage = value; }
         }
         public bool PlayLevelMusic
         {
             get { return _playLevelMusic; }
             set { _playLevelMusic = value; }
         }
         public bool HighScore
         {
             get { return _highScore; }
             set { _highScore = value; }
         }
         public float DamageSpeed
         {
             get { return _damageSpeed; }
             set { _damageSpeed = value; }
         }

         public int CurrentLevelID
         {
             get { return _currentLevelID; }
             set { _currentLevelID = value; }
         }
         public int PlayerLevelStars
         {
             get { return _playerLevelStars; }
             set { _playerLevelStars = value; }
         }
         public int PlayerLevelScoreFinal
         {
             get { return _playerLevelScoreFinal; }
             set { _playerLevelScoreFinal = value; }
         }
         public float MaxZoom
         {
             get { return _maxZoom; }
             set { _maxZoom = value; }
         }
         public bool CameraLocked
         {
             get { return _cameraLocked; }
             set { _cameraLocked = value; }
         }
         public string WorldLevelText
         {
             get { return _worldLevelText; }
             set { _worldLevelText = value; }
         }
         public int ScheduleID
         {
             get { return _scheduleID; }
             set { _scheduleID = value; }
         }
         public int CameraScheduleID
         {
             get { return _cameraScheduleID; }
             set { _cameraScheduleID = value; }
         }
         public int WorldNumber
        {
            get { return _worldNumber; }
            set { _worldNumber = value; }
        }
         public int CurrentLevelNum
        {
            get {return _currentLevelNumber ;}
            set { _currentLevelNumber = value; }
        }
        /// <summary>
        /// Changing LevelsPerWorld leaves TotalLevels and TotalTrialLevels as they were.
        /// </summary>
        public int LevelsPerWorld
        {
            get { return _levelsPerWorld; }
            set { _levelsPerWorld = value; }
        }
        public bool CatAlive
        {
            get { return _catAlive; }
            set { _catAlive = value; }
        }
        public int TotalLevels
        {
            get { return _totalLevels; }
            set { _totalLevels = value; }
        }
        public int TotalTrialLevels
        {
            get { return _totalTrialLevels; }
            set { _totalTrialLevels = value; }
        }
        public bool InStory
        {
            get { return _inStory; }
            set { _inStory = value; }
        }
        public bool CodeMode
        {
            get { return _codeMode; }
            set { _codeMode = value; }
        }
        /// <summary>
        /// Returns the fixed string set by the field initializer. No setter exists, so it cannot be
        /// changed at run time.
        /// </summary>
        public string KonamiCode
        {
            get { return _konamiCode; }
        }
        public string r2d2Code
        {
            get { return _r2d2Code; }
        }
        public string ResetTrialsCode
        {
            get { return _resetTrialsCode; }
        }
        public string FishCraft
        {
            get { return _fishCraft; }
        }
        public string CodeString
        {
            get { return _codeString; }
            set { _codeString = value; }
        }


        public bool SaveFileLoaded
        {
            get { return _saveLoaded; }
            set { _saveLoaded = value; }
        }

        public bool TrialMode
        {
            get { return _trialMode; }
            set { _trialMode = value; }
        }

        public bool ExitOptionOn
        {
            get { return _exitOptionOn; }
            set { _exitOptionOn = value; }
        }
        public string OptionDescription
        {
            get { return _optionDescription; }
            set { _optionDescription = value; }
        }


        /// <summary>
        /// Callers reach _clearEyesCode through the name ClearEyeseCode, exactly as written here.
        /// </summary>
        public string ClearEyeseCode
        {
            get { return _clearEyesCode; }
        }


        public bool DisablePauseScreen
        {
            get { return _disablePause; }
            set { _disablePause = value; }
        }

        public string YellowBirdCode
        {
            get { return _yellowBirdCode; }
            set { _yellowBirdCode = value; }
        }

        public bool SuperYellowBird
        {
            get { return _superYellowBird; }
            set { _superYellowBird = value; }
        }

        public string FlippinFishCode
        {
            get { return _flippinFishCode; }
        }

        public bool FlippinFish
        {
            get { return _flippinFish; }
            set { _flippinFish = value; }
        }


        public string NeverDieCode
        {
            get { return _neverDieCode; }
        }

        public bool NeverDie
       {
           get { return _neverDie; }
           set { _neverDie = value; }
       }

        /// <summary>
        /// Has no initializer, so it is 0 until set. It is separate from PlayerIndex, and neither
        /// value updates the other.
        /// </summary>
        public int CurrentPlayer
        {
            get { return _currentPlayer; }
            set { _currentPlayer = value; }
        }
        /// <summary>
        /// Does no per-tick work. All state changes arrive through the properties and ResetGame.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        #endregion

        #region TorqueComponent Methods

        /// <summary>
        /// Copies from this component to the specified component.
        /// </summary>
        /// <param name="obj">The component to copy to.</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // Only the base copy runs, so none of the state fields reach the target component.
            base.CopyTo(obj);
        }
        #endregion

        /// <summary>
        /// Clears the gamestate variables upon a new game.
        /// </summary>
        public void ResetGame()
        {
            // Clears every body and geometry from the shared Farseer simulator before a new game.
            // It runs first so that the GC.Collect that follows can reclaim what the simulator was
            // holding.
            FSPhysicsSwitchboard.SimulatorInstance.Clear();
            GC.Collect();
            // BinCleanImmediate is set through the T2DSceneContainer type, so the setting is
            // static and applies beyond this object.
            T2DSceneContainer.BinCleanImmediate = true;
          
            // Score, kill, timer and stage values are zeroed here. _gameTimer, level names and
            // numbers, world data, camera state, the UI multipliers, cheat flags, TrialMode and
            // SaveFileLoaded are left as they are.
            PlayerTotalScore = 0;
            _playerTotalScore = 0;
            _playerLevelScore = 0;
            _playerLevelStars = 0;
            _playerLevelScoreFinal = 0;
            _totalKillCount = 0;
            _levelKillCount = 0;
            _levelTimer = 0;
            _pausedTime = 0;
            _levelDuration = 0;
            _nitroTimer = 0.0f;

            // Continues, difficulty and time scale go back to the same values as their field
            // initializers: 3, 1 and 1.05.
            _continues = 3;
            _playerStage = 0;
            _levelDifficulty = 1;
            _gameTimeScale = 1.05f;
            _currentMission = null;
            _highScore = false;
            _levelComplete = false;
        }

        #region TorqueObject/Component Methods
        /// <summary>
        /// Because owners that are not T2DSceneObject are refused, SceneObject cannot return null
        /// after registration succeeds.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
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
