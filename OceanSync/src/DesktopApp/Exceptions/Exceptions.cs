using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Exceptions;

/// <summary>
/// The command needs a cloud login with the OceanNext user; the engine keeps the item queued.
/// </summary>
public class NotLoggedInToCloudWithOceanNextUserException : Exception
{
    public NotLoggedInToCloudWithOceanNextUserException()
    {
    }

    public NotLoggedInToCloudWithOceanNextUserException(string message) : base(message)
    {
    }
}

/// <summary>
/// The user cancelled the sign-in.
/// </summary>
public class AuthenticationCancelledException : Exception
{
}

/// <summary>
/// Sign-in was asked for while there is no internet connection.
/// </summary>
public class LoginNoInternetException : Exception
{
}

/// <summary>
/// The OceanNext database version does not match the version OceanSync expects.
/// </summary>
public class OceanSyncMismatchOceanNext : Exception
{
}

/// <summary>
/// The command is already queued, answered or completed.
/// </summary>
public class DuplicateCommandException : Exception
{
    public DuplicateCommandException(string message) : base(message)
    {
    }
}

/// <summary>
/// A login is already queued.
/// </summary>
public class LoginAlreadyInProgressException : Exception
{
}

/// <summary>
/// A logout is already queued.
/// </summary>
public class LogoutAlreadyInProgressException : Exception
{
}

/// <summary>
/// No sync command exists for the queued item.
/// </summary>
public class CommandNotImplementedException : Exception
{
}

/// <summary>
/// The cloud refused MyBox for this device or subscription; carries both statuses.
/// </summary>
public class MyBoxNotAllowedException : Exception
{
    public MyBoxDeviceStatus DeviceStatus { get; set; }
    public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
}

/// <summary>
/// Copying an exposure log file failed.
/// </summary>
public class ExposureLogFileCopyException : Exception
{
    public ExposureLogFileCopyException(string message) : base(message)
    {
    }
}

/// <summary>
/// Deleting an exposure log file failed.
/// </summary>
public class ExposureLogFileDeleteException : Exception
{
    public ExposureLogFileDeleteException(string message) : base(message)
    {
    }
}
