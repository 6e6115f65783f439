/*
 * Status codes for share operations, each with an explicit number so a stored or transmitted value
 * keeps its meaning.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public enum MyBoxShareStatusCode
    {
        Success = 1,
        UserNotFound = 2,
        EntitySyncBlocked = 3,
        EntityWithoutCloudID = 4,
        RequestSent = 5,
        EntityNotFound = 6,
        EntityUnshared = 7,
        EntityNotShared = 8,
        EntityShredded = 9,
        UserDoesnotOwnEntity = 10,
        InvalidEmailExpression = 11,
        UserBlocked = 12,
        /// <summary>
        /// The numbering jumps from 12 to 100, so code must not treat the values as a contiguous
        /// range.
        /// </summary>
        UnknownError = 100,
        Expired = 101,
    }
}
