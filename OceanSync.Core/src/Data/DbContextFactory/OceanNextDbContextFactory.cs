/*
 * Implements the context factory for OceanNextDbContext by reusing one injected options instance
 * for every context it creates.
 */
using Microsoft.EntityFrameworkCore;

namespace OceanSync.Core.Data.DbContextFactory
{
    public class OceanNextDbContextFactory : ICustomDbContextFactory<OceanNextDbContext>
    {
        readonly DbContextOptions<OceanNextDbContext> _dbContextOptions;

        public OceanNextDbContextFactory(DbContextOptions<OceanNextDbContext> dbContextOptions)
        {
            _dbContextOptions = dbContextOptions;
        }

        public OceanNextDbContext CreateDbContext()
        {
            // Each call builds a new, untracked context, so the caller owns it and must dispose
            // it.
            return new OceanNextDbContext(_dbContextOptions);
        }
    }
}
