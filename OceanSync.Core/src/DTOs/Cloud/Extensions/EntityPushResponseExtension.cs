/*
 * Turns a push response's ErrorCode into text. For example, 2 gives "Concurrency Error", and any
 * code outside -1 to 2 gets a fallback string.
 */
namespace OceanSync.Core.DTOs.Cloud.Extensions;

public static class EntityPushResponseExtension
{
    public static string Error(this EntityPushResponse response)
    {
        return response.ErrorCode switch
        {
            -1 => "Unknown Error",
            0 => "None",
            1 => "Unauthorized",
            2 => "Concurrency Error",
            _ => "Unkown Error Code"
        };
    }
}
