/*
 * Implements the context factory for OceanNextQueueDbContext, keeping the injected options and
 * handing them to each context it builds.
 */
using Microsoft.EntityFrameworkCore;

namespace OceanSync.Core.Data.DbContextFactory
{
    public class OceanNextQueueDbContextFactory : ICustomDbContextFactory<OceanNextQueueDbContext>
    {
        readonly DbContextOptions<OceanNextQueueDbContext> _dbContextOptions;

        public OceanNextQueueDbContextFactory(DbContextOptions<OceanNextQueueDbContext> dbContextOptions)
        {
            _dbContextOptions = dbContextOptions;
        }

        public OceanNextQueueDbContext CreateDbContext()
        {
            // A new context is returned on every call; the factory keeps no reference, so disposal
            // falls to the caller.
            return new OceanNextQueueDbContext(_dbContextOptions);
        }
    }
}
