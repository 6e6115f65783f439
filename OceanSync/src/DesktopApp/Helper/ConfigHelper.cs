/*
 * Loads the program's configuration once, in the static constructor on first use, from two JSON
 * files under AppData beside the executable, or under the current directory when the main module
 * is unknown.
 */
using System.Diagnostics;

using Microsoft.Extensions.Configuration;

namespace OceanSync.DesktopApp.Helper;

public static class ConfigHelper
{
    static ConfigHelper()
    {
        var basePath = Process.GetCurrentProcess().MainModule is { } module 
            ? Path.GetDirectoryName(module.FileName) 
            : Environment.CurrentDirectory;
        
        // Both files are required, so a missing one makes the first use throw. Keys in the
        // Production file override the same keys in appsettings.json, and edits are reloaded while
        // the program runs.
        var builder = new ConfigurationBuilder()
            .SetBasePath(basePath)
            .AddJsonFile("AppData\\appsettings.json", optional: false, reloadOnChange: true)
            .AddJsonFile("AppData\\appsettings.Production.json", optional: false, reloadOnChange: true);

        Config = builder.Build();
    }

    public static IConfigurationRoot Config { get; set; }
}
