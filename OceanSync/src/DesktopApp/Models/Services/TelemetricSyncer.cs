/*
 * Keeps a database queue of exceptions serialized to JSON and later drains it into the log.
 * AddExceptionToQueue stores one item and catches every exception, logging it. When the HTTP
 * service reports a connection, SyncAllTelemetrics logs each stored item at error level and marks
 * it for removal. It saves once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services;

public class TelemetricSyncer : ITelemetricSyncer
{
    private readonly SyncDbContext _dbContext;

    private readonly ILogger<TelemetricSyncer> _logger;
    private readonly int _timeout;
    private readonly IHttpService _httpService;
    private readonly IConfiguration _configuration;

    public TelemetricSyncer(SyncDbContext dbContext, ILogger<TelemetricSyncer> logger, IHttpService httpService, IConfiguration configuration)
    {
        _dbContext = dbContext;
        _logger = logger;
        _configuration = configuration;
        _timeout = _configuration.GetSection("Telemetry").GetValue<int>("TelemetricStartSyncTimeout");
        _httpService = httpService;
    }

    private List<OceanSyncTelemetricItem> GetQueuedTelemetrics()
    {
        return _dbContext.TelemetricItem.ToList();
    }

    public async Task SyncAllTelemetrics()
    {
        // Without a connection nothing is logged or removed, and the items stay for a later call.
        if(!await _httpService.CheckInternetConnection())
            return;
        
        var tel = GetQueuedTelemetrics();
        foreach (var telemetricItem in tel)
        {
            try
            {
                _logger.LogError("Unhandled exception {ExceptionItemJson}", telemetricItem.ExceptionJson);
                
                // Remove only marks the row; the row is deleted by the SaveChangesAsync below. If
                // that save fails, the same items are logged again on the next call.
                _dbContext.TelemetricItem.Remove(telemetricItem);
            }
            catch (Exception e)
            {
                _logger.LogInformation(e, "Could not sync telemetric");
            }
        }

        // This call sits outside any try block, so a failed save reaches the caller.
        await _dbContext.SaveChangesAsync();
    }

    public async Task AddExceptionToQueue(Exception exception)
    {
        try
        {
            var json = JsonConvert.SerializeObject(exception);
            _dbContext.TelemetricItem.Add(new OceanSyncTelemetricItem {ExceptionJson = json});
            var result = await _dbContext.SaveChangesAsync();
            // result is the number of rows written, and the debug entry is written only when the
            // save stored something.
            if (result > 0)
                _logger.LogDebug(exception, "Exception successfully saved to database queue");

        }
        catch (Exception e)
        {
            // Failures are logged and swallowed, so a caller queuing an exception never receives a
            // second one from here.
            _logger.LogInformation(e,"Could not queue exception telemetric to database");
        }
    }
}
