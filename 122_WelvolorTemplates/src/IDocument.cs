/*
 * Declares a document as a single settable Data value of any type.
 */
namespace Welvolor.Templates;

public interface IDocument
{
    object Data {get;set;}

}
