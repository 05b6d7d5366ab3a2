/*
 * A TypeVO whose Group is always UpdateRequests. Its flags test TypeKey against fixed keys to tell
 * which kind of update request a type is.
 */
#region Using Directives

using System;
using Dalnetix.Core.Values;

#endregion
namespace TelsaVio.Core.Values
{
    public class UpdateRequestTypeVO : TypeVO
    {
        #region Constructors

        public UpdateRequestTypeVO() {}

        public UpdateRequestTypeVO(Guid pId){Id = pId;}

        #endregion
        #region Properties

        public override TypeGroup Group
        {
            get { return TypeGroup.UpdateRequests; }
        }

        /// <summary>
        /// Equals on a string is ordinal and case-sensitive, so "personupdreq" gives false. The six
        /// keys all differ, so at most one of these flags is true for any TypeKey.
        /// </summary>
        public bool IsPersonUpdateRequest
        {
            get { return TypeKey.Equals("PERSONUPDREQ"); }
        }

        public bool IsInstitutionUpdateRequest
        {
            get { return TypeKey.Equals("INSTUPDREQ"); }
        }

        public bool IsUserUpdateRequest
        {
            get { return TypeKey.Equals("USERUPDREQ"); }
        }

        public bool IsCostCenterUpdateRequest
        {
            get { return TypeKey.Equals("COSTCENTERUPDREQ"); }
        }

        public bool IsNewPersonNewInstitutionUpdateRequest
        {
            get { return TypeKey.Equals("NEWPERSNEWINSTUPDREQ"); }
        }

        public bool IsActivityUpdateRequest
        {
            get { return TypeKey.Equals("ACTIVITYUPDREQ"); }
        }

        #endregion
    }
}
