/*
 * Holds save-game data as serializable classes. SaveData is the root object, with progress lists
 * for three level groups, high scores, player records, and settings with starting defaults. The
 * other classes are the element types of those lists, plus fixed per-level and per-world records.
 * All are plain settable properties with no validation.
 */
using System;
using System.Collections.Generic;

namespace StarterGame2D
{
    /// <summary>
    /// Every type reachable from the fields is also marked Serializable, which runtime
    /// serialization of the whole object graph requires.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        //note : always append new fields to the end of this class
        //and serialize in the same order.
        private List<LevelInformation> _levelInfo = new List<LevelInformation>();
        private List<LevelInformation> _tutLevelInfo = new List<LevelInformation>();
        private List<LevelInformation> _spotOfLuck = new List<LevelInformation>();
        private List<HighScore> _scores = new List<HighScore>();
        private List<PlayerInfo> _players = new List<PlayerInfo>();
        /// <summary>
        /// A new SaveData starts with tutorial level 0, sound on, camera speed 10, cannon speed 20,
        /// music and effects volume 0.6, analog sensitivity 0.05 and automatic camera movement on.
        /// </summary>
        private int _tutorialLevel = 0;
        private bool _soundDisabled = false;
        private float _cameraMoveSpeed = 10;
        private float _cannonMoveSpeed = 20;
        private float _musicVolume = .6f;
        private float _sfxVolume = .6f;
        private float _analogSensitivity = .05f;
        private bool _cameraAutoMove = true;

        /// <summary>
        /// Each list getter hands out the stored list itself, so adding to it changes the save data
        /// directly; the setter stores whatever list it gets, null included.
        /// </summary>
        public List<HighScore> Scores
        {
            get { return _scores; }
            set { _scores = value; }
        }

        public List<LevelInformation> LevelInfo
        {
            get { return _levelInfo; }
            set { _levelInfo = value; }
        }

        public List<LevelInformation> TutLevelInfo
        {
            get { return _tutLevelInfo; }
            set { _tutLevelInfo = value; }
        }

        public List<LevelInformation> SpotOfLuckLevelInfo
        {
            get { return _spotOfLuck; }
            set { _spotOfLuck = value; }
        }

        public List<PlayerInfo> Players
        {
            get { return _players; }
            set { _players = value; }
        }

        /// <summary>
        /// Nothing checks the range; any int is kept.
        /// </summary>
        public int TutorialLevel
        {
            get { return _tutorialLevel; }
            set { _tutorialLevel = value; }
        }

        public bool SoundDisabled
        {
            get { return _soundDisabled; }
            set { _soundDisabled = value; }
        }

        public float CameraMoveSpeed
        {
            get { return _cameraMoveSpeed; }
            set { _cameraMoveSpeed = value; }
        }

        public float CannonMoveSpeed
        {
            get { return _cannonMoveSpeed; }
            set { _cannonMoveSpeed = value; }
        }

        /// <summary>
        /// Volumes are stored as given, with nothing clamping them to a range.
        /// </summary>
        public float MusicVolume
        {
            get { return _musicVolume; }
            set { _musicVolume = value; }
        }

        public float SFXVolume
        {
            get { return _sfxVolume; }
            set { _sfxVolume = value; }
        }

        public float AnalogSensitivity
        {
            get { return _analogSensitivity; }
            set { _analogSensitivity = value; }
        }

        public bool CameraAutoMove
        {
            get { return _cameraAutoMove; }
            set { _cameraAutoMove = value; }
        }

    }

    


    [Serializable]
    public class HighScore
    {
        /// <summary>
        /// A score entry pairs a gamer tag with a score; nothing here sorts or limits the Scores
        /// list.
        /// </summary>
        public string GamerTag
        {
            get;
            set;
        }

        public int Score
        {
            get;
            set;
        }
    }

    [Serializable]
    public class PlayerInfo
    {
        public string GamerTag
        {
            get;
            set;
        }

        private List<Achievement> _achievements = new List<Achievement>();

        public int Stars
        {
            get;
            set;
        }

        public int LevelsCompleted
        {
            get;
            set;
        }
    }

    [Serializable]
    public class Achievement
    {
        public string AchievementName
        {
            get;
            set;
        }

        public int Points
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds one record per level; nothing here keeps LevelID unique within a list.
    /// </summary>
    [Serializable]
    public class LevelInformation
    {
        public int LevelID
        {
            get;
            set;
        }

        public int HighScore
        {
            get;
            set;
        }

        public bool Completed
        {
            get;
            set;
        }        

        public int Stars
        {
            get;
            set;
        }

        public int StarsAwarded
        {
            get;
            set;
        }

        public string GamerTag
        {
            get;
            set;
        }

    }

    [Serializable]
    public class StaticLevelInfo
    {
        public string LevelName
        {
            get;
            set;
        }

        public int LevelID
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here requires OneStar, TwoStar and ThreeStar to be in any order.
        /// </summary>
        public int OneStar
        {
            get;
            set;
        }

        public int TwoStar
        {
            get;
            set;
        }

        public int ThreeStar
        {
            get;
            set;
        }
    }

    [Serializable]
    public class StaticWorldInfo
    {
        public string WorldName
        {
            get;
            set;
        }


        public int WorldNumber
        {
            get;
            set;
        }


        public string WorldLevelText
        {
            get;
            set;
        }


        /// <summary>
        /// The level count is stored on its own and is not tied to the length of any list in these
        /// classes.
        /// </summary>
        public int NumberOfLevels
        {
            get;
            set;
        }
    }
}
