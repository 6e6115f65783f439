/*
 * Gateway to the server API and the local caches. Most methods are thin pass-throughs: they get or
 * post JSON at a fixed relative path through the HTTP service with the caller's correlation id, or
 * they delegate to local storage. The three cache-update methods combine both. Each reads a
 * per-command last-sync manifest from storage, fetches only what changed since then, stores it,
 * and advances the manifest to the newest timestamp seen. The message and notification caches are
 * first cleared through EF Core if any row has an empty recipient. MyBox pull methods build their
 * query strings with HttpUtility, so the values are URL-encoded.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using OceanSync.Core.Data;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.MyBox;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace OceanSync.DesktopApp.Models.Repositories
{
    public class Repository : IRepository
    {
        private IHttpService _httpService;
        private IStorage _localStorage;
        private IAuthService _authService;
        /// <summary>
        /// Used only for the recipient checks and cache resets; all other local storage goes
        /// through _localStorage.
        /// </summary>
        private readonly SyncDbContext _dbContext;
        /// <summary>
        /// Read only for the MyBox:MyBoxPullCount page size used in SyncMyBoxPullEntitiesAsync.
        /// </summary>
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Only stores the dependencies; no request or storage call happens until a method runs.
        /// </summary>
        public Repository(IHttpService httpService,
            IStorage localStorage, IAuthService authService,
            SyncDbContext dbContext,
            IConfiguration configuration)
        {
            _httpService = httpService;
            _localStorage = localStorage;
            _authService = authService;
            _dbContext = dbContext;
            _configuration = configuration;
        }

        public async Task<UserModelResponse?> GetUserInfo(string correlationId)
        {
            // The result type is nullable, so callers can receive null instead of a user.
            return await _httpService.GetAsJsonAsync<UserModelResponse?>(
                "/api/users/current",
                correlationId
            );
        }

        public async Task<List<SectionExposureResponse>> SendExposureLogs(ExposureLogBatchRequest batch, string correlationId)
        {
            // Posts the whole exposure-log batch in one request and returns the list the server
            // sends back.
            return await _httpService.PostAsJsonAsync<List<SectionExposureResponse>>(
                "/api/displaylogsbatch",
                batch,
                correlationId
            );
        }

        /// <summary>
        /// Gets all messages that are sent to user after the last modified, not deleted
        /// </summary>
        public List<CloudMessage> GetMessages(bool onlyUnread, int count, DateTime? lastModified, List<CloudMessageCategory> messageCategories)
        {
            // The arguments are passed in a different order than this method takes them:
            // lastModified and the categories first, then count and onlyUnread.
            return _localStorage.GetMessages(lastModified, messageCategories, count, onlyUnread);
        }

        /// <summary>
        /// Gets the locally cached approved news that are modified last time after the provided date.
        /// </summary>
        public List<CloudNews> GetNews(DateTime? lastModified)
        {
            // Reads only the local news cache, which UpdateLocalNewsCache fills from the server.
            return _localStorage.GetNews(lastModified);
        }

        public List<CloudSyncNotification> GetCloudSyncNotifications(DateTime? createdAfter)
        {
            // Reads only the local notification cache, which
            // UpdateLocalCloudSyncNotificationsCache fills from the server.
            return _localStorage.GetCloudSyncNotifications(createdAfter);
        }

        public async Task<int> SendGuiDevice(GuiDeviceRequest guiDevice, string correlationId)
        {
            // Posts the GUI device and returns the integer that the server sends back.
            return await _httpService.PostAsJsonAsync<int>(
                "/api/guidevices",
                guiDevice,
                correlationId
                );
        }

        public async Task<MeterModelResponseDTO> SendMeterInfo(MeterModel meter, string correlationId)
        {
            // Uses PUT, with the meter's serial number as the last path segment.
            return await _httpService.PutAsJsonAsync<MeterModelResponseDTO>(
                $"/api/meters/{meter.SerialNumber}",
                meter,
                correlationId
                );
        }

        public async Task<int> SendSupportFile(SupportFileRequest supportFileRequest, string correlationId)
        {
            // Posts the support file request and returns the integer result.
            return await _httpService.PostAsJsonAsync<int>(
                "/api/errorreport",
                supportFileRequest,
                correlationId);
        }

        public async Task<GetCloudSyncInfoResponse> GetCloudSyncInfo(string correlationId)
        {
            // Fetches sync information; unlike the MyBox calls, it sends no query parameters.
            return await _httpService.GetAsJsonAsync<GetCloudSyncInfoResponse>(
                $"/api/sync/cloudsyncinfo",
                correlationId
            );
        }

        public async Task UpdateLocalMessagesCache(string correlationId)
        {
            // A cached row with an empty recipient means the cache holds messages not tied to a
            // user, so the whole table is dropped and its manifest reset to refetch everything.
            if (await _dbContext.CacheMessages.AnyAsync(x => x.RecipientId == Guid.Empty))
            {
                // Every cached message is loaded so it can be removed. Saving happens before the
                // manifest reset, so a failed save leaves the old manifest in place.
                _dbContext.CacheMessages.RemoveRange(await _dbContext.CacheMessages.ToListAsync());
                await _dbContext.SaveChangesAsync();
                _localStorage.UpdateLastSyncCacheManifest(CommandType.FETCHMESSAGES, DateTime.MinValue);
            }

            // Read after any reset, so the fetch below starts from the reset value when the cache
            // was cleared.
            var lastSync = _localStorage.GetLastSyncCacheManifest(CommandType.FETCHMESSAGES);

            // onlyUnread is false, so read and unread messages modified after lastSync are both
            // fetched.
            var messages = await GetCloudMessages(false, lastSync, correlationId);

            if (!messages.Any())
            {
                // With nothing new, the manifest stays unchanged and the next call asks again from
                // the same point.
                return;
            }

            // Takes the later of lastSync and the newest message time, so the manifest never moves
            // backwards. For example, lastSync 10:00 with a newest message at 09:58 keeps 10:00.
            var lastModified = new[] { lastSync, messages.Max(x => x.LastModified) }.Max();

            // Info messages are cached as System. The loop changes the message objects themselves,
            // so AddMessages below stores them with the new category.
            var infoMessages = messages.Where(cloudMessage => cloudMessage.Category == CloudMessageCategory.Info);

            foreach (var infoMessage in infoMessages)
            {
                infoMessage.Category = CloudMessageCategory.System;
            }

            // Messages are stored before the manifest advances, so a failure in AddMessages leaves
            // the old manifest and the same range is fetched again.
            _localStorage.AddMessages(messages);
            _localStorage.UpdateLastSyncCacheManifest(CommandType.FETCHMESSAGES, lastModified);
        }

        public async Task UpdateLocalCloudSyncNotificationsCache(string? correlationId = null)
        {
            // Same reset rule as messages: any notification without a recipient clears the whole
            // notification cache and resets its manifest.
            if (await _dbContext.CacheCloudSyncNotifications.AnyAsync(x => x.RecipientId == Guid.Empty))
            {
                _dbContext.CacheCloudSyncNotifications.RemoveRange(await _dbContext.CacheCloudSyncNotifications.ToListAsync());
                await _dbContext.SaveChangesAsync();
                _localStorage.UpdateLastSyncCacheManifest(CommandType.FETCHCLOUDSYNCNOTIFICATIONS, DateTime.MinValue);
            }

            // Notifications are tracked by creation time rather than by last modification.
            var lastSync = _localStorage.GetLastSyncCacheManifest(CommandType.FETCHCLOUDSYNCNOTIFICATIONS);
            var cloudSyncNotifications = await GetCloudSyncNotifications(lastSync, correlationId);
            if (!cloudSyncNotifications.Any())
            {
                return;
            }

            // Same rule as for messages: the manifest keeps the later of lastSync and the newest
            // CreatedDateTime.
            var lastModified = new[]
            {
                lastSync,
                cloudSyncNotifications.Max(x => x.CreatedDateTime),
            }.Max();

            // Notifications are stored before the manifest is updated, for the same retry reason
            // as messages.
            _localStorage.AddCloudSyncNotifications(cloudSyncNotifications);
            _localStorage.UpdateLastSyncCacheManifest(CommandType.FETCHCLOUDSYNCNOTIFICATIONS, lastModified);
        }

        private async Task<List<CloudMessage>> GetCloudMessages(bool onlyUnread, DateTime? lastModified, string correlationId)
        {
            // Both callers in this class pass the stored manifest value, so .Value reads a
            // DateTime that is present.
            return await _httpService.GetAsJsonAsync<List<CloudMessage>>(
                $"/api/v2/messages?OnlyUnread={onlyUnread}&lastModified={lastModified.Value.ToStringWithMs()}",
                correlationId
            );
        }

        private async Task<List<CloudSyncNotification>> GetCloudSyncNotifications(DateTime? createdAfter, string? correlationId)
        {
            // Same pattern as messages, but the filter parameter is createdAfter.
            return await _httpService.GetAsJsonAsync<List<CloudSyncNotification>>(
                $"/api/syncnotifications?createdAfter={createdAfter.Value.ToStringWithMs()}",
                correlationId
            );
        }

        public async Task UpdateLocalNewsCache(string correlationId)
        {
            // News has no recipient reset step; it always continues from the stored manifest.
            var lastSync = _localStorage.GetLastSyncCacheManifest(CommandType.FETCHNEWS);

            // The cutoff is sent as DateTime ticks in the path, unlike the formatted query values
            // used for messages and notifications.
            var news = await GetCloudNewsAfterLastModified(lastSync, correlationId);

            if (!news.Any())
                return; //We are not doing anything as there are no news available

            // The manifest keeps the later of lastSync and the newest news LastModified.
            var lastModified = new[] { lastSync, news.Max(x => x.LastModified) }.Max();

            _localStorage.AddNews(news);
            _localStorage.UpdateLastSyncCacheManifest(CommandType.FETCHNEWS, lastModified);
        }

        /// <summary>
        /// Gets the news from cloud that are modified last time after the provided date.
        /// </summary>
        private async Task<List<CloudNews>> GetCloudNewsAfterLastModified(
            DateTime afterLastModified,
            string correlationId)
        {
            // Ticks count 100-nanosecond units, so DateTime.MinValue is sent as 0 and each second
            // adds 10000000.
            var requestEndpoint = $"/api/newshtml/modifiedafter/{afterLastModified.Ticks}";

            return await _httpService.GetAsJsonAsync<List<CloudNews>>(
                requestEndpoint,
                correlationId);
        }

        public async Task<WaveformResponse> UploadWaveform(
            Waveform waveform,
            string correlationId)
        {
            // Uploads a single waveform and returns the server's response for it.
            return await _httpService.PostAsJsonAsync<WaveformResponse>(
                "/api/displaylogs/waveforms",
                waveform,
                correlationId
            );
        }
        public async Task<TelemetricsDataResponse> UploadTelemetricsData(
            List<TelemetricDataRequest> telemetricsData,
            string correlationId
        )
        {
            // Sends the whole list of telemetry records in one POST.
            return await _httpService.PostAsJsonAsync<TelemetricsDataResponse>(
                 "/api/users/telemetricsdata",
                 telemetricsData,
                 correlationId
            );
        }

        /// <summary>
        /// Only queues the waveforms in local storage; GetQueuedWaveforms returns them and
        /// DeQueueWaveform removes one.
        /// </summary>
        public void AddWaveformsToUploadQueue(List<Waveform> waveforms)
        {
            _localStorage.AddWaveforms(waveforms);
        }

        public async Task<List<Waveform>> GetQueuedWaveforms()
        {
            return await _localStorage.GetQueuedWaveforms();
        }

        public async Task<List<TelemetricData>> GetTelemetricsData()
        {
            // Returns the telemetry rows held locally; DeQueueTelemetricsData removes them by id.
            return await _localStorage.GetTelemetricsData();
        }

        public async Task DeQueueWaveform(Waveform waveform)
        {
            // Removes the given waveform from the local upload queue.
            await _localStorage.DeQueueWaveform(waveform);
        }
        public async Task DeQueueTelemetricsData(List<int> idsToRemove)
        {
            // Removes the telemetry rows whose ids are listed; the work is delegated to local
            // storage.
            await _localStorage.DeQueueTelemetricsData(idsToRemove);
        }

        public async Task<SetSettingsResponseDto?> SendSettings(SetSettingsRequest settingsRequest, string correlationId)
        {
            // Uses the same path as GetSettings: POST writes the settings and GET reads them.
            return await _httpService.PostAsJsonAsync<SetSettingsResponseDto>(
                $"/api/users/settings",
                settingsRequest,
                correlationId);
        }

        public async Task<GetSettingsResponseDto?> GetSettings(string correlationId)
        {
            return await _httpService.GetAsJsonAsync<GetSettingsResponseDto>(
                $"/api/users/settings",
                correlationId);
        }

        public async Task<List<EntityPushResponse>> SyncMyBoxPushEntityAsync(List<EntityPushRequest> entityPushRequests, string correlationId)
        {
            // Sends every entity push request in one POST and returns the server's results as a
            // list.
            return await _httpService.PostAsJsonAsync<List<EntityPushResponse>>($"/api/sync/saveentities", entityPushRequests, correlationId);
        }

        public async Task<EntityShareResponse?> SyncMyBoxShareEntityAsync(EntityShareRequest entityShareRequest, string correlationId)
        {
            // Posts a share request; the result type is nullable.
            return await _httpService.PostAsJsonAsync<EntityShareResponse?>($"/api/mybox/shares/request", entityShareRequest, correlationId);
        }

        public async Task<MyBoxSyncResponse<T>> SyncMyBoxPullEntitiesAsync<T>(int lastSyncedIndex, int lastSharedIndex, EntityType entityType, Guid deviceFingerprint, int apiVersion, bool forcePull, string correlationId, bool onlyModified = false) where T : IEntity
        {
            // ParseQueryString on an empty string gives a collection whose ToString URL-encodes
            // the pairs and joins them with &, for example
            // lastSyncedIndex=10&lastSharedIndex=3&count=50.
            NameValueCollection queryParameters = HttpUtility.ParseQueryString(string.Empty);
            queryParameters["lastSyncedIndex"] = lastSyncedIndex.ToString();
            queryParameters["lastSharedIndex"] = lastSharedIndex.ToString();
            // The page size comes from MyBox:MyBoxPullCount; GetValue<int> yields 0 when the key
            // is absent.
            queryParameters["count"] = _configuration.GetSection("MyBox").GetValue<int>("MyBoxPullCount").ToString();
            queryParameters["entityType"] = entityType.ToString();
            queryParameters["deviceFingerprint"] = deviceFingerprint.ToString();
            // bool.ToString gives "True" or "False" with a capital first letter, and that is the
            // form sent in the query.
            queryParameters["forcePull"] = forcePull.ToString();
            queryParameters["onlyModified"] = onlyModified.ToString();
            queryParameters["apiVersion"] = apiVersion.ToString();
            // The encoded query is appended after "?" on the list-entities path.
            return await _httpService.GetAsJsonAsync<MyBoxSyncResponse<T>>($"/api/sync/listentities?{queryParameters.ToString()}", correlationId);
        }

        public async Task<TrustedUsersResponse?> SyncTrustedUsersAsync(int lastSyncedIndex, string correlationId)
        {
            // The query is built the same way as in the entity pull, but with the sync index as
            // its only value.
            NameValueCollection queryParameters = HttpUtility.ParseQueryString(string.Empty);
            queryParameters["lastSyncedIndex"] = lastSyncedIndex.ToString();

            return await _httpService.GetAsJsonAsync<TrustedUsersResponse?>($"/api/sync/trustedusers?{queryParameters.ToString()}", correlationId);
        }

        public async Task<List<SharedRow>> GetSharedRowsAsync(int lastSyncedIndex, int apiVersion, string correlationId)
        {
            NameValueCollection queryParameters = HttpUtility.ParseQueryString(string.Empty);
            queryParameters["lastSyncedIndex"] = lastSyncedIndex.ToString();
            // Shares are requested from the given index, tagged with the client's API version.
            queryParameters["apiVersion"] = apiVersion.ToString();

            return await _httpService.GetAsJsonAsync<List<SharedRow>>($"/api/sync/shares?{queryParameters.ToString()}", correlationId);
        }

        public async Task<MyBoxDeviceActivationResponseDto> MyBoxDeviceActivation(
            MyBoxDeviceActivationRequest myBoxDeviceActivationRequest,
            string correlationId)
        {
            // Posts the activation request and returns the server's activation result.
            return await _httpService.PostAsJsonAsync<MyBoxDeviceActivationResponseDto>(
                $"/api/sync/myboxdeviceactivation",
                myBoxDeviceActivationRequest,
                correlationId
                );
        }

        public async Task<MyBoxDeviceActivationStatusResponseDto> MyBoxDeviceActivationStatus(
            MyBoxDeviceActivationStatusRequest request,
            string correlationId)
        {
            // The fingerprint is read from the request and sent as a query value in a GET.
            return await _httpService.GetAsJsonAsync<MyBoxDeviceActivationStatusResponseDto>(
                $"/api/sync/myboxdeviceactivationstatus?fingerPrint={request.FingerPrint}",
                correlationId
                );
        }

        public async Task<MyBoxRestartResponse?> MyBoxRestart(
            MyBoxRestartRequest request,
            string correlationId)
        {
            // Posts the restart request; the result type is nullable.
            return await _httpService.PostAsJsonAsync<MyBoxRestartResponse>(
                $"/api/sync/myboxrestart",
                request,
                correlationId
                );
        }

        public async Task<TrustUserResponse?> TrustUser(
            TrustUserRequest request,
            string correlationId)
        {
            // Posts the trust change and returns the server's response.
            return await _httpService.PostAsJsonAsync<TrustUserResponse>(
                $"/api/sync/updateusertrust",
                request,
                correlationId
                );
        }

        public async Task<ReadMessageResponseDto?> SetReadMessage(ReadMessageRequest request, string correlationId)
        {
            // Marks a message as read on the server; the local cache is not touched here.
            return await _httpService.PostAsJsonAsync<ReadMessageResponseDto>(
                "/api/messages/readmessage",
                request,
                correlationId);
        }

        public async Task<DeleteMessageResponseDto?> SetDeleteMessage(DeleteMessageRequest request, string correlationId)
        {
            // Deletes a message on the server; the local cache is not touched here.
            return await _httpService.PostAsJsonAsync<DeleteMessageResponseDto>(
                "/api/messages/deletemessage",
                request,
                correlationId);
        }

        public async Task<SubscriptionDetailsResponseDto?> CreateFreeTrial(string correlationId)
        {
            return await _httpService.PostAsJsonAsync<SubscriptionDetailsResponseDto>("/api/subscriptions/createfreetrial", correlationId, null);
        }
    }
}
