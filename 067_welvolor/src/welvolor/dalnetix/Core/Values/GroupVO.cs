/*
 * Value object for a named group with a ClientCanSee flag.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class GroupVO : BaseVO
    {
        public string Name { get; set; }
        public bool ClientCanSee { get; set; }

        public GroupVO()
        {
        }

        public GroupVO(Guid id)
        {
            this.Id = id;
        }

        /// <summary>
        /// BeTypeNumber always reads 92, and its setter discards whatever value is assigned.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 92; }
            set { }
        }
    }
}
