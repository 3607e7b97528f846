/*
 * Renders the site's top carousel from a list of Promo objects supplied by the hosting page. On
 * first load, OnLoad marks the response as publicly cacheable for 80 minutes. Depending on the
 * website type read from the base page, it then binds the list to one of two repeaters and sets
 * which container is visible. When ItemDataBound is raised for an item, the handler builds an HTML
 * fragment from the promo's promotype and the website type and writes it into the promo's own html
 * property. TopCarouselPromos has to be assigned before OnLoad runs, because nothing here fills
 * it.
 */
#region

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Elsavel;
using Elsavel.Data;

#endregion

namespace SyroVia.Controls
{
    public partial class HomePageTopCarousel : BaseUserControl
    {
        /// <summary>
        /// Data source for whichever repeater OnLoad picks. It is read once, on the first request
        /// only, so changing it after OnLoad has no effect on the output.
        /// </summary>
        public List<Promo> TopCarouselPromos { get; set; }
        public string networkName { get; set; }
        public string networkAbbr { get; set; }
        public string promoHTML;


        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Any exception raised during the load work is logged with its message and then thrown
            // again, so the request still fails instead of going on with a partly bound carousel.
            try
            {
                #region warm cache

                // Binding, cache headers and the base OnLoad call all happen only on the first
                // request. On a postback none of this block runs.
                if (!IsPostBack)
                {
                    base.OnLoad(e);
                    // The base page supplies the website record whose website_type drives every
                    // branch below and in the item handler.
                    var bPage = this.BasePage;

                    // 4800 seconds is 80 minutes from the server's local clock. Public
                    // cacheability lets shared caches, not just the browser, store the response.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);

                    // With this set, ASP.NET's output cache keeps serving its copy until expiry
                    // even when a client sends cache-invalidating headers such as no-cache.
                    Response.Cache.SetValidUntilExpires(true);

                    // website_type is lowered before comparing, so "Network" and "NETWORK" both
                    // match. The three checks are separate ifs, but the values exclude each other.
                    // Any other type binds nothing and leaves visibility as the markup sets it. A
                    // null website_type throws here, and the catch below logs and rethrows it.
                    if (bPage.website.website_type.ToLowerInvariant() == "network")
                    {
                        // Network sites bind the promos to homepageTopCarouselRepeater, which is
                        // the path where its ItemDataBound handler builds each promo's html.
                        homepageTopCarouselRepeater.DataSource = TopCarouselPromos;
                        homepageTopCarouselRepeater.DataBind();
                        //to set the homepage topcarousel
                        topcarousel.Visible = true;
                        // The portal repeater is hidden explicitly here so that only the network
                        // carousel renders.
                        PortalPopularTVRepeater.Visible = false;
                        homepageTopCarouselRepeater.Visible = true;
                    }
                    // Portal sites bind the same list to PortalPopularTVRepeater and hide the
                    // topcarousel container. homepageTopCarouselRepeater is neither bound nor
                    // hidden on this path.
                    if (bPage.website.website_type.ToLowerInvariant() == "portal")
                    {
                        PortalPopularTVRepeater.DataSource = TopCarouselPromos;
                        PortalPopularTVRepeater.DataBind();
                        //to set the PortalTopCarousel
                        PortalPopularTVRepeater.Visible = true;
                        //to set the homepage topcarousel
                        topcarousel.Visible = false;
                    }
                    // Microsite handling is identical to the portal branch: same repeater, same
                    // visibility settings.
                    if (bPage.website.website_type.ToLowerInvariant() == "microsite")
                    {
                        PortalPopularTVRepeater.DataSource = TopCarouselPromos;
                        PortalPopularTVRepeater.DataBind();
                        //to set the PortalTopCarousel
                        PortalPopularTVRepeater.Visible = true;
                        //to set the homepage topcarousel
                        topcarousel.Visible = false;
                    }


                }

                #endregion warm cache
            }
            catch (Exception err)
            {
                // Logs the full exception with its message before it propagates to the page.
                log.Exception(err, err.Message);
                throw err;
            }
        }

        /// <summary>
        /// Builds promo.html for one bound item. The result is written onto the data item itself
        /// rather than returned. A promotype other than show, event, watch list or program block
        /// leaves html as it was.
        /// </summary>
        protected void homepageTopCarouselRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // The cast relies on each bound item carrying a Promo. An item with no data item, such
            // as a header or footer, would give null here, and the promotype check would then
            // throw.
            var promo = (Promo)e.Item.DataItem;

            // promotype is compared case-insensitively, and it must be non-null. The four checks
            // are independent ifs, but at most one can match.
            if (promo.promotype.ToLowerInvariant() == "show")
            {
                if (this.BasePage.website.website_type.ToLowerInvariant() == "portal")
                {
                    // Portal show slide: Plug receives ten arguments in placeholder order.
                    // Example: url_target not set, style "hero", link_text "Watch". Then {9} and
                    // the button's target become "_self", {8} becomes "class='hero'", and {6} is
                    // an anchor with class 'btn ' pointing at url_link_to_item. An empty
                    // url_link_to_item makes {6} empty, so no button is rendered.
                    promo.html = " <!-- Portal formatted Show -->\r\n                    <div class='caro-item lazy' data-src='{0}' >  \r\n                        <div class='content'>\r\n                                                     \r\n                            <h3><a href='{2}' title='{3}' target='{9}'>{3}</a></h3>\r\n                            <p>{4}</p>\r\n                            <p class='enlarge'><span class='highlight'>{5}</span></p>\r\n                            {6}\r\n                        </div><!-- .content -->\r\n                    </div><!-- .caro-item lazy -->".Plug(
                    promo.background_image_url,
                    promo.marker_text != string.Empty
                        ? "<span class='tag'>{0}</span>".Plug(promo.marker_text)
                        : string.Empty,
                    promo.url_link_to_item,
                    promo.display_name_headline,
                    promo.description,
                    promo.time_text,
                    promo.url_link_to_item != string.Empty
                        ? "<a href='{0}' class='btn ' target='{2}'>{1}</a>".Plug(
                            promo.url_link_to_item,
                            promo.link_text,
                            promo.url_target.IsSet() ? promo.url_target : "_self")
                        : string.Empty,
                    promo.logo_image_url != string.Empty
                        ? "<div class='branded'><img src='{0}' /></div>".Plug(
                            promo.logo_image_url)
                        : string.Empty,
                    promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");
                }
                else
                {
                    // Non-portal show slide, with slick slider classes and a data-ga attribute.
                    // Here the branded logo {7} and marker tag {1} sit at the top of the content
                    // block. The style attribute {8} is placed inside the outer div's opening tag.
                    // The button uses class 'btn transparent'.
                    promo.html = " <!-- Show -->\r\n                    <div class='caro-item lazy slick-initialized slick-slider' data-ga='footer-more-interested' data-src='{0}' {8}>  \r\n                        <div class='content'>\r\n                            {7}\r\n                            {1}                         \r\n                            <h3><a href='{2}' title='{3}' target='{9}'>{3}</a></h3>\r\n                            <p>{4}</p>\r\n                            <p class='enlarge'>{5}</p>\r\n                            {6}\r\n                        </div><!-- .content -->\r\n                    </div><!-- .caro-item lazy -->".Plug(
                        promo.background_image_url,
                        promo.marker_text != string.Empty
                            ? "<span class='tag'>{0}</span>".Plug(promo.marker_text)
                            : string.Empty,
                        promo.url_link_to_item,
                        promo.display_name_headline,
                        promo.description,
                        promo.time_text,
                        promo.url_link_to_item != string.Empty
                            ? "<a href='{0}' class='btn transparent' target='{2}'>{1}</a>".Plug(
                                promo.url_link_to_item,
                                promo.link_text,
                                promo.url_target.IsSet() ? promo.url_target : "_self")
                            : string.Empty,
                        promo.logo_image_url != string.Empty
                            ? "<div class='branded'><img src='{0}' /></div>".Plug(
                                promo.logo_image_url)
                            : string.Empty,
                        promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");
                }
            }
            // Event promos use a two-column layout: a narrow coloured content column and a lazily
            // loaded background image column.
            if (promo.promotype.ToLowerInvariant() == "event")
            {
                if (this.BasePage.website.website_type.ToLowerInvariant() == "portal")
                {
                    // On portal sites an event promo yields an empty string, so it contributes no
                    // markup.
                    promo.html = string.Empty;
                }
                else
                {
                    // {0} is the promo colour used as the inline background-color of the narrow
                    // column. {1}, the item link, is reused on the logo, the headline and the
                    // button. {7} is the background image loaded through data-src. Unlike the show
                    // slides, no element here checks for empty fields.
                    promo.html = "<!-- Event --> \r\n                        <div class='caro-item'  {8}>\r\n                            <div class='row'>\r\n                            <div class='col-xs-12 col-sm-6 col-md-4 col-lg-4 content narrow' style='background-color: {0};'>\r\n                                <div class='branded'><a href='{1}'><img src='{2}' /></a></div>\r\n                                <h3><a href='{1}'>{4}</a></h3>\r\n                                <p class='enlarge'>{6}</p>\r\n                                <p>{5}</p>\r\n                                <a href='{1}' class='btn transparent' target='{9}'>{3}</a>\r\n                            </div>\r\n                            <div class='col-xs-12 col-sm-6 col-md-8 col-lg-8 lazy has-narrow-content'  data-src='{7}'></div>\r\n                        </div>\r\n                    </div><!-- .caro-item -->".Plug(
                    promo.color,
                    promo.url_link_to_item,
                    promo.logo_image_url,
                    promo.link_text,
                    promo.display_name_headline,
                    promo.description,
                    promo.time_text,
                    promo.background_image_url,
                    promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");
                }
            }
            // Watch list promos always render a branded logo, headline, description, time text and
            // a button to url_link_to_item.
            if (promo.promotype.ToLowerInvariant() == "watch list")
            {
                if (this.BasePage.website.website_type.ToLowerInvariant() == "portal")
                {
                    // Portal variant: the headline is a linked paragraph, the description is the
                    // h3, and the time text is a plain paragraph. The style attribute {7} goes on
                    // the outer div, and the button target is {8}.
                    promo.html = "<!-- watch list -->\r\n                    <div class='caro-item lazy ' data-src='{0}' {7}>\r\n                            <div class='content'>\r\n                                <div class='branded'><a href='{3}'><img src='{1}' /></a></div>\r\n                                <p><a href='{3}'>{4}</a></p>\r\n                                <h3>{5}</h3>\r\n                                <p>{6}</p>\r\n                                <a href='{3}' class='btn transparent' target='{8}'>{2}</a>\r\n                            </div>\r\n                        </div><!-- .caro-item -->".Plug(promo.background_image_url, promo.logo_image_url, promo.link_text, promo.url_link_to_item, promo.display_name_headline, promo.description, promo.time_text,
                      promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");
                }
                else
                {
                    // Non-portal variant adds the slick slider classes and data-ga attribute. It
                    // swaps the roles: the headline is the linked h3, the description a paragraph,
                    // and the time text uses the enlarge style.
                    promo.html = "<!-- watch list -->\r\n                    <div class='caro-item lazy slick-initialized slick-slider' data-ga = 'footer-more-interested' data-src='{0}' {7}>\r\n                            <div class='content'>\r\n                                <div class='branded'><a href='{3}'><img src='{1}' /></a></div>\r\n                                <h3><a href='{3}'>{4}</a></h3>\r\n                                <p>{5}</p>\r\n                                <p class='enlarge'>{6}</p>\r\n                                <a href='{3}' class='btn transparent' target='{8}'>{2}</a>\r\n                            </div>\r\n                        </div><!-- .caro-item -->".Plug(promo.background_image_url, promo.logo_image_url, promo.link_text, promo.url_link_to_item, promo.display_name_headline, promo.description, promo.time_text,
                          promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");
                }
            }
            // Program block html is built in three appended pieces. The narrow content column is
            // opened in the first piece and only closed by the last, so the optional logo
            // paragraph ends up inside that column.
            if (promo.promotype.ToLowerInvariant() == "program block")
            {
                if (this.BasePage.website.website_type.ToLowerInvariant() == "portal")
                {
                    promo.html = string.Empty;
                    // Opening piece: the colour {0} tints the narrow column, marker_text {1} is
                    // shown as an h4, and the description {5} is inserted raw rather than wrapped
                    // in a paragraph. The column's div is left open here.
                    promo.html = "<!-- program block -->\r\n                        <div class='caro-item' {7}>\r\n                            <div class='row'>\r\n                            <div class='col-xs-12 col-sm-6 col-md-4 col-lg-4 content narrow' style='background-color: {0}'>\r\n                                <h4>{1}</h4>\r\n                                <h3><a href='{2}'>{3}</a></h3>\r\n                                <p class='enlarge'>{6}</p>\r\n                                {5}\r\n                                <p><a href='{2}' class='btn transparent' target='{8}'>{4}</a></p>".Plug(
                       promo.color, promo.marker_text, promo.url_link_to_item, promo.display_name_headline, promo.link_text, promo.description, promo.time_text,
                      promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");

                    // The "Presented by" logo is added only when logo_image_url is neither null
                    // nor empty. The image's src is blank and the real URL goes in data-src, and
                    // the style attribute is repeated on the img.
                    if (promo.logo_image_url != null && promo.logo_image_url != "")
                    {
                        promo.html += "\r\n                                <p>\r\n                                    <span class='presented'>Presented by</span>\r\n                                    <img src='' class='lazy' data-src='{0}' {1}/>\r\n                                </p>".Plug(promo.logo_image_url, promo.style != string.Empty
                                  ? "class='{0}'".Plug(
                                      promo.style)
                                  : string.Empty);
                    }
                    // Closes the narrow column, then adds the background image column and closes
                    // the row and the carousel item. This must stay last, after the optional logo.
                    promo.html += "</div>\r\n                            <div class='col-xs-12 col-sm-6 col-md-8 col-lg-8 lazy has-narrow-content'  data-src='{0}'></div>\r\n                        </div>\r\n                    </div><!-- .caro-item -->".Plug(promo.background_image_url);
                }
                else
                {
                    // The non-portal program block produces the same three-piece markup as the
                    // portal branch, so a change to one normally needs the same change in the
                    // other.
                    promo.html = "<!-- program block -->\r\n                        <div class='caro-item' {7}>\r\n                            <div class='row'>\r\n                            <div class='col-xs-12 col-sm-6 col-md-4 col-lg-4 content narrow' style='background-color: {0}'>\r\n                                <h4>{1}</h4>\r\n                                <h3><a href='{2}'>{3}</a></h3>\r\n                                <p class='enlarge'>{6}</p>\r\n                                {5}\r\n                                <p><a href='{2}' class='btn transparent' target='{8}'>{4}</a></p>".Plug(
                        promo.color, promo.marker_text, promo.url_link_to_item, promo.display_name_headline, promo.link_text, promo.description, promo.time_text,
                      promo.style != string.Empty
                            ? "class='{0}'".Plug(
                                promo.style)
                            : string.Empty, promo.url_target.IsSet() ? promo.url_target : "_self");

                    if (promo.logo_image_url != null && promo.logo_image_url != "")
                    {
                        promo.html += "\r\n                                <p>\r\n                                    <span class='presented'>Presented by</span>\r\n                                    <img src='' class='lazy' data-src='{0}' {1}/>\r\n                                </p>".Plug(promo.logo_image_url, promo.style != string.Empty
                                  ? "class='{0}'".Plug(
                                      promo.style)
                                  : string.Empty);
                    }
                    promo.html += "</div>\r\n                            <div class='col-xs-12 col-sm-6 col-md-8 col-lg-8 lazy has-narrow-content'  data-src='{0}'></div>\r\n                        </div>\r\n                    </div><!-- .caro-item -->".Plug(promo.background_image_url);
                }
            }
        }

    }
}
