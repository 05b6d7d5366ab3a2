/*
 * Wraps an activity update request as a read-only row for display, with each property labelled by
 * a localisation key through DisplayNameLoc. Every getter reads through the wrapped request at
 * call time, so later changes to the request show up here.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using TelsaVio.Core.Objects;


namespace welvolor.dalnetix.Core.Objects
{
    [Serializable()]
    public class ActivityURDisplayObject
    {
        
        private readonly ActivityUpdateRequestBO _UR;
        public ActivityUpdateRequestBO UR
        {
            get
            {
                return _UR;
            }
        }

        public ActivityURDisplayObject(ActivityUpdateRequestBO UR)
        {
            _UR = UR;
        }
        
        [DisplayNameLoc("urOwner")]
        public string OwnerName
        {
            get { return _UR.Values.Owner.DisplayName; }
        }

        [DisplayNameLoc("urActivityOwner")]
        public string ActivityOwnerName
        {
            // Gives an empty string when the first referenced related object is missing or is not
            // a UserVO.
            get { return _UR.Values.ReferencedRelatedObject1 is UserVO ? (_UR.Values.ReferencedRelatedObject1 as UserVO).DisplayName : ""; }
        }

        [DisplayNameLoc("urVisitDate")]
        public DateTime  VisitDate
        {
            // Visit date and note come from the updated activity held by the request, not from the
            // request's own values.
            get { return _UR.UpdatedBO.Values.DateFrom; }
        }

        [DisplayNameLoc("urNote")]
        public string Note
        {
            get { return _UR.UpdatedBO.Values.Notes; }
        }

        [DisplayNameLoc("urState")]
        public string State
        {
            get { return _UR.Values.StatusKey; }
        }

        [DisplayNameLoc("urDateCreated")]
        public DateTime DateCreated
        {
            get { return _UR.Values.DateCreated; }
        }

        [DisplayNameLoc("urDateClosed")]
        public DateTime DateClosed
        {
            get { return _UR.Values.DateClosed; }
        }
    }
}
