// Stand-in for the parts of XNA Framework 3.x that the game uses (XNA is not to be had here).
// Written from the game's call sites: plain value types, a game loop with a fixed step that tests
// can step by hand, pad and keyboard state fed by the stand-in input devices, a silent audio
// device, and gamer services that answer "trial" (unpaid) with nobody signed in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }

        public float Length() { return (float)System.Math.Sqrt(X * X + Y * Y); }
        public float LengthSquared() { return X * X + Y * Y; }

        public void Normalize()
        {
            float length = Length();
            if (length > 0) { X /= length; Y /= length; }
        }

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).Length(); }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator *(float s, Vector2 a) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator /(Vector2 a, float s) { return new Vector2(a.X / s, a.Y / s); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Vector2 && (Vector2)obj == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 1); }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b) { R = r; G = g; B = b; A = 255; }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color DarkRed { get { return new Color(139, 0, 0); } }
        public static Color AliceBlue { get { return new Color(240, 248, 255); } }
        public static Color Crimson { get { return new Color(220, 20, 60); } }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public enum PlayerIndex { One, Two, Three, Four }

    public static class MathHelper
    {
        public static float ToRadians(float degrees) { return degrees * (float)(System.Math.PI / 180.0); }
        public static float ToDegrees(float radians) { return radians * (float)(180.0 / System.Math.PI); }
    }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; internal set; }
        public TimeSpan TotalGameTime { get; internal set; }
    }

    public interface IGameComponent
    {
        void Initialize();
    }

    public class GameComponentCollection : List<IGameComponent>
    {
    }

    public class GameWindow
    {
        public Rectangle ClientBounds { get { return new Rectangle(0, 0, 1280, 720); } }
    }

    /// <summary>
    /// The loop: Run calls Initialize and BeginRun, then ticks until Exit, paced to real time.
    /// Each tick advances game time by TargetElapsedTime. With StepByHand set, Run returns after
    /// BeginRun and the caller advances the game with Tick.
    /// </summary>
    public class Game
    {
        private readonly GameTime _gameTime = new GameTime();
        private bool _exiting;

        public static bool StepByHand { get; set; }

        public GameComponentCollection Components { get; } = new GameComponentCollection();
        public GameWindow Window { get; } = new GameWindow();
        public bool IsActive { get; set; } = true;
        public bool IsFixedTimeStep { get; set; } = true;
        public TimeSpan TargetElapsedTime { get; set; } = TimeSpan.FromTicks(166667);

        public void Run()
        {
            Initialize();
            BeginRun();
            if (StepByHand)
                return;
            Stopwatch clock = Stopwatch.StartNew();
            while (!_exiting)
            {
                Tick();
                TimeSpan ahead = _gameTime.TotalGameTime - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                    Thread.Sleep(ahead);
            }
        }

        public void Tick()
        {
            _gameTime.ElapsedGameTime = TargetElapsedTime;
            _gameTime.TotalGameTime += TargetElapsedTime;
            Update(_gameTime);
            Draw(_gameTime);
        }

        public void Exit() { _exiting = true; }

        public bool IsExiting { get { return _exiting; } }

        protected virtual void Initialize()
        {
            foreach (IGameComponent component in Components.ToArray())
                component.Initialize();
        }

        protected virtual void BeginRun() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
    }
}

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Key codes, numbered as the keyboard device reports them.</summary>
    public enum Keys
    {
        None = 0, Enter = 13, Escape = 27, Space = 32,
        Left = 37, Up = 38, Right = 39, Down = 40,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        NumPad0 = 96, Add = 107, Subtract = 109, F3 = 114, OemPlus = 187, OemMinus = 189
    }

    /// <summary>Pad buttons, numbered as the gamepad device reports them.</summary>
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
    }

    public static class GamePad
    {
        private static readonly bool[] _connected = { true, false, false, false };

        public static GamePadState GetState(PlayerIndex player)
        {
            return new GamePadState { IsConnected = _connected[(int)player] };
        }

        /// <summary>Plugs a pad in or out (the device's part).</summary>
        public static void SetConnected(PlayerIndex player, bool connected) { _connected[(int)player] = connected; }
    }

    public struct MouseState
    {
    }

    public static class Mouse
    {
        public static MouseState GetState() { return new MouseState(); }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { Immediate }

    /// <summary>The audio device: nothing is heard; categories keep their volume.</summary>
    public class AudioEngine
    {
        private readonly Dictionary<string, AudioCategory> _categories = new Dictionary<string, AudioCategory>();

        public AudioCategory GetCategory(string name)
        {
            AudioCategory category;
            if (!_categories.TryGetValue(name, out category))
                _categories[name] = category = new AudioCategory();
            return category;
        }
    }

    public class AudioCategory
    {
        internal AudioCategory() { Volume = 1; }

        public float Volume { get; private set; }

        public void SetVolume(float volume) { Volume = volume; }
    }

    /// <summary>A sound that plays until it is stopped; no sound file is read.</summary>
    public class Cue
    {
        public Cue(string name) { Name = name; }

        public string Name { get; private set; }
        public bool IsPlaying { get; private set; }

        public void Play() { IsPlaying = true; }
        public void Stop(AudioStopOptions options) { IsPlaying = false; }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine engine, string path) { }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine engine, string path) { }

        public Cue GetCue(string name) { return new Cue(name); }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>A font measured at a fixed width per character, as nothing is drawn.</summary>
    public class SpriteFont
    {
        public SpriteFont(float characterWidth, float lineSpacing)
        {
            CharacterWidth = characterWidth;
            LineSpacing = lineSpacing;
        }

        public float CharacterWidth { get; private set; }
        public float LineSpacing { get; private set; }

        public Vector2 MeasureString(string text) { return new Vector2(text.Length * CharacterWidth, LineSpacing); }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system guide: answers trial (unpaid) until a test's own call says otherwise; the
    /// marketplace and sign-in panes change nothing.
    /// </summary>
    public static class Guide
    {
        public static bool IsTrialMode { get; private set; } = true;
        public static bool IsVisible { get; set; }

        /// <summary>For tests only: switches the stand-in to paid (false) or back to trial.</summary>
        public static void SimulateTrialMode(bool trial) { IsTrialMode = trial; }

        public static void ShowSignIn(int paneCount, bool onlineOnly) { }
        public static void ShowMarketplace(PlayerIndex player) { }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public class SignedInGamer
    {
        public string Gamertag { get; internal set; }
        public bool IsSignedInToLive { get; internal set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    /// <summary>Nobody is signed in: every slot is empty.</summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[int index] { get { return null; } }
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class GamerServicesComponent : IGameComponent
    {
        public GamerServicesComponent(Game game) { }

        public void Initialize() { }
    }
}

namespace Microsoft.Xna.Framework.Content
{
    internal class NamespaceHolder { }
}

namespace Microsoft.Xna.Framework.Storage
{
    internal class NamespaceHolder { }
}
