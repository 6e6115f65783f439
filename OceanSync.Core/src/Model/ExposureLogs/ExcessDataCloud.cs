/*
 * Plain data holder with a single settable SqlFile string.
 */
namespace OceanSync.Core.Model.ExposureLogs;

public class ExcessDataCloud
{
    public string SqlFile { get; set; }
}
