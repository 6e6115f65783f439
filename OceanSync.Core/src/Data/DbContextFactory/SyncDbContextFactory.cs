/*
 * Implements the context factory for SyncDbContext, holding one options instance shared by every
 * context it creates.
 */
using Microsoft.EntityFrameworkCore;

namespace OceanSync.Core.Data.DbContextFactory
{
    public class SyncDbContextFactory : ICustomDbContextFactory<SyncDbContext>
    {
        readonly DbContextOptions<SyncDbContext> _dbContextOptions;

        public SyncDbContextFactory(DbContextOptions<SyncDbContext> dbContextOptions)
        {
            _dbContextOptions = dbContextOptions;
        }

        public SyncDbContext CreateDbContext()
        {
            // Nothing is cached here, so each caller gets its own context and must dispose it.
            return new SyncDbContext(_dbContextOptions);
        }
    }
}
