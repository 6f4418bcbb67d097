namespace StarterGame2D
{
    /// <summary>Gamepad codes of the adventure select's buttons, d-pad and stick directions.</summary>
    public enum InputActionDefs
    {
        Action0 = 1024,             // A
        Action1 = 2048,             // B
        Action2 = 4096,             // X
        UP = 1,
        DOWN = 2,
        DPAD_LEFT = 4,
        DPAD_RIGHT = 8,
        // Only the left stick has direction codes; the sibling screens bind it here.
        RIGHTSTICK_UP = 65536,
        RIGHTSTICK_DOWN = 131072,
        RIGHTSTICK_LEFT = 262144,
        RIGHTSTICK_RIGHT = 524288
    }
}
