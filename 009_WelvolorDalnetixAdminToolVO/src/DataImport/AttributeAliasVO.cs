/*
 * Holds an int Id and an alias string. Clone builds a new instance through the Id constructor and
 * copies Alias, so later changes to the copy do not touch the original.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class AttributeAliasVO
    {
        public AttributeAliasVO()
        {
        }

        public AttributeAliasVO(int pId)
        {
            Id = pId;
        }

        public int Id { get; set; }
        public string Alias { get; set; }

        public AttributeAliasVO Clone()
        {
            return new AttributeAliasVO(Id)
                   {
                       Alias = Alias
                   };
        }
    }
}
