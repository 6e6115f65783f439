/*
 * Carries a Theme value to event handlers, and a handler may replace it through the setter.
 */
using System;
using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Models.EventArguments
{
    public class ThemeEventArgs : EventArgs
    {
        public ThemeEventArgs(Theme theme)
        {
            Theme = theme;
        }

        public Theme Theme { get; set; }
    }
}
