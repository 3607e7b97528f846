/*
 * Rewrites the generated SOAP service description so that every SOAP port address drops its port
 * number. Scheme, user info, host, path, query and fragment are kept.
 */
using System;
using System.Web.Services.Description;

namespace SyroVia
{
    public class RemovePortSoapExtensionReflector : SoapExtensionReflector
    {
        /// <summary>
        /// Nothing changes per method; all rewriting happens in ReflectDescription.
        /// </summary>
        public override void ReflectMethod()
        {
        }

        public override void ReflectDescription()
        {
            ServiceDescription serviceDescription = base.ReflectionContext.ServiceDescription;

            foreach (Service s in serviceDescription.Services)
            {
                foreach (Port p in s.Ports)
                {
                    foreach (ServiceDescriptionFormatExtension sdfe in p.Extensions)
                    {
                        SoapAddressBinding soapAddressExtension = sdfe as SoapAddressBinding;

                        if (soapAddressExtension != null)
                        {
                            soapAddressExtension.Location = new Uri(soapAddressExtension.Location).RemovePort();
                        }
                    }
                }
            }
        }
    }

    public static class SoapExtensions
    {
        public static string RemovePort(this Uri uri)
        {
            // Port is the only component not requested. An http location on host with port 8080
            // and path /a.asmx therefore comes back as http, host and /a.asmx, escaped, with no
            // port.
            string uriString = uri.GetComponents(UriComponents.Scheme | UriComponents.UserInfo | UriComponents.Host | UriComponents.Path | UriComponents.Query | UriComponents.Fragment, UriFormat.UriEscaped);

            return uriString;
        }
    }
}
