/*
 * Resets this device's MyBox state locally and in the cloud. It first checks that the OceanNext
 * database file is valid, that its newest schema version equals the configured
 * CurrentOceanSyncVersion, and that the user is logged in with an OceanNext user. It then clears
 * the DeviceActivated and DeviceFingerprint registry values and asks the MyBox service to restart.
 * Only when the service reports AllEntitiesShredded does it empty every queue table and the
 * SharedRow and CloudUser tables of the main database. The service response is returned as JSON,
 * with AllEntitiesShredded switched to false if that local clean-up fails.
 */
using Microsoft.EntityFrameworkCore;

namespace OceanSync.DesktopApp.Models.SyncCommands;

using System.Threading.Tasks;
using Newtonsoft.Json;
using OceanSync.Models.Helpers;
using Microsoft.Extensions.Logging;
using Interfaces;
using Core.Data;
using Helper;
using Core.Helper;
using Exceptions;
using Core.DTOs.Cloud;
using Microsoft.Extensions.Configuration;

public class MyBoxRestartCommand : BaseSyncCommand
{
    private readonly IAuthService _authService;
    private readonly ILogger<MyBoxRestartCommand> _logger;
    private readonly IMyBoxService _myBoxService;
    private readonly OceanNextQueueDbContext _queueDbContext;
    private readonly OceanNextDbContext _nextDbContext;
    private readonly IConfiguration _config;

    public MyBoxRestartCommand(
        ILogger<MyBoxRestartCommand> logger,
        SyncCommandHelper syncCommandHelper,
        IMyBoxService myBoxService,
        IAuthService authService,
        OceanNextQueueDbContext queueDbContext,
        OceanNextDbContext nextDbContext,
        IConfiguration config) : base(syncCommandHelper)
    {
        _logger = logger;
        _myBoxService = myBoxService;
        _authService = authService;
        _queueDbContext = queueDbContext;
        _nextDbContext = nextDbContext;
        _config = config;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing MyBoxRestartCommand command");

        // Check DataBase file exist
        var oceanNextDbPath = Path.Join(AppDataFolderHelper.GetOceanNextDbFolder(), _config.GetSection("DBNames").GetValue<string>("OceanNextDbName"));
        // A missing or invalid database file stops the command here, before any registry value or
        // cloud state is touched.
        if (!OceanNextDb.OceanNextDbFileValid(oceanNextDbPath))
        {
            throw new FileNotFoundException("OceanNext DB file not exist");
        }

        // Check schema version
        var currentOceanSyncSchemaVersion = _config.GetValue<int>("CurrentOceanSyncVersion");
        // Sorting ascending and taking the last row yields the highest Version. For example, rows
        // 3, 5 and 4 give 5. An empty table yields the type's default, which will not match a
        // configured version other than that default.
        var currentOceanNextSchemaVersion = await _nextDbContext.CurrentVersion.OrderBy(x => x.Version).Select(x => x.Version).LastOrDefaultAsync();
        // The version check runs before the registry reset, so a mismatch leaves the device
        // activation values as they were.
        if (currentOceanSyncSchemaVersion != currentOceanNextSchemaVersion)
        {
            throw new OceanSyncMismatchOceanNext();
        }

        if (!_authService.IsLoggedInWithOceanNextUser())
            throw new NotLoggedInToCloudWithOceanNextUserException();

        // The registry is reset before the cloud call, so the device reads as deactivated even if
        // MyBoxRestart throws afterwards.
        RegistryHelper.WriteIntToOceanSyncRegistry("DeviceActivated", 0);
        RegistryHelper.WriteGuidToOceanSyncRegistry("DeviceFingerprint", Guid.Empty);


        // Collect all parameters and validate
        var requestParams = new MyBoxRestartRequest();

        // Execute command
        var responseData = await _myBoxService.MyBoxRestart(requestParams, CommandId.ToString());

        // Delete From OceanSyncQueue and OceanNext

        if (responseData.AllEntitiesShredded)
        {
            try
            {

                // Each RemoveRange enumerates its DbSet, which loads the rows so they can be
                // marked deleted. Nothing is written until SaveChangesAsync runs below.
                _queueDbContext.SyncManifest.RemoveRange(_queueDbContext.SyncManifest);
                _queueDbContext.Dept.RemoveRange(_queueDbContext.Dept);
                _queueDbContext.Facility.RemoveRange(_queueDbContext.Facility);
                _queueDbContext.Generator.RemoveRange(_queueDbContext.Generator);
                _queueDbContext.ReportTemplate.RemoveRange(_queueDbContext.ReportTemplate);
                _queueDbContext.ReportTemplateFolder.RemoveRange(_queueDbContext.ReportTemplateFolder);
                _queueDbContext.Room.RemoveRange(_queueDbContext.Room);
                _queueDbContext.SessionMeas.RemoveRange(_queueDbContext.SessionMeas);
                _queueDbContext.MeasFolder.RemoveRange(_queueDbContext.MeasFolder);
                _queueDbContext.SessionTemplate.RemoveRange(_queueDbContext.SessionTemplate);
                _queueDbContext.SessionTemplateFolder.RemoveRange(_queueDbContext.SessionTemplateFolder);
                _queueDbContext.Tube.RemoveRange(_queueDbContext.Tube);
                _queueDbContext.UserDefEquipment.RemoveRange(_queueDbContext.UserDefEquipment);
                _queueDbContext.SharedRow.RemoveRange(_queueDbContext.SharedRow);
                _queueDbContext.CloudUser.RemoveRange(_queueDbContext.CloudUser);

                // The queue context is saved on its own, before the main context. If the later
                // save fails, these queue deletions stay committed.
                await _queueDbContext.SaveChangesAsync();



                // Only shared rows and cloud users are removed from the main OceanNext database.
                // Its other tables are kept.
                _nextDbContext.SharedRow.RemoveRange(_nextDbContext.SharedRow);
                _nextDbContext.CloudUser.RemoveRange(_nextDbContext.CloudUser);
                await _nextDbContext.SaveChangesAsync();
            }
            catch (Exception e)
            {
                // Any failure in either save is logged and not rethrown. The caller learns of it
                // only through the AllEntitiesShredded flag.
                _logger.LogError(e, "Failed to Restart Mybox");
                responseData.AllEntitiesShredded = false;
            }
        }
       

        return JsonConvert.SerializeObject(responseData);
    }
}
