/*
 * Wraps a single string in a Text property.
 */
namespace WebClient.Mobile.Queries
{
    public class StringQuery
    {
        public string Text { get; set; }
    }
}
