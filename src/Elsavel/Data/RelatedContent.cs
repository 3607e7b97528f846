using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>One row of the RelatedContent table: the item RelatedID related to an item, by the row's own id.</summary>
    public class RelatedContent
    {
        public int id { get; set; }
        public int RelatedID { get; set; }
    }

    public static class DataTableExtensionsRelatedContent
    {
        public static List<RelatedContent> ToRelatedContents(this DataTable table)
        {
            var list = new List<RelatedContent>();
            foreach (DataRow row in table.Rows)
                list.Add(new RelatedContent { id = row["ID"].ToInt(), RelatedID = row["RelatedID"].ToInt() });
            return list;
        }
    }
}
