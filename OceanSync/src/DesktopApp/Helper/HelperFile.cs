/*
 * Builds a SHA-256 fingerprint of entity data by turning each value into a fixed text or byte form
 * and appending it, with no separators, to one in-memory stream. Callers feed values through
 * HashHelper.AddValue, which picks an encoding by runtime type. Entities are expanded by
 * reflection into their hashable properties, sorted by column name, and SessionMeas or
 * SessionTemplate entities then add their children in ListOrder. BinaryWriterExt makes strings go
 * out as raw UTF-8 bytes. CalculateHash covers everything written since construction or the last
 * Reset.
 */
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

using OceanSync.Core.Data.MyBox;
using OceanSync.Core.Data.MyBox.Attributes;

namespace OceanSync.DesktopApp.Helper;

/// <summary>
/// Pairs a property value with its sort key: ColumnName is the ColumnName attribute's name when
/// present, otherwise the property name.
/// </summary>
public struct EntityProperty
{
    public string EntityName { get; set; }
    public string ColumnName { get; set; }
    public object Value { get; set; }
}

public class BinaryWriterExt : BinaryWriter
{
    public BinaryWriterExt(Stream output) : base(output)
    {
    }

    /// <summary>
    /// Unlike the base BinaryWriter, this writes no length prefix, so "AB" adds only the two bytes
    /// 0x41 0x42 to the stream.
    /// </summary>
    public override void Write(string value)
    {
        var b = Encoding.UTF8.GetBytes(value);
        base.Write(b);
    }

    public override void Write(byte[] value)
    {
        base.Write(value);
    }
}

public class HashHelper : IDisposable
{
    private MemoryStream _ms = null;
    private BinaryWriter _wr = null;

    public HashHelper()
    {
        _ms = new MemoryStream();
        _wr = new BinaryWriterExt(_ms);
    }

    /// <summary>
    /// Swaps in a fresh stream so the next hash covers only values added after this call.
    /// </summary>
    public void Reset()
    {
        _ms.Dispose();
        _wr.Dispose();

        _ms = new MemoryStream();
        _wr = new BinaryWriterExt(_ms);
    }

    public string CalculateHash()
    {
        var bytes = _ms.ToArray();
        using var sha256 = SHA256.Create();
        var hash = sha256.ComputeHash(bytes);
        // The result is always 64 lowercase hex characters.
        return Convert.ToHexString(hash).ToLower();
    }

    public void AddValue(object value)
    {
        switch (value)
        {
            case IEntity entity:
                AddEntity(entity);
                break;
            case bool boolValue:
                _wr.Write(boolValue ? "T" : "F");
                break;
            // Fixed-width hex: 255 gives "000000FF" and -1 gives "FFFFFFFF".
            case int intValue:
                _wr.Write(intValue.ToString("X8"));
                break;
            // 1.5 gives "1.50000000000000E+000"; the invariant culture keeps the same decimal
            // point on every machine.
            case double doubleValue:
                _wr.Write(doubleValue.ToString("E14", CultureInfo.InvariantCulture));
                break;
            case float floatValue:
                _wr.Write(floatValue.ToString("E", CultureInfo.InvariantCulture));
                break;
            case DateTime dateTimeValue:
                _wr.Write(dateTimeValue.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture));
                break;
            case string stringValue:
                _wr.Write(stringValue);
                break;
            case Guid guidValue:
                _wr.Write("{" + guidValue.ToString().ToUpper() + "}");
                break;
            case byte[] byteArrayValue:
                _wr.Write(byteArrayValue);
                break;
            // A null value also lands here, because it matches no type pattern.
            default:
                throw new Exception("Unknown Type!!");
        }
    }

    private void AddEntity(object entity)
    {
        foreach (var prop in GetSortedProperties(entity.GetType().GetProperties().ToList(), entity))
        {
            AddValue(prop.Value);
        }

        // These are exact type checks, so a subclass of either type adds no children.
        if (entity.GetType() == typeof(SessionMeas))
        {
            foreach (var sessionMeasChild in ((SessionMeas)entity).SessionMeasChildren.OrderBy(x => x.ListOrder))
            {
                AddEntity(sessionMeasChild);
            }
        }
        else if (entity.GetType() == typeof(SessionTemplate))
        {
            foreach (var sessionTemplateChild in ((SessionTemplate)entity).SessionTemplateChildren.OrderBy(x => x.ListOrder))
            {
                AddEntity(sessionTemplateChild);
            }
        }
    }

    private static List<EntityProperty> GetSortedProperties(List<PropertyInfo> properties, object entity)
    {
        var results = new List<EntityProperty>();
        foreach (var itm in properties)
        {
            var customAttributes = itm.GetCustomAttributes(true).ToList();
            // Properties marked OmitFromHash contribute nothing to the hash.
            if (customAttributes.Find(x => x.GetType() == typeof(OmitFromHashAttribute)) == null)
            {
                var isUtf16 = customAttributes.Find(x => x.GetType() == typeof(IsUTF16Attribute));
                var columnName = (ColumnNameAttribute)customAttributes.Find(x => x.GetType() == typeof(ColumnNameAttribute));
                var value = entity.GetType().GetProperty(itm.Name)?.GetValue(entity, null);
                // Null values and empty strings are both left out, so a property set to "" hashes
                // the same as one that is null.
                if (value != null && !(value is string && (string)value == ""))
                {
                    if (isUtf16 != null)
                    {
                        // Strings marked IsUTF16 are hashed as UTF-16 little-endian bytes instead
                        // of UTF-8; the cast throws if the property is not a string.
                        value = Encoding.Unicode.GetBytes((string)value);
                    }

                    var prop = new EntityProperty { EntityName = itm.Name, ColumnName = columnName?.Name ?? itm.Name, Value = value };
                    results.Add(prop);
                }
            }
        }

        // Sorting by column name makes the byte order independent of the order reflection returns
        // properties, which the runtime does not guarantee.
        return results.OrderBy(x => x.ColumnName, StringComparer.InvariantCulture).ToList();
    }

    public void Dispose()
    {
        _ms.Dispose();
        _wr.Dispose();
    }
}
