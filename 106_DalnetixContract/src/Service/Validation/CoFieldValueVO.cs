/*
 * One custom field value of a contract: label, value, owning contract and type ids, and the field
 * it belongs to.
 */
using System;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Validation
{
    public class CoFieldValueVO : ICoFieldValueVO
    {
        private readonly Guid id;

        public CoFieldValueVO(Guid id)
        {
            this.id = id;
        }

        public string Label { get; set; }
        public string Value { get; set; }
        public Guid IdContract { get; set; }
        public Guid IdCoType { get; set; }
        public ICoFieldVO COField { get; set; }
    }
}    
