/*
 * Each member has an explicit value, so declaration order does not matter; the values are
 * non-contiguous, running from Facility at 2 to TubeLog at 91.
 */
namespace OceanSync.Core.Enums;

public enum EntityType
{
  Dept = 4,
  Facility = 2,
  Generator = 10,
  MeasFolder = 18,
  ReportTemplate = 56,
  ReportTemplateFolder = 55,
  Room = 5,
  SessionMeas = 12,
  SessionTemplate = 34,
  SessionTemplateFolder = 33,
  Tube = 11,
  UserDefEquipment = 9,
  CloudUser = 60,
  TrustedUsers = 70,
  SharedRow = 80,
  CloudSyncNotification = 90,
  TubeLog = 91,
}
