using System.Linq;
using GarageGames.Torque.GUI;
using GarageGames.Torque.PNG;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// Empty GUI, currently used for the code mode overlay during play.
    /// </summary>
    public class GuiBlank : GUISceneview, IGUIScreen
    {
        GUIBitmap _codeMode;
        GUIText _code;
        GUITextStyle styleMain = new GUITextStyle();
        GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

        /// <summary>
        /// Constructor setups the control and properties.
        /// </summary>
        public GuiBlank()
        {
            GUIStyle mainStyle = new GUIStyle();
            Name = "GuiBlank";
            Style = mainStyle;
            Size = new Vector2(1280, 720);    // in level editor we render fullscreen
            Folder = GUICanvas.Instance;

            styleMain = new GUITextStyle();
            // This font is named directly rather than by a data path like the fonts on the other
            // screens.
            styleMain.FontType = "Arial22";
            styleMain.TextColor[CustomColor.ColorBase] = Color.Red;
            styleMain.SizeToText = true;
            styleMain.Alignment = TextAlignment.JustifyLeft; // Note: The alignment is with respect to the GUIText. Because this
            styleMain.PreserveAspectRatio = true;
            //-----------

            _codeMode = new GUIBitmap();
            _codeMode.Style = bitmapStyle;
            _codeMode.Bitmap = "data\\images\\CodeMode1";
            _codeMode.Folder = this;
            _codeMode.Visible = false;

            // Placed at y = 252, which is 472 - 220.
            _codeMode.Position = new Vector2(28, 472-220);

            _code = new GUIText();
            _code.Style = styleMain;
            _code.Position = new Vector2(25, 25);
            _code.Visible = false;
            _code.Folder = this;
            _code.Text = "";


            //-----------
        }

        /// <summary>
        /// Render function for this UI scene.
        /// </summary>
        /// <param name="offset">The offset position that we want to render from (added to control position).</param>
        /// <param name="updateRect">Rectangle to clip rendering to for this control</param>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            // The player object is looked up on every frame but its result is not used.
            T2DAnimatedSprite player = TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>("Player");

            // The overlay and the code text are shown only while CodeMode is on. The text is
            // refreshed from CodeString on every frame.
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
    }
}
