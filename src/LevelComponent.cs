/*
 * Runs one level of a cannon game. Each tick it reads gamepad and keyboard input, moves the
 * cannon, sizes a power meter, fires fish objects named FishGroup plus a 1-based index, and steers
 * the scene camera. On registration it looks up named scene objects, resets the shared GameState,
 * binds input and schedules an opening camera pan; ProcessTick then runs CheckAutoCameraToStart
 * and CheckLevelComplete about once every 1000 clock units. The end of a level is a chain of
 * scheduled callbacks: CheckLevelComplete schedules LevelFailDelay, which calls LevelFail, re-arms
 * checking, calls LevelComplete, or goes through BirdBonusPoints and DelayLevelComplete first.
 * Schedule handles live in GameState.ScheduleID and CameraScheduleID and are cancelled and
 * replaced throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.Util;
using GarageGames.Torque.Materials;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Framework;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Storage;
using GarageGames.Torque.XNA;
using GarageGames.Torque.FarseerEngine;

namespace StarterGame2D
{
    /// <summary>
    /// Component attached to a T2DSceneObject that drives a level. It implements ITickObject and
    /// adds itself to the tick list in _OnRegister, so ProcessTick and InterpolateTick are called
    /// for it.
    /// </summary>
    [TorqueXmlSchemaType]
    public class LevelComponent : TorqueComponent, ITickObject
    {
        private string _levelMusic;
        /// <summary>
        /// Name of the sound the SoundGroup plays when the component registers; it is only played
        /// when sound is enabled in the save data.
        /// </summary>
        public string LevelMusic
        {
            get { return _levelMusic; }
            set { _levelMusic = value; }
        }

        private T2DSceneObject _sceneObject;
        public T2DSceneObject SceneObject
        {
            // Reads the owner on each call and returns null when the owner is not a
            // T2DSceneObject. _SetupInputMap hands this value to the player as its control object.
            get { return Owner as T2DSceneObject; }
        }

        private int _playerNumber;

        private float _gameTime = Game.Instance.Engine.TorqueTime;
        /// <summary>
        /// Both initializers read the engine clock when the component is constructed. Starting
        /// _lastCallTime one unit ahead makes early elapsed values smaller, so the periodic checks
        /// in ProcessTick first run once the clock is 1001 units past construction.
        /// </summary>
        private float _lastCallTime = (Game.Instance.Engine.TorqueTime + 1);

        private T2DSceneObject _cannon;
        private T2DStaticSprite _meter;
        /// <summary>
        /// The fish most recently looked up. Most methods reassign it to the last fired fish, named
        /// FishGroup plus (_currentFish - 1), before reading it.
        /// </summary>
        public T2DSceneObject _fish;
        /// <summary>
        /// Physics body of the last fired fish, cached by _OnAButton and CheckLevelComplete. The
        /// stopped-fish tests in MoveToStartDelay and CheckAutoCameraToStart read this cached body
        /// and do not fetch it again.
        /// </summary>
        private FSBodyComponent _farseerBody;
        public T2DSceneObject _superFish;
        /// <summary>
        /// Object named "CameraStart". The camera glides back here between shots.
        /// </summary>
        public T2DSceneObject _cameraStartLocation;

        /// <summary>
        /// 1-based index of the next fish to fire. _OnAButton increments it after each launch, so
        /// _currentFish - 1 is the fish in flight or the last one fired. A value above NumOfFish
        /// means every fish has been used.
        /// </summary>
        private int _currentFish = 1;
        /// <summary>
        /// Index of the next fired fish that may use a super move. _OnYButton advances it and never
        /// lets it pass _currentFish - 1.
        /// </summary>
        private int _superFishCount = 1;
        private string _fishGroup;
        private int _numOfFish;
        private float _damageSpeed;
        /// <summary>
        /// Copied into GameState.DamageSpeed on registration, but only when it is positive, so zero
        /// or a negative value leaves the game-wide value unchanged.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "11.0f")]
        public float DamageSpeed
        {
            get { return _damageSpeed; }
            set { _damageSpeed = value; }
        }

        private float _levelSpeedVariance;
        /// <summary>
        /// Multiplier on launch speed. _OnAButton scales the velocity it builds from the cannon
        /// angle and meter height by this value, so 1.5 makes every shot half again faster.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "1.0f")]
        public float LevelSpeedVariance
        {
            get { return _levelSpeedVariance; }
            set { _levelSpeedVariance = value; }
        }

        /// <summary>
        /// True while the camera mover object travels toward _targetObject. ProcessTick clears it
        /// once the mover is within 5 units.
        /// </summary>
        public bool _moveToTarget = false;

        /// <summary>
        /// Scale applied to right-stick input for each tick of camera panning. It defaults to 2.5
        /// and is replaced by the saved CameraMoveSpeed in _OnRegister.
        /// </summary>
        private float _cameraSpeedMultiplier = 2.5f;
        /// <summary>
        /// Helper object the camera mounts while gliding; _smoothMoveToTarget gives it its
        /// velocity.
        /// </summary>
        public T2DSceneObject _cameraMovement;
        /// <summary>
        /// Object named "CameraSnap". The camera starts here and glides here once a shot comes
        /// within 300 units of it.
        /// </summary>
        public T2DSceneObject _cameraSnap;
        public T2DSceneObject _targetObject;

        /// <summary>
        /// Holds the result of SmoothZoom(0.15f) in ProcessTick, so the auto zoom continues until
        /// that call returns false. It is reset to true on every shot.
        /// </summary>
        private bool _keepZooming = true;
        public bool _moveToStart = false;
        /// <summary>
        /// Set by any manual camera input (right stick or triggers). While it is set, ProcessTick's
        /// auto zoom and unzoom, the snap glide and MoveToStartDelay's final glide are all skipped.
        /// Shots, the shoulder buttons and registration clear it.
        /// </summary>
        public bool _disableAutoCamera = false;

        /// <summary>
        /// Number of fish the level allows. Fish are looked up as FishGroup + 1 through FishGroup +
        /// NumOfFish.
        /// </summary>
        public int NumOfFish
        {
            get { return _numOfFish; }
            set { _numOfFish = value; }
        }

        private int _numOfCats;
        /// <summary>
        /// Target for GameState.LevelKillCount. When the kill count equals this value, the
        /// end-of-level logic treats every cat as killed.
        /// </summary>
        public int NumOfCats
        {
            get { return _numOfCats; }
            set { _numOfCats = value; }
        }

        private MouseState currentMouseState = Mouse.GetState();
        private MouseState originalMouseState = Mouse.GetState();

        /// <summary>
        /// Set once a return-to-start glide has been arranged for the last shot, so
        /// CheckAutoCameraToStart schedules that glide only once. It is cleared when the next fish
        /// fires.
        /// </summary>
        private bool _cameraShot;
        /// <summary>
        /// Set once the camera has glided to the snap point for the current shot. It also enables
        /// the auto zoom in ProcessTick and is cleared on each shot.
        /// </summary>
        private bool _cameraShotToSnap;
        private int _tutorialLevel;

        private float _elapsedTime;
        /// <summary>
        /// Interval, in engine clock units, between the periodic camera and level-complete checks.
        /// </summary>
        private float _tickTime = 1000f;
        private float _timeMultiplier;
        private int ticks;

        private int _scrollWheelValue;

        /// <summary>
        /// Name prefix of the level's fish objects. The index is appended directly, so the prefix
        /// "Fish" gives "Fish1", "Fish2" and so on.
        /// </summary>
        public string FishGroup
        {
            get { return _fishGroup; }
            set { _fishGroup = value; }
        }

        float xDifference;
        float yDifference;

        /// <summary>
        /// Compared with the saved TutorialLevel in _OnRegister. The tutorial screen is scheduled
        /// only when the saved value is lower than this one.
        /// </summary>
        public int TutorialLevel
        {
            get { return _tutorialLevel; }
            set { _tutorialLevel = value; }
        }

        float leftrightMouseMov;
        float updownMouseMov;

        bool rightMouseClicked;

        #region TickObject Methods
        /// <summary>
        /// Called every engine tick. It first refreshes the gamepad state and pauses if the pad is
        /// disconnected. Then, while the level is running and unpaused, it does the timed checks
        /// and auto zoom. Finally it applies the Move's sticks, buttons and triggers to the camera,
        /// cannon and meter. The slots match those bound in _SetupInputMap: stick 0 cannon, stick 5
        /// camera, buttons 8 and 9 meter, triggers 2 and 3 zoom. Each half runs inside an empty
        /// catch, so an exception ends that half for this tick only.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            Game.Instance.CurrentGamePadState = GamePad.GetState(Game.Instance.CurrentPlayerIndex);

			// Pauses whenever the gamepad for CurrentPlayerIndex reports not connected. Paused is
			// false on entry to this branch, so the toggle sets it and BeginPause runs.
			if (!Game.Instance.GameState.Paused & !Game.Instance.CurrentGamePadState.IsConnected)
			{
				Game.Instance.GameState.Paused = !Game.Instance.GameState.Paused;
				if (Game.Instance.GameState.Paused)
				{
					Game.Instance.BeginPause();
				}
				else
				{
					Game.Instance.EndPause();
				}
			}

            // GameState.LevelComplete also acts as a stop flag. Once CheckLevelComplete or
            // LevelFailDelay sets it, the timed checks and auto zoom below stop until
            // LevelFailDelay clears it again.
            if ((!Game.Instance.GameState.LevelComplete) & (!Game.Instance.GameState.Paused))
            {
                try
                {
                    _gameTime = Game.Instance.Engine.TorqueTime;
                    _elapsedTime = _gameTime - _lastCallTime;

                    // Runs the two checks at most once per _tickTime. Example: with the last call
                    // at 5000, a clock of 5600 does nothing; at 6000 both checks run and
                    // _lastCallTime becomes 6000.
                    if ((_elapsedTime >= _tickTime) & (_elapsedTime > 0))
                    {
                        CheckAutoCameraToStart();
                        CheckLevelComplete();
                        _lastCallTime = Game.Instance.Engine.TorqueTime;
                    }

                    // When a shot's Y is less than -60 while the camera follows it, the camera
                    // unzooms smoothly. Otherwise, after the snap glide, the auto zoom steps by
                    // 0.15 each tick. If _fish is null, the property read throws and the catch
                    // below ends this block.
                    if ((_fish.Position.Y < -60) & (Game.Instance.CameraControl.Mounted) & (!_disableAutoCamera))
                    {
                        Game.Instance.CameraControl.SmoothUnzoom();
                    }
                    else if (Game.Instance.SaveData.CameraAutoMove & (_cameraShotToSnap) & (_keepZooming) & (!_disableAutoCamera))
                    {
                        _keepZooming = Game.Instance.CameraControl.SmoothZoom(0.15f);
                    }
                }
                catch { }
            }

            try
            {
                if (move != null)
                {
                    // Right-stick deflection past the saved AnalogSensitivity on either axis pans
                    // the camera by hand. Doing so unmounts the camera and turns off the auto
                    // camera. Horizontal and vertical movement are applied independently.
                    if (((Math.Abs(move.Sticks[5].X) > Game.Instance.SaveData.AnalogSensitivity) |
                        (Math.Abs(move.Sticks[5].Y) > Game.Instance.SaveData.AnalogSensitivity)))
                    {
                        if (move.Sticks[5].X > 0)
                        {
                            _disableAutoCamera = true;
                            Game.Instance.CameraControl.UnMount();
                            // X adds the stick value times the multiplier. For example, stick 0.5
                            // at multiplier 2.5 shifts the camera 1.25 units toward higher X on
                            // this tick.
                            Game.Instance.Camera.Position = new Vector2(Game.Instance.Camera.Position.X + move.Sticks[5].X * _cameraSpeedMultiplier,
                                                                        Game.Instance.Camera.Position.Y);
                                                                        //first, x, value of gamepad right stick
                        }
                        else if (move.Sticks[5].X < 0)
                        {
                            _disableAutoCamera = true;
                            Game.Instance.CameraControl.UnMount();
                            Game.Instance.Camera.Position = new Vector2(Game.Instance.Camera.Position.X + move.Sticks[5].X * _cameraSpeedMultiplier,
                                                                        Game.Instance.Camera.Position.Y);
                        }
                        // Stick Y is subtracted from the camera's Y. For example, stick 0.4 at
                        // multiplier 2.5 lowers the camera's Y value by 1.0.
                        if (move.Sticks[5].Y < 0)
                        {
                            _disableAutoCamera = true;
                            Game.Instance.CameraControl.UnMount();
                                                                        // second, y, value of gamepad right stick
                            Game.Instance.Camera.Position = new Vector2(Game.Instance.Camera.Position.X,
                                                                        Game.Instance.Camera.Position.Y - move.Sticks[5].Y * _cameraSpeedMultiplier);
                        }
                        else if (move.Sticks[5].Y > 0)
                        {
                            _disableAutoCamera = true;
                            Game.Instance.CameraControl.UnMount();
                                                                        // second, y, value of gamepad right stick
                            Game.Instance.Camera.Position = new Vector2(Game.Instance.Camera.Position.X,
                                                                        Game.Instance.Camera.Position.Y - move.Sticks[5].Y * _cameraSpeedMultiplier);
                        }
                    }

                    // The left stick sets the cannon's velocity, not its position, so the cannon
                    // keeps moving while the stick is held. Y is negated: stick (0, 1) with
                    // CannonMoveSpeed 10 gives velocity (0, -10).
                    if ((Math.Abs(move.Sticks[0].X) >= Game.Instance.SaveData.AnalogSensitivity) |
                        (Math.Abs(move.Sticks[0].Y) >= Game.Instance.SaveData.AnalogSensitivity))
                    {
                        _cannon.Physics.VelocityX = move.Sticks[0].X * Game.Instance.SaveData.CannonMoveSpeed;
                                                                // left stick x 0

                        _cannon.Physics.VelocityY = -move.Sticks[0].Y * Game.Instance.SaveData.CannonMoveSpeed;
                                                                // left stick y 0
                    }
                    else if ((Math.Abs(move.Sticks[0].X) <= Game.Instance.SaveData.AnalogSensitivity) &
                            (Math.Abs(move.Sticks[0].Y) <= Game.Instance.SaveData.AnalogSensitivity))
                    {
                        // Both axes are inside the dead zone, so the cannon stops on this tick and
                        // does not drift.
                        _cannon.Physics.VelocityX = 0;
                        _cannon.Physics.VelocityY = 0;
                    }

                    // Meter height is the launch power. It grows or shrinks by 0.25 per tick while
                    // button 8 or 9 is held. Growth stops once the height reaches 83.2: a height
                    // of 83.0 steps to 83.25 and then stays. The width is fixed at 18.
                    if (move.Buttons[8].Pushed && _meter.Size.Y < 83.2f)
                    {
                        _meter.Size = new Vector2(18, _meter.Size.Y + .25f);
                    }
                    else if (move.Buttons[9].Pushed && _meter.Size.Y > 0)
                    {
                        _meter.Size = new Vector2(18, _meter.Size.Y - .25f);
                    }

                    //right trigger value
                    if (move.Triggers[2].Value > 0)
                    {
                        // Either trigger takes manual control of the zoom and disables the auto
                        // camera. The right trigger wins when both are pressed.
                        _disableAutoCamera = true;
                        Game.Instance.CameraControl.SmoothZoom();
                    }
                    //left trigger value
                    else if (move.Triggers[3].Value > 0)
                    {
                        _disableAutoCamera = true;
                        Game.Instance.CameraControl.SmoothUnzoom();
                    }
                }
                // Ends a glide started by _smoothMoveToTarget. Within 5 units the mover stops and
                // the camera is released where it is. _smoothMoveToTarget uses the same 5-unit
                // limit, so it only starts a glide that this test would not end at once.
                if ((_moveToTarget) && (Vector2.Distance(_cameraMovement.Position, _targetObject.Position) < 5))
                {
                    _cameraMovement.Physics.Velocity = new Vector2(0,0);
                    _moveToTarget = false;
                    Game.Instance.CameraControl.UnMount();
                }
            }
            catch { }
        }

        /// <summary>
        /// Scheduled callback, set by _OnRegister and CheckAutoCameraToStart, that glides the
        /// camera back to the cannon. It re-reads the last fired fish. It sets _cameraShot when
        /// that fish has stopped, or when no such fish exists but cats and fish remain. The glide
        /// at the end runs whenever the auto camera is on, whatever the branches decided. On the
        /// first call from _OnRegister, _currentFish is 1, so the lookup asks for index 0.
        /// </summary>
        public void MoveToStartDelay(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _fish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + (_currentFish - 1));

            if (!Game.Instance.GameState.CatAlive)
            {
                try
                {
                    if (_fish != null)
                    {
                        // A fish counts as stopped when its x speed, y speed and angular speed are
                        // all under 0.05. This needs the cached _farseerBody, which only
                        // _OnAButton or CheckLevelComplete set.
                        if ((_farseerBody != null) &&
                            ((Math.Abs(_fish.Physics.VelocityX) < .05f) &
                            (Math.Abs(_fish.Physics.VelocityY) < .05f) &
                            (Math.Abs(_farseerBody.AngularVelocity) < .05f) &&
                            (Game.Instance.GameState.LevelKillCount != _numOfCats)))
                        {
                            _cameraShot = true;
                            _smoothMoveToTarget(_cameraStartLocation);
                        }
                    }
                    else if (((Game.Instance.GameState.LevelKillCount != _numOfCats) &
                        (_currentFish <= _numOfFish)))
                    {
                        _cameraShot = true;
                        _smoothMoveToTarget(_cameraStartLocation);
                    }
                    else
                    {
                        _cameraShot = false;
                    }
                }
                catch
                {
                    // Any exception in the checks clears _cameraShot and writes a line to the
                    // console.
                    _cameraShot = false;
                    Console.WriteLine("caught!!!!");
                }
            }
            else
            {
                _cameraShot = false;
            }

            if(!_disableAutoCamera)
                _smoothMoveToTarget(_cameraStartLocation);

        }

        /// <summary>
        /// Scheduled from LevelFailDelay when every cat is killed and fish are left. Each unfired
        /// fish, indices _currentFish through NumOfFish, gets AddBonusPoints. For example, with 5
        /// fish and _currentFish 3, fish 3, 4 and 5 score. Missing objects or components are
        /// skipped, and _fish is left on the last index looked up. Results follow 2000 units later
        /// through DelayLevelComplete, which replaces ScheduleID.
        /// </summary>
        public void BirdBonusPoints(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            for (int i = _currentFish; i <= _numOfFish; i++)
            {
                _fish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + i);
                if (_fish != null)
                {
                    AngryBirdComponent _bird = _fish.Components.FindComponent<AngryBirdComponent>();

                    if (_bird != null)
                    {
                        _bird.AddBonusPoints();
                    }
                }
            }

            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(2000, DelayLevelComplete);
        }

        /// <summary>
        /// Wraps LevelComplete so the game-time schedule, which needs the sender and arguments
        /// signature, can call it.
        /// </summary>
        public void DelayLevelComplete(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            LevelComplete();
        }

        /// <summary>
        /// Runs after CheckLevelComplete's delay and decides the outcome. If every cat is killed
        /// and no fish is left, the results come now. If every cat is killed and fish remain,
        /// LevelComplete stays set, the camera glides to the start, and bonus points follow before
        /// the results. If a cat is still alive, LevelComplete is cleared so ProcessTick runs the
        /// periodic check again, and it retries once the cat stops. Otherwise the level is failed.
        /// </summary>
        public void LevelFailDelay(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            if (Game.Instance.GameState.LevelKillCount == _numOfCats)
            {
                if (_currentFish > _numOfFish)
                {
                    LevelComplete();
                    Game.Instance.GameState.LevelComplete = true;
                }
                else
                {
                    Game.Instance.GameState.LevelComplete = true;

                    if (Game.Instance.SaveData.CameraAutoMove)
                    {
                        _smoothMoveToTarget(_cameraStartLocation);
                    }

                    // Waits 2500 units so the camera can glide back before BirdBonusPoints runs;
                    // that callback then waits another 2000 before LevelComplete.
                    Game.Instance.GameState.ScheduleID = 
                        Game.Instance.Engine.GameTimeSchedule.Schedule(2500, new ScheduledEventDelegate(BirdBonusPoints));
                }
            }
            else if (Game.Instance.GameState.CatAlive)
            {
                Console.WriteLine("Cat is still alive and moving");
                Game.Instance.GameState.LevelComplete = false;
            }
            else
            {
                Console.WriteLine("Level failed in LevelFailDelay");
                LevelFail();
            }
        }

        /// <summary>
        /// Shows the failure screen unless NeverDie is set. With NeverDie set nothing happens here,
        /// so LevelComplete keeps whatever value it already had. InMenu lets Back act and blocks
        /// the pause toggles of Start, Escape and Enter.
        /// </summary>
        public void LevelFail()
        {
            if (!Game.Instance.GameState.NeverDie)
            {
                GuiFail _failScreen = new GuiFail();
                GUICanvas.Instance.SetContentControl(_failScreen);
                Game.Instance.GameState.InMenu = true;

                Game.Instance.GameState.LevelComplete = true;
            }
        }

        /// <summary>
        /// Records the result and shows the score screen. The final score is frozen from
        /// PlayerLevelScore. The full game uses LevelInfo and StaticLevelInfo; trial play (either
        /// Guide.IsTrialMode or GameState.TrialMode) uses the TutLevelInfo pair. Only a new high
        /// score changes saved data; otherwise only PlayerLevelStars is set, for display. The save
        /// runs after either branch. Any exception in this block, including a failed save, skips
        /// straight to the score screen.
        /// </summary>
        public void LevelComplete()
        {
            Game.Instance.GameState.LevelComplete = true;

            try
            {
                Game.Instance.GameState.PlayerLevelScoreFinal = Game.Instance.GameState.PlayerLevelScore;
                // The full-game branch needs both trial flags false; `&` evaluates both of them.
                if (Guide.IsTrialMode == false & Game.Instance.GameState.TrialMode == false)
                {
                    // Grows the save list by a single entry, so CurrentLevelID may be at most the
                    // current Count. With Count 3, ID 3 adds index 3. ID 5 would still be out of
                    // range and would throw into the catch below.
                    if (Game.Instance.SaveData.LevelInfo.Count < Game.Instance.GameState.CurrentLevelID + 1)
                    {
                        Game.Instance.SaveData.LevelInfo.Add(new LevelInformation());
                    }

                    // The comparison is strict, so tying the saved best is not a new high score
                    // and leaves the save data alone.
                    if (Game.Instance.GameState.PlayerLevelScoreFinal > Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore)
                    {
                        Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore = Game.Instance.GameState.PlayerLevelScore;
                        Game.Instance.GameState.HighScore = true;

                        Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].GamerTag = Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].GamerTag;

                        // When a level has already awarded all three stars, every new high score
                        // gives the player one extra star. StarsAwarded then rises past 3 to
                        // record it.
                        if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded >= 3)
                        {
                            Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].Stars += 1;
                            Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded += 1;
                        }

                        // The thresholds are strict, so a score equal to ThreeStar falls through
                        // to the two-star test. The player's star total is topped up only by the
                        // difference from what this level already awarded. With StarsAwarded 1, a
                        // three-star score adds 2 and sets StarsAwarded to 3. A two-star high
                        // score with StarsAwarded already 2 adds nothing.
                        if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore > Game.Instance.StaticLevelInfo[Game.Instance.GameState.CurrentLevelID].ThreeStar)
                        {
                            Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars = 3;

                            if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded < 3)
                            {
                                Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].Stars += (3 - Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded);
                                Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded = 3;   
                            }

                            Game.Instance.GameState.PlayerLevelStars = 3;
                        }
                        else if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore > Game.Instance.StaticLevelInfo[Game.Instance.GameState.CurrentLevelID].TwoStar)
                        {
                            Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars = 2;

                            if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded < 2)
                            {
                                Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].Stars += (2 - Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded);
                                Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded = 2;   
                            }

                            Game.Instance.GameState.PlayerLevelStars = 2;
                        }
                        else
                        {
                            Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Stars = 1;

                            if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded < 1)
                            {
                                Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].Stars += 1;
                                Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].StarsAwarded = 1;   
                            }

                            Game.Instance.GameState.PlayerLevelStars = 1;
                        }


                        Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].LevelID = Game.Instance.GameState.CurrentLevelID;

                        // LevelsCompleted counts each level once: it rises only the first time
                        // Completed becomes true.
                        if (Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Completed == false)
                        {
                            Game.Instance.SaveData.Players[Game.Instance.GameState.CurrentPlayer].LevelsCompleted += 1;
                        }
                        Game.Instance.SaveData.LevelInfo[Game.Instance.GameState.CurrentLevelID].Completed = true;
                    }
                    else if (Game.Instance.GameState.PlayerLevelScoreFinal > Game.Instance.StaticLevelInfo[Game.Instance.GameState.CurrentLevelID].ThreeStar)
                    {
                        Game.Instance.GameState.PlayerLevelStars = 3;
                    }
                    else if (Game.Instance.GameState.PlayerLevelScoreFinal > Game.Instance.StaticLevelInfo[Game.Instance.GameState.CurrentLevelID].TwoStar)
                    {
                        Game.Instance.GameState.PlayerLevelStars = 2;
                    }
                    else
                    {
                        Game.Instance.GameState.PlayerLevelStars = 1;
                    }
                }
                else//trial mode
                {
                    // Trial levels keep their own list, with the same single-entry growth rule.
                    // They store stars without touching the player's star total, LevelsCompleted
                    // or gamer tag.
                    if (Game.Instance.SaveData.TutLevelInfo.Count < Game.Instance.GameState.CurrentLevelID + 1)
                    {
                        Game.Instance.SaveData.TutLevelInfo.Add(new LevelInformation());
                    }

                    if (Game.Instance.GameState.PlayerLevelScoreFinal > Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore)
                    {
                        Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore = Game.Instance.GameState.PlayerLevelScore;
                        Game.Instance.GameState.HighScore = true;

                        if (Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore > Game.Instance.StaticTutLevelInfo[Game.Instance.GameState.CurrentLevelID].ThreeStar)
                        {
                            Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Stars = 3;
                            Game.Instance.GameState.PlayerLevelStars = 3;
                        }
                        else if (Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].HighScore > Game.Instance.StaticTutLevelInfo[Game.Instance.GameState.CurrentLevelID].TwoStar)
                        {
                            Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Stars = 2;
                            Game.Instance.GameState.PlayerLevelStars = 2;
                        }
                        else
                        {
                            Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Stars = 1;
                            Game.Instance.GameState.PlayerLevelStars = 1;
                        }

                        Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].LevelID = Game.Instance.GameState.CurrentLevelID;
                        Game.Instance.SaveData.TutLevelInfo[Game.Instance.GameState.CurrentLevelID].Completed = true;
                    }
                    else if (Game.Instance.GameState.PlayerLevelScoreFinal > Game.Instance.StaticTutLevelInfo[Game.Instance.GameState.CurrentLevelID].ThreeStar)
                    {
                        Game.Instance.GameState.PlayerLevelStars = 3;
                    }
                    else if (Game.Instance.GameState.PlayerLevelScoreFinal > Game.Instance.StaticTutLevelInfo[Game.Instance.GameState.CurrentLevelID].TwoStar)
                    {
                        Game.Instance.GameState.PlayerLevelStars = 2;
                    }
                    else
                    {
                        Game.Instance.GameState.PlayerLevelStars = 1;
                    }
                }

                // Writes the whole save object under the name "playerscore", whether or not
                // anything changed.
                StorageManager.Instance.SaveData(Game.Instance.SaveData, "playerscore");
            }
            catch
            {
                //save exceptions arise when the save path does not exist
                //this is expected when using a storage that stores to
                //removable media such as a memory unit.
            }


            // The score screen replaces the level's GUI content, and InMenu blocks the pause
            // toggles while it is shown.
            GuiScore _scoreScreen = new GuiScore();
            GUICanvas.Instance.SetContentControl(_scoreScreen);
            Game.Instance.GameState.InMenu = true;
        }

        public void ChangeMissionText(object sender, ScheduledEventArguments scheduleEventArguments)
        {
        }
        #endregion

        /// <summary>
        /// Glides the camera to target instead of warping it. The mover object is placed at the
        /// camera, the camera mounts it, and the mover gets a velocity toward the target at speed
        /// 400. ProcessTick stops the mover within 5 units. A target already within 5 units is
        /// stored in _targetObject, but no glide starts. Any exception, such as one from a null
        /// target, is swallowed.
        /// </summary>
        public void _smoothMoveToTarget(T2DSceneObject target)
        {
            try
            {
                _targetObject = target;
                if (Vector2.Distance(Game.Instance.Camera.Position, _targetObject.Position) > 5)
                {
                    _cameraMovement.WarpToPosition(Game.Instance.Camera.Position, 0);
                    Game.Instance.CameraControl.MountCamera(_cameraMovement);
                    _cameraMovement.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_cameraMovement.Position, _targetObject.Position, 400);
                    _moveToTarget = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Periodic auto-camera logic. It is active only when CameraAutoMove is saved and at least
        /// one fish has been fired. Once the last fish comes to rest, or is gone while fish remain,
        /// and cats survive, it arranges one return glide: the camera schedule is replaced with
        /// MoveToStartDelay 5000 units ahead, and _cameraShot keeps this from repeating.
        /// Separately, the first time a shot comes within 300 units of the snap point, the camera
        /// glides there.
        /// </summary>
        public void CheckAutoCameraToStart()
        {
            if ((Game.Instance.SaveData.CameraAutoMove) && !(_currentFish == 1))
            {
                _fish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + (_currentFish - 1));

                if (!_cameraShot)
                {
                    if (!Game.Instance.GameState.CatAlive)
                    {
                        try
                        {
                            if (_fish != null)
                            {
                                if ((_farseerBody != null) &&
                                    ((Math.Abs(_fish.Physics.VelocityX) < .05f) &
                                    (Math.Abs(_fish.Physics.VelocityY) < .05f) &
                                    (Math.Abs(_farseerBody.AngularVelocity) < .05f) &&
                                    (Game.Instance.GameState.LevelKillCount != _numOfCats)))
                                {
                                    _cameraShot = true;
                                    Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                                    Game.Instance.GameState.CameraScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(5000, MoveToStartDelay);
                                }
                            }
                            else if (((Game.Instance.GameState.LevelKillCount != _numOfCats) &
                                (_currentFish <= _numOfFish)))
                            {
                                // The fish object was not found: still glide back if fish remain
                                // to fire and not every cat is dead.
                                _cameraShot = true;
                                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                                Game.Instance.GameState.CameraScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(5000, MoveToStartDelay);
                            }
                        }
                        catch
                        {
                            Console.WriteLine("caught!!!!");
                        }
                    }
                }

                // `&` evaluates each test, but the final `&&` keeps Distance from reading a null
                // _fish. This runs once per shot because _cameraShotToSnap stays set until the
                // next fish fires.
                if ((_fish != null) &
                    (!_cameraShotToSnap) &
                    (!_disableAutoCamera) &&
                    (Vector2.Distance(_fish.Position, _cameraSnap.Position) < 300))
                {
                    _smoothMoveToTarget(_cameraSnap);
                    _cameraShotToSnap = true;
                }
            }
        }

        /// <summary>
        /// Periodic test for the end of the level. It runs only when all fish are fired or all cats
        /// are dead, no cat is alive, and no outcome is pending. It waits for the last fish's body
        /// to settle. Then it sets LevelComplete, which stops ProcessTick's checks, and schedules
        /// LevelFailDelay: 3000 units when all cats are dead, 4200 otherwise. A fish without a
        /// physics body ends the level at once through LevelComplete. A missing fish or any
        /// exception goes straight to scheduling.
        /// </summary>
        public void CheckLevelComplete()
        {
            if (((_currentFish > _numOfFish) | (Game.Instance.GameState.LevelKillCount == _numOfCats)) & (!Game.Instance.GameState.LevelComplete) & (!Game.Instance.GameState.CatAlive))
            {
                try
                {
                    _fish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + (_currentFish - 1));
                    if (_fish != null)
                    {
                        // Also refreshes the cached body that CheckAutoCameraToStart and
                        // MoveToStartDelay test.
                        _farseerBody = _fish.Components.FindComponent<FSBodyComponent>();

                        if (_farseerBody != null)
                        {
                            if ((Math.Abs(_fish.Physics.VelocityX) < .05f) &
                                (Math.Abs(_fish.Physics.VelocityY) < .05f) &
                                (Math.Abs(_farseerBody.AngularVelocity) < .05f))
                            {
                                if (Game.Instance.GameState.LevelKillCount == _numOfCats)
                                {
                                    if (!Game.Instance.GameState.LevelComplete)
                                    {
                                        Console.WriteLine("116");
                                        Game.Instance.GameState.LevelComplete = true;
                                        Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(3000, LevelFailDelay);
                                    }
                                }
                                else if ((!Game.Instance.GameState.LevelComplete) &
                                        (_currentFish > _numOfFish))
                                {
                                    Console.WriteLine("130");
                                    Game.Instance.GameState.LevelComplete = true;
                                    Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(4200, LevelFailDelay);
                                }
                                else
                                {
                                    Console.WriteLine("136");
                                    Game.Instance.GameState.LevelComplete = true;
                                    Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(4200, LevelFailDelay);
                                }
                            }
                        }
                        else
                        {
                            LevelComplete();
                            Console.WriteLine("146");
                        }
                    }
                    else
                    {
                        if (Game.Instance.GameState.LevelKillCount == _numOfCats)
                        {
                            Console.WriteLine("153");
                            if (!Game.Instance.GameState.LevelComplete)
                            {
                                Game.Instance.GameState.LevelComplete = true;
                                Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(3000, LevelFailDelay);
                            }
                        }
                        else if (!Game.Instance.GameState.LevelComplete)
                        {
                            Console.WriteLine("167");
                            Game.Instance.GameState.LevelComplete = true;
                            Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(4200, LevelFailDelay);
                        }
                        Console.WriteLine("173");
                    }
                }
                catch
                {
                    if (!Game.Instance.GameState.LevelComplete)
                    {
                        Console.WriteLine("180");
                        Game.Instance.GameState.LevelComplete = true;
                        Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(4200, LevelFailDelay);
                    }
                    Console.WriteLine("185");
                }
            }
        }

        #region TickObject Methods

        /// <summary>
        /// Required by ITickObject; nothing is interpolated between ticks.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {

        }

        #endregion


        #region Copying
        /// <summary>
        /// Copy fields and property values from one component to another
        /// </summary>
        /// <param name="obj">Component to copy to</param>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            LevelComponent levelScriptComponent = (LevelComponent)obj;
        }
        #endregion

        #region Component Overloads
        /// <summary>
        /// Sets up the level when the component joins its owner. It returns false, refusing
        /// registration, when the owner is not a T2DSceneObject. The scene is expected to hold
        /// objects named "Camera", "Cannon", "CameraStart", "CameraSnap", "CameraMovement" and
        /// "Meter". Camera and CameraSnap are read right here, so both must exist at registration.
        /// The camera opens at the snap point, and MoveToStartDelay glides it to the start 2000
        /// units later.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner)) return false;
            if (!(owner is T2DSceneObject))
                return false;

            _SetupInputMap();

            // Schedule handles are shared through GameState, so callbacks left over from a
            // previous level are cancelled before new ones are set.
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
            // The tutorial appears 1000 units in, only while the saved tutorial number is below
            // this level's. _tutorialScreen then raises the saved value, so the tutorial shows
            // once.
            if (Game.Instance.SaveData.TutorialLevel < _tutorialLevel)
            {
                Game.Instance.GameState.ScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(1000, _tutorialScreen); //Tutorial Screen.
            }

            _sceneObject = owner as T2DSceneObject;
            Game.SetEngineTimeStepToFree();

            // New music replaces any playing cue immediately. With sound disabled, the current cue
            // is stopped and nothing new starts. `&` evaluates both tests.
            if (_levelMusic != "" & !Game.Instance.SaveData.SoundDisabled)
            {
                if (Game.Instance.MusicCue.IsPlaying)
                {
                    Game.Instance.MusicCue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                }
                Game.Instance.MusicCue = Game.Instance.SoundGroup.PlaySound(_levelMusic);
            }
            else if (Game.Instance.SaveData.SoundDisabled)
            {
                if (Game.Instance.MusicCue.IsPlaying)
                {
                    Game.Instance.MusicCue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                }
            }

            // The flag writes after ResetGame fix the level's starting state: no end of level
            // pending, no new high score, not in a menu.
            Game.Instance.GameState.ResetGame();
            Game.Instance.GameState.CameraLocked = true;
            Game.Instance.GameState.LevelComplete = false;
            Game.Instance.GameState.HighScore = false;
            Game.Instance.GameState.InMenu = false;

            Game.Instance.Camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            Game.Instance.Camera.FarDistance = 10000;
            Game.Instance.Camera.Zoom = .2f;

            _cannon = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Cannon");
            _cameraStartLocation = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("CameraStart");
            _cameraSnap = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("CameraSnap");
            _cameraMovement = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("CameraMovement");

            // Replaces the 2.5 default with the saved camera speed.
            _cameraSpeedMultiplier = Game.Instance.SaveData.CameraMoveSpeed;

            Game.Instance.Camera.WarpToPosition(_cameraSnap.Position, 0);

            _meter = TorqueObjectDatabase.Instance.FindObject<T2DStaticSprite>("Meter");
            // _fish starts on the first fish even though it has not been fired.
            _fish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Fish1");

            if (_damageSpeed > 0)
            {
                Game.Instance.GameState.DamageSpeed = _damageSpeed;
            }

            ParallaxManager.Instance.ParallaxTarget = Game.Instance.Camera;
            // From here on the engine calls ProcessTick each tick for this owner.
            ProcessList.Instance.AddTickCallback(Owner, this);

            _disableAutoCamera = false;

            _targetObject = _cameraStartLocation;
            Game.Instance.GameState.CameraScheduleID = Game.Instance.Engine.GameTimeSchedule.Schedule(2000, MoveToStartDelay);

            return true;
        }

        /// <summary>
        /// Marks this tutorial as seen in the save data so _OnRegister will not schedule it again.
        /// It then clears ExitOptionOn and shows the tutorial GUI bound to the level camera.
        /// </summary>
        private void _tutorialScreen(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            Game.Instance.SaveData.TutorialLevel = _tutorialLevel;

            Game.Instance.GameState.ExitOptionOn = false;
            GuiTutorial _tutorialScreen = new GuiTutorial();
            _tutorialScreen.Camera = Game.Instance.Camera;
            GUICanvas.Instance.SetContentControl(_tutorialScreen);
        }

        /// <summary>
        /// Enter toggles pause; it does nothing while a menu such as the score or fail screen is
        /// showing.
        /// </summary>
        private void _OnEnterKey()
        {
            if (!Game.Instance.GameState.InMenu)
            {
                Game.Instance.GameState.Paused = !Game.Instance.GameState.Paused;
                if (Game.Instance.GameState.Paused)
                    Game.Instance.BeginPause();
                else
                    Game.Instance.EndPause();
            }
        }

        /// <summary>
        /// Start and Escape toggle pause the same way, and are likewise ignored while InMenu is
        /// set.
        /// </summary>
        private void _OnStartButton()
        {
            if (!Game.Instance.GameState.InMenu)
            {
                Game.Instance.GameState.Paused = !Game.Instance.GameState.Paused;

                if (Game.Instance.GameState.Paused)
                    Game.Instance.BeginPause();
                else
                    Game.Instance.EndPause();
            }
        }

        /// <summary>
        /// Back only acts while paused or in a menu. It cancels both pending schedules, resets the
        /// game state and leaves for level select. During play in the full game it returns to the
        /// current world; from a menu it passes world 1; in trial it passes 500.
        /// </summary>
        private void _OnBackButton()
        {
            if (Game.Instance.GameState.Paused || (Game.Instance.GameState.InMenu))
            {
                if (Guide.IsTrialMode == false)
                {
                    if (Game.Instance.GameState.InMenu == false)
                    {
                        Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                        Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                        Game.Instance.GameState.ResetGame();
                        Game.Instance.GotoLevelSelect(Game.Instance.GameState.WorldNumber);
                    }
                    else
                    {
                        Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                        Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                        Game.Instance.GameState.ResetGame();
                        Game.Instance.GotoLevelSelect(1);
                    }
                }
                else
                {
                    Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                    Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                    Game.Instance.GameState.ResetGame();
                    Game.Instance.GotoLevelSelect(500);
                }
            }
        }

        /// <summary>
        /// Gives a super move to the oldest fired fish that has not used one. A fish whose
        /// AngryBirdComponent has RedBird set, or an index with no object, is skipped: the method
        /// calls itself again with _superFishCount already advanced. The recursion ends once the
        /// count passes the last fired fish. Example: three fish fired and fish 1 red; fish 1 is
        /// skipped, fish 2 moves, and the count is left at 3. An index whose object has no
        /// AngryBirdComponent is used up without a move.
        /// </summary>
        private void _OnYButton()
        {
            // Blocked while paused or after the level has ended, and once every fired fish has had
            // its turn.
            if (!Game.Instance.GameState.Paused & !Game.Instance.GameState.LevelComplete & (_superFishCount <= (_currentFish - 1)))
            {
                _superFish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + _superFishCount);
                _superFishCount++;

                if ((_superFish != null) & (_superFish != null))
                {
                    AngryBirdComponent _bird = _superFish.Components.FindComponent<AngryBirdComponent>();

                    if (_bird != null)
                    {
                        if (!_bird.RedBird)
                        {
                            _bird.SuperMove();
                        }
                        else
                        {
                            _OnYButton();
                        }
                    }
                }
                else
                {
                    _OnYButton();
                }                
            }
            // While paused, Y cancels both schedules, unpauses and calls NextLevel with the
            // current level number.
            if (Game.Instance.GameState.Paused == true)
            {
                Game.Instance.SoundGroup.PlaySound("Confirmation");
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                Game.Instance.GameState.Paused = false;
                Game.Instance.EndPause();
                Game.Instance.NextLevel(Game.Instance.GameState.CurrentLevelNum);
            }
        }

        /// <summary>
        /// Left shoulder or Q cancels any pending automatic glide, turns the auto camera back on
        /// and glides to the start.
        /// </summary>
        private void _onLeftButton()
        {
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
            _disableAutoCamera = false;
            _smoothMoveToTarget(_cameraStartLocation);
        }

        /// <summary>
        /// Right shoulder or E does the same but glides to the snap point.
        /// </summary>
        private void _onRightButton()
        {
            Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
            _disableAutoCamera = false;
            _smoothMoveToTarget(_cameraSnap);
        }

        /// <summary>
        /// Acts only in trial mode. It pauses and opens the buy screen, cancelling pending
        /// schedules if the level has already ended.
        /// </summary>
        private void _OnXButton()
        {
            if (Guide.IsTrialMode == true)
            {
                if (Game.Instance.GameState.LevelComplete == true)
                {
                    Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.ScheduleID);
                    Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);

                }


                Game.Instance.GameState.InMenu = true;
                Game.Instance.BeginPause();
                Game.Instance.GameState.ExitOptionOn = false;
                GuiBuyScreen _buyScreen = new GuiBuyScreen();
                GUICanvas.Instance.SetContentControl(_buyScreen);
            }
        }

        /// <summary>
        /// Fires the next fish when fish remain and play is running. It resets the per-shot camera
        /// flags, mounts and arms the fish, and deletes the previous fish's "Mount1" object. It
        /// then places the fish at the cannon's "LinkPoint1", plays the cannon animation and sets a
        /// velocity from the cannon angle and meter height. The camera follows the fish and
        /// _currentFish advances, leaving _fish and _farseerBody on the fish just fired. While
        /// paused outside a menu, A unpauses instead.
        /// </summary>
        private void _OnAButton()
        {
            if ((_currentFish <= _numOfFish) & (!Game.Instance.GameState.Paused) & (!Game.Instance.GameState.LevelComplete))
            {
                Game.Instance.SoundGroup.PlaySound("cannon");
                Game.Instance.Engine.GameTimeSchedule.Remove(Game.Instance.GameState.CameraScheduleID);
                Console.WriteLine("Current Fish>>>>>" + _currentFish.ToString());
                _disableAutoCamera = false;
                Game.Instance.GameState.CameraLocked = true;
                _moveToTarget = false;
                _moveToStart = false;
                // This cast and the component calls below have no catch, so the fish and its
                // AngryBirdComponent must exist.
                _fish = (T2DSceneObject)TorqueObjectDatabase.Instance.FindObject(_fishGroup + _currentFish);
                _cameraShot = false;
                _cameraShotToSnap = false;
                _keepZooming = true;
                _fish.Visible = false;
                MountComponent _mountComponent = _fish.Components.FindComponent<MountComponent>();
                AngryBirdComponent _fishController = _fish.Components.FindComponent<AngryBirdComponent>();
                _fishController._launched = true;
                _fishController.EnableCollision();

                if (_mountComponent != null)
                {
                    _mountComponent.Mount();
                }
                // The mount object name uses the previous fish's index: prefix "Fish" with
                // _currentFish 3 gives "Fish2Mount1".
                T2DSceneObject _mountObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + (_currentFish - 1) + "Mount1");
                if (_mountObject != null)
                {
                    _mountObject.MarkForDelete = true;
                }

                Vector2 _position;
                float _linkRotation;

                _cannon.LinkPoints.GetLinkPoint("LinkPoint1", out _position, out _linkRotation);

                RectangleF _cannonRect = _cannon.WorldClipRectangle;

                float _cannonRectWidth = _cannonRect.Width / 2;
                float _cannonRectHeight = _cannonRect.Height / 2;

                // The cannon must carry an AnimationComponent, which is used without a null check.
                AnimationComponent _cannonAnimation = _cannon.Components.FindComponent<AnimationComponent>();

                _cannonAnimation.PlayAnimation();

                Vector2 _leftClipVector = _cannon.GetWorldLinkPosition(_position, 0, new Vector2(0, 0));
                _fish.Position = _leftClipVector;
                float _cannonAngle = MathHelper.ToRadians(_cannon.Rotation);
                // The launch velocity points along the cannon's rotation, with magnitude meter
                // height times LevelSpeedVariance. At rotation 0, meter 40 and variance 1,
                // _fishRotate is (-40, 0) and the negation gives velocity (40, 0). At 90 degrees
                // the velocity is (0, 40).
                Vector2 _fishRotate = new Vector2((-(float)Math.Cos(_cannonAngle) * _meter.Size.Y) * _levelSpeedVariance, (-(float)Math.Sin(_cannonAngle) * _meter.Size.Y) * _levelSpeedVariance);
                _fish.Physics.Velocity = -_fishRotate;
                _fish.Rotation = 0;
                _fishRotate.Normalize();
                _fish.Visible = true;
                Game.Instance.CameraControl.MountCamera(_fish);
                // After this increment, _currentFish - 1 is the fish just launched, and the
                // periodic checks then watch it.
                _currentFish++;
                _fish = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_fishGroup + (_currentFish - 1));

                if (_fish != null)
                {
                    _farseerBody = _fish.Components.FindComponent<FSBodyComponent>();
                }
            }
            else if (Game.Instance.GameState.Paused && !Game.Instance.GameState.InMenu)
            {
                Game.Instance.GameState.Paused = !Game.Instance.GameState.Paused;

                if (Game.Instance.GameState.Paused)
                    Game.Instance.BeginPause();
                else
                    Game.Instance.EndPause();
            }
        }

        /// <summary>
        /// Unmounts the camera and shifts it 5 units toward lower X.
        /// </summary>
        private void _LeftButton()
        {
            Game.Instance.CameraControl.UnMount();
            Game.Instance.Camera.Position = new Vector2(Game.Instance.Camera.Position.X - 5, Game.Instance.Camera.Position.Y);
        }

        /// <summary>
        /// Rebuilds the player's input map for this level. Stick slots 0 and 5, trigger slots 2 and
        /// 3 and button slots 8 and 9 are read back from the Move in ProcessTick; commands go to
        /// the handler methods. The map is cleared only when a gamepad device is found. The
        /// keyboard bindings are then added to the same map without clearing.
        /// </summary>
        private void _SetupInputMap()
        {
            PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).ControlObject = SceneObject;
            InputMap _levelInputMap = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;
            int _gamePadDeviceId = InputManager.Instance.FindDevice("gamepad"+ Game.Instance.Player1ControllerIndex);
            if (_gamePadDeviceId >= 0)
            {
                //clear prior bindings
                _levelInputMap.ClearControls();

                // Both left-stick axes feed stick slot 0 (cannon) and both right-stick axes feed
                // slot 5 (camera), matching ProcessTick.
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftThumbX), MoveMapTypes.StickAnalogHorizontal, 0); //Cannon Movement
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftThumbY), MoveMapTypes.StickAnalogVertical, 0); //Cannon Movement
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.RightThumbX), MoveMapTypes.StickAnalogHorizontal, 5); //Camera Movement
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.RightThumbY), MoveMapTypes.StickAnalogVertical, 5); //Camera Movement
                // BindCommand takes two handlers. The shoulders and Back use the second slot,
                // while Start, X, Y and A use the first.
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftShoulder), null, _onLeftButton); //Camera to start
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.RightShoulder), null, _onRightButton); //Camera to snap point
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.RightTrigger), MoveMapTypes.TriggerAnalog, 2);//zoom out and in
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftTrigger), MoveMapTypes.TriggerAnalog, 3); //zoom out and in
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Back), null, _OnBackButton); //Back to level select
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Start), _OnStartButton, null); //Start Pause Menu
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.X), _OnXButton, null); //X for a quick way to buy.
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Y), _OnYButton, null); //Super move
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.A), _OnAButton, null); //Shoot the bird
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Down), MoveMapTypes.Button, 6);
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Up), MoveMapTypes.Button, 7);
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Left), MoveMapTypes.Button, 8); //Increase the meter
                _levelInputMap.BindMove(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.Right), MoveMapTypes.Button, 9); //Reduce the meter
                // The left stick directions are bound with no handlers, so pressing them does
                // nothing.
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftThumbLeft), null, null);
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftThumbRight), null, null);
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftThumbUp), null, null); //Nothing
                _levelInputMap.BindCommand(_gamePadDeviceId, (int)(XGamePadDevice.GamePadObjects.LeftThumbDown), null, null); //Nothing
            }



            int _keyboardDeviceID = InputManager.Instance.FindDevice("keyboard");
            if (_keyboardDeviceID >= 0)
            {
                // The arrow keys, and W and S below, drive stick slot 0, so they move the cannon
                // the way the left stick does.
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.Right), MoveMapTypes.StickDigitalRight, 0);
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.Left), MoveMapTypes.StickDigitalLeft, 0);
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.Up), MoveMapTypes.StickDigitalUp, 0);
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.Down), MoveMapTypes.StickDigitalDown, 0);

                // A and D give horizontal camera panning only; no key drives slot 5 vertically.
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.D), MoveMapTypes.StickDigitalRight, 5); // Camera Move
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.A), MoveMapTypes.StickDigitalLeft, 5); // Camera Move
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.W), MoveMapTypes.StickDigitalUp, 0);  // Cannon Move
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.S), MoveMapTypes.StickDigitalDown, 0);  // Cannon Move

                // The keypad keys and the main-row plus and minus keys all map to the meter
                // buttons: 8 grows the meter, 9 shrinks it.
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.Add), MoveMapTypes.Button, 8);// increase power meter
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.Subtract), MoveMapTypes.Button, 9);// reduce power meter

                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.OemMinus), MoveMapTypes.Button, 9);// reduce power meter
                _levelInputMap.BindMove(_keyboardDeviceID, (int)(Keys.OemPlus), MoveMapTypes.Button, 8);// increase power meter

                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.Q), null, _onLeftButton);// camera to start
                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.E), null, _onRightButton);// camera to snap point

                // Space fires like the A button. Enter and Escape both reach pause handlers, Enter
                // through the second handler slot.
                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.Space), _OnAButton, null);// shoot fish

                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.Enter), null, _OnEnterKey);// pause
                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.Escape), _OnStartButton, null);// pause


                // Y, F3 and keypad 0 all trigger the super move.
                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.Y), _OnYButton, null);// super move
                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.F3), _OnYButton, null);// super move
                _levelInputMap.BindCommand(_keyboardDeviceID, (int)(Keys.NumPad0), _OnYButton, null);// super move

            }
        }

        /// <summary>
        /// Called when the component is unregistered to shut down server and client interaction
        /// </summary>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        /// <summary>
        /// Create and register any interfaces that this component implements
        /// </summary>
        /// <param name="owner">Object owning this component</param>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        #endregion
    }
}
