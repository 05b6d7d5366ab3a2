using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Sadzi detalje tipa veze izmedju entiteta
    /// </summary>
    public class DramerexTypeDto : OrderedKeyNameDto
    {
        public DramerexTypeDto() : base() { }
        /// <summary>
        /// Builds an instance that carries only its Id, with every other member left at its
        /// default.
        /// </summary>
        public DramerexTypeDto(Guid id)
            : this()
        {
            Id = id;
        }

        /// <summary>
        /// Clone pojedinacne instance objekta
        /// </summary>
        /// <returns>Klon objekta bez eventualnih kolekcija koje objekat sadrzi</returns>
        public new DramerexTypeDto Clone()
        {
            // The copy is shallow, so any reference-typed members stay shared with the source.
            return MemberwiseClone() as DramerexTypeDto;
        }
    }
}
