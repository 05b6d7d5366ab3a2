/*
 * Holds one child support entry: a flag, an age and a value.
 */
namespace WebClient.Mobile.Models.Consulting
{
    public class ChildSupportModel
    {
        public bool WantSolve { get; set; }
        //Vek
        public decimal Age { get; set; }
        public decimal Value { get; set; }
    }
}
