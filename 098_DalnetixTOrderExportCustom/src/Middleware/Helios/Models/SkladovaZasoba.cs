namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models
{
    /// <summary>
    /// One stock row of a Helios warehouse: the warehouse, the goods and the quantity in stock.
    /// </summary>
    public class SkladovaZasoba
    {
        public string IDSkladu { get; set; }
        public string IDZbozi { get; set; }
        public int Mnozstvi { get; set; }

        public static SkladovaZasoba Convert(dynamic src)
        {
            return new SkladovaZasoba
            {
                IDSkladu = src.IDSkladu,
                IDZbozi = src.IDZbozi,
                Mnozstvi = src.Mnozstvi
            };
        }
    }
}
