/*
 * Activity subtype that adds only a nullable integer, Relbe1Type.
 */
namespace Dalnetix.Common.Domain
{
    [global::System.Serializable]
    public class MultitargetActivity : Activity
    {
        public virtual System.Nullable<int> Relbe1Type { get; set; }
    }
}
