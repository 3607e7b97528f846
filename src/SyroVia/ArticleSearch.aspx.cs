/*
 * Serves a JSON list of articles linked to a product, for callers that send the shared search
 * token. OnLoad checks the ast token, runs one of three queries depending on which of pid (SKU)
 * and mid (model number) are given, and turns the rows into article listings. Each listing is
 * resolved to its article and website records to build a full link, and the items are joined by
 * hand into an articles array written to feed. Plain-text messages replace the JSON when the token
 * fails or neither parameter is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web;
using Elsavel.Data;
using Elsavel;

namespace SyroVia
{
 public class ArticleSearch : Page
 {
 /// <summary>
 /// Holds the whole response body: the JSON text, a message, or an empty string when a valid query
 /// finds no rows.
 /// </summary>
 protected Literal feed;

 protected override void OnLoad(EventArgs e)
 {
  // All work happens on the first request only; a postback leaves feed as it is.
  if (!IsPostBack)
  {
   base.OnLoad(e);
   Database db = new Database();
   AspNetCache cache = new AspNetCache();
   ILog log = LogFactory.Create();
   // Starts empty so that a valid request whose query finds nothing returns an empty body rather
   // than JSON or a message.
   feed.Text = "";
   string token = ConfigurationManager.AppSettings["SearchApiToken"];
   string token_requestQS = Request.QueryString["ast"].ToStringOrNull();
   string pid = Request.QueryString["pid"].ToStringOrNull();
   string mid = Request.QueryString["mid"].ToStringOrNull();
   List<ArticleListing> articleListing = new List<ArticleListing>();
   
   // A request without ast is rejected before the comparison, so a missing SearchApiToken setting
   // (null) can never be matched.
   if(token_requestQS != null && token_requestQS == token)
   {
    // The four pid/mid conditions below are mutually exclusive, so exactly one runs: SKU only,
    // model only, both, or neither.
    if (pid != null && pid != "" && (mid == null || mid == ""))
    {
     //fetch articles related to SKU
     string query1 = (@"select distinct s.id, s.filename, s.largesubhead, s.largesubhead1, 
s.subtitle, s.date1, s.intdata3, s.intdata7, s.intdata8, s.intdata9,
s.parentwebsite, s.parentwebsiteurl, '' as story, s.startpublishdate,
s.endpublishdate, s.photourl, s.photourl1, s.photourl2, s.photourl3,
s.photocaption, s.photocaption1, s.photo_id, s.person_id, s.byline, s.intdata2, s.intdata4,
s.sponsor_title,0 as sponsor_id, 0 as video_id, s.modifydate, s.fullWidth_promo_url, s.intdata5, s.is_premium_article, s.exclude_from_rss_feed, rg.contentid as genre_id, TotalRowCount = COUNT(*) OVER()	  from vw_ArticleListing s
                        inner join relatedcontent rc on s.id=rc.contentid
                        inner join stories p on p.id = rc.relatedid
inner join relatedcontent rg on s.intdata8=rg.RelatedID and rg.ContentType=138 and rg.SubContentType=3
inner join RelatedContent  rc_act on s.intdata8=rc_act.RelatedID and rc_act.ContentType=138
                        where rc.contenttype=416
                        and p.category=416
                        and p.StringData3 = '{0}' --product identifier SKU").Plug(pid.Replace("'", "''"));
     // The SKU goes inside a quoted SQL literal after each single quote is doubled, so a value
     // like AB'12 stays one literal; distinct keeps one row per article and genre combination.
     articleListing = db.Query(query1).GetTable().ToArticleListings();
    }
    if ((pid == null || pid == "") && (mid != null && mid != ""))
    {
     //fetch articles related to model number 
     string query1 = (@"select distinct s.id, s.filename, s.largesubhead, s.largesubhead1, 
s.subtitle, s.date1, s.intdata3, s.intdata7, s.intdata8, s.intdata9,
s.parentwebsite, s.parentwebsiteurl, '' as story, s.startpublishdate,
s.endpublishdate, s.photourl, s.photourl1, s.photourl2, s.photourl3,
s.photocaption, s.photocaption1, s.photo_id, s.person_id, s.byline, s.intdata2, s.intdata4,
s.sponsor_title,0 as sponsor_id, 0 as video_id, s.modifydate, s.fullWidth_promo_url, s.intdata5, s.is_premium_article, s.exclude_from_rss_feed, rg.contentid as genre_id, TotalRowCount = COUNT(*) OVER()	  from vw_ArticleListing s
                        inner join relatedcontent rc on s.id=rc.contentid
                        inner join stories p on p.id = rc.relatedid
inner join relatedcontent rg on s.intdata8=rg.RelatedID and rg.ContentType=138 and rg.SubContentType=3
inner join RelatedContent  rc_act on s.intdata8=rc_act.RelatedID and rc_act.ContentType=138
                        where rc.contenttype=416
                        and p.category=416
                        and p.StringData4 = '{0}' --product model#  ").Plug(mid.Replace("'", "''"));
     // Same query as the SKU branch, except the product is matched on StringData4 (model number)
     // instead of StringData3.
     articleListing = db.Query(query1).GetTable().ToArticleListings();
    }
    if(pid != null && pid != "" && (mid != null && mid != "")){
     //fetch articles related to SKU and model number
     string query1 = (@"select distinct s.id, s.filename, s.largesubhead, s.largesubhead1, 
s.subtitle, s.date1, s.intdata3, s.intdata7, s.intdata8, s.intdata9,
s.parentwebsite, s.parentwebsiteurl, '' as story, s.startpublishdate,
s.endpublishdate, s.photourl, s.photourl1, s.photourl2, s.photourl3,
s.photocaption, s.photocaption1, s.photo_id, s.person_id, s.byline, s.intdata2, s.intdata4,
s.sponsor_title,0 as sponsor_id, 0 as video_id, s.modifydate, s.fullWidth_promo_url, s.intdata5, s.is_premium_article, s.exclude_from_rss_feed, rg.contentid as genre_id, TotalRowCount = COUNT(*) OVER()	  from vw_ArticleListing s
                        inner join relatedcontent rc on s.id=rc.contentid
                        inner join stories p on p.id = rc.relatedid
inner join relatedcontent rg on s.intdata8=rg.RelatedID and rg.ContentType=138 and rg.SubContentType=3
inner join RelatedContent  rc_act on s.intdata8=rc_act.RelatedID and rc_act.ContentType=138
                        where rc.contenttype=416
                        and p.category=416
                        and p.StringData3 = '{0}' --product identifier SKU
                        and p.StringData4 = '{1}' --product model#  ").Plug(pid.Replace("'", "''"), mid.Replace("'", "''"));
     // Both columns must match on the same product row, so a SKU and model number from different
     // products return no rows.
     articleListing = db.Query(query1).GetTable().ToArticleListings();
    }
    if((pid == null || pid == "") && (mid == null || mid == "")){
        // No query ran, so articleListing is still the empty list and the JSON block below is
        // skipped, leaving this message as the body.
        feed.Text = ("No articles found.  Please request by product identifier or product model number");
    }

    if (articleListing!=null && articleListing.Count > 0)
    {
     // The JSON is built from literal fragments: the opening, then per item an opening brace, the
     // filled field template, a closing brace and maybe a comma, and finally the closing bracket
     // and brace.
     string json_string = @"
                                   {
                                    ""articles"":[";
     string json_string_itm = @"{";
     string json_string_itm1 = @"  ""article-id"":""{4}"",
                                            ""url"":""{0}"",
                                            ""thumbnail"":""{2}"",
                                            ""title"":""{3}"",
                                            ""description"":""{5}"",
                                            ""author"":""{6}"",
                                            ""website"":""{7}""
                                            ";
     string json_string_itm2 = "}";
     string json_string_itm3 = @"
                                    ] }";
     // itmNo counts from 1 so it equals itmCount on the last item; with 3 items, commas follow
     // items 1 and 2 only, keeping the array valid.
     var itmCount = articleListing.Count;
     int itmNo = 1;
     foreach(ArticleListing itm in articleListing)
     {
      // Two lookups per listing: the article record supplies its website id, and that website
      // record supplies the base url and display name.
      DataTable article_data = db.Get(itm.id);
      Articles article = article_data.ToArticles();
      DataTable website_data = db.Get(article.website);
      Website website = website_data.ToWebsite();

      string url = website.url;

      string addl_property1 = "";
      string link = url + FormatEditorialLink(itm);

      if (itmNo != itmCount)
      {
       addl_property1 = ",";
      }
      Helper h = new Helper();
      string thumbnail = h.MissingThumbnailCheck(itm);
      
      json_string += json_string_itm;
      // Placeholders map as {0} link, {2} thumbnail, {3} headline, {4} article id, {5} teaser, {6}
      // byline, {7} website name; the text fields pass through JavaScriptStringEncode so quotes
      // and backslashes are escaped inside the JSON strings.
      json_string += json_string_itm1.Plug(link, itmNo.ToString(), thumbnail, HttpUtility.JavaScriptStringEncode(itm.link_headline.ToNonSpecialCharacters()), itm.id.ToString(), HttpUtility.JavaScriptStringEncode(itm.teaser.ToNonSpecialCharacters()), HttpUtility.JavaScriptStringEncode(itm.byline), HttpUtility.JavaScriptStringEncode(website.display_name_headline));
      json_string += json_string_itm2;
      json_string += addl_property1;
      itmNo += 1;
     }
     json_string += json_string_itm3;

     feed.Text = json_string;
    }
   }
   else
   {
    // Any mismatch, including an absent ast, produces this plain-text message instead of JSON.
    feed.Text = "Token is invalid.  Please try again.";
   }
  }
 }

 /// <summary>
 /// Builds the path part of an article link through Helper; OnLoad puts the website url in front of
 /// it.
 /// </summary>
 protected static string FormatEditorialLink(ArticleListing a)
 {
  Helper h = new Helper();
  return h.GenerateEditorialFriendlyURL(a);
 }
 protected static string FormatByline(ArticleListing a)
 {
  Helper h = new Helper();
  return h.SetUpBylineAndPostedDate(a);
 }
 }
}
