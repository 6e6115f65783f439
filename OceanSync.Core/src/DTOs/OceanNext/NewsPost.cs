/*
 * XML shape of one news post with date, subject and body elements. Its integer ID is an attribute,
 * unlike the Guid ID of Message.
 */
using System;
using System.Xml.Serialization;

namespace OceanSync.Core.DTOs.OceanNext;

[XmlRoot(ElementName = "NewsPost")]
public class NewsPost
{

    [XmlElement(ElementName = "DateTime")]
    public DateTime DateTime { get; set; }

    [XmlElement(ElementName = "Subject")]
    public string Subject { get; set; }

    [XmlElement(ElementName = "Body")]
    public string Body { get; set; }

    [XmlAttribute(AttributeName = "ID")]
    public int ID { get; set; }
}
