/*
 * Deletes aged rows from the sync database. One method removes completed queue items past an age
 * limit, logging each before deletion. The other removes telemetry rows past an age limit, then
 * trims the rest to a row cap, oldest first. Each step saves its changes before the next runs.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;

namespace OceanSync.DesktopApp.Models.Services;

public class SyncQueueCleaner
{
    private readonly SyncDbContext _dbContext;
    private readonly ILogger<SyncQueueCleaner> _logger;

    public SyncQueueCleaner(SyncDbContext dbContext, ILogger<SyncQueueCleaner> logger)
    {
        _dbContext = dbContext;
        _logger = logger;
    }
    
    public async Task CleanCompletedItemsAfterDays(int days)
    {
        // With days = 30, the cutoff is now minus 30 days in UTC, and rows stamped at or before it
        // are removed. With days = 0, everything completed up to now is removed.
        var dateDaysAgo = System.DateTime.UtcNow.AddDays(-days);
            
        // This list is loaded untracked and used only for logging; the delete below runs its own
        // query so the entities are tracked for removal.
        var removedList = _dbContext.CompletedItem.AsNoTracking()
            .Where(x=>x.Completed<= dateDaysAgo).ToList();

        if (removedList.Any())
        {
            foreach (var item in removedList)
            {
                _logger.LogInformation("Removed {Id}, with DateTime {DateTime}", item.CommandId, item.Completed);
            }
        }
            
        _dbContext.RemoveRange(_dbContext.CompletedItem.Where(x=>x.Completed<= dateDaysAgo));

        await _dbContext.SaveChangesAsync();
    }
    
    public async Task CleanTelemetricsData(int days, int rows)
    {
        var dateDaysAgo = System.DateTime.UtcNow.AddDays(-days);
            
        _dbContext.RemoveRange(_dbContext.TelemetricsData.Where(x=>x.CreatedAt<= dateDaysAgo));
        await _dbContext.SaveChangesAsync();


        // The count is taken after the age deletion is saved, so only the remaining rows are
        // weighed against the cap.
        var currentCount = _dbContext.TelemetricsData.Count();
        if (currentCount <= rows)
            return;

 
        
        // With 1200 rows and a 1000-row cap, the 200 oldest rows are removed.
        var oldestRows = _dbContext.TelemetricsData.OrderBy(x => x.CreatedAt).Take(currentCount - rows);
        _dbContext.TelemetricsData.RemoveRange(oldestRows);
        _dbContext.SaveChanges();
    }
}
