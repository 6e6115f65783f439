/*
 * Sends authenticated JSON requests to the cloud gateway and tracks whether that gateway and the
 * internet can be reached. Each request method builds a client from the factory's named gateway
 * client, adds a bearer token and an optional correlation id, and turns any non-success status
 * into an HttpRequestException that carries the response body. The connection probe writes
 * timestamps to the registry on success and shows or removes a single connection-error
 * notification. Those show and remove steps are chained on one background task, so they apply in
 * order. The internet check asks the operating system's connectivity profile first and falls back
 * to an ICMP ping.
 */
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;

using Microsoft.Extensions.Logging;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

using Windows.Networking.Connectivity;

using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace OceanSync.DesktopApp.Models.Services
{
    public class HttpService : IHttpService
    {
        private readonly ILogger<HttpService> _logger;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAuthService _authService;
        /// <summary>
        /// Shared token passed to every request and probe. Cancelling it aborts all of them at
        /// once: request methods let the exception reach their callers, while the probe catches it
        /// and reports false.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Error notification currently shown, or null. It is read and written only inside
        /// continuations of _connectionErrorTask, which run one after another.
        /// </summary>
        private NotificationItem _connectionError;
        /// <summary>
        /// Tail of the chain of show and remove steps. It starts completed, so the first queued
        /// step runs at once on the thread pool.
        /// </summary>
        private Task _connectionErrorTask = Task.CompletedTask;

        public HttpService(ILogger<HttpService> logger, IHttpClientFactory httpClientFactory,
            IAuthService authService, CancellationTokenSource cancellationTokenSource, 
            INotificationService notificationService)
        {
            _logger = logger;
            _httpClientFactory = httpClientFactory;
            _authService = authService;
            _cancellationTokenSource = cancellationTokenSource;
            _notificationService = notificationService;
        }

        /// <summary>
        /// Sends a GET to the endpoint, resolved against the named client, and deserializes the
        /// body with Newtonsoft.Json. A non-success status throws HttpRequestException with the
        /// response body as its message and the status code set. No retry is made.
        /// </summary>
        public async Task<T> GetAsJsonAsync<T>(string endpoint, string correlationId)
        {
            // IHttpClientFactory returns a new HttpClient on each call, so the default headers set
            // below apply only to this request and don't pile up across calls.
            var httpClient = CreateOceanCloudGatewayHttpClient();

            string accessToken = await _authService.GetAccessToken();
            // With no token the request goes out without an Authorization header instead of
            // failing here.
            if (accessToken != null)
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Bearer",
                    accessToken
                );
            }

            if (!string.IsNullOrEmpty(correlationId))
            {
                httpClient.DefaultRequestHeaders.Add("x-correlation-id", correlationId);
            }
            HttpResponseMessage responseMessage = await httpClient.GetAsync(
                endpoint,
                _cancellationTokenSource.Token
            );

            if (!responseMessage.IsSuccessStatusCode)
            {
                throw new HttpRequestException(GetContentErrorMessage(responseMessage), null, responseMessage.StatusCode);
            }

            string jsonString = await responseMessage.Content.ReadAsStringAsync();
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonString);
        }

        /// <summary>
        /// The request body is serialized by System.Net.Http.Json, which uses System.Text.Json,
        /// while the response is parsed by Newtonsoft.Json. Request and response types therefore
        /// follow different serializers' rules.
        /// </summary>
        public async Task<TResponse> PutAsJsonAsync<TResponse>(
            string endpoint,
            object data,
            string correlationId
        )
        {
            var httpClient = CreateOceanCloudGatewayHttpClient();

            string accessToken = await _authService.GetAccessToken();
            if (!string.IsNullOrEmpty(accessToken))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Bearer",
                    accessToken
                );
            }

            if (!string.IsNullOrEmpty(correlationId))
            {
                httpClient.DefaultRequestHeaders.Add("x-correlation-id", correlationId);
            }

            HttpResponseMessage  responseMessage = await httpClient.PutAsJsonAsync(endpoint, data, _cancellationTokenSource.Token);

            if (!responseMessage.IsSuccessStatusCode)
            {
                throw new HttpRequestException(GetContentErrorMessage(responseMessage), null, responseMessage.StatusCode);
            }
            else
            {
                string jsonString = await responseMessage.Content.ReadAsStringAsync();
                return Newtonsoft.Json.JsonConvert.DeserializeObject<TResponse>(jsonString);
            }
        }

        private HttpClient CreateOceanCloudGatewayHttpClient()
        {
            return _httpClientFactory.CreateClient("oceancloudgateway");
        }


        /// <summary>
        /// Blocks on .Result to read the body synchronously. Any failure while reading, including
        /// one wrapped in an AggregateException, returns the fixed fallback text instead, so
        /// building the exception itself does not throw.
        /// </summary>
        private string GetContentErrorMessage(HttpResponseMessage response)
        {
            try
            {
                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception)
            {
                return "Unknown error message";
            }
        }

        /// <summary>
        /// Same steps as PutAsJsonAsync, but with POST.
        /// </summary>
        public async Task<TResponse> PostAsJsonAsync<TResponse>(
            string endpoint,
            object data,
            string correlationId
        )
        {
            var httpClient = CreateOceanCloudGatewayHttpClient();
            string accessToken = await _authService.GetAccessToken();
            if (!string.IsNullOrEmpty(accessToken))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Bearer",
                    accessToken
                );
            }

            if (!string.IsNullOrEmpty(correlationId))
            {
                httpClient.DefaultRequestHeaders.Add("x-correlation-id", correlationId);
            }

            HttpResponseMessage responseMessage = await httpClient.PostAsJsonAsync(
                endpoint,
                data,
                _cancellationTokenSource.Token
            );

            if (!responseMessage.IsSuccessStatusCode)
            {
                throw new HttpRequestException(GetContentErrorMessage(responseMessage), null, responseMessage.StatusCode);
            }
            else
            {
                string jsonString = await responseMessage.Content.ReadAsStringAsync();
                return Newtonsoft.Json.JsonConvert.DeserializeObject<TResponse>(jsonString);
            }
        }

        /// <summary>
        /// Uses a default timeout of 30 seconds.
        /// </summary>
        public async Task<bool> CheckOceanCloudConnection()
        {
            return await CheckOceanCloudConnection(30);
        }

        public async Task<bool> CheckOceanCloudConnection(int timeoutSeconds)
        {
            var httpClient = CreateOceanCloudGatewayHttpClient();
            // The timeout is set on this client instance only, so other requests keep the
            // factory's setting.
            httpClient.Timeout = TimeSpan.FromSeconds(timeoutSeconds);
            try
            {
                // A relative path resolved against the client's BaseAddress. A timeout, or
                // cancellation through the shared token, raises an exception that lands in the
                // catch below, the same as a non-success status.
                var response = await httpClient.GetAsync("probe", _cancellationTokenSource.Token);
                response.EnsureSuccessStatusCode();
                // Records the UTC time as a string in the current culture's default format.
                RegistryHelper.WriteStringToOceanSyncRegistry("LastCloudConnection",DateTime.UtcNow.ToString());
                // The authenticated timestamp and the UpdateLastSyncTime and EnableSignIn messages
                // only follow a probe made while signed in with an OceanNext user.
                if (_authService.IsLoggedInWithOceanNextUser())
                {
                    RegistryHelper.WriteStringToOceanSyncRegistry("LastAuthCloudConnection", DateTime.UtcNow.ToString());
                    _notificationService.SendMessage(NotificationActionMessage.UpdateLastSyncTime);
                    _notificationService.SendMessage(NotificationActionMessage.EnableSignIn);
                }
            }
            catch (Exception ex)
            {
                _logger.LogInformation(ex, "Error while checking Ocean Cloud Connection");
                // Any failure ends up here and queues the error notification: network, HTTP
                // status, timeout, or the registry writes above.
                SetNotificationConnectionError();
                return false;
            }

            // Reached only after a successful probe; the clear runs after any error notification
            // still pending in the background task, so that one is removed as well.
            ClearNotificationConnectionError();

            return true;
        }

        public async Task<bool> PingHost(string host, int timeoutSeconds)
        {
            try
            {
                using Ping ping = new Ping();
                var testUrl = new Uri(host);
                var reply = await ping.SendPingAsync(testUrl.Host, timeoutSeconds * 1000);
                return reply.Status == IPStatus.Success;
            }
            catch (Exception ex)
            {
                _logger.LogInformation(ex, "Ping OceanCloud failed");
            }
            return false;
        }

        /// <summary>
        /// The continuation runs on the thread pool through TaskScheduler.Default, not on the UI
        /// thread, and it replaces _connectionError with the new notification.
        /// </summary>
        private void SetNotificationConnectionError()
        {
            // Queued behind any earlier set or clear, so they apply in the order the probes ended.
            _connectionErrorTask = _connectionErrorTask.ContinueWith(_ =>
            {
                _notificationService.SetStatus("Can't access melmeRio", Icons.cloud_alert);
                _connectionError = _notificationService.AddNotification(
                       "Can't access melmeRio",
                       "Click here to for more information",
                       Icons.cloud_alert,
                       () => ShowDiagnosticsTool(),
                       closeOnNextMessage: true,
                       closeable: false,
                       showIndeterminateProgressBar: false
                   );
            }, TaskScheduler.Default);
        }
        private void ClearNotificationConnectionError()
        {
            // Nothing is cleared, and the status is not reset to "Ready", unless an error is
            // currently recorded.
            _connectionErrorTask = _connectionErrorTask.ContinueWith(_ =>
            {
                if (_connectionError != null)
                {
                    _notificationService.SetStatus("Ready", Icons.cloud_check);
                    _notificationService.RemoveNotification(_connectionError);
                    _connectionError = null;
                }
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// Passed as the error notification's click action, so clicking the notification asks for
        /// the diagnostics view.
        /// </summary>
        public void ShowDiagnosticsTool()
        {
            _notificationService.SendMessage(NotificationActionMessage.OpenDiagnostics);
        }

        /// <summary>
        /// Returns true without any network traffic when the OS profile reports InternetAccess.
        /// Otherwise the result is that of a 5-second ping to a public DNS host.
        /// </summary>
        public async Task<bool> CheckInternetConnection()
        {
            var internetAvailable = false;
            // Null when no internet connection profile exists, in which case the ping alone
            // decides the result.
            ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();

            if (connectionProfile != null)
            {
                // Connectivity levels below InternetAccess, such as local-only or constrained,
                // count as unavailable here and lead to the ping.
                internetAvailable = (connectionProfile.GetNetworkConnectivityLevel() ==
                    NetworkConnectivityLevel.InternetAccess);
            }
            if (!internetAvailable)
            {
                try
                {
                    return await PingHost("https://dns.cloudflare.com", 5);
                }
                catch (Exception ex)
                {
                    _logger.LogInformation(ex, "Ping OceanCloud failed");
                }
            }
            return internetAvailable;
        }
    }
}
