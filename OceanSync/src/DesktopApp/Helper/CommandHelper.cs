using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Helper;

public static class CommandHelper
{
    /// <summary>
    /// Parsing is case-sensitive; null, empty or unknown text maps to UNKNOWN instead of
    /// throwing.
    /// </summary>
    public static CommandType ToCommandType(this string command)
    {
        try
        {
            return (CommandType)Enum.Parse(typeof(CommandType), command);
        }
        catch (Exception)
        {
            return CommandType.UNKNOWN;
        }
    }
}
