/*
 * Describes one named set of characters for the local password rules. It holds a minimum count, a
 * flag for whether the set is used in the current policy, and a flag marking the characters as a
 * regular expression. Every property only reads or writes its backing field, with no checks.
 */
using System;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity
{
    public class LocalCharGroupVO
    {
        /// <summary>
        /// Stays at Guid.Empty until a caller assigns an Id; nothing in this class generates one.
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// The text fields start as empty strings rather than null, though the setters still accept
        /// null.
        /// </summary>
        private string _name = "";

        private string _desc = "";

        private string _characters = "";

        private bool _isUsedInPolicy;

        private int _minCharCount;

        private bool _regularExpresion;

        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Description
        {
            get
            {
                return _desc;
            }
            set
            {
                _desc = value;
            }
        }

        public string Characters
        {
            get
            {
                return _characters;
            }
            set
            {
                _characters = value;
            }
        }

        public bool IsUsedInCurrentPolicy
        {
            get
            {
                return _isUsedInPolicy;
            }
            set
            {
                _isUsedInPolicy = value;
            }
        }

        /// <summary>
        /// Any int is stored as given; zero or negative values are not rejected here.
        /// </summary>
        public int MinimumCharacterCount
        {
            get
            {
                return _minCharCount;
            }
            set
            {
                _minCharCount = value;
            }
        }

        public bool RegularExpresion
        {
            get
            {
                return _regularExpresion;
            }
            set
            {
                _regularExpresion = value;
            }
        }
    }
}
