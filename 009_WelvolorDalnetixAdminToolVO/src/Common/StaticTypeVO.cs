using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Represents static types which can be used in lookups in AdminTool. It contains key which is key of static type in
    /// language table and the other property is Name which is always in current AdminTool application language
    /// </summary>
    [Serializable]
    public class StaticTypeVO : AtVO
    {

        /// <summary>
        /// Key which is in language table in the database. All static types which has the same type also has to have unique key among them
        /// </summary>
        public string Key
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the static type in current AdminTool application language
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public StaticTypeVO()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pKey">Key which is in language table in the database.</param>
        /// <param name="pName">Name of the static type in current AdminTool application language</param>
        public StaticTypeVO(string pKey, string pName)
        {
            // Neither argument is checked, so null or duplicate keys are accepted here. Keeping
            // the key unique within its type is up to the caller.
            Key = pKey;
            Name = pName;
        }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId"></param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            // The pCloneId flag is ignored and the base Id is not copied. The clone keeps whatever
            // Id the default constructor gives it.
            return new StaticTypeVO()
            {
                Key = Key,
                Name = Name,
            };
        }

    }
}
