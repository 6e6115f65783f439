/*
 * Root Messages element. The list has no wrapper, so each item is a direct Message child.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OceanSync.Core.DTOs.OceanNext;

[XmlRoot(ElementName = "Messages")]
public class Messages
{

    [XmlElement(ElementName = "Message")]
    public List<Message> Message { get; set; }
}
