namespace StarterGame2D
{
    /// <summary>Gamepad codes used by the world-3 level select.</summary>
    public static class ControllerState
    {
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;
        public const int Start = 16;
        public const int A = 1024;
        public const int B = 2048;
        public const int X = 4096;
        public const int Y = 8192;
        public const int LeftThumbstickUp = 65536;
        public const int LeftThumbstickDown = 131072;
        public const int LeftThumbstickLeft = 262144;
        public const int LeftThumbstickRight = 524288;
    }
}
