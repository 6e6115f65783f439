using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data.MyBox;
using OceanSync.DesktopApp.Models.Domain;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.OceanMiscCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.Services
{
    /// <summary>
    /// Implements IEntityStorage without persisting anything: writes report success, bulk loads
    /// report zero and page queries return an empty page, whatever the input.
    /// </summary>
    public class OceanNextEntityStorage : IEntityStorage
    {
        public async Task<bool> Add<T>(T newEntity) where T : class, IEntity
        {
			// Awaiting a completed task keeps the method async without doing any work, so callers
			// always get an already finished task.
			await Task.CompletedTask;
            return true;
        }

        public async Task<bool> Update<T>(T updatedEnttiy) where T : class, IEntity
        {
			await Task.CompletedTask;
            return true;
        }

        public async Task<bool> AddOrUpdate<T, TM>(T newEntity) where T : class, IEntity
        {
			await Task.CompletedTask;
            return true;
		}

        /// <summary>
        /// Returns 0 even for a non-empty sequence, which is never enumerated.
        /// </summary>
        public async Task<int> BulkAdd<T>(IEnumerable<T> newDocuments) where T : class, IEntity
        {
			await Task.CompletedTask;
            return 0;
		}

        public async Task<PagedResult<T>> ViewModelByPageNumber<T>(
                    Expression<Func<T, bool>> predicate,
                    Func<IQueryable<T>, IOrderedQueryable<T>> orderBy,
                    int pageNumber = 1,
                    int pageSize = 100) where T : class, IEntity
        {
			// Predicate, ordering, page number and size are ignored, including zero or negative
			// values.
			await Task.CompletedTask;
			return new PagedResult<T>();
        }

    }
}
