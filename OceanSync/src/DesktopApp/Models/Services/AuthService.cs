/*
 * Signs users in against Azure AD B2C through MSAL and keeps the signed-in user as a single
 * LocalUser built from the access token's claims. SignIn tries a forced silent refresh first and
 * falls back to an interactive login run on the WPF dispatcher. That login can branch into a
 * password reset flow, and SignInPassword offers a username/password path. Tokens from the silent,
 * offline, interactive and password paths all pass through SetLocalUser, which signs out when
 * required claims are missing. After that, a profile fetch may add more fields before UserSignedIn
 * fires. GetAccessToken lets one caller at a time check the trimmed expiry and runs SignIn again
 * when it has passed.
 */
using Newtonsoft.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Desktop;
using Microsoft.Identity.Client.Extensibility;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using OceanSync.Models;
using OceanSync.Models.Helpers;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Views;
using OceanSync.DesktopApp.Models.Interfaces;
using System.IdentityModel.Tokens.Jwt;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Models.Services
{
    /// <summary>
    /// A null _localUser means signed out: IsLoggedIn only checks for null, and sign-out and
    /// several failure paths set it back to null.
    /// </summary>
    public class AuthService : IAuthService
    {
        private readonly ILogger<AuthService> _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Passed to the silent, interactive and password-reset token requests and to the profile
        /// request, so cancelling it aborts any of them; SignInPassword does not use it.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Replaced as a whole by SetLocalUser and then changed in place by
        /// SetExtraLocalUserProperties, so the extra fields only exist after a successful profile
        /// fetch.
        /// </summary>
        private LocalUser _localUser;

        /// <summary>
        /// These three values are matched against MsalException text in LoginUserInteractive: the
        /// reset code starts PasswordReset, while the cancel code and the cancelled error code
        /// become AuthenticationCancelledException.
        /// </summary>
        private readonly string PasswordResetErrorCode = "AADB2C90118";
        private readonly string PasswordResetCancelCode = "AADB2C90091";
        private readonly string AuthCancelledErrorCode = "authentication_canceled"; //could not find enum/ could not find which error code matches and gives an error message starting with "authentication canceled ..."

        /// <summary>
        /// A Semaphore has no thread affinity, so GetAccessToken can release it on a different
        /// thread after its await; the count of one admits one caller at a time.
        /// </summary>
        private readonly Semaphore _refreshAccessTokenSemaphore = new Semaphore(1, 1);

        private readonly IPublicClientApplication _publicClientApplication;

        /// <summary>
        /// The configured API scope plus offline_access, which asks for a refresh token so later
        /// silent refreshes can work without the user.
        /// </summary>
        private readonly string[] _scopes;

        public AuthService(ILogger<AuthService> logger, IConfiguration configuration, CancellationTokenSource cancellationTokenSource, IHttpClientFactory httpClientFactory, IServiceProvider serviceProvider)
        {
            _logger = logger;
            _configuration = configuration;
            _cancellationTokenSource = cancellationTokenSource;
            _httpClientFactory = httpClientFactory;
            _serviceProvider = serviceProvider;


            // The AzureAdB2C section is read here for the client settings; SignInPassword and
            // PasswordReset read the same section again for their own authorities.
            var azureAdB2COptions = _configuration.GetSection("AzureAdB2C").Get<AzureAdB2C>();

            // The B2C authority set here is the default for every request; PasswordReset and
            // SignInPassword override it per request.
            _publicClientApplication = PublicClientApplicationBuilder.Create(azureAdB2COptions.ClientId)
                .WithRedirectUri(azureAdB2COptions.RedirectUri)
                .WithTenantId(azureAdB2COptions.TenantId)
                .WithWindowsEmbeddedBrowserSupport()
                .WithB2CAuthority(azureAdB2COptions.B2CAuthority)
                .Build();

            _scopes = new[] { azureAdB2COptions.Scope, "offline_access" };

            // Hooks TokenCacheHelper into the user token cache; the offline fallbacks later read
            // access tokens back through the same helper by account id.
            TokenCacheHelper.EnableSerialization(_publicClientApplication.UserTokenCache);
        }

        public event EventHandler UserSignedOut;

        public event EventHandler UserSignedIn;

        /// <summary>
        /// SilentSignIn returns false for no cached account, a UI-required error or rejected
        /// claims, and only then does the interactive login run; other exceptions it rethrows skip
        /// the interactive fallback.
        /// </summary>
        public async Task<bool> SignIn(bool getExtraUserInfo = true)
        {
            _logger.LogInformation("Perform silent sign in");

            var success = await SilentSignIn(getExtraUserInfo);

            if (success) return true;

            // InvokeAsync yields a DispatcherOperation wrapping the Task<bool> of the login;
            // Unwrap awaits that inner task, so the result is the login outcome and not just the
            // dispatch.
            return await Application.Current.Dispatcher.InvokeAsync(() => LoginUserInteractive(getExtraUserInfo)).Task.Unwrap();
        }

        /// <summary>
        /// Uses only the first cached account. A network failure falls back to the cached token,
        /// UI-required errors return false, and any other exception is logged and rethrown.
        /// </summary>
        public async Task<bool> SilentSignIn(bool getExtraUserInfo = true)
        {
            try
            {
                var listAccounts = await _publicClientApplication.GetAccountsAsync();

                if (!listAccounts.Any())
                {
                    return false;
                }

                // WithForceRefresh skips the cached access token and always asks the token
                // endpoint, which is why a network failure is handled by the HttpRequestException
                // branch below.
                var authenticationResult = await _publicClientApplication.AcquireTokenSilent(_scopes, listAccounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync(_cancellationTokenSource.Token);

                if (authenticationResult != null)
                {
                    // On false, SetLocalUser has already signed out, so neither the profile fetch
                    // nor UserSignedIn runs.
                    if (!await SetLocalUser(authenticationResult.AccessToken)) return false;

                    _logger.LogInformation("Logged in silently");

                    if (getExtraUserInfo)
                    {
                        await GetAndUpdateExtraUserInfo();
                    }

                    // Raised after the profile fetch, so handlers see the extra fields whenever
                    // that fetch succeeded.
                    UserSignedIn?.Invoke(this, EventArgs.Empty);

                    return true;
                }
            }
            catch (MsalUiRequiredException msalEx)
            {
                _logger.LogWarning(msalEx, "Unable to login silently");
            }

            catch (HttpRequestException)
            {
                //No internet connection if error occurs here => use cached user for login
                var account = (await _publicClientApplication.GetAccountsAsync()).FirstOrDefault();

                if (account == null)
                {
                    return false;
                }

                // Expiry is not checked here: if the cached token's ValidTo minus five minutes has
                // already passed, the next GetAccessToken call runs SignIn again.
                var accessToken = TokenCacheHelper.GetAccessTokenAsString(account.HomeAccountId.Identifier);

                if (string.IsNullOrEmpty(accessToken))
                {
                    return false;
                }

                if (!await SetLocalUser(accessToken)) return false;
                UserSignedIn?.Invoke(this, EventArgs.Empty);

                return true;
            }

            catch (Exception ex)
            {
                _logger.LogInformation(ex, "Unable to login silently");
                throw;
            }
            // Reached when MSAL returned no result or after a UI-required error was logged.
            return false;
        }

        /// <summary>
        /// Any failure here (non-success status, timeout, cancellation, bad JSON) is only logged,
        /// so sign-in still succeeds with just the claim-based fields.
        /// </summary>
        private async Task GetAndUpdateExtraUserInfo()
        {
            try
            {
                var httpClient = _httpClientFactory.CreateClient("oceancloudgateway");
                httpClient.Timeout = TimeSpan.FromSeconds(30); // normal requests should not take longer than 30 seconds

                // Reached only after SetLocalUser accepted the token; a sign-out meanwhile makes
                // this read throw, and the catch below absorbs it.
                if (_localUser.AccessToken != null)
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _localUser.AccessToken);
                }

                var response = await httpClient.GetAsync($"/api/users/current", _cancellationTokenSource.Token);

                if (!response.IsSuccessStatusCode)
                {
                    // The status code name becomes the message, and the catch below logs it.
                    throw new HttpRequestException(response.StatusCode.ToString());
                }

                var result = await response.Content.ReadAsStringAsync();
                // A body of "null" gives a null userInfo; the property copy then throws
                // NullReferenceException, which the catch below also absorbs.
                var userInfo = JsonConvert.DeserializeObject<UserModelResponse>(result);


                SetExtraLocalUserProperties(userInfo);
            }

            catch (Exception ex)
            {
                _logger.LogInformation(ex, "Error fetching UserInfo");
            }
        }

        /// <summary>
        /// Returns false once the sign-out on bad claims has finished, so callers do not raise
        /// UserSignedIn without a user.
        /// </summary>
        private async Task<bool> SetLocalUser(string accessToken)
        {
            // Parsing runs before the try, so a malformed token string throws to the caller
            // instead of causing a sign-out; the signature and lifetime are not validated here.
            var securityToken = new JwtSecurityToken(accessToken);

            try
            {
                // A token without given_name is rejected through the generic catch below, which
                // signs out.
                if (securityToken.Claims.All(x => x.Type != "given_name"))
                {
                    throw new Exception("Missing required claims");
                }

                // sub and email are checked only after this assignment; on failure, the SignOut in
                // the catch sets _localUser back to null.
                _localUser = new LocalUser
                {
                    UserId = securityToken.Claims.FirstOrDefault(x => x.Type == "sub")?.Value,
                    Name = securityToken.Claims.FirstOrDefault(x => x.Type == "name")?.Value,
                    Email = securityToken.Claims.FirstOrDefault(x => x.Type == "email")?.Value,
                    GivenName = securityToken.Claims.FirstOrDefault(x => x.Type == "given_name")?.Value,
                    FamilyName = securityToken.Claims.FirstOrDefault(x => x.Type == "family_name")?.Value,
                    Groups = securityToken.Claims.Where(x => x.Type == "groups").Select(x => x.Value.ToString()).ToList(),
                    Categories = securityToken.Claims.Where(x => x.Type == "categories").Select(x => x.Value.ToString()).ToList(),
                    AccessToken = accessToken,
                    AccessTokenValidTo = securityToken.ValidTo.AddMinutes(-5) // set expire date to 5 minutes earlier to beware network latency   

                };

                if (_localUser.UserId == null || _localUser.Email == null)
                {
                    throw new NotLoggedInToCloudWithOceanNextUserException("Error fetching claims");
                }

                return true;
            }

            catch
            {
                // SignOut also raises UserSignedOut and removes all cached accounts, even during a
                // sign-in attempt; a failure there is only logged and the result stays false.
                try
                {
                    await SignOut();
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Could not set local user.");
                }

                return false;
            }
        }

        /// <summary>
        /// Requires a signed-in user; with _localUser null the first assignment throws
        /// NullReferenceException. Copies the six profile fields.
        /// </summary>
        public void SetExtraLocalUserProperties(UserModelResponse userInfo)
        {
            _localUser.CompanyName = userInfo.CompanyName;
            _localUser.TeamId = userInfo.TeamId;
            _localUser.JobDescription = userInfo.JobDescription;
            _localUser.LanguageCode = userInfo.LanguageCode;
            _localUser.CountryCode = userInfo.CountryCode;
            _localUser.Phone = userInfo.Phone;
        }

        public LocalUser GetLocalUser()
        {
            return _localUser;
        }

        /// <summary>
        /// Returns null when nobody is signed in, and otherwise whatever token _localUser holds
        /// after any refresh, which may be null if the refresh signed out.
        /// </summary>
        public async Task<string> GetAccessToken()
        {
            //Only 1 Client at a time (Thread safe), but if 2nd Client (Thread) comes later, the token will be the fresly generated one from Client 1.
            _refreshAccessTokenSemaphore.WaitOne();

            try
            {
                // With _localUser null the lifted subtraction yields null and "null < 0" is false,
                // so no refresh is tried.
                if ((_localUser?.AccessTokenValidTo - DateTime.UtcNow)?.TotalSeconds < 0)
                {
                    // May open the interactive login window when the silent refresh fails; any
                    // error is logged and the old or missing token is returned.
                    await SignIn();
                }
            }
            catch (Exception ex)
            {
                _logger.LogInformation(ex, "Could no refresh expired access token");
            }

            finally
            {
                _refreshAccessTokenSemaphore.Release();
            }

            return _localUser?.AccessToken;
        }

        /// <summary>
        /// Runs on the UI thread, since both callers dispatch it there. MainWindow is resolved from
        /// the service provider and passed to the custom web UI used as the login window.
        /// </summary>
        private async Task<bool> LoginUserInteractive(bool getExtraUserInfo = true)
        {
            try
            {

                var mainWindow = _serviceProvider.GetService<MainWindow>();
                var customWebUiSetup = new MelmeRioSignInCustomWebUi(mainWindow, "melmeRio login", MelmeRioSignInCustomWebUi.DefaultWindowWidth, MelmeRioSignInCustomWebUi.DefaultWindowHeight, WindowStartupLocation.CenterScreen);

                var authenticationResult = await _publicClientApplication.AcquireTokenInteractive(_scopes).WithCustomWebUi(customWebUiSetup).ExecuteAsync(_cancellationTokenSource.Token);

                if (authenticationResult != null)
                {
                    if (!await SetLocalUser(authenticationResult.AccessToken)) return false;

                    _logger.LogInformation("Logged in silently");

                    if (getExtraUserInfo)
                    {
                        await GetAndUpdateExtraUserInfo();
                    }

                    UserSignedIn?.Invoke(this, EventArgs.Empty);

                    return true;
                }
            }
            catch (MsalException msalEx)
            {
                _logger.LogInformation(msalEx, "{Message}", msalEx.Message);

                // A password reset request starts the reset flow; a successful login after it is
                // returned, and when that flow throws, the cancellation check below is never reached.
                if (msalEx.Message.Contains(PasswordResetErrorCode) && await PasswordReset())
                {
                    return true;
                }
                // Also runs when PasswordReset returned false, in which case it checks the
                // original exception.
                if (msalEx.ErrorCode == AuthCancelledErrorCode || msalEx.Message.Contains(PasswordResetCancelCode))
                {
                    _logger.LogInformation("User cancelled authentication");
                    // Thrown inside a catch clause, so the sibling catch (Exception) does not
                    // handle it and it propagates to the SignIn caller.
                    throw new AuthenticationCancelledException();
                }
            }
            catch (Exception ex)
            {
                // Errors other than MsalException clear the user and return false; MsalExceptions
                // that are neither reset nor cancel also return false, but leave _localUser
                // unchanged.
                _localUser = null;
                _logger.LogInformation(ex, "User failed to login");
            }
            return false;
        }

        /// <summary>
        /// Runs the interactive flow against the PasswordReset authority with account selection and
        /// discards its result. The finally always signs out, clearing cached accounts. A completed
        /// reset returns false; only a service error leads to a fresh login, whose outcome is
        /// returned.
        /// </summary>
        private async Task<bool> PasswordReset()
        {
            var loginAgain = false;
            try
            {
                try
                {
                    var b2CAuthority = _configuration.GetSection("AzureAdB2C").GetValue<string>("PasswordReset");

                    var customWebUiSetup = new MelmeRioSignInCustomWebUi(_serviceProvider.GetService<MainWindow>());
                    var authenticationPasswordResetResult = await _publicClientApplication.AcquireTokenInteractive(_scopes).WithPrompt(Prompt.SelectAccount).WithB2CAuthority(b2CAuthority).WithCustomWebUi(customWebUiSetup).ExecuteAsync(_cancellationTokenSource.Token);
                }
                catch (MsalServiceException ex)
                {
                    _localUser = null;
                    _logger.LogWarning(ex, ex.Message);
                    // A service error during reset restarts interactive login, after the sign-out
                    // below.
                    loginAgain = true;
                }
                catch (MsalClientException ex)
                {
                    _localUser = null;
                    _logger.LogInformation(ex, "User cancelled authentication");

                    // Client-side MSAL errors and any other exception are both reported as a user
                    // cancellation, after the sign-out in finally.
                    throw new AuthenticationCancelledException();
                }
                catch (Exception)
                {
                    _localUser = null;
                    _logger.LogWarning("Authentication exception");

                    throw new AuthenticationCancelledException();
                }
            }
            finally
            {
                await SignOut();
            }

            // Short-circuit: the second login is dispatched only when loginAgain is set, and it
            // can itself enter PasswordReset again.
            return loginAgain && await Application.Current.Dispatcher.InvokeAsync(() => LoginUserInteractive()).Task.Unwrap();
        }

        /// <summary>
        /// The user is cleared before the awaits so IsLoggedIn is false at once; removing every
        /// cached account makes the next SilentSignIn return false immediately.
        /// </summary>
        public async Task SignOut()
        {
            _localUser = null;
            foreach (var account in await _publicClientApplication.GetAccountsAsync())
            {
                await _publicClientApplication.RemoveAsync(account);
            }

            UserSignedOut?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoggedIn()
        {
            return _localUser != null;
        }

        /// <summary>
        /// With no stored id, any signed-in user counts; otherwise the ids are compared
        /// case-insensitively, e.g. stored "ABC" matches UserId "abc". A null _localUser yields
        /// null, which is not equal, so the result is false.
        /// </summary>
        public bool IsLoggedInWithOceanNextUser()
        {
            var userIdOcean = RegistryHelper.ReadStringFromOceanSyncRegistry("UserID_FROM_OCEAN").ToLower();

            if (string.IsNullOrEmpty(userIdOcean))
            {
                return _localUser != null;
            }
            else
            {
                return _localUser?.UserId.ToLower() == userIdOcean;
            }
        }

        /// <summary>
        /// Uses the separate B2CROPCAuthority without the shared cancellation token, and skips the
        /// profile fetch. The network fallback and claim checks match SilentSignIn.
        /// </summary>
        public async Task<bool> SignInPassword(string username, string password)
        {
            try
            {
                var azureAdB2COptions = _configuration.GetSection("AzureAdB2C").Get<AzureAdB2C>();

                SecureString securePassword = new SecureString();
                // Copies the password one character at a time into a SecureString and makes it
                // read-only before handing it to MSAL.
                password.ToCharArray().ToList().ForEach(x => securePassword.AppendChar(x));
                securePassword.MakeReadOnly();

                var authenticationResult = await _publicClientApplication
                    .AcquireTokenByUsernamePassword(_scopes, username, securePassword)
                    .WithB2CAuthority(azureAdB2COptions.B2CROPCAuthority)
                    .ExecuteAsync();

                if (authenticationResult != null)
                {
                    if (!await SetLocalUser(authenticationResult.AccessToken)) return false;

                    _logger.LogInformation("Logged in with ROPC");
                    UserSignedIn?.Invoke(this, EventArgs.Empty);

                    return true;
                }

            }
            catch (MsalUiRequiredException msalEx)
            {
                _logger.LogWarning(msalEx, "Unable to login with {Username}/password", username);
            }

            catch (HttpRequestException ex)
            {
                //No internet connection if error occurs here => use cached user for login
                var account = (await _publicClientApplication.GetAccountsAsync()).FirstOrDefault();

                if (account == null)
                {
                    return false;
                }

                var accessToken = TokenCacheHelper.GetAccessTokenAsString(account.HomeAccountId.Identifier);

                if (string.IsNullOrEmpty(accessToken))
                {
                    return false;
                }

                if (!await SetLocalUser(accessToken)) return false;
                UserSignedIn?.Invoke(this, EventArgs.Empty);

                return true;
            }

            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Unable to login with {Username}/password", username);
                throw;
            }

            return false;
        }


        /// <summary>
        /// Compares the lowercased category claims with the lowercased enum name. Example: a claim
        /// "MyBox" becomes "mybox" and matches. No user gives false.
        /// </summary>
        public bool HasActiveMyBoxSubscription()
        {
            bool result = false;
            if (_localUser != null)
            {
                result = _localUser.Categories
                                    .Select(x => x.ToLower()) // Convert the source tags to lowercase for case-insensitive comparison
                                    .Contains(SubscriptionType.MyBox.ToString().ToLower()); // Check if the subscription type is in the list
            }
            return result;
        }
    }
}
