/*
 * Lists products from an import table. OnLoad queries the table in OrderBy order, converts the
 * rows to AcademyProduct items and binds them to a repeater. For each item, the ItemDataBound
 * handler writes star-rating markup and a dollars-and-cents price into the item's literals,
 * working from the decimal text of rating and EDLP.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

using System.Data.Odbc;

using Elsavel.Data;
using Elsavel;

namespace SyroVia
{
    public class AcadamyHTML : BasePage
    {
        protected Repeater AcademyHtmlRepeater;

        protected override void OnLoad(EventArgs e)
        {


            base.OnLoad(e);

            Database db = new Elsavel.Data.Database();
            string sql = @"SELECT distinct [OrderBy] ,[BRAND]      ,[STYLE_DESCRIPTION]      ,[EDLP]      ,[Links]      ,[Image]      ,[Rating]	  ,[NumberofRatings] FROM [elrenor_magazine_test].[dbo].[DW_Academy_Import_v5$] order by orderby";
            var productTable = db.Query(sql).GetTable();

            AcademyHtmlRepeater.DataSource = productTable.ToAcademyProducts();
            AcademyHtmlRepeater.DataBind();

        }

        protected void academyhtml_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.AcademyProduct row = (Elsavel.Data.AcademyProduct)e.Item.DataItem;

            string rating = row.rating.ToString();
            // The rating's text is split at the decimal point: the whole part is the number of
            // filled stars, and nonzero digits after the point add one half star. Example: 3.5
            // gives 3 filled stars and 1 half star.
            string[] arrRating = rating.Split('.');
            int ratingStarsNum = int.Parse(arrRating[0]);
            int ratingStarsHalfNum = 0;

            if (arrRating.Length > 1)
            {
                ratingStarsHalfNum = int.Parse(arrRating[1]);
            }

            // The raw rating is also written into an HTML comment ahead of the stars.
            string ratingLiteralText = "<!-- {0} -->".Plug(row.rating.ToString());
            int starsPrinted = 0;

            //Prints filled stars
            for (int i = 0; i < ratingStarsNum; i++)
            {
                starsPrinted++;
                ratingLiteralText += "<span class=\"icon-star\"></span><!-- starsprinted: {0} -->".Plug(starsPrinted);
            }

            if (ratingStarsHalfNum > 0)
            {
                starsPrinted++;
                ratingLiteralText += "<span class=\"icon-star-half\"></span><!-- starsprinted: {0} -->".Plug(starsPrinted);
            }

            //Prints empty stars
            int emptyStars = 5 - ratingStarsNum;
            int startToSubStract = 0;
            if (ratingStarsHalfNum > 0)
            {
                startToSubStract = 1;
            }

            if (emptyStars > 0)
            {
                emptyStars = emptyStars - startToSubStract;
            }

            for (int i = 0; i < emptyStars; i++)
            {
                starsPrinted++;
                ratingLiteralText += "<span class=\"icon-star-empty\"></span><!-- starsprinted: {0} -->".Plug(starsPrinted);
            }
            
            ((Literal)e.Item.FindControl("ratingLiteral")).Text = ratingLiteralText;

            string deals = row.EDLP.ToString();
            string[] arrDeals = deals.Split('.');
            int first = int.Parse(arrDeals[0]);
            int last = 0;
            
            if (arrDeals.Length > 1)
            {
                // The cents part is padded on the right, so a single digit means tens. Example:
                // 19.9 gives 90 and shows $19 with superscript 90, while 19.05 gives 5 and shows
                // 05.
                last = int.Parse(arrDeals[1].PadRight(2, '0'));                
            }

            string dealText = "<span class=\"price\"><sup>$</sup>{0}<sup>{1}</sup></span><!-- Price: {2} -->".Plug(first, last.ToString("00"), row.EDLP.ToString());
            ((Literal)e.Item.FindControl("PriceLiteral")).Text = dealText;
        }
}
}
