/*
 * Groups standard items under a number, a text and a note, keeps them in an untyped ArrayList that
 * starts empty, and shows the text as its DisplayName.
 */
using System.Collections;

namespace TelsaVio.Core.Values
{
    public class StdGroupVO : BaseVO
    {
        private int _no;
        private string _text = "";
        private string _note = "";
        private ArrayList _items = new ArrayList();

        public StdGroupVO()
        {
        }

        public StdGroupVO(Guid pId)
        {
            Id = pId;
        }

        public override string DisplayName
        {
            get
            {
                return _text;
            }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int No
        {
            get { return _no; }
            set { _no = value; }
        }

        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// Items may hold objects of any type, so readers must cast each element. The setter
        /// replaces the whole list and accepts null.
        /// </summary>
        public ArrayList Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
