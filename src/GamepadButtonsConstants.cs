namespace StarterGame2D
{
    /// <summary>Gamepad codes used by the options menu.</summary>
    public static class GamepadButtons
    {
        public const int DPadUp = 1;
        public const int DPadDown = 2;
        public const int DPadLeft = 4;
        public const int DPadRight = 8;
        public const int Start = 16;
        public const int Back = 32;
        public const int A = 1024;
        public const int B = 2048;
        public const int X = 4096;
        public const int LeftThumbstickUp = 65536;
        public const int LeftThumbstickDown = 131072;
        public const int LeftThumbstickLeft = 262144;
        public const int LeftThumbstickRight = 524288;
    }
}
