/*
 * Wraps a private auto-property holding a list of gallery records.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SyroVia._Generator
{
    public class RecordSet
    {
        private List<WordpressGalleryXML> wpglist { get; set; }
    }
}
