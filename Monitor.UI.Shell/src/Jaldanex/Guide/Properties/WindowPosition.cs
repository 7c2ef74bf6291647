/*
 * Stores the main window's top, left, height and width as per-user application settings, read and
 * written through one shared instance.
 */
using System.Configuration;

namespace Jaldanex.Guide.Properties
{
    /// <summary>
    /// The main window's bounds; the shell window binds to them and the shell's persistency
    /// stores them with the model's settings.
    /// </summary>
    public sealed class WindowPosition : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access to its settings is thread-safe.
        /// </summary>
        public static WindowPosition Default { get; } = (WindowPosition)Synchronized(new WindowPosition());

        /// <summary>
        /// Each value is kept under its property name, and an unset value falls back to the
        /// attribute default. On a first start the window is therefore 1200 wide and 720 high, at
        /// 100, 100.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double Top
        {
            get => (double)this[nameof(Top)];
            set => this[nameof(Top)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double Left
        {
            get => (double)this[nameof(Left)];
            set => this[nameof(Left)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("720")]
        public double Height
        {
            get => (double)this[nameof(Height)];
            set => this[nameof(Height)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("1200")]
        public double Width
        {
            get => (double)this[nameof(Width)];
            set => this[nameof(Width)] = value;
        }
    }
}
