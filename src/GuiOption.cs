/*
 * Builds a 1280x720 option screen attached straight to the canvas that rewraps the current option
 * description every frame and shows or hides a code-mode image and text from game state. The
 * constructor builds the three controls and their text styles once. OnRender reads GameState on
 * each frame, so changing OptionDescription, CodeMode or CodeString is enough to update the
 * display.
 */
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;

namespace StarterGame2D
{
    public class GuiOption : GUISceneview, IGUIScreen
    {
        private GUIText _descriptionText;
        private GUIBitmap _menuBackground;
        private GUIBitmap _codeMode;

        private GUIText _code;

        public GuiOption()
        {
            GUIStyle style = new GUIStyle();

            Name = "GuiScore";
            Style = style;
            Size = new Vector2(1280, 720);
            Folder = GUICanvas.Instance;

            //setup the text styles

            styleMain = new GUITextStyle();
            styleMain.FontType = "data\\fonts\\Comic_Sans_24";
            styleMain.TextColor[CustomColor.ColorBase] = Color.White;
            styleMain.SizeToText = false;
            styleMain.Alignment = TextAlignment.JustifyLeft;
            styleMain.PreserveAspectRatio = true;

            styleLarge = new GUITextStyle();
            styleLarge.FontType = "data\\fonts\\Comic_Sans_36";
            styleLarge.TextColor[CustomColor.ColorBase] = Color.White;
            styleLarge.SizeToText = false;
            styleLarge.Alignment = TextAlignment.JustifyLeft;
            styleLarge.PreserveAspectRatio = true;

            //GUI code mode
            _codeMode = new GUIBitmap();
            // bitmapStyle here is still the instance from the field initializer, because field
            // initializers run before the constructor body and the field is reassigned only
            // further down.
            _codeMode.Style = bitmapStyle;
            _codeMode.Bitmap = "data\\images\\CodeMode1";
            _codeMode.Folder = this;
            _codeMode.Visible = false;
            _codeMode.Position = new Vector2(28, 252);

            _code = new GUIText();
            _code.Style = styleMain;
            // The code text sits at the top left in an 800 by 200 box.
            _code.Position = new Vector2(25, 25);
            _code.Size = new Vector2(800, 200);
            _code.Visible = false;
            _code.Folder = this;
            _code.Text = "";

            //GUI description text
            _descriptionText = new GUIText();
            _descriptionText.Style = styleMain;
            _descriptionText.Position = new Vector2(240, 568);
            _descriptionText.Size = new Vector2(1100, 140);
            _descriptionText.Visible = true;
            _descriptionText.Folder = this;
            _descriptionText.Text = "";
            _descriptionText.Layer = 1;

            bitmapStyle = new GUIBitmapStyle();
            bitmapStyle.SizeToBitmap = false;

            //setup the input map
            SetupInputMap();
        }

        // placeholder for InputMapping set-up
        private void SetupInputMap()
        {
        }

      

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            // Rewrapped every frame with the main font, passing 1000 as the width, which is
            // narrower than the 1100-wide text box.
            _descriptionText.Text = Game.Instance.WrapText(Game.Instance.GameState.OptionDescription, styleMain.Font.Instance, 1000);

            // Both controls get their visibility set on each branch every frame, so turning
            // CodeMode off hides them on the next render.
            if (Game.Instance.GameState.CodeMode)
            {
                _codeMode.Visible = true;
                _code.Visible = true;
                _code.Text = Game.Instance.GameState.CodeString;
            }
            else
            {
                _codeMode.Visible = false;
                _code.Visible = false;
            }

            base.OnRender(offset, updateRect);   
        }

        /// <summary>
        /// These initializers run before the constructor, which then replaces styleMain, styleLarge
        /// and bitmapStyle with new instances.
        /// </summary>
        private GUITextStyle styleMain = new GUITextStyle();
        private GUITextStyle styleLarge = new GUITextStyle();
        private GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
    }
}
