namespace StarterGame2D
{
    /// <summary>Gamepad codes used by the story screen, as d-pad and button enums.</summary>
    public static class InputMangerGamepad2
    {
        public enum GAMEPADPAD
        {
            DPAD_UP = 1,
            DPAD_DOWN = 2,
            DPAD_LEFT = 4,
            DPAD_RIGHT = 8
        }

        public enum GAMEPADBUTTONS
        {
            START = 16,
            BACK = 32,
            TH_L = 64,      // stick clicks
            TH_R = 128,
            SH_L = 256,     // shoulders
            SH_R = 512,
            B_A = 1024,
            B_B = 2048,
            B_X = 4096
        }
    }
}
