using System;

namespace OceanSync.Core.Data.MyBox.Attributes;

/// <summary>
/// Hashes the string property as UTF-16 bytes instead of UTF-8.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class IsUTF16Attribute : Attribute
{
}
