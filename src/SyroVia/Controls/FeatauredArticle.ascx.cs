/*
 * Shows or hides one featured article block based on the ArticleListing the host puts in
 * featArticle before load. OnLoad marks the response as publicly cacheable and sets a video CSS
 * suffix. It then switches between the article block and the not-set literal, and looks up the alt
 * text of the article's first related photo. On any error the block is hidden and the error is
 * logged and rethrown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using RestSharp;
using System.Web.Security.AntiXss;
using System.Web.UI.WebControls.Expressions;
using Newtonsoft.Json;

namespace SyroVia.Controls
{
    public partial class FeatauredArticle : BaseUserControl
    {
        /// <summary>
        /// When the host leaves this null or with an id of zero or less, OnLoad shows the not-set
        /// literal instead of the article.
        /// </summary>
        public ArticleListing featArticle = new ArticleListing();
        public string photoAltText;
        public string featArticleVideoCSS
        {
            get;
            set;
        }

        public Pill pill
        {
            get;
            set;
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                BasePage thisPage = BasePage;

                // Responses may be cached publicly for 4800 seconds (80 minutes), and
                // SetValidUntilExpires keeps client cache-control headers from invalidating that
                // copy early.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800.00));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                featArticleVideoCSS = "";


                if (featArticle != null)
                {
                    if (featArticle.id > 0)
                    {
                        if (featArticle.video_id > 0)
                        {
                            // The leading space lets this follow another class name in a class
                            // attribute.
                            featArticleVideoCSS = " video";
                        }



                        ShowFeature();

                        // set up photo
                        PhotoController dbPhoto = new PhotoController();
                        Photo p = new Photo();
                        // Only the first returned related photo is used, and only its alt text is
                        // kept; photoAltText stays null when the lookup returns nothing.
                        var rPhoto = dbPhoto.GetRelated(Photo.Category, featArticle.id, 0, 1, (int)Photo.DynamicFields.article);
                        if(rPhoto != null && rPhoto.Count > 0)
                        {
                            p = rPhoto[0];
                            photoAltText = dbPhoto.GetPhotoAltText(p.id);
                        }
                    }
                    else
                    {
                        HideFeature();
                        return;
                    }
                }
                else
                {
                    HideFeature();
                    return;
                }

            }
            catch (Exception ex)
            {
                FeaturedArticle.Visible = false;
                log.Exception(ex, ex.Message);
                throw ex;
            }

        }

        /// <summary>
        /// HideFeature and ShowFeature always set the two controls to opposite visibility, so only
        /// one of the article block and the not-set literal is shown.
        /// </summary>
        protected void HideFeature()
        {
            FeaturedArticle.Visible = false;
            FeaturedArticleNotSet.Visible = true;
        }


        protected void ShowFeature()
        {
            FeaturedArticle.Visible = true;
            FeaturedArticleNotSet.Visible = false;
        }










        /// <summary>
        /// Both formatters build a new Helper per call and return its friendly URL or its
        /// byline-with-date text for the given listing.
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
