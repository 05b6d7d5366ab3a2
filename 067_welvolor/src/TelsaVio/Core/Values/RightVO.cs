/*
 * Wraps a permission bit mask as an int and as the single Rights flag it maps to, and keeps the
 * two in step. Setting Value scans the Rights members and keeps the highest one whose bit is set.
 * Setting Right replaces the mask with that one flag. HasRight, TestRight and ListRights read bits
 * out of the mask, and all of them treat None as present in every mask.
 */
namespace TelsaVio.Core.Values
{
    public class RightVO
    {
        private int _value;
        private Rights _right;

        /// <summary>
        /// Goes through the Right setter, so the mask starts at 0.
        /// </summary>
        public RightVO() : this(Rights.None) { }

        public RightVO(int pValue)
        {
            Value = pValue;
        }

        public RightVO(Rights pRight)
        {
            Right = pRight;
        }

        /// <summary>
        /// Names only the one flag held in Right, so a mask of 0x06 shows Write, not Read and
        /// Write.
        /// </summary>
        public string DisplayName
        {
            get { return _right.ToString(); }
        }

        public int Value
        {
            get { return _value; }
            // Enum.GetValues yields the members in ascending numeric order, and None always passes
            // HasRight, so the last match wins: 0x0A gives Admin, while 0 or an unlisted bit such
            // as 0x01 gives None.
            set
            {
                _value = value;
                _right = Rights.None;
                foreach (int right in Enum.GetValues(typeof(Rights)))
                {
                    if (HasRight((Rights)right))
                    {
                        _right = (Rights)right;
                    }
                }
            }
        }

        public Rights Right
        {
            get { return _right; }
            // Any other bits already in the mask are dropped.
            set
            {
                _right = value;
                _value = (int)_right;
            }
        }

        public Rights[] RightsList
        {
            get { return ListRights(_value); }
        }

        public bool HasRight(Rights pRight)
        {
            return TestRight(pRight, _value);
        }

        public static bool TestRight(Rights pRight, int pValue)
        {
            // None matches every mask, including 0. A combined right such as Read|Write matches if
            // either of its bits is set.
            return pRight.Equals(Rights.None) || (pValue & (int)pRight) != 0;
        }

        /// <summary>
        /// Counts the matches first to size the array, then fills it in enum order: 0x0A gives
        /// None, Read, Admin, and 0 gives just None.
        /// </summary>
        public static Rights[] ListRights(int pValue)
        {
            var count = 0;
            foreach (var dr in Enum.GetValues(typeof(Rights)))
            {
                if (TestRight((Rights)dr, pValue))
                {
                    count++;
                }
            }
            var result = new Rights[count];

            if (count > 0)
            {
                count = 0;
                foreach (int dr in Enum.GetValues(typeof(Rights)))
                {
                    if (TestRight((Rights)dr, pValue))
                    {
                        result[count++] = (Rights)dr;
                    }
                }
            }

            return result;
        }

        [Flags]
        public enum Rights
        {
            None = 0x00,
            Read = 0x02,
            Write = 0x04,
            Admin = 0x08,
            AccessAdmin = 0x10,
            FLDGROUP_READ = 32
        }
    }
}
