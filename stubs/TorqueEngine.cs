// Stand-in for the Torque X engine component, game base class, scene loader, sound manager and
// storage manager (GarageGames.Torque.XNA, .GameUtil, .Storage), which are not to be had here.
// Scene files are not read: the loader prints the scene it was asked for and hands the path to
// SceneBuilder, if one is set, to build what the scene would hold; what is registered after a load
// belongs to that scene until UnloadLastScene. Sounds are silent cues. Saves are XML files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace GarageGames.Torque.XNA
{
    public class TorqueEngineComponent
    {
        private static TorqueEngineComponent _instance;
        private readonly TorqueSchedule _schedule = new TorqueSchedule();
        private readonly AudioEngine _sfxDevice = new AudioEngine();
        private double _torqueTime;

        internal TorqueEngineComponent(Microsoft.Xna.Framework.Game game)
        {
            Game = game;
            GameTimeScale = 1;
            _instance = this;
        }

        public static TorqueEngineComponent Instance { get { return _instance; } }

        public Microsoft.Xna.Framework.Game Game { get; private set; }

        /// <summary>Game time in ms; it stands still while GameTimeScale is 0.</summary>
        public float TorqueTime { get { return (float)_torqueTime; } }
        public float GameTimeScale { get; set; }
        public TorqueSchedule GameTimeSchedule { get { return _schedule; } }
        public AudioEngine SFXDevice { get { return _sfxDevice; } }

        public void Exit() { Game.Exit(); }

        /// <summary>One engine tick of realMs: input, game time and schedule, ticks, scene, deletes.</summary>
        internal void _Tick(float realMs)
        {
            InputManager.Instance._ProcessEvents(GUICanvas.Instance.ContentControl != null ? GUICanvas.Instance.ContentControl.InputMap : null);
            float ms = realMs * GameTimeScale;
            _torqueTime += ms;
            _schedule._Advance(ms);
            ProcessList.Instance._Tick(ms / 1000);
            T2DScene.Instance._Tick(ms / 1000);
            TorqueObjectDatabase.Instance._ProcessDeletes();
        }
    }

    /// <summary>Loads scenes by path; see the note at the top of this file.</summary>
    public class SceneLoader
    {
        private readonly List<List<TorqueObject>> _scenes = new List<List<TorqueObject>>();

        internal SceneLoader()
        {
            TorqueObjectDatabase.Instance.Registered += obj =>
            {
                if (_scenes.Count > 0)
                    _scenes[_scenes.Count - 1].Add(obj);
            };
        }

        /// <summary>Builds what the scene at the given path holds (the scene file's part).</summary>
        public Action<string> SceneBuilder { get; set; }

        public void Load(string path)
        {
            Console.WriteLine("[scene] " + path);
            _scenes.Add(new List<TorqueObject>());
            if (SceneBuilder != null)
                SceneBuilder(path);
        }

        public void UnloadLastScene()
        {
            if (_scenes.Count == 0)
                return;
            List<TorqueObject> scene = _scenes[_scenes.Count - 1];
            _scenes.RemoveAt(_scenes.Count - 1);
            foreach (TorqueObject obj in scene)
                TorqueObjectDatabase.Instance.Unregister(obj);
        }
    }

    public class TorqueGame : Microsoft.Xna.Framework.Game
    {
        private readonly TorqueEngineComponent _engine;
        private readonly SceneLoader _sceneLoader = new SceneLoader();

        public TorqueGame()
        {
            _engine = new TorqueEngineComponent(this);
        }

        public TorqueEngineComponent Engine { get { return _engine; } }
        public SceneLoader SceneLoader { get { return _sceneLoader; } }

        protected override void Update(GameTime gameTime)
        {
            _engine._Tick((float)gameTime.ElapsedGameTime.TotalMilliseconds);
        }

        protected override void Draw(GameTime gameTime)
        {
            GUICanvas.Instance._Render();
        }
    }
}

namespace GarageGames.Torque.GameUtil
{
    /// <summary>Cues by name; each plays (silently) until stopped.</summary>
    public class SoundGroup
    {
        public Cue PlaySound(string cueName)
        {
            Cue cue = new Cue(cueName);
            cue.Play();
            return cue;
        }
    }

    public class SoundManager
    {
        private static readonly SoundManager _instance = new SoundManager();

        public static SoundManager Instance { get { return _instance; } }

        public SoundGroup RegisterSoundGroup(string name, string waveBankPath, string soundBankPath)
        {
            return new SoundGroup();
        }
    }
}

namespace GarageGames.Torque.Storage
{
    /// <summary>Saves objects as XML under RootFolder/storage name/key.xml.</summary>
    public class StorageManager
    {
        private static readonly StorageManager _instance = new StorageManager();
        private string _storageName = "default";

        public static StorageManager Instance { get { return _instance; } }

        public string RootFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StarterGame2D");

        public void SetStorageName(string name) { _storageName = name; }

        private string _Path(string key) { return Path.Combine(RootFolder, _storageName, key + ".xml"); }

        public object ReadData(Type type, string key)
        {
            string path = _Path(key);
            if (!File.Exists(path))
                return null;
            using (FileStream stream = File.OpenRead(path))
                return new XmlSerializer(type).Deserialize(stream);
        }

        public void SaveData(object data, string key)
        {
            string path = _Path(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
                new XmlSerializer(data.GetType()).Serialize(stream, data);
        }
    }
}
