/*
 * Restarts the application: services are stopped and the mutex released, then a hidden cmd.exe
 * waits about one second and starts the current executable again, while this process kills itself.
 */
using System.Diagnostics;
using System.Threading;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services;

public class RestartAppService(CancellationTokenSource cancellationTokenSource, App application)
{
    public void RestartApp()
    {
        // choice with /T 1 /D Y waits one second before START runs. The empty argument is START's
        // window title, so the executable path is not taken as the title.
        var processStartInfo = new ProcessStartInfo
        {
            ArgumentList = { "/C", "choice", "/C", "Y", "/N", "/D", "Y", "/T", "1", "&", "START", "", Environment.ProcessPath! },
            WindowStyle = ProcessWindowStyle.Hidden,
            CreateNoWindow = true,
            FileName = "cmd.exe"
        };
        // Services are stopped and the mutex released before the new process launches, so they are
        // done by the time it starts.
        application.CancelServicesAndWaitThreads();
        application.ReleaseMutex();
        Process.Start(processStartInfo);
        var currentProcess = Process.GetCurrentProcess();
        currentProcess.Kill();
    }
}
