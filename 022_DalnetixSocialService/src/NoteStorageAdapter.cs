/*
 * Saves social activities as notes and checks whether an activity was saved already. IsStored
 * looks up notes by external id, by note type (for twitter) and by related object. Store calls
 * IsStored first and only saves when that lookup finds nothing.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using System;
namespace Dalnetix.Social.Service
{
    public class NoteStorageAdapter : ISocialStorageAdapter
    {
        public INoteSearchService NoteSearchService { get; set; }

        public INoteDao NoteDao { get; set; }

        public Guid? IsStored(string extid, string appid, Guid? relatedobjectid = null)
        {
            // Only the twitter app id gets a type filter; for any other app typeid stays null.
            Guid? typeid = null;
            if (appid == "twitter")
                typeid = NoteTypes.TwitterNote.Id;
            var notes = NoteDao.Find(extid, typeid, relatedobjectid);
            // When several notes match, the first one's id is returned.
            if (notes != null && notes.Count > 0)
                return notes[0].Id;
            return null;
        }

        public bool Store(ActivityDto dto, Guid? relatedobjectid)
        {
            var noteid = IsStored(dto.Id, dto.AppId, relatedobjectid);
            if (noteid == null)
            {
                // Twitter activities become TwitterNote notes, and every other app's become
                // General notes.
                DramerexTypeDto noteType = NoteTypes.General;
                if (dto.AppId == "twitter")
                    noteType = NoteTypes.TwitterNote;
                // relatedobjectid.Value throws when no related object is given, so Store needs
                // one. The activity body is passed as note content, along with dto.Id, the same
                // value IsStored searches by.
                NoteSearchService.SaveNote(null, relatedobjectid.Value, null, noteType.Name, dto.Body, NoteType.ToPerson, noteType.Id, dto.Id);
                // true means a new note was saved; false means a matching note already existed.
                return true;
            }
            return false;
        }
    }
}
