namespace StarterGame2D
{
    /// <summary>Gamepad codes used by the trial title menu and the thank-you screen.</summary>
    public static class InputCommands
    {
        public const int XNAGamePadDpadUp = 1;
        public const int XNAGamePadDpadDown = 2;
        public const int XNAGamePadDpadLeft = 4;
        public const int XNAGamePadDpadRight = 8;
        public const int XNAGamePadStart = 16;
        public const int XNAGamePadBack = 32;
        public const int XNAGamePadA = 1024;
        public const int XNAGamePadB = 2048;
        public const int XNAGamePadY = 8192;
        public const int XNAGamePadRStick = 1048576;    // right stick X axis
        public const int XNAGamePadThumbLStickUp = 65536;
        public const int XNAGamePadThumbLStickDown = 131072;
        public const int XNAGamePadThumbLStickLeft = 262144;
        public const int XNAGamePadThumbLStickRight = 524288;
    }
}
