/*
 * Holds one order record and builds it from a dynamic source by copying same-named members, except
 * that TemplateName comes from the source's Text1.
 */
using System;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models
{
    public class HeliosOrder
    {
        public string ID { get; set; }
        public string IDSklad { get; set; }
        public string RadaDokladu { get; set; }
        public string CisloOrg { get; set; }
        public string MistoUrceni { get; set; }
        public DateTime DatumPorizeni { get; set; }
        public string TemplateName { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// Lookups on src bind at run time, so a missing member fails only here; DatumPorizeni is
        /// not assigned and keeps DateTime's default.
        /// </summary>
        public static HeliosOrder Convert(dynamic src)
        {
            return new HeliosOrder
            {
                ID = src.ID,
                IDSklad = src.IDSklad,
                RadaDokladu = src.RadaDokladu,
                CisloOrg = src.CisloOrg,
                MistoUrceni = src.MistoUrceni,
                TemplateName = src.Text1,
                Code = src.Code
            };
        }
    }
}
