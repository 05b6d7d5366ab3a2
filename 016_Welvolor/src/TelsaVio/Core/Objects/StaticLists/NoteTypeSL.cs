/*
 * Adds to the note-type list lookups for the first general note type and the first contact report
 * type, each returning null when no entry carries the flag.
 */
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class NoteTypeSL : DramerexTypeSL<NoteTypeVO>
    {
        public static NoteTypeVO GetGeneral()
        {
            return Instance.List.Where(vo => vo.IsGeneralNote).Select(vo => vo).FirstOrDefault();
        }

        public static NoteTypeVO GetContactReport()
        {
            return Instance.List.Where(vo => vo.IsContactReportNote).Select(vo => vo).FirstOrDefault();
        }
    }
}
