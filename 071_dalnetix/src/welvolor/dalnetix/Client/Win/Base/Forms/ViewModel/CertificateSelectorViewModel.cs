/*
 * Keeps the state of a certificate selection dialog: the active source, a certificate file path, a
 * filter text over the store's certificates, the chosen store item and a signature image path.
 * Choosing a file path or a store item switches the active source to match. Every setter raises
 * change notices, including for the properties derived from it. The store is read once, on the
 * first get of Certificates; later gets filter that cached list, so the item objects and their
 * Selected flags survive filter changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Tools.Service;
using dalnetix.Client.Presentation.Shared;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
    /// <summary>
    /// Backs the certificate selector dialog: the signing certificate comes either from the current user's
    /// certificate store (picked from a list narrowed by a filter text) or from a certificate file; an image
    /// file may be given for the visible signature.
    /// </summary>
    public class CertificateSelectorViewModel : BaseViewModel
    {
        public const string SourceStore = "Certificate store";
        public const string SourceFile = "Certificate file";

        private List<CertificateSelectorItem> _allCertificates;
        /// <summary>
        /// The store is the initial source, so IsFileSource starts false.
        /// </summary>
        private string _selectedCertificateSource = SourceStore;
        private string _certificateFilePath;
        private string _filter = string.Empty;
        private CertificateSelectorItem _selectedCertificate;
        private string _visibleSignatureImageFilePath;

        public IReadOnlyList<string> CertificateSources { get; } = new[] { SourceStore, SourceFile };

        public string SelectedCertificateSource
        {
            get => _selectedCertificateSource;
            set
            {
                _selectedCertificateSource = value;
                RaisePropertyChanged(nameof(SelectedCertificateSource));
                // IsFileSource is derived from this value, so its notice is raised here too; there
                // is no equality check, so both notices fire even when the value is unchanged.
                RaisePropertyChanged(nameof(IsFileSource));
            }
        }

        public bool IsFileSource => SelectedCertificateSource == SourceFile;

        public string CertificateFilePath
        {
            get => _certificateFilePath;
            set
            {
                _certificateFilePath = value;
                RaisePropertyChanged(nameof(CertificateFilePath));
                // A chosen file makes the file the source.
                if (!string.IsNullOrEmpty(value))
                {
                    SelectedCertificateSource = SourceFile;
                }
            }
        }

        /// <summary>Text that narrows the store's certificates (subject, friendly name, issuer or thumbprint).</summary>
        public string Filter
        {
            get => _filter;
            set
            {
                // Null is kept as empty, so the getter never returns null.
                _filter = value ?? string.Empty;
                RaisePropertyChanged(nameof(Filter));
                // Certificates is computed from the filter on each get, so announcing it makes
                // bound lists query it again with the new text.
                RaisePropertyChanged(nameof(Certificates));
            }
        }

        /// <summary>The store's valid certificates matching <see cref="Filter"/>; the store is read on first use.</summary>
        public List<CertificateSelectorItem> Certificates
        {
            get
            {
                // The store is read only on the first get and the wrapped items are cached;
                // nothing clears the cache, so a certificate added to the store later shows only
                // in a new view model.
                _allCertificates ??= CertificateHelper.ListCertificates()
                    .Select(c => new CertificateSelectorItem(c))
                    .ToList();
                if (string.IsNullOrWhiteSpace(_filter))
                {
                    // A new list is returned each time, so a caller changing it leaves the cache
                    // intact; a filter of only spaces counts as no filter.
                    return _allCertificates.ToList();
                }
                // The filter is used as typed, not trimmed: "ab" matches a subject "CN=Abc"
                // because case is ignored, while " ab" needs a space before the letters.
                return _allCertificates.Where(c => Matches(c, _filter)).ToList();
            }
        }

        public CertificateSelectorItem SelectedCertificate
        {
            get => _selectedCertificate;
            set
            {
                // At most one item is marked at a time: the previous one is unmarked before the
                // new one is marked, and re-selecting the same item unmarks it and then marks it
                // again, so it ends marked.
                if (_selectedCertificate != null)
                {
                    _selectedCertificate.Selected = false;
                }
                _selectedCertificate = value;
                if (value != null)
                {
                    value.Selected = true;
                    // Picking a store item makes the store the source; setting null only clears
                    // the old mark and leaves the source as it was.
                    SelectedCertificateSource = SourceStore;
                }
                RaisePropertyChanged(nameof(SelectedCertificate));
            }
        }

        public string VisibleSignatureImageFilePath
        {
            get => _visibleSignatureImageFilePath;
            set
            {
                _visibleSignatureImageFilePath = value;
                RaisePropertyChanged(nameof(VisibleSignatureImageFilePath));
            }
        }

        /// <summary>
        /// An item matches when any of its four texts contains the filter, so a thumbprint fragment
        /// finds the item even when the subject does not.
        /// </summary>
        private static bool Matches(CertificateSelectorItem item, string filter)
        {
            return Contains(item.Subject, filter)
                   || Contains(item.FriendlyName, filter)
                   || Contains(item.Issuer, filter)
                   || Contains(item.Thumbprint, filter);
        }

        /// <summary>
        /// A null text never matches, so an item without a friendly name can still match on its
        /// other fields.
        /// </summary>
        private static bool Contains(string text, string filter) =>
            text != null && text.Contains(filter, StringComparison.OrdinalIgnoreCase);
    }
}
