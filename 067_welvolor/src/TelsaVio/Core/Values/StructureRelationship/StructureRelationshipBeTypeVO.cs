namespace TelsaVio.Core.Values.StructureRelationship
{
    /// <summary>
    /// Entity types of structure relationship records.
    /// </summary>
    public class StructureRelationshipBeTypeVO
    {
        /// <summary>
        /// Numbered as their tables are: T0652_TOITEM and T5012_DISTRIB_INST_CODE_CHAIN.
        /// </summary>
        public enum BusinessEntityTypeEnum
        {
            TO_INSTITUTION_CODE_TEMPLATE = 652,
            DISTRIBUTOR_INSTITUTIONCODE_CHAIN = 5012
        }
    }
}
