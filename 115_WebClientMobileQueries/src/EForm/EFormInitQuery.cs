/*
 * A single loadAllTypes flag, which stays false unless the caller sets it.
 */
namespace WebClient.Mobile.Queries.EForm
{
    public class EFormInitQuery
    {
        public bool loadAllTypes { get; set; }
    }
}
