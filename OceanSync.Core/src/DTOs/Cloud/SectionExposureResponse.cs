/*
 * Result of one section's exposure upload, held as public fields: success flag and error text.
 */
using System;

namespace OceanSync.Core.DTOs.Cloud;

public class SectionExposureResponse
{
    public Guid SectionId;
    public Guid UserId;
    public bool Success;
    public string ErrorMsg;
}
