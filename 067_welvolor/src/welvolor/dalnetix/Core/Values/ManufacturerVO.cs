/*
 * Data-contract value object for a manufacturer, with sync name Manufacturer and name, address,
 * note and Idno1 members.
 */
using System;
using TelsaVio.Core.Values;
using System.Runtime.Serialization;

namespace welvolor.dalnetix.Core.Values
{
    [DataContract]
    public class ManufacturerVO: BaseVO
    {
        public override string SyncName
        {
            get { return "Manufacturer"; }
        }

        public ManufacturerVO() : base()
        {
        }

        /// <summary>
        /// Assigns Id after the parameterless base constructor has run.
        /// </summary>
        public ManufacturerVO(Guid pId)
        {
            Id = pId;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Street { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public string Idno1 { get; set; }

        /// <summary>
        /// Shallow copy of only Id, Name and Idno1; Street, Zip, City and Note stay null in the
        /// clone.
        /// </summary>
        public ManufacturerVO Clone(){
            var vo = new ManufacturerVO(){
                Id = this.Id,
                Name = this.Name,
                Idno1 = this.Idno1
            };
            return vo;
        }
    }
}
