namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models
{
    /// <summary>
    /// One item row of a Helios order document: the document it belongs to, the product
    /// registration number and the quantity.
    /// </summary>
    public class HeliosOrderItem
    {
        public string IDDoklad { get; set; }
        public string RegCis { get; set; }
        public int Mnozstvi { get; set; }

        public static HeliosOrderItem Convert(dynamic src)
        {
            return new HeliosOrderItem
            {
                IDDoklad = src.IDDoklad,
                RegCis = src.RegCis,
                Mnozstvi = src.Mnozstvi
            };
        }
    }
}
