/*
 * Accepts an expense entry only when its chosen car is assigned to the current user and the entry
 * date lies within that assignment's optional validity window; entries without a car, and other
 * objects, pass.
 */
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TrackingDiary.Dao.Contract;
using Spring.Validation;

namespace Dalnetix.ExpenseDiary.Service.Validation {
    public class CarValidityValidator : BaseSimpleValidator {
        public ISecurityService SecurityService { get; set; }
        public IUserCarDao UserCarDao { get; set; }
        
        protected override bool Validate(object objectToValidate) {
            if (objectToValidate is EdEntryDto entry && entry != null && entry.CarId != Guid.Empty) {
                // The first matching assignment is used; a null bound is open and both ends are
                // inclusive.
                var car = UserCarDao.SearchByUser(SecurityService.CurrentUser.Id).FirstOrDefault(x => x.Car.Id == entry.CarId);
                if (car == null)
                    return false;
                else if ((!car.ValidFrom.HasValue || car.ValidFrom <= entry.Date) && (!car.ValidTo.HasValue || car.ValidTo >= entry.Date))
                    return true;
                return false;
            }
            return true;
        }
    }
}
