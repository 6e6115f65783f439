using System;

namespace OceanSync.Core.Data.MyBox.Attributes;

/// <summary>
/// Column name used to sort the property in the entity content hash.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ColumnNameAttribute : Attribute
{
	public ColumnNameAttribute(string name)
	{
		Name = name;
	}

	public string Name { get; }
}
