/*
 * Builds and runs the level-select screen for world 4: a 7-by-3 grid of 21 level buttons and two
 * world tabs, all drawn as child bitmaps of this GUIBitmap. The constructor reads
 * SaveData.LevelInfo from entry 63 onward to decide which buttons are unlocked and how many stars
 * each shows. It stores each button's highlight bitmap and select action in parallel arrays
 * indexed 0..20. Gamepad and keyboard bindings drive the Move methods, which switch between tab
 * mode and grid mode and move the current index, while OnRender blinks the current highlight.
 * Select runs the stored action, which for an unlocked level fills GameState and loads either the
 * level scene or a story scene.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace StarterGame2D
{
	/// <summary>
	/// State shared by the input methods and OnRender: _worldSelection says whether input acts on
	/// the tab row or the grid. _currentSelection (0..20) and _currentWorldSelection pick the
	/// highlight that is shown and blinked. Each move hides the old highlight before changing the
	/// index; otherwise it would stay lit.
	/// </summary>
	public class GuiLevelSelect4 : GUIBitmap, IGUIScreen
	{

		/// <summary>
		/// Save-data offset of this world's first level: grid index i maps to SaveData.LevelInfo[i
		/// + 63] and to CurrentLevelID i + 63, so button 0 is entry 63 and button 20 is entry 83.
		/// </summary>
		private int _startingLevel = 63;
		private GUIText _levelNumber;
		private GUIBitmap _lvlBut;
		private GUIBitmap _lvlLockSelect;
		private GUIBitmap _star;
		private GUIBitmap _backButton;
		private GUIBitmap _worldChosen;
		private GUITextStyle styleMain = new GUITextStyle();
		private GUIBitmap _worldSelected;
		private GUIBitmap _worldUnselect;
		public delegate void _action ();
		/// <summary>
		/// _worldList holds the tab images and _worldSelectList the highlight drawn at the same
		/// spot; both are indexed by _currentWorldSelection.
		/// </summary>
		GUIBitmap[] _worldList = new GUIBitmap[3];
		GUIBitmap[] _worldSelectList = new GUIBitmap[3];
		_action[] _worldAction = new _action[3];
		/// <summary>
		/// _list holds each grid button's highlight overlay, in its unlocked or locked variant, and
		/// _actionList holds the delegate Select runs for it. Both are filled for all 21 slots in
		/// row-major order: index = row * 7 + column.
		/// </summary>
		GUIBitmap[] _list = new GUIBitmap[21];
		_action[] _actionList = new _action[21];
		/// <summary>
		/// Only unlocked levels get a hit box here. A locked slot keeps the default empty Rectangle
		/// at the origin, which hit_image matches only at point (0, 0).
		/// </summary>
		Rectangle[] button_rectangle = new Rectangle[21];
		Rectangle[] world_rectangle = new Rectangle[3];
		MouseState mouseState = Mouse.GetState();
		private GUIButton option3 = new GUIButton();
		int index = 0;
		int _currentSelection = 0;
		int _currentWorldSelection;
		private int ticks;
		private int rectX;
		private int rectY;
		int mx;
		int my;
		bool mpressed = false;
		bool _worldSelection = true;
		float _elapsedTime = 0;
		private float _timeMultiplier = 0.0f;
		private float _gameTime = Game.Instance.Engine.TorqueTime;
		/// <summary>
		/// Starting one unit ahead of the engine clock means the first blink waits 501 units rather
		/// than 500.
		/// </summary>
		private float _lastCallTime = Game.Instance.Engine.TorqueTime + 1.0f;
		/// <summary>
		/// Blink period, in engine TorqueTime units, compared against the time since the last move
		/// in OnRender.
		/// </summary>
		private float _tickTime = 500.0f;

		public GuiLevelSelect4()

		{
			// Every scene name built in On_Option1_Select starts with this prefix, e.g.
			// "AFLevel4_" + 6 + ".txscene".
			Game.Instance.GameState.WorldLevelText = "AFLevel4_";
			Game.Instance.GameState.WorldNumber = 4;	
			Name = "GuiMainMenu";
			// WorldNumber is 4 here, so 4 - 3 - 1 = 0: the first of the two tabs (worlds 4 and 5).
			_currentWorldSelection = Game.Instance.GameState.WorldNumber - 3 - 1;
			GUIBitmapStyle style = new GUIBitmapStyle();
			Style = style;
			Bitmap = "data\\images\\UI\\LevelSelectScreen1";
			//============================================================
			styleMain = new GUITextStyle ();
			styleMain.FontType = "data\\fonts\\Comic_Sans_24";	
			styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyCenter;
            styleMain.PreserveAspectRatio = true;
			//============================================================

			Vector2 button_position = new Vector2 (185, 225);
			// Buttons are 128 wide and spaced 132 apart, leaving a 4-pixel gap; column X values
			// run 185, 317, ... up to 185 + 6 * 132 = 977.
			Vector2 button_size = new Vector2 (128, 128);
			int button_offset_x = 132;
			int star_offset_x = 32;
			//======
			GUIBitmapStyle style2 = new GUIBitmapStyle();
			// style2 sizes each bitmap to its image and is shared by every child bitmap created
			// below.
			style2.SizeToBitmap = true;
            style2.PreserveAspectRatio = true;
			// The back and options icons are only drawn. B/Escape and Y reach their actions
			// through the input maps, not through these bitmaps.
			GUIBitmap goBackButton = new GUIBitmap();
			goBackButton.Style = style2;
			goBackButton.Bitmap = "data\\images\\UI\\BBackIcon1";
			goBackButton.Size = new Vector2(128, 128);
			goBackButton.Position = new Vector2(174, 90);
			goBackButton.Visible = true;
			goBackButton.Folder = this;
			//======
			GUIBitmap settingsButton = new GUIBitmap();
			settingsButton.Style = style2;
			settingsButton.Bitmap = "data\\images\\UI\\YOptions1";
			settingsButton.Size = new Vector2(128, 128);
			settingsButton.Position = new Vector2(964, 90);
			settingsButton.Visible = true;
			settingsButton.Folder = this;
			//======

			Vector2 world_position = new Vector2 (463, 50);
			Vector2 world_size = new Vector2 (176, 176);
			int world_offset_x = 190; 
			// Two tabs, for worlds 4 and 5 (b + 4 in the image names), placed 190 apart at X 463
			// and 653. Each tab stacks three bitmaps at one spot: the always-visible deselected
			// image, the chosen image and the highlight.
			for (int b = 0; b < 2; b++) {
				GUIBitmap _worldUnselect = new GUIBitmap ();
				_worldUnselect.Style = style2;
				_worldUnselect.Bitmap = "data\\images\\UI\\WorldSelect" + (b + 4).ToString () + "Deselect";
				_worldUnselect.Size = world_size;
				_worldUnselect.Position = world_position;
				_worldUnselect.Visible = true;
				_worldUnselect.Folder = this;
				// Hit box for the mouse tests in update_buttons, with the same origin and size as
				// the tab.
				world_rectangle [b] = new Rectangle ((int)_worldUnselect.Position.X, (int)_worldUnselect.Position.Y, (int)world_size.X, (int)world_size.Y);

				_worldChosen = new GUIBitmap ();
				_worldChosen.Style = style2;
				_worldChosen.Bitmap = "data\\images\\UI\\WorldSelect" + (b + 4).ToString ();
				_worldChosen.Position = world_position;
				_worldChosen.Size = world_size;
				// Only this world's tab, index WorldNumber - 3 - 1 = 0, starts out shown.
				_worldChosen.Visible = b == Game.Instance.GameState.WorldNumber - 3 - 1;
				_worldChosen.Folder = this;
				_worldList [b] = _worldChosen;
				_worldAction [b] = new _action (On_Option2_Select);
				_worldSelected = new GUIBitmap ();
				_worldSelected.Style = style2;
				_worldSelected.Bitmap = "data\\images\\UI\\WorldSelect" + (b + 4).ToString () + "Highlight";
				_worldSelected.Position = world_position;
				_worldSelected.Size = world_size;
				_worldSelected.Visible = b == Game.Instance.GameState.WorldNumber - 3 - 1;
				_worldSelected.Folder = this;
				_worldSelectList [b] = _worldSelected;
				world_position.X = world_position.X + world_offset_x;
			}
			// Builds the grid row by row. index counts 0..20 across all rows and keys _list,
			// _actionList and button_rectangle together.
			for (int i = 0; i < 3; i++) {
				for (int a = 0; a < 7; a++) {
					// In trial mode every level is built locked, by the outer else branch.
					if (!Guide.IsTrialMode) {
						//MAKE THE FIRST LEVEL UNLOCKED
						if (index == 0 & Game.Instance.GameState.WorldNumber == 1) {
							GUIBitmap lvlBut = new GUIBitmap ();
							lvlBut.Style = style2;
							lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1";
							lvlBut.Size = button_size;
							lvlBut.Position = button_position;
							lvlBut.Visible = true;
							lvlBut.Folder = this;
							button_rectangle [index] = new Rectangle ((int)lvlBut.Position.X, (int)lvlBut.Position.Y, (int)button_size.X, (int)button_size.Y);

							_lvlBut = new GUIBitmap ();
							_lvlBut.Style = style2;
							_lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1High";	
							_lvlBut.Position = button_position;
							_lvlBut.Size = button_size;
							_lvlBut.Visible = false;
							_lvlBut.Folder = this;
							_list [index] = _lvlBut;
							_actionList [index] = new _action (On_Option1_Select);
							_levelNumber = new GUIText ();
							_levelNumber.Style = styleMain;
							_levelNumber.Position = button_position - new Vector2 (0, 15);
							_levelNumber.Size = button_size;
							_levelNumber.Visible = (true);
							_levelNumber.Folder = this;
							_levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (index + 1).ToString ();
						//MAKE REST OF THE LEVELS ON THAT WORLD, IF YOU WENT FAR, UNLOCKED
						} else if (Game.Instance.SaveData.LevelInfo.Count > index - 1 + _startingLevel ? Game.Instance.SaveData.LevelInfo [index-1 + _startingLevel].Completed == true : false) {
							GUIBitmap lvlBut = new GUIBitmap ();
							lvlBut.Style = style2;
							lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1";
							lvlBut.Size = button_size;
							lvlBut.Position = button_position;
							lvlBut.Visible = true;
							lvlBut.Folder = this;
							button_rectangle [index] = new Rectangle ((int)lvlBut.Position.X, (int)lvlBut.Position.Y, (int)button_size.X, (int)button_size.Y);

							_lvlBut = new GUIBitmap ();
							_lvlBut.Style = style2;
							_lvlBut.Bitmap = "data\\images\\UI\\LevelUnlocked1High";	
							_lvlBut.Position = button_position;
							_lvlBut.Size = button_size;
							// Only button 0's highlight starts visible; the others light up when a
							// move or hover lands on them.
							_lvlBut.Visible = index == 0;
							_lvlBut.Folder = this;
							_list [index] = _lvlBut;
							_actionList [index] = new _action (On_Option1_Select);
							_levelNumber = new GUIText ();
							_levelNumber.Style = styleMain;
							// The number label sits 15 pixels above the button origin and reads
							// WorldNumber-n, e.g. "4-6" for index 5.
							_levelNumber.Position = button_position - new Vector2 (0, 15);
							_levelNumber.Size = button_size;
							_levelNumber.Visible = (true);
							_levelNumber.Folder = this;
							_levelNumber.Text = Game.Instance.GameState.WorldNumber + "-" + (index + 1).ToString ();

						} else {
							GUIBitmap lvlLock = new GUIBitmap ();
							lvlLock.Style = style2;
							lvlLock.Bitmap = "data\\images\\UI\\LockedLevel1";
							lvlLock.Size = button_size;
							lvlLock.Position = button_position;
							lvlLock.Visible = true;
							lvlLock.Folder = this;
							_lvlLockSelect = new GUIBitmap ();
							_lvlLockSelect.Style = style2;
							_lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
							_lvlLockSelect.Position = button_position;
							_lvlLockSelect.Size = button_size;
							_lvlLockSelect.Visible = false;
							_lvlLockSelect.Folder = this;
							_list [index] = _lvlLockSelect;
							// Locked buttons get the empty On_Option2_Select, so Select on them
							// has no effect, and they get no hit box.
							_actionList [index] = new _action (On_Option2_Select);
						}
					
					} else {
						GUIBitmap lvlLock = new GUIBitmap ();
						lvlLock.Style = style2;
						lvlLock.Bitmap = "data\\images\\UI\\LockedLevel1";
						lvlLock.Size = button_size;
						lvlLock.Position = button_position;
						lvlLock.Visible = true;
						lvlLock.Folder = this;
						_lvlLockSelect = new GUIBitmap ();
						_lvlLockSelect.Style = style2;
						_lvlLockSelect.Bitmap = "data\\images\\UI\\LevelLockedHigh";
						_lvlLockSelect.Position = button_position;
						_lvlLockSelect.Size = button_size;
						_lvlLockSelect.Visible = false;
						_lvlLockSelect.Folder = this;
						_list [index] = _lvlLockSelect;
						_actionList [index] = new _action (On_Option2_Select);
					}


					Vector2 star_position = new Vector2 (button_position.X + 16, button_position.Y + 70);
					// Stars are read from this level's own entry (index + 63), unlike the unlock
					// test, and none are drawn when that entry is missing. Each star is 32 wide
					// and shifted 32 right, starting 16 right and 70 below the button origin, so
					// three stars span X+16 to X+112.
					if (Game.Instance.SaveData.LevelInfo.Count > index + _startingLevel) {		
						for (int z = 0; z < Game.Instance.SaveData.LevelInfo [index + _startingLevel].Stars; z++) {
							_star = new GUIBitmap ();
							_star.Style = style2;
							_star.Bitmap = "data\\images\\UI\\Star1";
							_star.Position = star_position;
							_star.Size = new Vector2 (32, 32);
							_star.Visible = true;
							_star.Folder = this;
							star_position.X = star_position.X + star_offset_x;
						}
					}


					index++;
					button_position.X = button_position.X + button_offset_x;

				}
				// Back to the first column before the next row.
				button_position.X = 185;
				// Rows are spaced by button_offset_x (132), not star_offset_x. The rows start at
				// Y 225, 357 and 489.
				button_position.Y = button_position.Y + button_offset_x;
			}

			// Bindings are made once, at construction: the first set on this control's own
			// InputMap, the second on player 1's map.
			SetupInputMap();
			SetupInputMap2();

		}

		public void OnMainScreenWake(GUIControl mainGUI)
		{
		}
		/// <summary>
		/// Edges are inclusive: for a box at X 185 with Width 128, x from 185 through 313 hits and
		/// 314 misses. The same holds vertically.
		/// </summary>
		bool hit_image(Rectangle tex, int x, int y ) {
			if (x < tex.X)
				return false;
			else if (x > tex.X + tex.Width)
				return false;
			else if (y < tex.Y)
				return false;
			else if (y > tex.Y + tex.Height)
				return false;
			return true;
		}

		/// <summary>
		/// Hit-tests the pointer position mx, my against the tab and button boxes. Hovering shows a
		/// tab's image and highlight, or shows a button's highlight and makes that button current.
		/// With mpressed set, a tab calls GotoLevelSelect(i + 1) and a button runs Select.
		/// </summary>
		void update_buttons() {
			for (int i = 0; i < 3; i++) {
		
				// world selection screen
				if (hit_image (world_rectangle [i], mx, my)) {
					_worldSelection = true;
					_currentWorldSelection = i;
					_worldList [i].Visible = true;
					_worldSelectList [i].Visible = true;
					// enters the world selected
					if (mpressed) {
						Game.Instance.GotoLevelSelect (_currentWorldSelection+1);
					}
				//make the world unselected for all the worlds but the current world
				} else {
					_currentWorldSelection = i;
					// WorldNumber - 1 is 3 here, and no tab index 0..2 equals it, so every tab not
					// under the pointer is hidden.
					_worldList [_currentWorldSelection].Visible = i == Game.Instance.GameState.WorldNumber - 1;
					_worldSelectList [_currentWorldSelection].Visible = false;
				}
			}
			for (int i = 0; i < 21; i++) {
				if (hit_image (button_rectangle [i], mx, my)) {
					// Hovering a button switches input to grid mode, so later moves change
					// _currentSelection.
					_worldSelection = false;
					_list [i].Visible = true;	
					_currentSelection = i;
					if (mpressed) {
						Select ();
					}
				} else {
					_list [i].Visible = false;	
				}
			}

		}

		/// <summary>
		/// SetupInputMap allows input from other places to activate certain methods (or in C#, delegates)
		/// </summary>
		private void SetupInputMap()
		{	
			// The device name is "gamepad" followed by player 1's controller index number.
			string gamepadDevice = "gamepad" + Game.Instance.Player1ControllerIndex;
			int gamepad = InputManager.Instance.FindDevice(gamepadDevice);
			// Make delegates fire when a control is pressed and break delegates when it is
			// released, so moves act on press and A, B and Y act on release.
			InputMap.MakeDelegate upDelegate = new InputMap.MakeDelegate(MoveUp);
			InputMap.MakeDelegate downDelegate = new InputMap.MakeDelegate(MoveDown);
			InputMap.MakeDelegate leftDelegate = new InputMap.MakeDelegate(MoveLeft);
			InputMap.MakeDelegate rightDelegate = new InputMap.MakeDelegate(MoveRight);
			InputMap.BreakDelegate selectDelegate = new InputMap.BreakDelegate(Select);
			InputMap.BreakDelegate backDelegate = new InputMap.BreakDelegate(GoBack);
			InputMap.BreakDelegate yDelegate = new InputMap.BreakDelegate(OnYButton);
			
			InputMap.MakeDelegate leftPadUpDelegate = new InputMap.MakeDelegate(MoveUp);
			InputMap.MakeDelegate leftPadDownDelegate = new InputMap.MakeDelegate(MoveDown);

			base.InputMap.BindCommand (gamepad, (int)XGamePadDevice.GamePadObjects.Up, upDelegate, null);
			base.InputMap.BindCommand (gamepad, (int)XGamePadDevice.GamePadObjects.Down, downDelegate, null);
			base.InputMap.BindCommand (gamepad, (int)XGamePadDevice.GamePadObjects.Left, leftDelegate, null);
			base.InputMap.BindCommand (gamepad, (int)XGamePadDevice.GamePadObjects.Right, rightDelegate, null);

			//leftstick
			base.InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, leftPadUpDelegate, null);
			base.InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, leftPadDownDelegate, null);
			base.InputMap.BindCommand (gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, leftDelegate, null);
			base.InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, rightDelegate, null);
			
			base.InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.A, null, selectDelegate);
			// Start is bound with no delegates, so pressing it does nothing on this screen.
			base.InputMap.BindCommand (gamepad, (int)XGamePadDevice.GamePadObjects.Start, null, null);
			base.InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.B, null, backDelegate);
			base.InputMap.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Y, null, yDelegate);

		}
		/// <summary>
		/// Binds null delegates on player 1's own InputMap for the gamepad controls, leaving no
		/// action there while this screen's map from SetupInputMap handles the gamepad. Keyboard
		/// keys are bound on the player map instead, to the same move and select methods.
		/// </summary>
		private void SetupInputMap2()
		{			
			string gamepadDevice = "gamepad" + Game.Instance.Player1ControllerIndex;
			int gamepad = InputManager.Instance.FindDevice(gamepadDevice);
			
			InputMap im = PlayerManager.Instance.GetPlayer(Game.Instance.Player1ControllerIndex).InputMap;
			
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Left, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Right, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.A, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Left, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Right, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Up, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.Down, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.X, null, null);
			im.BindCommand(gamepad, (int)XGamePadDevice.GamePadObjects.B, null, null);
			
			
			// KEYBOARD INPUT
			int keyboardDevice = InputManager.Instance.FindDevice("keyboard");
			// Keyboard bindings are added only when FindDevice returns a non-negative device
			// number.
			if(keyboardDevice >= 0)
			{
				// Space and Enter select on release, and arrows and WASD move on press. Escape
				// goes back on press, unlike gamepad B, which acts on release.
				im.BindCommand(keyboardDevice, (int)Keys.Space, null, new InputMap.BreakDelegate(Select));
				im.BindCommand(keyboardDevice, (int)Keys.Enter, null, new InputMap.BreakDelegate(Select));
				im.BindCommand(keyboardDevice, (int)Keys.Up, new InputMap.MakeDelegate(MoveUp), null);
				im.BindCommand(keyboardDevice, (int)Keys.Left, new InputMap.MakeDelegate(MoveLeft), null);
				im.BindCommand(keyboardDevice, (int)Keys.Right, new InputMap.MakeDelegate(MoveRight), null);
				im.BindCommand(keyboardDevice, (int)Keys.Down, new InputMap.MakeDelegate(MoveDown), null);
				im.BindCommand(keyboardDevice, (int)Keys.Escape, new InputMap.MakeDelegate(GoBack), null);
				im.BindCommand(keyboardDevice, (int)Keys.W, new InputMap.MakeDelegate(MoveUp), null);
				im.BindCommand(keyboardDevice, (int)Keys.A, new InputMap.MakeDelegate(MoveLeft), null);
				im.BindCommand(keyboardDevice, (int)Keys.S, new InputMap.MakeDelegate(MoveDown), null);
				im.BindCommand(keyboardDevice, (int)Keys.D, new InputMap.MakeDelegate(MoveRight), null);
			}

			
		}
		/// <summary>
		/// Reached from gamepad B and Escape; leaves this screen through a single Game.Instance
		/// call and plays no sound.
		/// </summary>
		private void GoBack()
		{	
			Game.Instance.OnFinishedLoadSplashGarageGames ();
		}
		/// <summary>
		/// Gamepad Y plays a confirmation sound and loads the options scene.
		/// </summary>
		void OnYButton()
		{
			Game.Instance.SoundGroup.PlaySound ("Confirmation");

			Game.Instance.LoadLevel("PFOptionsScreen1");

		}
		
		/// <summary>
		/// Every move stamps _lastCallTime, which restarts the blink timer in OnRender so the new
		/// highlight stays lit for a full period. From the tab row, Down enters the grid at button
		/// 0 and leaves the current world's tab shown without its highlight.
		/// </summary>
		void MoveDown()
		{	
			_lastCallTime = Game.Instance.Engine.TorqueTime;
			
			if (_worldSelection)
			{	
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				_worldSelection = false;
				_currentSelection = 0;
				_list[_currentSelection].Visible = true;	

				// The tab for the current world is hidden before the index is reset to WorldNumber
				// - 3 - 1.
				_worldList[_currentWorldSelection].Visible = false;	

				_currentWorldSelection = Game.Instance.GameState.WorldNumber-3-1;
				_worldList[_currentWorldSelection].Visible = true;	
				_worldSelectList[_currentWorldSelection].Visible = false;	
			}
			else
			{
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				_list[_currentSelection].Visible = false;
				// Down one row, wrapping from the bottom row to the top: 8 becomes 15, while for
				// 15 the sum 22 is not below 21, so it becomes 15 - 14 = 1.
				_currentSelection = ( _currentSelection + 7 < _list.Length ) ? _currentSelection + 7 : _currentSelection - 14;
				 _list[_currentSelection].Visible = true;

			}
		}
		
		/// <summary>
		/// The old grid highlight is hidden first, in either mode. From the top row (0..6), input
		/// moves to the tab row and shows tab 0 with its highlight. In tab mode nothing else
		/// happens.
		/// </summary>
		void MoveUp()
		{	
			_lastCallTime = Game.Instance.Engine.TorqueTime;
			_list[_currentSelection].Visible = false;

			if (_currentSelection - 6 <= 0 && !_worldSelection)
			{	
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				_worldSelection = true;
				_currentWorldSelection = Game.Instance.GameState.WorldNumber-3-1;
				_worldList[_currentWorldSelection].Visible = true;	
				_worldSelectList[_currentWorldSelection].Visible = true;	
			}
			else if (!_worldSelection)
			{	
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				// The selection is 7 or more here, so it moves up one row: 15 becomes 8.
				_currentSelection = ( _currentSelection - 6 > 0 ) ? _currentSelection - 7 : _currentSelection + 14;
				 _list[_currentSelection].Visible = true;

			}
		}
		
		/// <summary>
		/// In tab mode the index toggles between 0 and 1, and GotoLevelSelect gets index + 4. From
		/// tab 0 it asks for world 5, and from tab 1 for world 4.
		/// </summary>
		void MoveRight()
		{	
			_lastCallTime = Game.Instance.Engine.TorqueTime;
			if (_worldSelection)
			{
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				_worldList[_currentWorldSelection].Visible = false;
				_worldSelectList[_currentWorldSelection].Visible = false;	
				// (0 + 1) % 2 is 1, giving 1; (1 + 1) % 2 is 0, giving 0.
				_currentWorldSelection = ((_currentWorldSelection+1) % 2 == 0) ? _currentWorldSelection-1 : _currentWorldSelection+1;
				_worldList[_currentWorldSelection].Visible = true;
				_worldSelectList[_currentWorldSelection].Visible = true;

				Game.Instance.GotoLevelSelect(_currentWorldSelection+3+1);

			}
			else {
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				_list [_currentSelection].Visible = false;
				// Right within a row, wrapping at its end: 6 becomes 0 and 13 becomes 7, and other
				// indices add 1.
				_currentSelection = ((_currentSelection + 1)% (7) == 0) ? _currentSelection-6 : _currentSelection+1;
				_list[_currentSelection].Visible = true;
			}
		}
		
		void MoveLeft()
		{	
			_lastCallTime = Game.Instance.Engine.TorqueTime;
			if (_worldSelection)
			{
				Game.Instance.SoundGroup.PlaySound ("menuclick");
				_worldList[_currentWorldSelection].Visible = false;	
				_worldSelectList[_currentWorldSelection].Visible = false;	
				// 0 goes to 1 and 1 goes to 0, the same toggle as MoveRight.
				_currentWorldSelection = (_currentWorldSelection % 2 == 0) ? 1 : _currentWorldSelection-1;
				_worldList[_currentWorldSelection].Visible = true;
				_worldSelectList[_currentWorldSelection].Visible = true;

				Game.Instance.GotoLevelSelect(_currentWorldSelection+3+1);

			}
			else {
				Game.Instance.SoundGroup.PlaySound ("menuclick");
			 	_list[_currentSelection].Visible = false;
				// Left wraps at the row start: 0 becomes 6 and 14 becomes 20, and other indices
				// subtract 1.
				_currentSelection = (_currentSelection % 7 == 0) ? _currentSelection+6 : _currentSelection-1;
				 _list[_currentSelection].Visible = true;
		
		}
		}
		/// <summary>
		/// Blinks the current highlight. Once at least _tickTime units have passed since the last
		/// move or toggle, the tab highlight or the grid highlight flips visibility and the timer
		/// restarts. Because each move stamps the time, steady input keeps the highlight lit.
		/// </summary>
		public override void OnRender(Vector2 offset, RectangleF updateRect)
		{
			_gameTime = Game.Instance.Engine.TorqueTime;
			_elapsedTime = _gameTime - _lastCallTime;
			if (_elapsedTime >= _tickTime)
			{
				
				if (_elapsedTime > 0)
				{
					if (_worldSelection)
					{
						_worldSelectList[_currentWorldSelection].Visible = !_worldSelectList[_currentWorldSelection].Visible;
					}
					else
					{
						_list[_currentSelection].Visible = !_list[_currentSelection].Visible;
					}
					_lastCallTime = Game.Instance.Engine.TorqueTime;
				}

			}
			base.OnRender(offset, updateRect);
		}
		/// <summary>
		/// Runs the current grid slot's action even in tab mode. On_Option1_Select returns early
		/// there, and locked slots hold the empty On_Option2_Select.
		/// </summary>
		private void Select()
		{	
			_actionList[_currentSelection]();

		}

		private void On_Option1_Select()
		{
			if (_worldSelection)
			{
				return;
			}
			// Level 1 of the world goes through a story scene first: input is cleared and the
			// level fields are set, then LoadStory runs "PFStory1.txscene" instead of the level.
			if (_currentSelection == 0)
			{
				Game.Instance.ClearInputMap();
				Game.Instance.GameState.CurrentLevelID = _currentSelection + _startingLevel;
				Game.Instance.GameState.CurrentLevelNum = _currentSelection;
				string currentLevel = Game.Instance.GameState.WorldLevelText + (_currentSelection + 1).ToString() + ".txscene";
				Game.Instance.GameState.CurrentLevel = currentLevel;
				Game.Instance.LoadStory("PFStory1.txscene");
			}
			else
			{
			// Other unlocked levels switch the canvas to a GuiPlay control, reset game state and
			// point the parallax at the object named "Camera", then load the level scene.
			GuiPlay ctrl = new GuiPlay();

			Game.Instance.SoundGroup.PlaySound("Query");
			GUICanvas.Instance.SetContentControl(ctrl);

			Game.Instance.GameState.InMenu = false;

			Game.Instance.GameState.LevelComplete = false;

			Game.Instance.GameState.ResetGame();
			T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");

			ParallaxManager.Instance.ParallaxTarget = camera;

			// For index 5: ID 68, CurrentLevelNum 5, scene "AFLevel4_6.txscene", and next
			// "AFLevel4_7.txscene".
			Game.Instance.GameState.CurrentLevelID = _currentSelection + _startingLevel;
			Game.Instance.GameState.CurrentLevelNum = _currentSelection;
			string currentLevel = Game.Instance.GameState.WorldLevelText + (_currentSelection + 1).ToString() + ".txscene";
			Game.Instance.GameState.CurrentLevel = currentLevel;
			// NextLevel is set only for indices up to 19; for index 20, the last level, it keeps
			// whatever value it had before.
			if ((_currentSelection + 2) <= 21)
				Game.Instance.GameState.NextLevel = Game.Instance.GameState.WorldLevelText + (_currentSelection + 2).ToString() + ".txscene";
			Game.Instance.SceneLoader.Load("data\\levels\\" + currentLevel);
		}
		}

		/// <summary>
		/// Does nothing. Locked buttons and the world tab actions point here, so selecting them has
		/// no effect.
		/// </summary>
		private void On_Option2_Select()
		{
		}



		/// <summary>
		/// Plays the fail sound and replaces the canvas content with the credits screen.
		/// </summary>
		private void On_Option3_Select()
		{
			Game.Instance.SoundGroup.PlaySound("fail");
			GuiCreditsScreen ctrl = new GuiCreditsScreen();
			GUICanvas.Instance.SetContentControl(ctrl);
		}

		/// <summary>
		/// Plays a click and replaces the canvas content with the instructions screen.
		/// </summary>
		private void On_Option4_Select()
		{
			Game.Instance.SoundGroup.PlaySound("menuclick");
			GuiInstructions ctrl = new GuiInstructions();
			GUICanvas.Instance.SetContentControl(ctrl);
		}

		/// <summary>
		/// Plays a click and replaces the canvas content with the buy screen.
		/// </summary>
		private void On_Option5_Select()
		{
			Game.Instance.SoundGroup.PlaySound("menuclick");
			GuiBuyScreen ctrl = new GuiBuyScreen();
			GUICanvas.Instance.SetContentControl(ctrl);
		}
		/// <summary>
		/// In trial mode this shows the buy screen; otherwise it exits the engine.
		/// </summary>
		private void On_Option6_Select()
		{
			if(Guide.IsTrialMode)
			{
				Game.Instance.SoundGroup.PlaySound("menuclick");
				GuiBuyScreen ctrl = new GuiBuyScreen();
				GUICanvas.Instance.SetContentControl(ctrl);
			}
			else
			{
				Game.Instance.SoundGroup.PlaySound("menuclick");
				TorqueEngineComponent.Instance.Exit();
			}
		}

	}
}
