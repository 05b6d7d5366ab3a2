/*
 * Plain data holder pairing a stock's unique name with its name.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public class Stock
    {
        public string UniqueName { get; set; }

        public string Name { get; set; }
    }
}
