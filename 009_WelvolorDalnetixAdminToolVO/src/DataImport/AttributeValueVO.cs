/*
 * Holds an int Id and a string Value, and Clone copies both into a new instance.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class AttributeValueVO
    {
        #region Constructors (2) 

        public AttributeValueVO()
        {
        }

        public AttributeValueVO(int pId)
        {
            Id = pId;
        }

        #endregion Constructors 

        #region Properties (3) 

        public int Id { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Each read builds a new instance with Id 0 and an empty Value, so two reads never return
        /// the same object.
        /// </summary>
        public static AttributeValueVO Dummy { get { return new AttributeValueVO { Value = string.Empty }; } }

        public AttributeValueVO Clone()
        {
            return new AttributeValueVO(Id) { Value = Value };
        }
        #endregion Properties 
    }
}
