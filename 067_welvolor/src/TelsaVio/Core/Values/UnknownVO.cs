/*
 * A value object with no members of its own, built either empty or around a Guid passed to the
 * base.
 */
#region Using Directives

using System;

#endregion
namespace TelsaVio.Core.Values
{
    public class UnknownVO : BaseVO
    {
        #region Constructors
        public UnknownVO (){}

        public UnknownVO(Guid id) : base(id)
        {
        }

        #endregion
    }
}
