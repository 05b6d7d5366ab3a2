/*
 * Contract type or state reference: a Guid id from the constructor and a type key.
 */
using System;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Validation
{
    public class TypeVO : ITypeVO
    {
        public TypeVO(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; set; }

        public string TypeKey { get; set; }
    }
}
