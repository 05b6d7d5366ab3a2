/*
 * Holds an option Key tied to an import attribute through ImportAttributeId. Clone passes Id
 * through the constructor and copies ImportAttributeId and Key, giving a separate instance with
 * equal values.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class AttributeOptionVO
    {
        public AttributeOptionVO()
        {
        }

        public AttributeOptionVO(int pId)
        {
            Id = pId;
        }

        public int Id { get; set; }
        public int ImportAttributeId { get; set; }
        public string Key { get; set; }

        public AttributeOptionVO Clone()
        {
            return new AttributeOptionVO(Id)
                   {
                       ImportAttributeId = ImportAttributeId,
                       Key = Key
                   };
        }
    }
}
