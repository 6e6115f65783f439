/*
 * Same members as DeleteMessageErrorStatus; None is zero and so is the default.
 */
namespace OceanSync.Core.Enums;

public enum ReadMessageErrorStatus
{
  None,
  MessageNotFound,
  Unauthorized,
}
