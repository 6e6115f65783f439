/*
 * Single setting as a string key and a string value.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class OceanNextSetting
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
