using System.Collections.Generic;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.Cloud;

namespace OceanSync.Core.Extensions
{
    /// <summary>
    /// Maps a cloud trust response to local CloudUser records.
    /// </summary>
    public static class TrustUserResponseExtensions
    {
        //We are only interested in the users that successfully accepted trust request
        //If a user did not accept the trust request, due to failed email or not yet accepting, 
        //we do not add such users
        public static List<CloudUser> ToCloudUsers(this TrustUserResponse trustedUsersResponse)
        {
            // Starts empty, so a response with no details, or only failed ones, yields an empty
            // list rather than null.
            List<CloudUser> cloudUsers = new();

            // Walks the details in the order the cloud returned them and keeps that order. A null
            // UpdatedTrustDetails would throw here; the response constructor sets it to an empty
            // list.
            foreach (TrustUserDetailsResponse trustDetail in trustedUsersResponse.UpdatedTrustDetails)
            {
                //Add only users that was successfully trusted
                if (!trustDetail.Failed)
                {
                    // IsTrusted is copied from Trusted, which is separate from Failed, so a detail
                    // that did not fail can still give IsTrusted false.
                    CloudUser cloudUser = new()
                    {
                        CloudUserId = trustDetail.UserId,
                        CloudUserFirstName = trustDetail.UserFirstName,
                        CloudUserLastName = trustDetail.UserLastName,
                        CloudUserEmail = trustDetail.UserEmail,
                        CloudUserCompany = trustDetail.UserCompany,
                        CloudUserPhone = trustDetail.UserPhone,
                        IsTrusted = trustDetail.Trusted,
                    };

                    // No de-duplication: if the response repeats a UserId, that user appears
                    // twice.
                    cloudUsers.Add(cloudUser);
                }
            }

            return cloudUsers;
        }
    }
}
