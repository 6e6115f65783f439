/*
 * Asks the Windows shell, through SHAppBarMessage, which screen edge the taskbar is docked to.
 */
using System.Runtime.InteropServices;

namespace OceanSync.DesktopApp.Helper;

public static class TaskbarHelper
{
    private const uint ABM_GETTASKBARPOS = 5;

    /// <summary>
    /// Sequential layout and field order mirror the native RECT, which the shell fills inside
    /// APPBARDATA.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// Sequential layout and field order mirror the native APPBARDATA, so the shell can fill the
    /// struct in place through the ref parameter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct APPBARDATA
    {
        public uint cbSize;
        public IntPtr hWnd;
        public uint uCallbackMessage;
        public uint uEdge;
        public RECT rc;
        public IntPtr lParam;
    }

    [DllImport("shell32.dll")]
    private static extern IntPtr SHAppBarMessage(uint dwMessage, ref APPBARDATA pData);

    /// <summary>
    /// The screen edge the taskbar is on; Unknown when Windows does not report it.
    /// </summary>
    public static TaskbarPosition Position
    {
        get
        {
            // The shell needs cbSize set to the struct's size; a zero return means it reported no
            // position.
            var data = new APPBARDATA { cbSize = (uint)Marshal.SizeOf<APPBARDATA>() };
            if (SHAppBarMessage(ABM_GETTASKBARPOS, ref data) == IntPtr.Zero)
                return TaskbarPosition.Unknown;

            // uEdge is the Windows edge code (0 left, 1 top, 2 right, 3 bottom); the cast relies
            // on TaskbarPosition using those numbers.
            return (TaskbarPosition)data.uEdge;
        }
    }
}
