/*
 * One custom field value of a contract: a read-only field, plus contract and type ids, a label and
 * a value.
 */
using System;

namespace Dalnetix.Contract.Service.Contract.Validation
{
    public interface ICoFieldValueVO
    {
        ICoFieldVO COField { get; }
        Guid IdContract { get; set; }
        Guid IdCoType { get; set; }
        string Label { get; set; }
        string Value { get; set; }
    }
}
