namespace StarterGame2D
{
    using GarageGames.Torque.GUI;

    /// <summary>
    /// Credits screen: a plain bitmap screen with no bitmap and no input. Only the unused Option3
    /// handlers of the level selects create it.
    /// </summary>
    class GuiCreditsScreen : GUIBitmap, IGUIScreen
    {
        public GuiCreditsScreen()
        {
            Name = "GuiCreditsScreen";
            Style = new GUIBitmapStyle();
        }
    }
}
