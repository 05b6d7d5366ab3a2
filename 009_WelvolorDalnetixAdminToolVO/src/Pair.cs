/*
 * Holds two values of independent types, settable through the constructor or later through the
 * properties.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable]
    public class Pair<T1, T2>
    {
        // Constructors

        public Pair()
        { }

        public Pair(T1 item1, T2 item2)
        {
            this.Item1 = item1;
            this.Item2 = item2;
        }

        // Properties

        public T1 Item1 { get; set; }

        public T2 Item2 { get; set; }
    }
}
