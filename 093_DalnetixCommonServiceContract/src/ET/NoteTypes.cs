/*
 * Publishes three note types as cached static properties. Each one keeps its ET entry after the
 * first non-null lookup of its fixed key.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class NoteTypes : DramerexTypeEnumerationTable<NoteTypes>
    {
        private static DramerexTypeDto _general;
        public static DramerexTypeDto General
        {
            get
            {
                // A null lookup of GENERALNOTE is not stored, so each later read queries ET again.
                if (_general == null)
                {
                    _general = ET["GENERALNOTE"];
                }
                return _general;
            }
        }

        private static DramerexTypeDto _activityNote;
        public static DramerexTypeDto ActivityNote
        {
            get
            {
                // This uses the same caching rule, for the key ACTREPNOTE.
                if (_activityNote == null)
                {
                    _activityNote = ET["ACTREPNOTE"];
                }
                return _activityNote;
            }
        }
        private static DramerexTypeDto _twitterNote;
        public static DramerexTypeDto TwitterNote
        {
            get
            {
                // This uses the same caching rule, for the key TWITTERNOTE.
                if (_twitterNote == null)
                {
                    _twitterNote = ET["TWITTERNOTE"];
                }
                return _twitterNote;
            }
        }
    }
}
