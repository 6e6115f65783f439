/*
 * Uploads exposure logs from a local database file to the cloud as one batch, then acts on the
 * result for each section. Execute checks the login, reads the file path from the request JSON,
 * and loads section items and optional excess SQL through the db manager. It strips the waveform
 * images out of those sections, sends the batch, and then queues only the waveforms of accepted
 * sections. Next it raises one desktop notification per accepted section, logs the rejected ones,
 * runs the db manager's cleanup and disposes it. Extraction must come before sending, because it
 * nulls the image field on the same objects the batch carries.
 */
using System.Diagnostics;
using System.Globalization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Model.ExposureLogs;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class ExposureLogsCommand : BaseSyncCommand
{
    private readonly IConfiguration _configuration;
    private readonly ExposureOceanNextDbManager _exposureDbManager;
    private readonly IAuthService _authService;
    private readonly ILogger<ExposureLogsCommand> _logger;
    /// <summary>
    /// Item types that IsMeter treats as meters; they are matched against the lowercased ItemType,
    /// so every entry must be lowercase.
    /// </summary>
    private readonly string[] MeterTypes = { "piranha", "cobia", "mako", "scatterprobe" };
    private readonly INotificationService _notificationService;
    private readonly IRepository _repository;

    public ExposureLogsCommand(ILogger<ExposureLogsCommand> logger, SyncCommandHelper syncCommandHelper,
        IRepository repository, IAuthService authService, ExposureOceanNextDbManager exposureDbManager,
        INotificationService notificationService, IConfiguration configuration) : base(syncCommandHelper)
    {
        _logger = logger;
        _repository = repository;
        _authService = authService;
        _exposureDbManager = exposureDbManager;
        _notificationService = notificationService;
        _configuration = configuration;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing Put ExposureLogs command");

        // Checks the login before any file or network work, and throws
        // NotLoggedInToCloudWithOceanNextUserException if the user is not signed in.
        EnsureLoggedIn();

        var exposureLogDto = JsonConvert.DeserializeObject<ExposureLogsCommandDto>(CommandRequestDto);
        // Throws FileNotFoundException when the requested path does not exist, before the db
        // manager is given the file.
        EnsureDbFileExists(exposureLogDto);

        _exposureDbManager.AddDbFile(exposureLogDto.Filepath);
        var sectionItems = _exposureDbManager.GetExposuresRequest();
        var excessSql = _exposureDbManager.GetSqlIfExcessData();

        // Copies each PNG out and sets it to null on the section items that the batch below holds
        // by reference, so the sent batch carries no PNG data.
        var waveforms = ExtractWaveforms(sectionItems);

        var exposureLogBatchRequest = CreateExposureLogBatchRequest(sectionItems, excessSql);
        var sectionExposuresResponse =
            await _repository.SendExposureLogs(exposureLogBatchRequest, CommandId.ToString());
        // Splits the results for each section into accepted and rejected section id strings, which
        // later steps match against.
        var exposureResponseData = CollectResultsToResponseData(sectionExposuresResponse);

        // Only waveforms whose section id string appears in Success are queued; waveforms of
        // rejected sections are dropped.
        QueueWaveformsForUpload(waveforms, exposureResponseData.Success);
        AddSyncedSectionsToNotificationService(sectionItems, exposureResponseData);
        LogFailedSections(sectionExposuresResponse);

        CleanUpSync(exposureResponseData);

        _exposureDbManager.Dispose();

        return JsonConvert.SerializeObject(exposureResponseData);
    }

    private ExposureLogBatchRequest CreateExposureLogBatchRequest(List<SectionItemCloud> sectionItems,
        string excessSql)
    {
        // ExcessData is set only when the db manager returned non-null SQL; otherwise it keeps its
        // default.
        var exposureLogBatchRequest = new ExposureLogBatchRequest { SectionItems = sectionItems };
        if (excessSql != null)
            exposureLogBatchRequest.ExcessData = new ExcessDataCloud { SqlFile = excessSql };
        return exposureLogBatchRequest;
    }

    private ExposureLogsCommandResponseData CollectResultsToResponseData(
        List<SectionExposureResponse> sectionExposuresResponse)
    {
        // Both lists hold SectionId.ToString(), because later lookups compare strings. For
        // example, results where section A succeeded and section B failed give Success ["A"] and
        // Failed ["B"].
        return new ExposureLogsCommandResponseData
        {
            Success = sectionExposuresResponse.Where(r => r.Success).Select(r => r.SectionId.ToString()).ToList(),
            Failed = sectionExposuresResponse.Where(r => r.Success == false).Select(r => r.SectionId.ToString())
                .ToList()
        };
    }

    private void CleanUpSync(ExposureLogsCommandResponseData exposureResponseData)
    {
        try
        {
            // Passes true only when no section failed. Copy and delete failures are logged as
            // warnings, so a cleanup problem does not fail a command whose upload has already
            // happened.
            _exposureDbManager.SyncCleanUp(exposureResponseData.Failed.Count == 0);
        }
        catch (ExposureLogFileCopyException fileCopyException)
        {
            _logger.LogWarning(fileCopyException, "Could not copy file");
        }
        catch (ExposureLogFileDeleteException fileDeleteException)
        {
            _logger.LogWarning(fileDeleteException, "Could not delete file");
        }
    }

    private void LogFailedSections(List<SectionExposureResponse> sectionExposuresResponse)
    {
        // Writes one log entry per rejected section, with the error message from the cloud.
        foreach (var sectionExposureResponse in sectionExposuresResponse.Where(r => r.Success == false))
            _logger.LogInformation("Failed to upload exposure log with {SectionId}, {Reason}",
                sectionExposureResponse.SectionId, sectionExposureResponse.ErrorMsg);
    }

    private void AddSyncedSectionsToNotificationService(List<SectionItemCloud> sectionItems,
        ExposureLogsCommandResponseData exposureResponseData)
    {
        foreach (var id in exposureResponseData.Success)
        {
            // Matches each accepted id back to the section that was sent, by comparing SectionId
            // strings.
            var meterProbeItems = sectionItems.FirstOrDefault(x => x.SectionId.ToString() == id)
                .SectionMeterProbeItems;
            var nonMeterItems = new List<SectionMeterProbeItemCloud>();
            SectionMeterProbeItemCloud meterProbeItem = null;
            if (meterProbeItems != null)
            {
                // Only the first meter item is named; the list below leaves out every meter, so
                // any further meters do not appear in the label.
                meterProbeItem = meterProbeItems.FirstOrDefault(IsMeter);
                nonMeterItems = meterProbeItems.Where(m => !IsMeter(m)).ToList();
            }

            var itemTypesString = "";
            if (meterProbeItem != null) itemTypesString = meterProbeItem.ItemName;
            // Example: a meter named M1 and a non-meter named S1 give "M1, S1". With no meter the
            // label starts with the separator, as in ", S1".
            foreach (var meterProbe in nonMeterItems) itemTypesString += ", " + meterProbe.ItemName;

            _notificationService.AddNotification("Log [" + itemTypesString + "]",
                DateTime.Now.ToString(CultureInfo.InvariantCulture) ?? "", Icons.check, () =>
                {
                    // Runs when the notification is clicked, not when it is added, so it reads the
                    // OceanCloud:OceanCloudWeb setting at that moment and opens this section's log
                    // page.
                    var webbUrl = _configuration.GetSection("OceanCloud").GetValue<string>("OceanCloudWeb");
                    var url = webbUrl + "/display-log/item;id=" + id + ";pageSize=20";
                    OpenUrl(url);
                });
        }
    }

    private List<Waveform> ExtractWaveforms(List<SectionItemCloud> sectionItems)
    {
        var temporaryWaveforms = new List<Waveform>();

        // Sections whose SectionExposureItems is null add no waveforms.
        foreach (var sectionItem in sectionItems)
            if (sectionItem.SectionExposureItems != null)
                foreach (var sectionExposureItemCloud in sectionItem.SectionExposureItems)
                {
                    temporaryWaveforms.Add(new Waveform
                    {
                        UserId = sectionItem.UserId,
                        SectionId = sectionItem.SectionId,
                        ExposureId = sectionExposureItemCloud.SectionExposureId,
                        WaveformPNG = sectionExposureItemCloud.WaveformPNG
                    });

                    sectionExposureItemCloud.WaveformPNG = null;
                }

        return temporaryWaveforms;
    }

    private void QueueWaveformsForUpload(List<Waveform> waveforms, List<string> success)
    {
        var waveformsToUpload = new List<Waveform>();
        // Waveforms are kept by matching their SectionId string against the accepted ids.
        foreach (var waveform in waveforms)
            if (success.Contains(waveform.SectionId.ToString()))
                waveformsToUpload.Add(waveform);

        _repository.AddWaveformsToUploadQueue(waveformsToUpload);
    }

    private void EnsureDbFileExists(ExposureLogsCommandDto exposureLogDto)
    {
        if (!File.Exists(exposureLogDto.Filepath))
            throw new FileNotFoundException("Could not found the exposurelogs db file");
    }

    private void EnsureLoggedIn()
    {
        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();
    }

    private bool IsMeter(SectionMeterProbeItemCloud meterProbe)
    {
        // ToLower makes the comparison case-insensitive, so "Mako" counts as a meter; a null
        // ItemType throws here.
        if (MeterTypes.Contains(meterProbe.ItemType.ToLower())) return true;
        return false;
    }

    internal static void OpenUrl(string url)
    {
        // UseShellExecute lets the operating system open the URL with the default handler instead
        // of starting it as an executable.
        Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
    }
}
