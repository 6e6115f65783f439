/*
 * Contract for producing a fresh DbContext of type T on demand.
 */
using Microsoft.EntityFrameworkCore;

namespace OceanSync.Core.Data.DbContextFactory
{
    public interface ICustomDbContextFactory<T> 
        where T : DbContext
    {
        T CreateDbContext();
    }
}
