/*
 * Moves the flipper objects and manages the player's fire action from one player's input each
 * tick. On registration the component caches six flipper objects looked up by name, binds gamepad
 * and keyboard controls into that player's input map, and adds itself to the tick list.
 * ProcessTick turns the two analog trigger values into velocities for the left and right flipper
 * groups. It then uses the fire buttons and the _fireBall, _killCount and _missCount fields to
 * switch the "Player" object's collisions and to spawn a miss effect. Button delegates handle the
 * menu, pause, marketplace and music, and the camera helpers mount the shared camera on the
 * player.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.GUI;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace StarterGame2D
{
    /*
        T2DPhysicsComponent is a schema dependency because it must already be
        attached for MovementComponent to register; if it isn't it will cause
        an exception since the component hasn't been properly initialized ;)
     */
    /// <summary>
    /// MovementComponent provides physics based ability to move an object around its
    /// 2D world to the sim.
    /// </summary>
    [TorqueXmlSchemaDependency(Type = typeof(T2DPhysicsComponent))]
    [TorqueXmlSchemaType]
    public class MovementComponent :
        TorqueComponent,
        ITickObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovementComponent"/> class.
        /// </summary>
        public MovementComponent()
        {
        }

        /// <summary>
        /// Chooses which PlayerManager player and which "gamepad" device name _OnRegister binds, so
        /// it must be set before registration; player 0 looks for "gamepad0".
        /// </summary>
        public int PlayerNumber
        {
            get { return _playerNumber; }
            set { _playerNumber = value; }
        }

        /// <summary>
        /// Set true when a shot starts; the first later check that finds no new kills spawns the
        /// miss effect and clears it, so a shot yields at most one miss.
        /// </summary>
        public bool MissCount
        {
            set { _missCount = value; }
            get { return _missCount; }
        }

        /// <summary>
        /// Scales trigger values into flipper speed on both axes; a fully pressed left trigger
        /// (1.0) with the default 60 gives the left group velocity (60, -60).
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "60")]
        public float MoveSpeedX
        {
            get { return _moveSpeedX; }
            set { _moveSpeedX = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "60")]
        public float MoveSpeedY
        {
            get { return _moveSpeedY; }
            set { _moveSpeedY = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public float LeftMotor
        {
            get { return _leftMotor; }
            set { _leftMotor = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public float RightMotor
        {
            get { return _rightMotor; }
            set { _rightMotor = value; }
        }

        /// <summary>
        /// Template cloned and registered at the "Player" position each time a shot starts; when
        /// null, no clone is made.
        /// </summary>
        public T2DSceneObject DistortionTemplate
        {
            get { return _distortionTemplate; }
            set { _distortionTemplate = value; }
        }

        /// <summary>
        /// Template cloned at the owning object's position when a shot ends as a miss outside the
        /// menu; when null, nothing is spawned.
        /// </summary>
        public T2DParticleEffect MissEffect
        {
            get { return _missEffect; }
            set { _missEffect = value; }
        }

        /// <summary>
        /// X and Y are passed to StartShake when a shot starts; a squared length at or below 0.01,
        /// such as (0.1, 0), gives no shake.
        /// </summary>
        public Vector2 HitCameraShake
        {
            set { _hitCameraShake = value; }
            get { return _hitCameraShake; }
        }

        #region Public Methods

        #region ITickObject Methods
        /// <summary>
        /// Required by ITickObject; all state changes happen in ProcessTick, so there is nothing to
        /// interpolate between ticks.
        /// </summary>
        public void InterpolateTick( float k )
        {
        }
        #endregion

        /// <summary>
        /// This takes the moves received by the attached player and applys the
        /// required changes to the attached sceneobject.
        /// </summary>
        /// <param name="move">The move.</param>
        /// <param name="elapsed">The time elapsed.</param>
        public void ProcessTick( Move move, float elapsed )
        {
            // Input is handled only when the level is not complete and the game is not paused;
            // otherwise the else branch only stops player one's vibration.
            if ( !Game.Instance.GameState.LevelComplete & !Game.Instance.GameState.Paused )
            {
                // Any exception inside, for example from accessing a missing scene object, is
                // swallowed and resets _fireBall, so the next press starts a fresh shot.
                try
                {
                    // XNA Controls
                    if ( move != null )
                    {
                        // Trigger slot 2 is bound to the left trigger in _SetupInputMap, and
                        // velocities are rewritten on every tick that has a move, so a released
                        // trigger (0) stops the group; with trigger 0.5 and speed 60, the left
                        // group gets (30, -30).
                        _leftFlipper.Physics.VelocityX = move.Triggers[2].Value * _moveSpeedX;
                        _leftFlipper.Physics.VelocityY = -move.Triggers[2].Value * _moveSpeedX;
                        _leftFlipper2.Physics.VelocityX = move.Triggers[2].Value * _moveSpeedX;
                        _leftFlipper2.Physics.VelocityY = -move.Triggers[2].Value * _moveSpeedX;
                        _leftFlipper3.Physics.VelocityX = move.Triggers[2].Value * _moveSpeedX;
                        _leftFlipper3.Physics.VelocityY = -move.Triggers[2].Value * _moveSpeedX;

                        // Trigger slot 3 is the right trigger; the right group moves along (-1,
                        // -1), so trigger 0.5 at speed 60 gives (-30, -30).
                        _rightFlipper.Physics.VelocityX = -move.Triggers[3].Value * _moveSpeedX;
                        _rightFlipper.Physics.VelocityY = -move.Triggers[3].Value * _moveSpeedX;
                        _rightFlipper2.Physics.VelocityX = -move.Triggers[3].Value * _moveSpeedX;
                        _rightFlipper2.Physics.VelocityY = -move.Triggers[3].Value * _moveSpeedX;
                        _rightFlipper3.Physics.VelocityX = -move.Triggers[3].Value * _moveSpeedX;
                        _rightFlipper3.Physics.VelocityY = -move.Triggers[3].Value * _moveSpeedX;
                    }

                    // Slots 1 and 4 both count as fire: slot 1 takes a gamepad button and Space,
                    // slot 4 a second gamepad button.
                    if ( move != null && ( move.Buttons[1].Pushed | move.Buttons[4].Pushed ) )
                    {
                        // Found by name on every tick in which fire is pushed rather than being
                        // cached.
                        T2DAnimatedSprite player = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>( "Player" );

                        // Only the first pushed tick starts a shot: it plays the sound, spawns the
                        // optional distortion, shakes the camera, takes a kill snapshot, arms the
                        // miss flag and enables the player's collisions.
                        if ( !_fireBall )
                        {
                            Game.Instance.SoundGroup.PlaySound( "Flipper" );

                            if ( _distortionTemplate != null )
                            {
                                T2DSceneObject reflectDist = ( T2DSceneObject )_distortionTemplate.Clone();
                                reflectDist.Position = player.Position;
                                Owner.Manager.Register( reflectDist );
                            }

                            if ( _hitCameraShake.LengthSquared() > 0.01f )
                            {
                                Game.Instance.Camera.StartShake( _hitCameraShake.X, _hitCameraShake.Y );
                            }

                            // Snapshot of the level kill count; if the count is still equal when
                            // checked later, the shot is treated as a miss.
                            _killCount = Game.Instance.GameState.LevelKillCount;
                            _missCount = true;
                            player.CollisionsEnabled = true;
                            _fireBall = true;
                        }
                        else
                        {
                            // Every later tick while fire stays pushed disables collisions again,
                            // so collisions stay on only from the tick that starts the shot until
                            // the next tick.
                            player.CollisionsEnabled = false;

                            // Miss check: no kills since the snapshot and the flag still set.
                            // Clearing the flag below keeps this branch and the release branch
                            // from both spawning an effect for the same shot.
                            if ( _killCount == Game.Instance.GameState.LevelKillCount && _missCount )
                            {
                                if ( !Game.Instance.GameState.InMenu )
                                {
                                    if ( _missEffect != null )
                                    {
                                        T2DParticleEffect missEffect = _missEffect.Clone() as T2DParticleEffect;
                                        // The effect is placed at the owning scene object, not at
                                        // the "Player" object.
                                        missEffect.Position = _sceneObject.Position;
                                        TorqueObjectDatabase.Instance.Register( missEffect );
                                    }
                                }

                                _missCount = false;
                            }
                        }
                    }
                    else if ( _fireBall )
                    {
                        // Fire released after a shot: clears _fireBall so the next press starts a
                        // new shot, turns collisions off, stops player one's vibration and runs
                        // the same miss check.
                        T2DAnimatedSprite player = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>( "Player" );
                        _fireBall = false;
                        player.CollisionsEnabled = false;

                        InputManager.Instance.StopVibration( Game.Instance.Player1ControllerIndex );

                        if ( _killCount == Game.Instance.GameState.LevelKillCount && _missCount )
                        {
                            if ( !Game.Instance.GameState.InMenu )
                            {
                                if ( _missEffect != null )
                                {
                                    T2DParticleEffect missEffect = _missEffect.Clone() as T2DParticleEffect;
                                    missEffect.Position = _sceneObject.Position;
                                    TorqueObjectDatabase.Instance.Register( missEffect );
                                }
                            }

                            _missCount = false;
                        }
                    }
                    else
                    {
                        // Idle ticks, including those with no move and no active shot, stop
                        // vibration on every controller.
                        InputManager.Instance.StopAllVibration();
                    }
                }
                catch
                {
                    _fireBall = false;
                }
            }
            else
            {
                // If the game is paused or the level is complete stop the gamepad vibration

                try
                {
                    // Failures while stopping vibration are ignored, so paused or finished ticks
                    // never throw out of ProcessTick.
                    InputManager.Instance.StopVibration( Game.Instance.Player1ControllerIndex );
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fires the players weapon.
        /// </summary>
        public void fireBall()
        {
            // Sets the owner's WeaponComponent direction to 90 before FireWeapon so the shot uses
            // that angle, then calls KillWeapon straight after firing.
            WeaponComponent ownerWeapon = Owner.Components.FindComponent<WeaponComponent>();

            ownerWeapon.DirectionAngle = 90.0f;

            ownerWeapon.FireWeapon();
            ownerWeapon.KillWeapon();
        }

        /// <summary>
        /// Mounts the game's current camera on the "Player" object with a spring force and tight
        /// world limits; ZoomScope must be assigned, since its position is set whenever the camera
        /// exists.
        /// </summary>
        public void MountCamera()
        {
            T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>( "Camera" );

            _camera = Game.Instance.Camera;
            T2DAnimatedSprite player = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>( "Player" );

            // With no current game camera, nothing changes and _hasMountedCamera stays as it was.
            if ( _camera != null )
            {
                // Dismounting first lets Mount attach to the player again without an existing
                // mount in place.
                if ( _camera.IsMounted )
                {
                    _camera.Dismount();
                }

                // Adding (0, 0) leaves the position unchanged; the camera is moved onto the player
                // before mounting so it does not drift in from its old spot.
                _camera.Position = player.Position + new Vector2( 0, 0 );
                // Mount offset is (0, CameraMountLocation) from the player, and the mount force
                // set below makes the camera spring toward it.
                _camera.Mount( player, string.Empty, new Vector2( 0, _cameraMountLocation ), 0.0f, true );
                _camera.UseMountForce = true;
                _camera.MountForce = _cameramountForce;
                _camera.UseCameraWorldLimits = true;
                // Keeps the camera within x from -35 to 35 and y from -22 to 22.
                _camera.CameraWorldLimitMin = new Vector2( -35f, -22f );
                _camera.CameraWorldLimitMax = new Vector2( 35, 22f );
                _camera.FarDistance = 10000.0f;

                _zoomScope.Position = player.Position;

                _hasMountedCamera = true;
                // Writing the camera back keeps Game.Instance.Camera and _camera pointing at the
                // same object.
                Game.Instance.Camera = _camera;
            }
        }

        /// <summary>
        /// Copied to the camera's MountForce by both mount methods; the default is 2.5.
        /// </summary>
        [TorqueXmlSchemaType( DefaultValue = "2.5" )]
        public float CameraMountForce
        {
            get { return _cameramountForce; }
            set { _cameramountForce = value; }
        }

        /// <summary>
        /// Vertical offset of the camera mount from the player; the default 0 centres the camera on
        /// the player.
        /// </summary>
        [TorqueXmlSchemaType( DefaultValue = "0" )]
        public float CameraMountLocation
        {
            get { return _cameraMountLocation; }
            set { _cameraMountLocation = value; }
        }

        /// <summary>
        /// Scene object that MountCamera moves to the player's position.
        /// </summary>
        public T2DSceneObject ZoomScope
        {
            get { return _zoomScope; }
            set { _zoomScope = value; }
        }

        #endregion

        #region TorqueComponent Overrides

        /// <summary>
        /// Fails when the base registration fails or the owner is not a T2DSceneObject. It then
        /// caches the flippers and the level component, binds input, publishes the camera and
        /// finally adds the tick callback.
        /// </summary>
        protected override bool _OnRegister( TorqueObject owner )
        {
            //Register with the object
            if ( !base._OnRegister( owner ) ||
                !( Owner is T2DSceneObject ) )
            {
                return ( false );
            }

            _sceneObject = owner as T2DSceneObject;
            // The flippers are looked up once here and then used on every tick without null
            // checks, so they must be registered before this component.
            _rightFlipper = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "rightFlipper" );
            _rightFlipper2 = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "rightFlipper2" );
            _rightFlipper3 = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "rightFlipper3" );
            _leftFlipper = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "leftFlipper" );
            _leftFlipper2 = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "leftFlipper2" );
            _leftFlipper3 = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "leftFlipper3" );

            // Gamepad device name is built from the player number, while the keyboard name is
            // fixed.
            _SetupInputMap( _sceneObject, _playerNumber, "gamepad" + _playerNumber, "keyboard" );

            // Hook up the first camera when we register, otherwise the scene manager
            // won't update until the player is spawned which will cause a camera 'skip'
            // effect on the first frame.
            Game.Instance.Camera = _camera;

            // Cache the level component
            _levelComponentObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( "LevelInfo" );
            // A "LevelInfo" object carrying a LevelComponent must exist; _OnYButton reads its
            // LevelMusic.
            _levelComponent = _levelComponentObj.Components.FindComponent<LevelComponent>();

            // Added last so that ProcessTick never runs before the flippers and the level
            // component are cached.
            ProcessList.Instance.AddTickCallback( Owner, this );

            //we're done, return success
            return ( true );
        }

        #endregion

        #region InputMap delegated methods & variables

        /// <summary>
        /// Acts only on a press (value above 0) while paused or in a menu; either way it resets the
        /// game state and returns to the menu.
        /// </summary>
        private void _OnBackButton( float val )
        {
            if ( val > 0 && ( Game.Instance.GameState.Paused | Game.Instance.GameState.InMenu ) )
            {
                if ( !Game.Instance.GameState.InMenu )
                {
                    Game.Instance.GameState.ResetGame();
                    Game.Instance.GoToMenu();
                }
                else
                {
                    Game.Instance.GameState.ResetGame();
                    Game.Instance.GoToMenu();
                }
            }
        }

        /// <summary>
        /// Toggles pause on a press only during play, outside menus and before level completion.
        /// BeginPause or EndPause follows the new state, and ProcessTick reads Paused to stop
        /// flipper input.
        /// </summary>
        private void _OnStartButton( float val )
        {
            if ( !Game.Instance.GameState.LevelComplete & !Game.Instance.GameState.InMenu && val > 0 )
            {
                Game.Instance.GameState.Paused = !Game.Instance.GameState.Paused;

                if ( Game.Instance.GameState.Paused )
                {
                    Game.Instance.BeginPause();
                }
                else
                {
                    Game.Instance.EndPause();
                }
            }
        }

        /// <summary>
        /// Converts player one's controller index to a PlayerIndex. It shows the marketplace when
        /// that gamer may buy; otherwise it opens a one-pane sign-in prompt limited to online
        /// profiles.
        /// </summary>
        private void _OnXButton()
        {
            PlayerIndex playerIndex = ( PlayerIndex )Game.Instance.Player1ControllerIndex;

            if ( CanBuyGame( playerIndex ) )
            {
                // Display the marketplace:
                Guide.ShowMarketplace( playerIndex );
            }
            else
            {
                // Prompt the user to sign in:
                Guide.ShowSignIn( 1, true );
            }
        }

        /// <summary>
        /// Returns false when no gamer is signed in on that index or the gamer is not signed in to
        /// Live; otherwise it returns the gamer's purchase-content privilege.
        /// </summary>
        public bool CanBuyGame( PlayerIndex player )
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if ( gamer == null )
            {
                return false;
            }

            if ( !gamer.IsSignedInToLive )
            {
                return false;
            }

            return gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Outside menus, toggles PlayLevelMusic. Turning it off stops the current cue at once.
        /// Turning it on stops any playing cue, then starts the cached level's music and stores the
        /// new cue in MusicCue.
        /// </summary>
        private void _OnYButton()
        {
            if ( !Game.Instance.GameState.InMenu )
            {
                if ( Game.Instance.GameState.PlayLevelMusic )
                {
                    Game.Instance.GameState.PlayLevelMusic = false;

                    if ( Game.Instance.MusicCue.IsPlaying )
                    {
                        Game.Instance.MusicCue.Stop( AudioStopOptions.Immediate );
                    }
                }
                else
                {
                    Game.Instance.GameState.PlayLevelMusic = true;

                    if ( Game.Instance.MusicCue.IsPlaying )
                    {
                        Game.Instance.MusicCue.Stop( AudioStopOptions.Immediate );
                    }

                    Game.Instance.MusicCue = Game.Instance.SoundGroup.PlaySound( _levelComponent.LevelMusic );
                }
            }
        }

        private void _OnBButton()
        {
        }
        #endregion

        /// <summary>
        /// Makes the given object the player's control object, then fills that player's input map.
        /// The gamepad lookup only decides whether the gamepad bindings are made; those bindings
        /// target Player1ControllerIndex rather than the found device.
        /// </summary>
        private void _SetupInputMap( TorqueObject player, int playerIndex, string gamePad, string keyboard )
        {
            // Attach the current player to the sceneobject.
            PlayerManager.Instance.GetPlayer( playerIndex ).ControlObject = player;

            // Hook up the input map for that player then setup the actions
            InputMap playerInputMap = PlayerManager.Instance.GetPlayer( playerIndex ).InputMap;

            // Gamepad
            int gamePadDevice = InputManager.Instance.FindDevice( gamePad );

            // FindDevice returns a negative value when no device has that name, and then the
            // gamepad bindings are skipped.
            if ( gamePadDevice >= 0 )
            {
                // Sticks, buttons and triggers
                playerInputMap.BindMove( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.LeftThumbX, MoveMapTypes.StickAnalogHorizontal, 0 );
                playerInputMap.BindMove( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.LeftThumbY, MoveMapTypes.StickAnalogVertical, 0 );
                // These two buttons go to move button slots 1 and 4, which ProcessTick treats as
                // fire.
                playerInputMap.BindMove( Game.Instance.Player1ControllerIndex, 536870912, MoveMapTypes.Button, 1 );
                playerInputMap.BindMove( Game.Instance.Player1ControllerIndex, 268435456, MoveMapTypes.Button, 4 );
                // Triggers go to analog slots 2 and 3, which ProcessTick reads for the left and
                // right flipper groups.
                playerInputMap.BindMove( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.LeftTrigger, MoveMapTypes.TriggerAnalog, 2 );
                playerInputMap.BindMove( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.RightTrigger, MoveMapTypes.TriggerAnalog, 3 );

                // Menu
                playerInputMap.BindAction( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.Back, _OnBackButton );
                // Back and Start pass a value to their handlers, which act only when it is above
                // 0; X and Y are bound as commands with no value.
                playerInputMap.BindAction( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.Start, _OnStartButton );
                playerInputMap.BindCommand( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.X, _OnXButton, null );
                playerInputMap.BindCommand( Game.Instance.Player1ControllerIndex, ( int )XGamePadDevice.GamePadObjects.Y, _OnYButton, null );
            }

            // Keyboard
            int keyboardDevice = InputManager.Instance.FindDevice( keyboard );

            // Arrows and WASD drive stick 0 digitally and Space shares fire slot 1 with the
            // gamepad; the keyboard has no trigger bindings, so it cannot move the flippers.
            if ( keyboardDevice >= 0 )
            {
                // Arrows
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.Right, MoveMapTypes.StickDigitalRight, 0 );
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.Left, MoveMapTypes.StickDigitalLeft, 0 );
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.Up, MoveMapTypes.StickDigitalUp, 0 );
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.Down, MoveMapTypes.StickDigitalDown, 0 );

                // WASD
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.D, MoveMapTypes.StickDigitalRight, 0 );
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.A, MoveMapTypes.StickDigitalLeft, 0 );
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.W, MoveMapTypes.StickDigitalUp, 0 );
                playerInputMap.BindMove( keyboardDevice, ( int )Keys.S, MoveMapTypes.StickDigitalDown, 0 );

                playerInputMap.BindMove( keyboardDevice, ( int )Keys.Space, MoveMapTypes.Button, 1 );
            }
        }

        /// <summary>
        /// Works like MountCamera but mounts on the _player field captured at construction and
        /// turns world limits off, with the stored limits widened to ±1000. It does not move
        /// ZoomScope or change FarDistance.
        /// </summary>
        protected virtual void _mountCamera()
        {
            if ( _camera != null )
            {
                // If camera was already mounted then dismount it first
                if ( _camera.IsMounted )
                {
                    _camera.Dismount();
                }

                _camera.Position = _player.Position + new Vector2( 0, 0 );
                _camera.Mount( _player, string.Empty, new Vector2( 0, _cameraMountLocation ), 0.0f, true );
                _camera.UseMountForce = true;
                _camera.MountForce = _cameramountForce;
                _camera.UseCameraWorldLimits = false;
                _camera.CameraWorldLimitMin = new Vector2( -1000.0f, -1000.0f );
                _camera.CameraWorldLimitMax = new Vector2( 1000.0f, 1000.0f );

                _hasMountedCamera = true;
                Game.Instance.Camera = _camera;
            }
        }

        /// <summary>
        /// Detaches the camera and warps it to its current position with zero time, so it stays in
        /// place; _camera must be non-null.
        /// </summary>
        protected virtual void _dismountCamera()
        {
            T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>( "Camera" );

            _camera.Dismount();
            _camera.WarpToPosition( _camera.Position, 0.0f );
        }

        // Mounted camera properties
        private T2DSceneObject _sceneObject;
        private T2DSceneObject _leftFlipper;
        private T2DSceneObject _leftFlipper2;
        private T2DSceneObject _leftFlipper3;
        private T2DSceneObject _rightFlipper;
        private T2DSceneObject _rightFlipper2;
        private T2DSceneObject _rightFlipper3;
        private int _playerNumber;
        /// <summary>
        /// True from the tick a shot starts until fire is released or an exception resets it.
        /// </summary>
        private bool _fireBall;
        private bool _hasMountedCamera;
        private float _cameramountForce;
        private float _cameraMountLocation;
        private float _moveSpeedX;
        private float _moveSpeedY;
        /// <summary>
        /// Level kill count captured when the last shot started.
        /// </summary>
        private int _killCount = 0;
        private bool _missCount;
        private T2DParticleEffect _missEffect;
        private T2DSceneObject _zoomScope;
        private T2DSceneObject _distortionTemplate;
        private Vector2 _hitCameraShake;
        private float _leftMotor;
        private float _rightMotor;
        /// <summary>
        /// Both lookups run when the component is constructed, before _OnRegister, so they only see
        /// objects already registered by then.
        /// </summary>
        private T2DSceneCamera _camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>( "Camera" );
        private T2DAnimatedSprite _player = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>( "Player" );
        private T2DSceneObject _levelComponentObj;
        private LevelComponent _levelComponent;
    }
}
