using System.Drawing;
using System.Reflection;

namespace OceanSync.Helper;

public static class StreamHelper
{
    /// <summary>
    /// Loads an icon embedded in this assembly under its file name, e.g. "OceanIcon_Light.ico".
    /// </summary>
    public static Icon ReadResourceAsIcon(string fileName)
    {
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName);
        return new Icon(stream);
    }
}
