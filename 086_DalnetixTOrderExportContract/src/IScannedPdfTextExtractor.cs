/*
 * Reads the text out of a scanned PDF at a given file path.
 */
namespace Dalnetix.TOrder.Export.Contract;

public interface IScannedPdfTextExtractor
{
    string ExtractText(string pdfFilePath);
}
