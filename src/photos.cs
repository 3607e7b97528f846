/*
 * Holds one page of a photo listing. With [XmlElement], XmlSerializer writes each photo as a
 * repeated <photo> element directly under the root, without a wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class photos
{
    public int page { get; set; }
    public int pages { get; set; }
    public int perpage { get; set; }
    public int total { get; set; }
    public string stat { get; set; }
    [XmlElement]
    public List<photo> photo { get; set; }
    public string STATUSMESSAGE { get; set; }
}

public class photo
{
    public int id { get; set; }
    public string title { get; set; }
    public string thumbnail { get; set; }
    public string hero { get; set; }
}
