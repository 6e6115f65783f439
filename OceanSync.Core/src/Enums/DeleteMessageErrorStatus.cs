/*
 * None is declared first, so it is zero and a default-initialised status reads as None.
 */
namespace OceanSync.Core.Enums;

public enum DeleteMessageErrorStatus
{
  None,
  MessageNotFound,
  Unauthorized,
}
