/*
 * Every member has an explicit, unique value from one to seventeen with no gaps and no zero
 * member, so a default-initialised variable holds zero, which matches no named action.
 */
namespace OceanSync.Core.Enums;

public enum NotificationActionMessage
{
  OpenDiagnostics = 1,
  EnableSignIn = 2,
  DisableSignIn = 3,
  UpdateLastSyncTime = 4,
  SendMyBoxPullProgressEvent = 5,
  SendMyBoxPushProgressEvent = 6,
  SendMyBoxPushCompleteEvent = 7,
  SendMyBoxDatabaseUpdateCompleteEvent = 8,
  SendUserSingedInEvent = 9,
  SendUserSignedOutEvent = 10,
  SendMyBoxPushStoppedEvent = 11,
  SendMyBoxPullStoppedEvent = 12,
  SendMyBoxShareStoppedEvent = 13,
  SendMyBoxPullCompleteEvent = 14,
  SendMyBoxShareCompleteEvent = 15,
  PauseForMeteredNetworkChanged = 16,
  PauseForBatterySaverModeChanged = 17,
}
