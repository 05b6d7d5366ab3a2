/*
 * Holds a print template's file content as bytes, together with its name, extension, template type
 * and role assignments. A flag records whether the bytes are compressed. The Guid constructor only
 * presets Id.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class PrintTemplateVO : BaseVO
    {
        private byte[] _data;
        private string _name;
        private string _extension;
        private bool _compressed;
        private PrintTemplateTypeVO _printTemplateType;

        /// <summary>
        /// Backing list for Assignments. It may be null until the getter first runs.
        /// </summary>
        private List<PrintTemplateRoleVO> assignments;

        public List<PrintTemplateRoleVO> Assignments
        {
            // Creates an empty list on first read, so the getter never returns null, even after
            // null is assigned. Later reads return the same instance, so callers can add items
            // directly.
            get
            {
                if (assignments == null)
                {
                    assignments = new List<PrintTemplateRoleVO>();
                }
                return assignments;
            }
            set { assignments = value; }
        }

        public PrintTemplateVO()
        {

        }

        public PrintTemplateVO(Guid pId)
        {
            Id = pId;
        }

        public Byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }

        /// <summary>
        /// Only records the state of Data. Nothing in this class compresses or expands the bytes.
        /// </summary>
        public bool Compressed
        {
            get { return _compressed; }
            set { _compressed = value; }
        }

        public PrintTemplateTypeVO PrintTemplateType
        {
            get { return _printTemplateType; }
            set { _printTemplateType = value; }
        }
    }
}
