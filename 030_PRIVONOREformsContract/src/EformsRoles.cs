/*
 * A single role key constant, the string eforms.view.
 */
namespace PRIVONOR.Eforms.Contract
{
    public static class EformsRoles
    {
        public const string EformsView = "eforms.view";
    }
}
