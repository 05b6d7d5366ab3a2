/*
 * A named list of ATListItemVO entries with a note. Each instance starts with a fresh Guid. Name
 * and Note read as string.Empty when unset, and Items creates an empty list on first read.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    public class ATListVO
    {
        private Guid id;

        private string name;

        private string note;

        private List<ATListItemVO> items;

        public ATListVO()
        {
            id = Guid.NewGuid();
        }

        public ATListVO(string pName)
        {
            id = Guid.NewGuid();
            name = pName;
        }

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name {
            get 
            {
                if (name == null)
                    return string.Empty;
                return name; 
            }
            set { name = value; } 
        }

        public string Note
        {
            get 
            {
                if (note == null)
                    return string.Empty;
                return note; 
            }
            set { note = value; }
        }

        /// <summary>
        /// The getter creates the list on demand, so Items never returns null. Even after Items is
        /// set to null, the next read replaces it with a new empty list.
        /// </summary>
        public List<ATListItemVO> Items
        {
            get
            {
                if (items == null)
                    items = new List<ATListItemVO>();
                return items;
            }
            set { items = value; }
        }
    }
}
