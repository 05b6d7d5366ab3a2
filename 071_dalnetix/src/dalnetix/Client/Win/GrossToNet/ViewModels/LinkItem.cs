/*
 * Simple pair of display text and link; the constructor's link argument is stored in Url.
 */
using System.Reactive;
using System.Reactive.Linq;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class LinkItem
    {
        public LinkItem(string text, string link)
        {
            Text = text;
            Url = link;
        }

        public string Text { get; set; }
        public string Url { get; set; }
    }
}
