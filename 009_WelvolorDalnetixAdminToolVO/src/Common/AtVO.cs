using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Base of the admin tool's value objects: an identity and a copy that either keeps it or not.
    /// </summary>
    [Serializable]
    public abstract class AtVO
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Set once the object has been filled from its source.
        /// </summary>
        public bool Loaded { get; set; }

        /// <summary>
        /// Shallow copy; without pCloneId the copy gets a new Id.
        /// </summary>
        public virtual AtVO Clone(bool pCloneId)
        {
            var clone = (AtVO)MemberwiseClone();
            if (!pCloneId)
                clone.Id = Guid.NewGuid();
            return clone;
        }
    }
}
