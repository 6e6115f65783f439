using System.Windows;

namespace OceanSync.DesktopApp.Helper;

public static class WindowHelper
{
    /// <summary>
    /// True when a window of type T (with the given name, if one is given) is open and visible;
    /// hidden windows do not count.
    /// </summary>
    public static bool IsWindowOpen<T>(string name = "")
    {
        return Application.Current.Windows.OfType<Window>()
            .Any(w => w is T && w.IsVisible && (string.IsNullOrEmpty(name) || w.Name.Equals(name)));
    }

    /// <summary>
    /// Brings the open window with this title to the front. Any thread may call this; the work
    /// runs on the UI thread.
    /// </summary>
    public static void FocusAndBringWindowToTop(string title)
    {
        Application.Current?.Dispatcher.Invoke(() =>
        {
            var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.Title == title);
            if (window == null)
                return;

            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;

            window.Activate();
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        });
    }
}
