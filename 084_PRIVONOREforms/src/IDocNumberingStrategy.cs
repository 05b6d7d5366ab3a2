using System;

namespace PRIVONOR.Eforms
{
    /// <summary>
    /// Produces document numbers scoped by data owner.
    /// </summary>
    public interface IDocNumberingStrategy
    {
        /// <summary>
        /// Vygenerovat nový dokladový řád
        /// </summary>
        string GetNumber(Guid dataOwner);
    }
}
