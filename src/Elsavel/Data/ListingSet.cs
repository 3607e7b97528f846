/*
 * Pairs a ListDetails with a list of ArticleListing items; both stay null until set.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class ListingSet
    {
        public Elsavel.Data.ListDetails list_details { get; set; }
        public List<Elsavel.Data.ArticleListing> article_listing { get; set; }
    }
}
