/*
 * Tracks the Windows app theme from the current user's Personalize registry value, and raises
 * ThemeChanged when the theme switches between light and dark.
 */
using Microsoft.Win32;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.EventArguments;

namespace OceanSync.DesktopApp.Models.Services
{
    /// <summary>
    /// The Windows light or dark app theme, and an event when the user changes it.
    /// </summary>
    public class ThemesService
    {
        private const string PersonalizeKey = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

        /// <summary>
        /// The last theme seen; each preference change is compared against it, so the event fires
        /// only on a real switch.
        /// </summary>
        private Theme _currentTheme;

        public ThemesService()
        {
            _currentTheme = GetCurrentTheme();
            SystemEvents.UserPreferenceChanged += SystemEventsOnUserPreferenceChanged;
        }

        public event EventHandler<ThemeEventArgs> ThemeChanged;

        /// <summary>
        /// Dark when SystemUsesLightTheme is 0, otherwise Light.
        /// </summary>
        public Theme GetCurrentTheme()
        {
            using var key = Registry.CurrentUser.OpenSubKey(PersonalizeKey);
            // A missing key or value, or any non-zero number, gives Light.
            return key?.GetValue("SystemUsesLightTheme") is 0 ? Theme.Dark : Theme.Light;
        }

        /// <summary>
        /// UserPreferenceChanged fires for many kinds of settings, so the registry is read again
        /// and the event is raised only when the theme differs from the cached one.
        /// </summary>
        private void SystemEventsOnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            var theme = GetCurrentTheme();
            if (theme == _currentTheme)
                return;

            _currentTheme = theme;
            ThemeChanged?.Invoke(this, new ThemeEventArgs(theme));
        }
    }
}
