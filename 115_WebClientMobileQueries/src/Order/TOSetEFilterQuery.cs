/*
 * Filter selections held as string arrays for states, distributors, templates, subordinates and
 * products, plus one ordernumber string; any array may be null.
 */
namespace WebClient.Mobile.Queries.Order
{
    public class TOSetEFilterQuery
    {
        public string[] states { get; set; }
        public string[] distributors { get; set; }
        public string[] templates { get; set; }
        public string[] subordinates { get; set; }
        public string[] products { get; set; }
        public string ordernumber { get; set; }
    }
}
