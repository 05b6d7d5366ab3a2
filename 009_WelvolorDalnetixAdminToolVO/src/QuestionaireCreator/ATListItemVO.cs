/*
 * A named list entry with a note, a price, a show-note flag and a product reference. Both
 * constructors give each new instance a fresh Guid as its Id, and the Name and Note getters never
 * return null.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    public class ATListItemVO
    {
        private Guid id;

        private string name;

        private string note;

        private float price;

        private bool showNote;

        private Guid productID;

        public ATListItemVO()
        {
            id = Guid.NewGuid();
        }

        public ATListItemVO(string pName)
        {
            id = Guid.NewGuid();
            name = pName;
        }

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// A null or unset name reads as string.Empty, so callers can compare or concatenate
        /// without a null check. Note below follows the same rule.
        /// </summary>
        public string Name
        {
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

        public float Price
        {
            get { return price; }
            set { price = value; }
        }

        public bool ShowNote
        {
            get { return showNote; }
            set { showNote = value; }
        }

        public Guid ProductID
        {
            get { return productID; }
            set { productID = value; }
        }
    }
}
