using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   PersonActivityTarget is table for eriditp entities specify wich Person is target in wich ActivityTarget
    ///   PersonActivityTarget inherited from the 'ActivityTarget' type.
    /// </summary>
    [Serializable]
    public class PersonActivityTarget : ActivityTarget
    {
        /// <summary>
        /// Names the person who is the target within the inherited ActivityTarget.
        /// </summary>
        public virtual Person Person { get; set; }
    }
}
