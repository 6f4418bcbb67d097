namespace StarterGame2D
{
    using GarageGames.Torque.Core;
    using GarageGames.Torque.GUI;

    /// <summary>
    /// Splash screen shown as a full-size bitmap for two seconds. The studio splash then goes on
    /// to the Torque X splash, and any other splash goes on to the title.
    /// </summary>
    class GuiSplashScreen : GUIBitmap, IGUIScreen
    {
        private bool _studioSplash;

        public GuiSplashScreen(string bitmap)
        {
            Name = "GuiSplashScreen";
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = true;
            Style = style;
            Bitmap = bitmap;
            _studioSplash = bitmap == "data\\images\\splashStudio";
            Game.Instance.Engine.GameTimeSchedule.Schedule(2000, OnFinished);
        }

        void OnFinished(object sender, ScheduledEventArguments args)
        {
            if (_studioSplash)
                Game.Instance.OnFinishedLoadSplashStudio();
            else
                Game.Instance.OnFinishedLoadSplashGarageGames();
        }
    }
}
