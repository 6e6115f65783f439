/*
 * Root NewsPosts element that holds NewsPost children directly, with no list wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OceanSync.Core.DTOs.OceanNext;

[XmlRoot(ElementName = "NewsPosts")]
public class NewsPosts
{

    [XmlElement(ElementName = "NewsPost")]
    public List<NewsPost> NewsPost { get; set; }
}
