/*
 * Contract for interactive, silent and password sign-in, sign-out, access-token retrieval and
 * login checks. Sign-in methods return a bool, and the UserSignedIn and UserSignedOut events let
 * other code react to session changes.
 */
using OceanSync.Core.DTOs.OceanSync;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IAuthService
    {
        Task<bool> SignIn(bool getExtraUserInfo = true);

        Task<bool> SilentSignIn(bool getExtraUserInfo = true);

        Task SignOut();

        LocalUser GetLocalUser();

        Task<string> GetAccessToken();

        bool IsLoggedIn();

        bool IsLoggedInWithOceanNextUser();
        void SetExtraLocalUserProperties(UserModelResponse userInfo);
        Task<bool> SignInPassword(string username, string password);
        bool HasActiveMyBoxSubscription();
        event EventHandler? UserSignedOut;
        event EventHandler? UserSignedIn;
    }
}
