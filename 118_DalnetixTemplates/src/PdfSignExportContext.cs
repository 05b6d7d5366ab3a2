/*
 * Data context for PDF signing that carries signing options and a secure storage service, built
 * only through Create. SecureStorage can't be changed after creation, while Options has a public
 * setter. PdfSignOptions groups the timestamp server settings and the choices for drawing a
 * visible signature.
 */
using Dalnetix.Common.Service.Contract;

namespace Dalnetix.Templates;

public class PdfSignExportContext : DalnetixDataContext
{
    public PdfSignOptions Options { get; set; }
    public ISecureStorage SecureStorage { get; private set; }

    private PdfSignExportContext(ISecureStorage secureStorage, PdfSignOptions options)
    {
        this.SecureStorage = secureStorage;
        this.Options = options;
    }

    public static PdfSignExportContext Create(ISecureStorage secureStorage, PdfSignOptions options)
   {
        return new PdfSignExportContext(secureStorage, options);
   }

   public class PdfSignOptions
   {
        public string TimeStampServerURL { get; set; }

        public string TimeStampServerUserName { get; set; }

        public string TimeStampServerPassword { get; set; }

        /// <summary>
        /// Nullable, so an unset timeout can be told apart from zero.
        /// </summary>
        public int? TimeStampServerTimeOut { get; set; }
        
        public bool DrawVisibleSignature { get; set; }

        public bool DrawSignatureImage { get; set; }

        public bool DrawSubjectName { get; set; }

        public bool DrawDescriptionWithSubjectNameAndDate { get; set; }

        public string VisibleSignatureImageFilePath { get; set; }

        public string VisibleSignatureDescriptionTemplate { get; set; }

        public string DateTimeFormat { get; set; }

        public string CodePage { get; set; }

   }
}
