/*
 * A WebClient that sends HTTP Basic credentials taken from the MdmUsername and MdmPassword app
 * settings with every request, and waits up to 30 minutes (30 × 60 × 1000 ms) per request.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Cyrora
{
    public class MdmWebClient : WebClient
    {
       public MdmWebClient():base()
        {
            string auth = System.Configuration.ConfigurationManager.AppSettings["MdmUsername"];
            string pass = System.Configuration.ConfigurationManager.AppSettings["MdmPassword"];
            // Encoded as Base64 of "user:password" in ASCII, as Basic authentication requires.
            string authcode = Convert.ToBase64String(Encoding.ASCII.GetBytes(auth + ":" + pass));
            this.Headers[HttpRequestHeader.Authorization] = "Basic " + authcode;

        }

        protected override WebRequest GetWebRequest(Uri address)
        {
           
            var req = base.GetWebRequest(address);
            req.Timeout = 30 * 60*1000;
            
            return req;
        }
    }
}
