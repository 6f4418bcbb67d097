using System;
using System.Collections.Generic;
using System.Text;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.XNA;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D;

/// <summary>
/// This is the main application file for the StarterGame2D application.
/// </summary>
public class Game : TorqueGame
{
#region General Members and Properties

	public GamePadState CurrentGamePadState;

	public float SFXVol = 0.6f;
	public float MusicVol = 0.6f;

	public PlayerIndex CurrentPlayerIndex;

	private T2DSceneCamera _camera;
	private static Game _myGame;
	private GameState _gameState;
	private SaveData _saveData;
	private CameraControl _cameraControl;

	public SoundGroup SoundGroup;
	public Cue MusicCue;
	public Cue InstructionCue;
	public Cue EffectCue;

	public AudioCategory SFX;
		public AudioCategory Music;

	private List<StaticLevelInfo> _staticLevelInfo = new List<StaticLevelInfo>();

	public List<StaticLevelInfo> StaticLevelInfo
	{
		get { return _staticLevelInfo; }
		set { _staticLevelInfo = value; }
	}

	private List<StaticLevelInfo> _staticTutLevelInfo = new List<StaticLevelInfo>();

	public List<StaticLevelInfo> StaticTutLevelInfo
	{
		get { return _staticTutLevelInfo; }
		set { _staticTutLevelInfo = value; }
	}


	private List<StaticLevelInfo> _staticSpotOfLuckLevelInfo = new List<StaticLevelInfo>();

	public List<StaticLevelInfo> StaticSpotOfLuckLevelInfo
	{
		get { return _staticSpotOfLuckLevelInfo; }
		set { _staticSpotOfLuckLevelInfo = value; }
	}

	/// <summary>
	/// Static world info
	/// </summary>
	private List<StaticWorldInfo> _staticWorldInfo = new List<StaticWorldInfo>();

	public List<StaticWorldInfo> StaticWorldInfo
	{
		get { return _staticWorldInfo; }
		set { _staticWorldInfo = value; }
	}

	/// <summary>
	/// Instance of the game object
	/// </summary>
	public static Game Instance
	{
		get
		{
			return _myGame;
		}
	}

	/// <summary>
	/// Controller index
	/// </summary>
	public int Player1ControllerIndex { get; set; }

	/// <summary>
	/// Player score
	/// </summary>
	public int PlayerScore { get; set; }

	/// <summary>
	/// Player health
	/// </summary>
	public int HealthLevel { get; set; }

	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	public static void Main()
	{
		_myGame = new Game();
		_myGame.Run();
	}

	public T2DSceneCamera Camera
	{
		get { return _camera; }
		set { _camera = value; }
	}

	
	public GameState GameState
	{
		get { return _gameState; }
		set { _gameState = value; }
	}

	public SaveData SaveData
	{
		get { return _saveData; }
		set { _saveData = value; }
	}

	public CameraControl CameraControl
	{
		get { return _cameraControl; }
		set { _cameraControl = value; }
	}

	public void OnFinishedLoadSplashStudio()
	{
		GuiSplashScreen gui = new GuiSplashScreen("data\\images\\TX_BG");					//Loads the TX_BG splash screen.
		GUICanvas.Instance.SetContentControl(gui);										//Loads the TX_BG splash screen.
	}

	public void OnFinishedLoadSplashGarageGames()
	{
		// The storage name must be set before the StorageManager reads or writes "playerscore".
		StorageManager.Instance.SetStorageName("AngryFishDeepSeaSave");

		ClearInputMap();																//clears inputmap
		if (Instance.MusicCue != null && Instance.MusicCue.IsPlaying)					//Stops the current music.
				Instance.MusicCue.Stop(AudioStopOptions.Immediate);						//Stops the current music.
		Instance.MusicCue = Instance.SoundGroup.PlaySound("king");						//Starts the music.

		GameState.InMenu = true;														//Sets gameState InMenu to true.
		GameState.LevelComplete = true;													//Sets gameState LevelComplete to true.
		Instance.SceneLoader.UnloadLastScene();											//Unloads the prior scene;

		GC.Collect();																	//Collects the garbage.

		// A trial mode flag that was set in BeginRun is cleared here once the full version is
		// detected.
		if (!Guide.IsTrialMode)
		{
			Instance.SceneLoader.Load("data\\levels\\PFPressStartScreen1.txscene");		//Load the PressStart level.
			Instance.GameState.TrialMode = false;
		}
		else
			Instance.SceneLoader.Load("data\\levels\\PFPressStartScreenTrial1.txscene");	//Load the PressStart level.

		T2DSceneCamera myCamera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
		GuiBlank guiBlank = new GuiBlank();
		GUICanvas.Instance.SetContentControl(guiBlank);
		Instance.Camera = myCamera;
	}

	public void LoadLevel(string _levelName)
	{
		try
		{
			GameState.InMenu = true;															//Sets gameState InMenu to true.
			GameState.LevelComplete = true;														//Sets gameState LevelComplete to true.
			Instance.SceneLoader.UnloadLastScene();												//Unloads the prior scene.
			GC.Collect();																		//Collects the garbage.
			Instance.SceneLoader.Load("data\\levels\\" + _levelName + ".txscene");				//Loads the level based on input from the level select.

			T2DSceneCamera myCamera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
		}
		catch
		{
			Console.WriteLine("Error:LoadLevel");
		}
	}

	public void GotoLevelSelect(int world)
	{
		try
		{
			Instance.EndPause();
			Instance.GameState.Paused = false;
			Instance.SceneLoader.UnloadLastScene();
			// Controls are cleared before the menu is shown, so gameplay bindings do not fire
			// while the player is in the menu.
			InputMap inputMap = PlayerManager.Instance.GetPlayer(Instance.Player1ControllerIndex).InputMap;
			inputMap.ClearControls();

			// This uses the same load-once rule as in UnlockLevels. The menus below read SaveData,
			// so it must not be null before they are built.
			if (!Instance.GameState.SaveFileLoaded)
			{
				Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
			}

			if (Instance.SaveData == null)
			{
				Instance.SaveData = new SaveData();
			}
			else
			{
				Instance.GameState.SaveFileLoaded = true;
			}

			// Worlds 1 to 5 open their own level-select menus, and 500 opens the trial select. Any
			// other value leaves the current content control in place.
			if (world == 1)
			{
				GuiLevelSelect1 gui = new GuiLevelSelect1();
				GUICanvas.Instance.SetContentControl(gui);
			}

			if (world == 2)
			{
				GuiLevelSelect2 gui = new GuiLevelSelect2();
				GUICanvas.Instance.SetContentControl(gui);
			}

			if (world == 3)
			{
				GuiLevelSelect3 gui = new GuiLevelSelect3();
				GUICanvas.Instance.SetContentControl(gui);
			}

			if (world == 4)
			{
				GuiLevelSelect4 gui = new GuiLevelSelect4();
				GUICanvas.Instance.SetContentControl(gui);
			}

			if (world == 5)
			{
				GuiLevelSelect5 gui = new GuiLevelSelect5();
				GUICanvas.Instance.SetContentControl(gui);
			}

			if (world == 500)
			{
				GuiTrialSelect1 gui = new GuiTrialSelect1();
				GUICanvas.Instance.SetContentControl(gui);
			}
		}
		catch
		{
			Console.WriteLine("Error:GotoLevelSelect()");
		}
	}

	public void GotoAdventureSelect(int adventure)
	{
		Instance.EndPause();
		Instance.GameState.Paused = false;
		Instance.SceneLoader.UnloadLastScene();
		InputMap inputMap = PlayerManager.Instance.GetPlayer(Instance.Player1ControllerIndex).InputMap;
		inputMap.ClearControls();

		if (!Instance.GameState.SaveFileLoaded)
		{
			Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
		}

		if (Instance.SaveData == null)
		{
			Instance.SaveData = new SaveData();
		}
		else
		{
			Instance.GameState.SaveFileLoaded = true;
		}

		if (adventure == 1)
		{
			GuiAdventureSelect1 gui = new GuiAdventureSelect1();
			GUICanvas.Instance.SetContentControl(gui);
		}

		if (adventure == 2)
		{
			GuiAdventureSelect2 gui = new GuiAdventureSelect2();
			GUICanvas.Instance.SetContentControl(gui);
		}

		if (adventure == 3)
		{
			GuiAdventureSelect3 gui = new GuiAdventureSelect3();
			GUICanvas.Instance.SetContentControl(gui);
		}
	}

	public void CheckCodes()
	{
		if (Instance.GameState.CodeMode)
		{
			// An entered sequence longer than 250 characters ends code mode and clears the string,
			// so it cannot keep growing.
			if (Instance.GameState.CodeString.Length > 250)
			{
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			// Each match clears CodeString, so at most one code fires per call. The checks after
			// it then compare against an empty string.
			if (Instance.GameState.CodeString == Instance.GameState.KonamiCode)
			{
				Instance.UnlockLevels();
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			if (Instance.GameState.CodeString == Instance.GameState.r2d2Code)
			{
				Instance.ClearSaveFile();
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			if (Instance.GameState.CodeString == Instance.GameState.ResetTrialsCode)
			{
				Instance.ResetTrials();
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			if (Instance.GameState.CodeString == Instance.GameState.ClearEyeseCode)
			{
				Instance.GameState.DisablePauseScreen = !Instance.GameState.DisablePauseScreen;
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			if (Instance.GameState.CodeString == Instance.GameState.YellowBirdCode)
			{
				Instance.GameState.SuperYellowBird = !Instance.GameState.SuperYellowBird ;
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			if (Instance.GameState.CodeString == Instance.GameState.FlippinFishCode)
			{
				Instance.GameState.FlippinFish = !Instance.GameState.FlippinFish;
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			if (Instance.GameState.CodeString == Instance.GameState.NeverDieCode)
			{
				Instance.GameState.NeverDie = !Instance.GameState.NeverDie;
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}

			// This code opens the world 1 level select directly.
			if (Instance.GameState.CodeString == Instance.GameState.FishCraft)
			{
				Instance.GotoLevelSelect(1);
				Instance.GameState.CodeMode = false;
				Instance.GameState.CodeString = "";
			}
		}
	}

	public void NextLevel(int _levelID)
	{

		// The game is reset and the old scene is unloaded before the new one is loaded, so
		// leftover objects are not kept alive alongside the new scene.
		GC.Collect();																				//Collects the garbage.
		GameState.ResetGame();																		//Resets the game.
		GameState.InMenu = false;																	//Turns off the menu.
		GameState.LevelComplete = false;															//Sets gameState LevelComplete to false.
		Instance.SceneLoader.UnloadLastScene();														//Unloads the prior scene.
		GC.Collect();																				//Collects the garbage.
		String sceneName;

		// The non-short-circuit & evaluates both operands. The result is the same as with &&,
		// because both are simple bools.
		if (!Guide.IsTrialMode & !Instance.GameState.TrialMode)											//Checks if it is trial or full version.
		{
			// Level IDs count from zero, and scene files count from one. When _levelID + 1 is more
			// than the current world's NumberOfLevels, play moves on to level 0 of the next world.
			// For example, with 12 levels, finishing ID 11 loads ID 12, which overflows to the
			// next world's file ending in 1. WorldNumber counts from one, so the list index is
			// WorldNumber - 1.
			if (_levelID + 1 > Instance.StaticWorldInfo[Instance.GameState.WorldNumber - 1].NumberOfLevels)	//Checks to see if it is the last level.
			{
				// After the last level of the last world there is no next world: the title is shown.
				if (Instance.GameState.WorldNumber == Instance.StaticWorldInfo.Count)					//Checks to see if it is the last world.
				{
					Instance.OnFinishedLoadSplashGarageGames();
					return;																				//The title is shown, not a level.
				}
				Instance.GameState.WorldNumber += 1;													//Increments up a world.
				Instance.GameState.CurrentLevelNum = 0;													//Resets the level.
				_levelID = 0;																			//Resets the level.
			}
			else																						//If not the last level..
			{
				Instance.GameState.CurrentLevelNum = _levelID;											//Sets current level
			}
			// Load the next level.
			sceneName = Instance.StaticWorldInfo[Instance.GameState.WorldNumber - 1].WorldLevelText + (_levelID + 1) + ".txscene";
			Instance.SceneLoader.Load("data\\levels\\" + sceneName);
		}
		else if (!Guide.IsTrialMode & Instance.GameState.TrialMode)										//Checks if it is trial or full version.
		{
			Instance.OnFinishedLoadSplashGarageGames();
			return;																					//The title is shown, not a level.
		}
		else
		{
			Instance.GameState.CurrentLevelNum = _levelID;												//Sets current level
			// Trial levels use a fixed file prefix, also one-based. For example, ID 0 loads
			// PFTrial1_1.txscene.
			sceneName = "PFTrial1_" + (_levelID + 1) + ".txscene";
			Instance.SceneLoader.Load("data\\levels\\" + sceneName);
		}

		GuiPlay gui = new GuiPlay();														//Sets gui to the gui Play version.
		GUICanvas.Instance.SetContentControl(gui);											//Sets gui to the gui Play version.

	}

	public void LoadStory(string _levelName)
	{
		GC.Collect();																			//Collects the garbage.
		GameState.ResetGame();																//Resets the game.
		GameState.InMenu = false;															//Turns off the menu.
		GameState.LevelComplete = false;													//Sets gameState LevelComplete to false.
		GameState.InStory = true;
		Instance.SceneLoader.UnloadLastScene();												//Unloads the prior scene.
		GC.Collect();																		//Collects the garbage.
		Instance.SceneLoader.Load("data\\levels\\" + _levelName );							//Loads the level based on input from the level select.

		GuiStory gui = new GuiStory();												//Sets gui to the gui Story version.
		GUICanvas.Instance.SetContentControl(gui);									//Sets gui to the gui Story version.

	}

	public void UnlockLevels()
	{
		// The save file is read only once per session. After it is found, SaveFileLoaded stops
		// later reads. If nothing is read, a fresh SaveData is used, and the flag stays false so
		// the read is tried again next time.
		if (!Instance.GameState.SaveFileLoaded)
		{
			Instance.SaveData = (SaveData)StorageManager.Instance.ReadData(typeof(SaveData), "playerscore");
		}

		if (Instance.SaveData == null)
		{
			Instance.SaveData = new SaveData();
		}
		else
		{
			Instance.GameState.SaveFileLoaded = true;
		}
		// The list is padded to 63 entries first, and then to TotalLevels. Only new entries are
		// added. Existing entries are left as they are, so their progress is kept. If a list
		// already meets the target, its loop runs zero times.
		for (int i = Instance.SaveData.LevelInfo.Count; i < 63; i++)
		{
			Instance.SaveData.LevelInfo.Add(new LevelInformation());
			Instance.SaveData.LevelInfo[i].Completed = true;
			Instance.SaveData.LevelInfo[i].Stars = 1;
			Instance.SaveData.LevelInfo[i].LevelID = i;
		}
		// This loop only adds entries when TotalLevels is greater than the count already reached.
		for (int i = Instance.SaveData.LevelInfo.Count; i < Instance.GameState.TotalLevels; i++)
		{
			Instance.SaveData.LevelInfo.Add(new LevelInformation());
			Instance.SaveData.LevelInfo[i].Completed = true;
			Instance.SaveData.LevelInfo[i].Stars = 1;
			Instance.SaveData.LevelInfo[i].LevelID = i;
		}
		for (int i = Instance.SaveData.TutLevelInfo.Count; i < Instance.GameState.TotalTrialLevels; i++)
		{
			Instance.SaveData.TutLevelInfo.Add(new LevelInformation());
			Instance.SaveData.TutLevelInfo[i].Completed = true;
			Instance.SaveData.TutLevelInfo[i].Stars = 1;
			Instance.SaveData.TutLevelInfo[i].LevelID = i;
		}
		StorageManager.Instance.SaveData(Instance.SaveData, "playerscore");
	}

	public void ClearSaveFile()
	{
		// Clearing the lists and resetting the tutorial level and saving writes empty progress.
		// High scores are left untouched.
		Instance.SaveData.LevelInfo.Clear();
		Instance.SaveData.TutLevelInfo.Clear();
		Instance.SaveData.TutorialLevel = 0;
		Instance.SaveData.LevelInfo.Clear();
		StorageManager.Instance.SaveData(Instance.SaveData, "playerscore");
	}

	public void ResetTrials()
	{
		Instance.SaveData.TutorialLevel = 0;
		StorageManager.Instance.SaveData(Instance.SaveData, "playerscore");
	}

	public void ClearInputMap()
	{
			InputMap inputMap = PlayerManager.Instance.GetPlayer(Instance.Player1ControllerIndex).InputMap;

			int gpdeviceIdx = InputManager.Instance.FindDevice("gamepad" + Instance.Player1ControllerIndex);
			
				// Bindings are only cleared when a gamepad device exists for this controller
				// index. Each call unbinds one button value by giving it null commands.
				if (gpdeviceIdx >= 0)
				{
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Left, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Right, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Up, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Down, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbLeft, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbRight, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbUp, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.LeftThumbDown, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.B, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Back, null, null);
						inputMap.BindCommand(Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.Y, null, null);
				}
	}

	public void GameOver()
	{
		GameState.InMenu = true;																		//Turns on the menu.

		if (!Guide.IsTrialMode)
		{
			try
			{
				// SignedInGamers is indexed by controller number, so Player1ControllerIndex must
				// be a valid player index.
				Microsoft.Xna.Framework.GamerServices.SignedInGamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Player1ControllerIndex];				//Grab the gamer.

				if (gamer != null)
				{
					GameState.GamerTag = gamer.Gamertag;																											//Assign the gamertag to the gamer.
				}
				else
				{
					Guide.ShowSignIn(1, true);																												//Display sign-in if the player does not have one.
				}
			}
			catch
			{
				GameState.GamerTag = "Player 1";																												//Assign "Player 1" to the gamer if they don't have one.
			}

			try
			{
				// After the sign-in prompt above, the gamer is read a second time. If there is
				// still no gamer, reading Gamertag throws, and the catch falls back to "Player 1".
				Microsoft.Xna.Framework.GamerServices.SignedInGamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Player1ControllerIndex];				//Grab the gamer.
				GameState.GamerTag = gamer.Gamertag;																																//assign the gamertag to the gamer.
			}
			catch
			{
				GameState.GamerTag = "Player 1";																															//Assign "Player 1" to the gamer if they don't have one.
			}

			try
			{
				// Sorting ascending by Score and then reversing leaves the list highest first, so
				// index 4 is the lowest of the top five. Entries with equal scores may come out in
				// any order, because List.Sort is not a stable sort.
				SaveData.Scores.Sort((s1, s2) => s1.Score.CompareTo(s2.Score));						//Sorts all the high scores.
				SaveData.Scores.Reverse();															//Reverses the list.
			}
			catch
			{
				SaveData = new SaveData();															//Creates new score list.
			}

			// With fewer than five entries, every score is added and saved, even a score of zero.
			if (SaveData.Scores.Count < 5)															//Checks to see if there are 5 high scores.
			{
				HighScore score = new HighScore();													//Creates new score.
				score.Score = Instance.GameState.PlayerTotalScore;									//Sets the score.
				score.GamerTag = GameState.GamerTag;												//Sets the gamertag.
				SaveData.Scores.Add(score);															//Adds the score.
				GameState.HighScore = true;															//Briefly alerts to there being a new high score.
				StorageManager.Instance.SaveData(SaveData, "playerscore");							//Saves it.
			}

			else if (Instance.GameState.PlayerTotalScore > SaveData.Scores[4].Score)				//If there are 5 high scores, removes the lowest and adds the new score to the list.
			{
				SaveData.Scores.RemoveAt(4);														//Removes the 5 score.
				HighScore score = new HighScore();													//Creates new score.
				score.Score = Instance.GameState.PlayerTotalScore;									//Sets the score.
				score.GamerTag = GameState.GamerTag;												//Sets the gamertag.
				// The new score is appended at the end, so until the sort below runs, the list is
				// not in order.
				SaveData.Scores.Add(score);															//Adds the score.
				GameState.HighScore = true;															//Briefly alerts to there being a new high score.
				StorageManager.Instance.SaveData(SaveData, "playerscore");							//Saves it.
			}

			// The list is sorted again after any insert so that it is highest first on the next
			// read, and Scores[4] is once more the lowest.
			SaveData.Scores.Sort((s1, s2) => s1.Score.CompareTo(s2.Score));							// sort the scores in ascending order...
			SaveData.Scores.Reverse();																//and then reverse it.
		}

		Instance.GameState.LevelComplete = true;													//Sets gameState LevelComplete to true.
		Instance.SceneLoader.UnloadLastScene();														//Unloads the prior scene.

		if (!Guide.IsTrialMode)
		{
			GuiGameOver gui = new GuiGameOver();											//Sets gui to the gui GameOver version.
			GUICanvas.Instance.SetContentControl(gui);									//Sets gui to the gui GameOver version.
		}

		else
		{
			GuiGameOverPurchase gui = new GuiGameOverPurchase();							//Sets gui to the gui GameOverPurchase version.
			GUICanvas.Instance.SetContentControl(gui);									//Sets gui to the gui GameOverPurchase version.
		}


		// MusicCue is not checked for null here. This relies on a cue having been started earlier,
		// for example by the splash flow.
		if (Instance.MusicCue.IsPlaying)															//Stops the current music.
			Instance.MusicCue.Stop(AudioStopOptions.Immediate);										//Stops the current music.
		Instance.MusicCue = Instance.SoundGroup.PlaySound("Into");									//Starts the music.
	}

	public void GoToMenu()
	{
		Instance.GameState.InMenu = true;															//Turns on the menu.
		// Restoring the time scale undoes BeginPause. Otherwise the menu would run with time
		// frozen.
		Instance.Engine.GameTimeScale = Instance.GameState.GameTimeScale;							//Makes sure game is not paused.
		Instance.GameState.Paused = false;															//Makes sure game is not paused.
		GameState.LevelComplete = false;															//Sets gameState LevelComplete to false.
		Instance.SceneLoader.UnloadLastScene();														//Unloads the prior scene.
		GC.Collect();																				//Collects the garbage.

		try
		{
			Instance.OnFinishedLoadSplashGarageGames();											//Goes back to the title.
		}

		catch
		{

		}


		if (Instance.MusicCue.IsPlaying)															//Stops the current music.
			Instance.MusicCue.Stop(AudioStopOptions.Immediate);										//Stops the current music.
		Instance.MusicCue = Instance.SoundGroup.PlaySound("Into");									//Starts the music.
	}

	public void BeginPause()
	{
		// A time scale of 0 freezes engine time. EndPause restores the stored GameTimeScale
		// instead of 1.
		Instance.Engine.GameTimeScale = 0;
		// The level timer value is stored so it can be shown or restored while paused.
		Instance.GameState.PausedTime = Instance.GameState.LevelTimer;
	}

	public void EndPause()
	{
		Instance.Engine.GameTimeScale = Instance.GameState.GameTimeScale;
	}

	/// <summary>
	/// Words are split on single spaces. A word is put on a new line when the running width plus
	/// the word's width reaches maxLine. Each word carries a trailing space, and the result has
	/// one. A word wider than maxLine still gets its own line and overflows. Existing newlines
	/// inside the text are not measured apart from the rest of the word.
	/// </summary>
	public string WrapText(string text, SpriteFont spriteFont, float maxLine)
	{
		string[] words = text.Split(' ');
		StringBuilder sb = new StringBuilder();

		float lineWidth = 0f;

		float spaceWidth = spriteFont.MeasureString(" ").X;

		foreach (string word in words)
		{
			Vector2 size = spriteFont.MeasureString(word);
			// Since the test is a strict less-than, a word that exactly fills the line wraps.
			if (lineWidth + size.X < maxLine)
			{
				sb.Append(word + " ");
				lineWidth += size.X + spaceWidth;
			}
			else
			{
				sb.Append("\n" + word + " ");
				// The new line's width starts with the word that caused the wrap.
				lineWidth = size.X + spaceWidth;
			}
		}

		return sb.ToString();
	}

	public static void SetEngineTimeStepTo60FPS()
	{
		ProcessList.Instance.UseInterpolation = false;
		TorqueEngineComponent.Instance.Game.IsFixedTimeStep = true;
		// 16 ms gives about 62.5 updates per second, which is close to 60 fps.
		TorqueEngineComponent.Instance.Game.TargetElapsedTime = new TimeSpan(0, 0, 0, 0, 16); // 60 fps
	}

	public static void SetEngineTimeStepToFree()
	{
		// TickMS is set to 0 and the fixed step is turned off, so updates follow real frame time.
		ProcessList.Instance.TickMS = 0;
		ProcessList.Instance.UseInterpolation = false;
		TorqueEngineComponent.Instance.Game.IsFixedTimeStep = false;
	}
	#endregion

#region Overrides
	protected override void BeginRun()
	{
		base.BeginRun();
		// The timestep is set before the game objects are created, so all later updates use the
		// free step.
		SetEngineTimeStepToFree();
		// create the game state
		_gameState = new GameState();
		_saveData = new SaveData();
		_cameraControl = new CameraControl();

		if (Guide.IsTrialMode)
		{
			GameState.TrialMode = true;
		}

		InitializeLevels _initializeLevels = new InitializeLevels();
		_initializeLevels.InitializeLevelInfo();

		// The window size is stored once at startup, so later resizes are not seen here.
		GameState.ClientHeight = Instance.Window.ClientBounds.Height;
		GameState.ClientWidth = Instance.Window.ClientBounds.Width;

		// The gamer services component is added so that Guide and SignedInGamers can be used, for
		// example in GameOver.
		Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));			//Goes to the GamerServicesComponent.
		SoundGroup = SoundManager.Instance.RegisterSoundGroup("Sounds", "data\\sounds\\WaveBank.xwb", "data\\sounds\\SoundBank.xsb");
		// Retrieve the AudioCategory objects for the game's sound effects
		// and background music.
		SFX = Instance.Engine.SFXDevice.GetCategory("SFX");
		Music = Instance.Engine.SFXDevice.GetCategory("Music");

		GuiSplashScreen gui = new GuiSplashScreen("data\\images\\splashStudio");						//Loads the splashStudio screen.
		GUICanvas.Instance.SetContentControl(gui);														//Loads the splashStudio screen.
	}

	protected override void Update(GameTime gameTime)
	{
		base.Update(gameTime);
		// Both timers stop while paused. The values are in seconds, for example a 16 ms frame adds
		// 0.016.
		if (!GameState.Paused)																			//Timer only counts down when game is playing.
		{
			GameState.GameTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;			//Different timer used to update slime and score
			GameState.LevelTimer -= (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;			//Actual timer.
		}
	}
#endregion
}
