/*
 * Holds one note type value object and exposes the shared list of note types. GetList does not
 * read Values and returns the list held by the DramerexTypeSL<NoteTypeVO> singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Objects.StaticLists;


namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Class <c>NoteTypeBO</c> used to cover Note type case
    /// </summary>
    public class NoteTypeBO : TypeBO, IBusinessObject
    {
        public IValueObject ValuesVO
        {
            get { return Values; }
        }

        public List<NoteTypeVO> GetList()
        {
            return DramerexTypeSL<NoteTypeVO>.Instance.List;
        }

        public NoteTypeVO Values { get; set; }
        public NoteTypeBO()
        {
            Values = new NoteTypeVO();
        }
    }
}
