/*
 * Mapped contract template holding its raw Data bytes, a name, a DramerexType, an Sorder value and
 * an optional manufacturer id.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class ContractTemplate : BaseObject
    {
        public ContractTemplate()
        {
            BeTypeNumber = 3107;
        }
        
        public virtual DramerexType Type { get; set; }

        public virtual byte[] Data { get; set; }

        public virtual string Name { get; set; }

        public virtual int Sorder { get; set; }

        /// <summary>
        /// Null when no manufacturer is set.
        /// </summary>
        public virtual Guid? ManufacturerId { get; set; }
    }
}
