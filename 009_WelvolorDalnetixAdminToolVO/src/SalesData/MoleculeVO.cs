using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    /// <summary>
    /// Value object for MoleculeVO.
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("MoleculeVO")]
    public class MoleculeVO : BEVO
    {
        #region Constructor, Clone

        /// <summary>
        /// Initializes a new instance of the MoleculeVO class.
        /// </summary>
        public MoleculeVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the MoleculeVO class.
        /// </summary>
        public MoleculeVO(Guid Id)
        {
            this.Id = Id;
        }

        /// <summary>Name</summary> 
        [Synchronization]
        public string Name { get; set; }

        /// <summary>Desc</summary> 
        [Synchronization]
        public string Description { get; set; }

        /// <summary>Idno_1</summary> 
        [Synchronization]
        public string Idno1 { get; set; }

        /// <summary>International Nonproprietary Name</summary>
        [Synchronization]
        public string InternationalNonproprietaryName { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>AtVO clone</returns>
        public override AtVO Clone(bool pCloneId)
        {
            MoleculeVO clone = new MoleculeVO();
            if (pCloneId)
                clone.Id = Id;
            clone.Name = Name;
            clone.Description = Description;
            clone.Idno1 = Idno1;
            clone.InternationalNonproprietaryName = InternationalNonproprietaryName;
            return clone;
        }

        /// <summary>
        /// Returns Name, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}
