/*
 * XML shape of one message: date, subject, body and read flag as child elements, plus the sender
 * name.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace OceanSync.Core.DTOs.OceanNext;

[XmlRoot(ElementName = "Message")]
public class Message
{

    [XmlElement(ElementName = "DateTime")]
    public DateTime DateTime { get; set; }

    [XmlElement(ElementName = "Subject")]
    public string Subject { get; set; }

    [XmlElement(ElementName = "Body")]
    public string Body { get; set; }

    [XmlElement(ElementName = "Read")]
    public bool Read { get; set; }

    /// <summary>
    /// ID is written as an attribute on the Message element, not as a child element.
    /// </summary>
    [XmlAttribute(AttributeName = "ID")]
    public Guid ID { get; set; }

    //Used when sending message from the cloud
    [XmlElement(ElementName = "SenderName")]
    public string SenderName { get; set; }


}
