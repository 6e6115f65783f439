/*
 * Carries a list of key/value OceanNext settings to be set.
 */
using OceanSync.Core.DTOs.OceanSync;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class SetSettingsRequest
    {
        public List<OceanNextSetting> OceanNextSettings { get; set; }
    }
}
