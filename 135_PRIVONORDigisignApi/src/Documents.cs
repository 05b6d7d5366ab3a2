/*
 * Wraps a Document array as items; record equality compares arrays by reference.
 */
namespace PRIVONOR.DigisignApi;

public record Documents
{
    public Document[] items { get; set; }
}
