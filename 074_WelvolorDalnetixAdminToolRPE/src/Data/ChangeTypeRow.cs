/*
 * Data row for a change type whose Type property maps the name, upper-cased before comparing, to
 * the new, update or delete request change type.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public class ChangeTypeRow
    {
        public const string New = "NEW";
        public const string Update = "UPDATE";
        public const string Delete = "DELETE";

        public int ChangeTypeId { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }

        public RequestChangeType? Type
        {
            get
            {
                // A null Name throws NullReferenceException at ToUpper.
                if (Name.ToUpper() == New)
                    return RequestChangeType.New;

                if (Name.ToUpper() == Update)
                    return RequestChangeType.Update;

                if (Name.ToUpper() == Delete)
                    return RequestChangeType.Delete;

                // Any name other than the three constants yields null rather than an exception.
                return null;
            }
        }
    }
}
