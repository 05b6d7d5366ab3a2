/*
 * Wraps one certificate's details as a selectable list row, with change notification for the
 * Selected flag.
 */
using Dalnetix.Tools.Service;
using dalnetix.Client.Presentation.Shared;

using System.Collections.Generic;
using System.Text;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{

	public class CertificateSelectorItem : BaseViewModel
    {

        public CertificateSelectorItem()
        {
        }

        /// <summary>
        /// A null cert gives a row with every property left at its default.
        /// </summary>
        public CertificateSelectorItem(CertificateHelper.CertificateInfo cert)
        {
            if (cert != null)
            {
                this.Thumbprint = cert.Thumbprint;
                this.Subject = cert.Subject;
                this.FriendlyName = cert.FriendlyName;
                this.NotBefore = cert.NotBefore;
                this.NotAfter = cert.NotAfter;
                this.Usages = cert.Usages;
            }
        }

        private bool _Selected;
        /// <summary>
        /// Only Selected raises PropertyChanged; the other properties are plain auto-properties.
        /// </summary>
        public bool Selected
        {
            get => this._Selected;
            set
            {
                this._Selected = value;
                this.RaisePropertyChanged("Selected");
            }
        }

        public string Thumbprint { get; set; }
        public string Subject { get; set; }
        public string Issuer { get; set; }
        public string FriendlyName { get; set; }
        public System.DateTime NotBefore { get; set; }
        public System.DateTime NotAfter { get; set; }
        public List<string> Usages { get; set; }

        /// <summary>
        /// Puts a comma after each usage, e.g. ["A","B"] gives "A,B,"; an empty list gives an empty
        /// string and a null list gives null.
        /// </summary>
        public string UsageTexts
        {
            get
            {
                if (this.Usages == null)
                {
                    return null;
                }
                var sb = new StringBuilder();
                foreach (var usage in this.Usages)
                {
                    _ = sb.AppendFormat("{0}{1}", usage, ",");
                }
                return sb.ToString();
            }
        }
    }
}
