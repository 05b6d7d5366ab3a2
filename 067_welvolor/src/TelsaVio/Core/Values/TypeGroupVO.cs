/*
 * A named group of types identified by a string Key. Both properties are virtual, so subclasses
 * can override them.
 */
#region Using Directives


#endregion

namespace TelsaVio.Core.Values
{
    public class TypeGroupVO : BaseVO
    {
        #region Properties

        public virtual string Name { set; get; }
        public virtual string Key { get; set; }
        
        #endregion

        #region Constructor

        public TypeGroupVO() {}

        #endregion
    }
}
