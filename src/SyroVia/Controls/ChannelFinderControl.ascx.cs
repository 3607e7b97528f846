/*
 * Lets a visitor look up which TV providers carry a network for a ZIP code, and request the
 * channel from providers that lack it. Page_Load picks which panels to show from the "submitted",
 * "channel" and "country" query values. In every case except a completed submission, it fetches
 * provider data for the ZIP through ChannelFinderController, serializes it to XML and binds one of
 * the resulting DataSet tables to the repeater. Unavailable providers get a link back to this page
 * with channel=requestform and a provider name. Submitting that form posts the request through
 * ChannelRequestController, using the K2UserId captured by the same request's lookup, then
 * redirects with the returned status in "submitted".
 */
using SyroVia.Web;
using System;
using System.Configuration;
using System.Data;
using System.Net;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class ChannelFinderControl : BaseUserControl
    {
        /// <summary>
        /// Holds the lookup result from ChannelFinderController.Get. It is filled only when a ZIP
        /// is present.
        /// </summary>
        public K2DATA k2 { get; set; }
        public ContentPage requestContent;
        protected string strHostIP;

        /// <summary>
        /// These fields live only for one request. zip and providerName are refilled from the route
        /// and query string on every load, before the click handlers read them.
        /// </summary>
        private string zip = "";
        private string providerName = "";
        private string country = "";
        /// <summary>
        /// The lookup in Page_Load sets K2UserId, and CreateAndPostXML later sends it. It is
        /// therefore null when no ZIP lookup ran in the same request.
        /// </summary>
        private string K2UserId;
        private string K2Status;
        private int requestID = 0;
        private Get _get = new Get();
        public string network { get; set; }
        public string websiteName { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Page_Load runs before button click events, so the ZIP lookup below has already set
        /// K2UserId and zip_input by the time SubmitButton_Click posts the form.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // "FAILED" redisplays the request form. "SUCCESS" shows only the confirmation panel
            // and skips the lookup entirely. Any other value, including an empty one, falls
            // through to the normal view.
            if (Request["submitted"] == "FAILED")
            {
                zipcode_find_country.Visible = true;
                ChannelResults.Visible = false;
                RequestChannelForm.Visible = true;
                SuccessPanel.Visible = false;
                countryList.Visible = false;
            }
            else if (Request["submitted"] == "SUCCESS")
            {
                ChannelResults.Visible = false;
                RequestChannelForm.Visible = false;
                SuccessPanel.Visible = true;
                countryList.Visible = false;
                zipcode_find_country.Visible = false;
            }
            else
            {
                if (Request["channel"] != null)
                {
                    // The provider name is kept so that a later form submission in this request
                    // can send it with the channel request.
                    if (Request["provider"] != null)
                        providerName = Request["provider"];
                    // The request-form view is reached by a plain link, not by a button, so the
                    // click handler is called directly to switch the panels.
                    if (Request["channel"] == "requestform")
                        RequestChannel_Click(RequestContinue, EventArgs.Empty);
                
                }
                else
                {
                    if (Request["country"] != null)
                        country = Request["country"];
                    // A country value of "1" shows the country list instead of the results panel.
                    // The ZIP lookup below still runs in both cases.
                    if (country.Equals("1"))
                    {
                        ChannelResults.Visible = false;
                        RequestChannelForm.Visible = false;
                        lblMessage.Visible = false;
                        countryList.Visible = true;
                        zipcode_find_country.Visible = true;
                    }
                    else
                    {
                        ChannelResults.Visible = true;
                        RequestChannelForm.Visible = false;
                        lblMessage.Visible = false;
                        countryList.Visible = false;
                        zipcode_find_country.Visible = true;
                    }
                }
                try
                {
                    Object obj = this.Page.RouteData.Values["id"];
                    if (obj != null)
                        if (obj != "" && obj != "0")
                            zip = obj.ToString();

                    // A ZIP in the route "id" value takes priority over the "zip" query value. "0"
                    // and "" both count as no ZIP.
                    if (zip != "0" && zip != "")
                    {
                        zip_input.Value = zip;
                    }
                    else if (Request["zip"] != null)
                    {
                        zip = Request["zip"];
                        zip_input.Value = zip;
                    }
                    // When there is no usable ZIP, the results panel is hidden and no lookup is
                    // made.
                    if (zip != null && !zip.Equals("") && zip != "0")
                    {
                        DataSet ds = new DataSet();
                        XmlDocument doc = new XmlDocument();

                        ChannelFinderController cfc = new ChannelFinderController();

                        XPathNavigator nav = doc.CreateNavigator();
                        k2 = cfc.Get(network, zip);
                        K2Status = k2.K2STATUS;
                        K2UserId = k2.K2USERID;

                        // The result object is serialized into an in-memory XmlDocument so that
                        // DataSet.ReadXml can infer tables from its structure.
                        using (XmlWriter writer = nav.AppendChild())
                        {
                            XmlSerializer ser = new XmlSerializer(typeof(K2DATA));
                            ser.Serialize(writer, k2);
                        }
                        XmlNodeReader reader = new XmlNodeReader(doc);
                        ds.ReadXml(reader);
                        // The repeater binds to the second inferred table, whose rows supply the
                        // STATUS, CHANNEL, HDCHANNEL, WEBSITE and NAME columns read in
                        // ItemDataBound. Any failure in the lookup or binding falls to the catch,
                        // which shows a "No Channels Available" message with the HTML-encoded ZIP.
                        ChannelFinderRepeater.DataSource = ds.Tables[1];
                        ChannelFinderRepeater.DataBind();
                    }
                    else
                    {
                        ChannelResults.Visible = false;
                    }
                    ResultsForZip.InnerText = "Results for " + zip;
                }
                catch (Exception)
                {

                    lblMessage.Text = "No Channels Available for zip " + HttpUtility.HtmlEncode(zip);
                    lblMessage.Attributes.Add("style", "font-weight:bold; color:red;");
                    lblMessage.Visible = true;


                }
            }

        }


        protected void ChannelFinderRepeater_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            DataRowView dv = (DataRowView)e.Item.DataItem;
            // A STATUS of "1" marks the provider as carrying the network. Every other value
            // produces the request link instead.
            if (dv["STATUS"].ToString() == "1")
            {
                ((Literal)e.Item.FindControl("IsAvailable")).Text = "Yes";
                if (!string.IsNullOrEmpty(dv["WEBSITE"].ToString()))
                {
                    ((Literal)e.Item.FindControl("TakeAction")).Text = "<a href='http://" + dv["WEBSITE"] + "' target='_blank'>Order Now or Upgrade</a>";
                }
                else
                {
                    ((Literal)e.Item.FindControl("TakeAction")).Text = "Take Action Not Available At This Time";
                }
                string Channel = "";
                if (!string.IsNullOrEmpty(dv["CHANNEL"].ToString()))
                {
                    Channel += dv["CHANNEL"].ToString();
                }
                // The channel text joins standard and HD numbers. CHANNEL "205" with HDCHANNEL
                // "1205" gives "205, 1205 HD", and HDCHANNEL alone gives "1205 HD".
                if (!string.IsNullOrEmpty(dv["HDCHANNEL"].ToString()))
                {
                    if (!string.IsNullOrEmpty(dv["CHANNEL"].ToString()))
                    {
                        Channel += ", ";
                    }
                    Channel += dv["HDCHANNEL"].ToString() + " HD";
                }
                ((Literal)e.Item.FindControl("Channel")).Text = Channel;
            }
            else   // provider not available. build "request channel" link
            {
                ((Literal)e.Item.FindControl("IsAvailable")).Text = "No";
                ((Literal)e.Item.FindControl("TakeAction")).Text = "<a href='/channelfinder/{0}?channel=requestform&provider={1}'>Request {2}</a>".Plug(
                    HttpUtility.HtmlAttributeEncode(Uri.EscapeDataString(zip ?? "")),
                    HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(dv["NAME"].ToString())),
                    HttpUtility.HtmlEncode(websiteName));
            }

        }

        /// <summary>
        /// Shows only the request form, hiding the results, the country list, the message and the
        /// ZIP finder.
        /// </summary>
        protected void RequestChannel_Click(object sender, EventArgs e)
        {
            ChannelResults.Visible = false;
            RequestChannelForm.Visible = true;
            countryList.Visible = false;
            lblMessage.Visible = false;
            zipcode_find_country.Visible = false;
        }

        /// <summary>
        /// The request is posted without a duplicate check, because checkDup 0 maps to "0".
        /// </summary>
        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            lblMessage.Visible = false;

            string K2Status = CreateAndPostXML(0); ;
            // The status is appended with "?" when the URL has no query and with "&" otherwise.
            // For example, "/channelfinder/12345?channel=requestform" becomes
            // "/channelfinder/12345?channel=requestform&submitted=SUCCESS".
            string redirecturl = "{0}{1}submitted={2}".Plug(Request.Url.PathAndQuery, string.IsNullOrEmpty(Request.Url.Query) ? "?" : "&", K2Status);

            // Passing true ends the response. Any message set by CreateAndPostXML is therefore
            // never rendered, and the next load shows the state implied by "submitted".
            Response.Redirect(redirecturl, true);
        }

        /// <summary>
        /// Saves the form fields through ChannelRequestController.RequestSave, using the network
        /// and website id from app settings and the country "US". It returns requestResult, which
        /// stays 0 on both the success path and the failure path.
        /// </summary>
        protected int UpdateContactUS()
        {
            int requestResult = 0;
            try
            {
                string network = ConfigurationManager.AppSettings["ELRENORNetwork"];
                string websiteId = ConfigurationManager.AppSettings["WebsiteId"];

                ChannelRequestController cr = new ChannelRequestController();

                cr.RequestSave(network, first_name.Value.Trim(), last_name.Value.Trim(), email.Value.Trim(), providerName, websiteId, "US", state.Value.Trim(), zip_input.Value.Trim(), city.Value.Trim());
            }

            catch (Exception ex)
            {
                lblMessage.Text = "\n<!-- Exception Thrown : " + ex.Message + "-->\n" +
                 "Unable to process Your request at this Time. Please try again later.";
                lblMessage.Attributes.Add("style", "font-weight:bold; color:red;");
                lblMessage.Visible = true;
            }
            finally
            {

            }

            return requestResult;

        }

        /// <summary>
        /// Sends the request-form fields, K2UserId and providerName to
        /// ChannelRequestController.Get, and returns the K2STATUS from the response. It returns an
        /// empty string when the call throws.
        /// </summary>
        private string CreateAndPostXML(int checkDup)
        {
            string K2Status = string.Empty;

            string dup = string.Empty;
            // Any positive checkDup becomes "1", and zero or a negative value becomes "0".
            dup = ((checkDup > 0) ? "1" : "0");

            try
            {
                string network = ConfigurationManager.AppSettings["ELRENORNetwork"];
                string k2source = ConfigurationManager.AppSettings["ELRENORNetworkK2Source"];

                ChannelRequestController cr = new ChannelRequestController();
                K2DATARESPONSE requestXML = cr.Get(network, K2UserId, first_name.Value.Trim(), last_name.Value.Trim(), email.Value.Trim(), zip_input.Value.Trim(), providerName, dup, k2source, "1", city.Value.Trim(), state.Value.Trim());
                
                K2Status = requestXML.K2STATUS;
                // A status other than exactly "SUCCESS" shows the error message but is still
                // returned, so the redirect carries it.
                if (requestXML.K2STATUS != "SUCCESS")
                {
                    lblMessage.Text = "\n<!-- Exception Thrown : Resonse from K2 was 'FAIL' -->\n" +
                    "Unable to process Your request at this Time. Please try again later.";
                    lblMessage.Attributes.Add("style", "font-weight:bold; color:red;");
                    lblMessage.Visible = true;
                }

            }
            catch (WebException WbEx)
            {
                lblMessage.Text = "\n<!-- Exception Thrown : " + WbEx.Message + "-->\n" +
                 "Unable to process Your request at this Time. Please try again later.";
                lblMessage.Attributes.Add("style", "font-weight:bold; color:red;");
                lblMessage.Visible = true;
            }
            catch (Exception ex)
            {
                lblMessage.Text = "\n<!-- Exception Thrown : " + ex.Message + "-->\n" +
                 "Unable to process Your request at this Time. Please try again later.";
                lblMessage.Attributes.Add("style", "font-weight:bold; color:red;");
                lblMessage.Visible = true;
            }
            return K2Status;
        }
    }
    #region ProviderStatus
    /// <summary>
    /// Immutable record of one provider's name, availability status and standard and HD channel
    /// numbers. Its private setters allow values to be set only through the constructor.
    /// </summary>
    public class Provider
    {
        public string Name { get; private set; }
        public int Status { get; private set; }
        public string Channel { get; private set; }
        public string HDChannel { get; private set; }

        public Provider(string name, int status, string channel, string hdchannel)
        {
            Name = name;
            Status = status;
            Channel = channel;
            HDChannel = hdchannel;
        }
    }

    #endregion
}
