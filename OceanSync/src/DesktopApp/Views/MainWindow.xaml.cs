/*
 * Tray popup window that places itself next to the notification area according to which screen
 * edge the taskbar is on, and shuts down the whole application when it is closed. ShowNextToMouse
 * is the only entry point that positions it, and it does nothing while the window is already open.
 */
using System.ComponentModel;
using H.NotifyIcon;
using OceanSync.DesktopApp.Helper;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace OceanSync.DesktopApp.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
        }

        public void ShowNextToMouse()
        {
            // Invoke runs the body synchronously on the UI thread, so callers on other threads can
            // use this method.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // An already open window is neither moved nor reactivated.
                if (!WindowHelper.IsWindowOpen<MainWindow>())
                {
                    if (TaskbarHelper.Position == TaskbarPosition.Bottom)
                    {
                        // Bottom taskbar example: tray point X=1800, Y=1040 with Width 400 and
                        // Height 600 gives Left 1300 and Top 440, so the window sits above and
                        // left of the tray.
                        Left = TaskbarIcon.GetPopupTrayPosition().X - Width - 100;
                        Top = TaskbarIcon.GetPopupTrayPosition().Y - Height;
                    }
                    else if (TaskbarHelper.Position == TaskbarPosition.Top)
                    {
                        Left = TaskbarIcon.GetPopupTrayPosition().X - Width - 100;
                        Top = TaskbarIcon.GetPopupTrayPosition().Y;
                    }
                    else if (TaskbarHelper.Position == TaskbarPosition.Left)
                    {
                        Left = TaskbarIcon.GetPopupTrayPosition().X;
                        Top = TaskbarIcon.GetPopupTrayPosition().Y - Height - 100;
                    }
                    else if (TaskbarHelper.Position == TaskbarPosition.Right)
                    {
                        // If the position matches none of the four edges, the window keeps its
                        // previous Left and Top.
                        Left = TaskbarIcon.GetPopupTrayPosition().X - Width;
                        Top = TaskbarIcon.GetPopupTrayPosition().Y - Height - 100;
                    }

                    Show();
                    Activate();
                }
            });
        }

        private void MainWindow_OnClosing(object? sender, CancelEventArgs e)
        {
            // Closing this window ends the application, not just the popup.
            Application.Current.Shutdown();
        }
    }
}
