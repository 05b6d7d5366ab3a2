/*
 * Describes one action that moves from one state to another, with a display text in which the
 * description "__SAVE__" shows as "..." instead.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class ActionDto
    {
        /// <summary>
        /// Defaults to 999 when no order is set.
        /// </summary>
        public Int32 Order { get; set; } = 999;        
        public string Id { get; set; }
        public string Description { get; set; }
        public StateDto From { get; set; }
        public StateDto To { get; set; }
        public string Code { get; set; }
        public string IconName { get; set; }
        public bool IsVirtual { get; set; }

        public override string ToString()
        {
            if (Description == "__SAVE__")
                return "...";

            return Description;
        }
    }
}
