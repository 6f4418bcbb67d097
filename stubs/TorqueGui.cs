// Stand-in for the GUI of the Torque X 2D engine (GarageGames.Torque.GUI), which is not to be had
// here. Nothing is drawn: the canvas prints one line when its content control changes, and calls
// the content control's OnRender each frame, since screens poll game state there. The content
// control's InputMap receives input while it is shown.
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.GUI
{
    public enum CustomColor
    {
        ColorBase = 0, ColorHL = 1, ColorNA = 2, ColorSEL = 3, ColorBlack = 4
    }

    public enum TextAlignment { JustifyLeft, JustifyRight, JustifyCenter }

    public class TextColorList
    {
        private readonly Color[] _colors = new Color[8];

        public Color this[int index]
        {
            get { return _colors[index]; }
            set { _colors[index] = value; }
        }

        public Color this[CustomColor index]
        {
            get { return _colors[(int)index]; }
            set { _colors[(int)index] = value; }
        }
    }

    /// <summary>A font resource; the stand-in measures every character at a fixed width.</summary>
    public class FontResource
    {
        private readonly SpriteFont _font = new SpriteFont(12, 24);

        public SpriteFont Instance { get { return _font; } }
    }

    public class GUIStyle
    {
        public bool Focusable { get; set; }
        public bool PreserveAspectRatio { get; set; }
    }

    public class GUIBitmapStyle : GUIStyle
    {
        public bool SizeToBitmap { get; set; }
    }

    public class GUITextStyle : GUIStyle
    {
        private readonly FontResource _font = new FontResource();

        public string FontType { get; set; }
        public TextColorList TextColor { get; } = new TextColorList();
        public bool SizeToText { get; set; }
        public TextAlignment Alignment { get; set; }
        public FontResource Font { get { return _font; } }
    }

    public class GUIButtonStyle : GUITextStyle
    {
    }

    public class GUIControl : TorqueObject
    {
        private readonly InputMap _inputMap = new InputMap();

        public GUIStyle Style { get; set; }
        public Vector2 Size { get; set; }
        public Vector2 Position { get; set; }
        public bool Visible { get; set; } = true;
        public int Layer { get; set; }
        public InputMap InputMap { get { return _inputMap; } }

        public virtual void OnRender(Vector2 offset, RectangleF updateRect) { }
    }

    public class GUIBitmap : GUIControl
    {
        public GUIBitmap() { }

        public string Bitmap { get; set; }
    }

    public class GUIText : GUIControl
    {
        public GUIText() { }

        public string Text { get; set; }
    }

    public class GUIButton : GUIControl
    {
        public GUIButton() { }
    }

    public class GUISceneview : GUIControl
    {
        public GUISceneview() { }

        public ISceneCamera Camera { get; set; }
    }

    public class GUICanvas : GUIControl
    {
        private static readonly GUICanvas _instance = new GUICanvas();

        public static GUICanvas Instance { get { return _instance; } }

        public GUIControl ContentControl { get; private set; }

        public void SetContentControl(GUIControl control)
        {
            ContentControl = control;
            GUIBitmap bitmap = control as GUIBitmap;
            Console.WriteLine("[screen] " + control.GetType().Name + " " + (bitmap != null ? bitmap.Bitmap : ""));
        }

        /// <summary>One frame: the content control renders (the screens poll game state there).</summary>
        internal void _Render()
        {
            if (ContentControl != null)
                ContentControl.OnRender(Vector2.Zero, new RectangleF(0, 0, 1280, 720));
        }
    }
}
