/*
 * Batch upload of exposure log section items together with their excess data.
 */
using OceanSync.Core.Model.ExposureLogs;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class ExposureLogBatchRequest
    {
        public List<SectionItemCloud> SectionItems { get; set; }
        public ExcessDataCloud ExcessData { get; set; }
    }
}
