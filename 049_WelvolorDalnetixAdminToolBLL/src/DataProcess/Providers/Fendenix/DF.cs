/*
 * Holds one name and value pair; InstitutionRow and PersonRow each keep a list of these as
 * Profiles.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    public class DF
    {
        public DF() {}
        public DF(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
        
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
