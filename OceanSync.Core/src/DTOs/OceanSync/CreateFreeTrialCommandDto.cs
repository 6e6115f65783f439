/*
 * Free-trial command payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class CreateFreeTrialCommandDto : BaseSyncDataTransferObject
    {
        public CreateFreeTrialCommandDto() : base()
        {
        }
    }
}
