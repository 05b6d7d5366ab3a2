/*
 * Identifies a contract field by id and key; the id comes from the constructor but stays writable.
 */
using System;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Validation
{
    public class CoFieldVO : ICoFieldVO
    {
        public CoFieldVO(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; set; }

        public string Key { get; set; }
    }
}
