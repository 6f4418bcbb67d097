namespace StarterGame2D
{
    /// <summary>Gamepad codes and keyboard key codes of the world-2 level select's actions.</summary>
    public enum GuiInputAction
    {
        // Gamepad
        CURSOR_UP = 1,
        CURSOR_DOWN = 2,
        CURSOR_LEFT = 4,
        CURSOR_RIGHT = 8,
        CURSOR_UP_2 = 65536,        // left stick
        CURSOR_DOWN_2 = 131072,
        CURSOR_LEFT_2 = 262144,
        CURSOR_RIGHT_2 = 524288,
        SELECT_CONTROL = 1024,      // A
        CURSOR_NONE = 16,           // Start
        CANCEL = 2048,              // B
        Y_BUTTON_ON_PRESS = 8192,
        Y_BUTTON_ON_RELEASE = 8192,

        // Keyboard (XNA Keys values)
        SPACE_ON_RELEASE = 32,
        ENTER_ON_RELEASE = 13,
        ARROW_UP = 38,
        ARROW_DOWN = 40,
        ARROW_LEFT = 37,
        ARROW_RIGHT = 39,
        ESCAPE = 27,
        W = 87,
        A = 65,
        S = 83,
        D = 68
    }
}
