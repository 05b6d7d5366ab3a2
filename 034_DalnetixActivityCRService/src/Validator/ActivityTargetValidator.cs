/*
 * Checks that the subject of an activity is still active, choosing what to look up by the
 * activity's Type. Person activities are checked through the address of their workplace and
 * institution activities through the institution's address. User activities must have at least one
 * target, and each target is resolved through the person, workplace and institution DAOs and
 * checked for an active flag. Any other Type passes.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Spring.Validation;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class ActivityTargetValidator : BaseSimpleValidator
    {
        public IInstitutionDao InstitutionDao
        {
            get;
            set;
        }

        public IPersonDao PersonDao
        {
            get;
            set;
        }

        public IWorkplaceDao WorkplaceDao
        {
            get;
            set;
        }

        protected override bool Validate(object objectToValidate)
        {
            ActivityDto activity = objectToValidate as ActivityDto;
            bool isValid = true;

            if(activity.Type == ActivityType.Person)
            {
                // WorkplaceId must have a value for person activities; Value throws otherwise.
                var workplace = WorkplaceDao.Find(activity.WorkplaceId.Value, false);
                isValid = workplace.Address.IsActive;
            }
            else if(activity.Type == ActivityType.Institution)
            {
                var institution = InstitutionDao.Find(activity.SubjectId.Value, false);
                isValid = institution.Address.IsActive;
            }
            else if(activity.Type == ActivityType.User)
            {
                // A user activity with no targets fails at once.
                if(!activity.Targets.Any())
                    return false;

                // isValid is reassigned for each target, so the result comes from the target
                // checked last; targets of any other subject type leave it unchanged.
                foreach(var target in activity.Targets)
                {
                    if(target.SubjectType == ActivityTargetType.Person)
                    {
                        Common.Domain.Person person = null;
                        // A target's SubjectId is first tried as a workplace id, whose person is
                        // used, and only if no workplace is found as a person id.
                        var workplace = WorkplaceDao.Find(target.SubjectId, false);

                        if(workplace != null)
                            person = workplace.Person;
                        else
                            person = PersonDao.Find(target.SubjectId, false);

                        isValid = (person.Flag == ObjectState.Active);
                    }
                    else if(target.SubjectType == ActivityTargetType.Institution)
                    {
                        var institution = InstitutionDao.Find(target.SubjectId, false);
                        // Institutions need both an active flag and an active address.
                        isValid = (institution.Flag == ObjectState.Active) && institution.Address.IsActive;
                    }
                }
            }

            return isValid;
        }
    }
}
