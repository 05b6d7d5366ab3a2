/*
 * Value object for a molecule with name, description, Idno1 and international nonproprietary name.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class MoleculeVO: BaseVO
    {
        public MoleculeVO() : base()
        {
        }

        public MoleculeVO(Guid id)
            : base(id)
        {
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Idno1 { get; set; }

        public string InternationalNonproprietaryName { get; set; }

        /// <summary>
        /// Copies the four text members but not Id, so the clone keeps whatever Id the
        /// parameterless constructor gives it.
        /// </summary>
        public MoleculeVO Clone(){
            var vo = new MoleculeVO(){
                Name = this.Name,
                Description = this.Description,
                Idno1 = this.Idno1,
                InternationalNonproprietaryName = this.InternationalNonproprietaryName
            };
            return vo;
        }
    }
}
