/*
 * Restart request body with no fields, so it serialises as an empty object.
 */
namespace OceanSync.Core.DTOs.Cloud;

public class MyBoxRestartRequest
{
}
