using System;

namespace OceanSync.Core.Data.MyBox.Attributes;

/// <summary>
/// Leaves the property out of the entity content hash.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class OmitFromHashAttribute : Attribute
{
}
