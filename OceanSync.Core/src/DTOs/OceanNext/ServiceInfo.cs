/*
 * XML service availability. The root ServiceInfo holds repeated child elements that are also named
 * ServiceInfo, each one a group with its available-until date and subscription tenure. GroupName
 * is read from each child's ID attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanNext;

[XmlRoot(ElementName = "ServiceInfo")]
public class ServiceInfo
{
    [XmlElement(ElementName = "ServiceInfo")]
    public List<ServiceInfoItem> ServiceInfoItems { get; set; }    
}

public class ServiceInfoItem
{
    [XmlAttribute(AttributeName = "ID")]
    public String GroupName { get; set; }

    [XmlElement(ElementName = "AvailableUntil")]
    public DateTime AvailableUntil { get; set; }

    [XmlElement(ElementName = "SubscriptionTenureType")]
    public SubscriptionTenureType SubscriptionTenureType { get; set; }

}
