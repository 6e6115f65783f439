/*
 * Holds the entities updated by a sync; the constructor starts the list empty, so callers can add
 * to it without a null check.
 */
using OceanSync.Core.DTOs.OceanNext.Responses;
using System.Collections.Generic;

namespace OceanSync.DesktopApp.Models.MyBox
{
    public class MyBoxSyncDatabaseUpdatedResponse
    {
        public MyBoxSyncDatabaseUpdatedResponse()
        {
            UpdatedEntities = new List<UpdatedEntity>();
        }

        public List<UpdatedEntity> UpdatedEntities { get; set; }
    }
}
