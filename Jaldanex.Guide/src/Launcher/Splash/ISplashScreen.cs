namespace Jaldanex.Guide.Launcher.Splash
{
    /// <summary>
    /// The API for interacting with the splash screen of theapplication.
    /// </summary>
    public interface ISplashScreen
    {

        /// <summary>
        /// Launch the splash screen and make it show.<br/>
        /// The splash screen will <b>automatically</b> hide after application starup ordered shudown.
        /// </summary>
        void Show();

        /// <summary>
        /// Force the "hide" of the splash screen, this is automatically done at startup.
        /// </summary>
        void Hide();
    }
}
