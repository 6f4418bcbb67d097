/*
 * Level-complete screen: a full-screen bitmap whose children are a score text and a button image.
 * The constructor builds the styles and children, then binds input. Each render rebuilds the score
 * text from Game.Instance.GameState.PlayerTotalScore, so the screen needs no separate update call
 * when it is shown.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Core.Xml;
using GarageGames.Torque.Platform;


namespace StarterGame2D
{
    internal class GuiLevelComplete : GUIBitmap, IGUIScreen
    {
        private GUIText _playerTotalScore;
        private GUIBitmap _aButton;
        private bool _showBuy = false;
        private int _currentSelection = 0;
        /// <summary>
        /// These initializers are replaced by new instances in the constructor before any use.
        /// </summary>
        GUITextStyle styleMain = new GUITextStyle();
        GUITextStyle gradeStyle = new GUITextStyle();

        GUIButton option3 = new GUIButton();

        public GuiLevelComplete()
        {
            // Name ourself
            Name = "GuiLevelComplete";

            // One default bitmap style is shared by the screen itself and the button image.
            GUIBitmapStyle pstyle = new GUIBitmapStyle();
            Style = pstyle;

            Bitmap = "data\\images\\thanksscreen";

            gradeStyle = new GUITextStyle();
            gradeStyle.FontType = "data/fonts/Chiller";
            gradeStyle.TextColor[CustomColor.ColorBase] = Color.White;
            gradeStyle.SizeToText = false;
            gradeStyle.Alignment = TextAlignment.JustifyLeft;
            gradeStyle.PreserveAspectRatio = true;

            styleMain = new GUITextStyle();
            styleMain.FontType = "data/fonts/ZombieHopeful";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyLeft;
            styleMain.PreserveAspectRatio = true;

            GUIButtonStyle bstyle = new GUIButtonStyle();
            bstyle.FontType = "data/fonts/ZombieHopeful";
            bstyle.TextColor[CustomColor.ColorBase] = Color.AliceBlue;
            bstyle.TextColor[CustomColor.ColorHL] = Color.Red;
            bstyle.TextColor[CustomColor.ColorNA] = Color.Blue;
            bstyle.TextColor[CustomColor.ColorSEL] = Color.DarkRed;
            bstyle.Alignment = TextAlignment.JustifyCenter;
            bstyle.Focusable = true;


            // Anchor for the score text only. Its Y offset of -25 places the text at (375, 215).
            float menuStartX = 375;
            float menuStartY = 240;


            _aButton = new GUIBitmap();
            _aButton.Style = pstyle;
            _aButton.Bitmap = "data/images/AMainMenu1";
            _aButton.Size = new Vector2(240, 58.5f);
            // Setting Folder to this makes the image a child of the screen, so it is shown and
            // hidden along with the screen.
            _aButton.Folder = this;
            _aButton.Visible = true;
            _aButton.Position = new Vector2(485, 550);

            _playerTotalScore = new GUIText();
            _playerTotalScore.Style = styleMain;
            _playerTotalScore.Size = new Vector2(650, 120);
            _playerTotalScore.Position = new Vector2(menuStartX, menuStartY - 25);
            _playerTotalScore.Visible = true;
            _playerTotalScore.Folder = this;
            // Placeholder text. OnRender overwrites it on every render pass.
            _playerTotalScore.Text = "Ghost Busters!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!";

            SetupInputMap();
        }
        public void OnMainScreenWake(GUIControl mainGUI)
        {

        }

        private void SetupInputMap()
        {
            // Player 1's gamepad A button and the keyboard's Enter key are both bound to the same
            // handler, On_Option1_Select.
            InputMap.BindCommand(Game.Instance.Player1ControllerIndex, (int)XGamePadDevice.GamePadObjects.A, null, On_Option1_Select);
            int keyboard_id = InputManager.Instance.FindDevice("keyboard");
            InputMap.BindCommand(keyboard_id, (int)Keys.Enter, null, On_Option1_Select);
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            base.OnRender(offset, updateRect);
              // Rebuilt on every render from the shared game state, so a score change needs no
              // separate refresh.
              _playerTotalScore.Text = "Player Total Score: " + Game.Instance.GameState.PlayerTotalScore;
        }

        private void Select()
        {
        }
        private void On_Option1_Select()
        {
        }

        private void On_Option2_Select()
        {
        }
    }
}
