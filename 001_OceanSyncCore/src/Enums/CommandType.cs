namespace OceanSync.Core.Enums;

/// <summary>
/// Values are explicit and exchanged with the local client, so renumbering or reusing a value
/// breaks clients built against the old numbers; add new commands at the end.
/// </summary>
public enum CommandType
{
  ECHO = 0,
  LOGIN = 1,
  LOGOUT = 2,
  GETUSERID = 3,
  SENDTELEMETRICDATA = 4,
  METERINFO = 5,
  EXPOSURELOGS = 6,
  GETNEWS = 7,
  GETMESSAGES = 8,
  GETCOMMANDSTATUS = 9,
  GUIDEVICES = 10, // GUI for Devices eg Meter
  SUPPORTFILES = 11, // Generate support files
  ENABLEDEBUG = 12, // Enable debug functionalities
  OPENDEBUG = 13, // Open debug
  UNKNOWN = 14,
  GETOCEANSYNCINFO = 15,
  GETUSERINFO = 16,
  GETCLOUDSYNCINFO = 17,
  SETSETTINGS = 18,
  GETSETTINGS = 19,
  MYBOXPUSHALL = 20,
  MYBOXPULLALL = 21,
  MYBOXDEVICEACTIVATION = 22,
  MYBOXSHAREENTITY = 23,
  MYBOXDEVICEACTIVATIONSTATUS = 24,
  MYBOXRESTART = 25,
  TRUSTUSER = 26,
  READMESSAGE = 27,
  LOGINPASSWORD = 28,
  DELETEMESSAGE = 29,
  GETCLOUDSYNCNOTIFICATIONS = 30,
  CREATEFREETRIAL = 31,
}
