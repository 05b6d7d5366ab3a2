/*
 * Turns core-layer value objects for users, their org and geo unit links, cost center allocations,
 * settings, details, manager links, drivers, occupancies and licenses into the admin tool's value
 * objects. CreateATUserVO is the main path. It copies the user's plain fields and then runs each
 * related collection through the matching converter below, dropping entries that convert to null.
 * Last, it works out a first open date from UserBO and the calendar. Every converter returns null
 * for null input and no state is kept between calls. Linked objects are mostly reduced to their
 * ids, and the owning user or person id is handed in by the caller rather than read from the link.
 */
using System;

using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using dalnetix.Core.Values.Tracking;
using dalnetix.Core.Values.Warehouse;
using Welvolor.Dalnetix.AdminTool.VO.Warehouse;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
        public static class UsrManagerFactory
        {
                /// <summary>
                /// Returns null for a null user. The OrgUnits, GeoUnits, UserSettings and
                /// AllocatedCostCenters collections on the new User2VO are filled with Add, so
                /// User2VO must create them itself. Person links get the person's id as owner,
                /// while cost center allocations and details get the user's id.
                /// </summary>
                public static User2VO CreateATUserVO(TelsaVio.Core.Values.UserVO user)
                {
                        if (user == null)
                        {
                                return null;
                        }
                        User2VO newUser = new User2VO();
                        newUser.Id = user.Id;
                        newUser.LoginName = user.LoginName;
                        newUser.DomainName = user.DomainName;
                        newUser.PasswordHash = user.PasswordHash;
                        newUser.UserName = user.UserName;
                        newUser.Email = user.Email;
                        newUser.Phone = user.Phone;
                        // The person is converted by CoreDataFactory. The type name uses
                        // null-conditional access, so a missing person or person type yields null
                        // rather than an exception.
                        newUser.Person = CoreDataFactory.CreatePersonVO(user.Person);
                        newUser.PersonTypeName = user?.Person?.Type?.DisplayName;
                        // Without a cost center, CostCenterId keeps the default value of User2VO.
                        if (user.CostCenter != null)
                        {
                                newUser.CostCenterId = user.CostCenter.Id;
                        }

                        // Org and geo links are only read when a person exists. They are tied to
                        // the person's id, not the user's id.
                        if (user.Person != null)
                        {
                                foreach (TelsaVio.Core.Values.BEOrgUnitVO p in user.Person.OrgUnits)
                                {
                                        BEOrgUnitVO newO = CreateATBEOrgUnitVO(p, user.Person.Id);
                                        if (newO != null)
                                        {
                                                newUser.OrgUnits.Add(newO);
                                        }
                                }

                                // Same pattern as the org units: a link that converts to null is
                                // skipped rather than added.
                                foreach (TelsaVio.Core.Values.BEGeoUnitVO g in user.Person.GeoUnits)
                                {
                                        BEGeoUnitVO newG = CreateATBEGeoUnitVO(g, user.Person.Id);
                                        if (newG != null)
                                        {
                                                newUser.GeoUnits.Add(newG);
                                        }

                                }
                        }

                        // Settings are converted one by one, and null results are left out.
                        foreach (TelsaVio.Core.Values.UserSettingVO s in user.UserSettings)
                        {
                                UserSettingVO newO = CreateATUserSettingVO(s);
                                if (newO != null)
                                {
                                        newUser.UserSettings.Add(newO);
                                }
                        }

                        // Uses the private overload, so each allocation is tied to this user's id.
                        // DateTime.MinValue or DateTime.MaxValue bounds are left unset on the
                        // result.
                        foreach (TelsaVio.Core.Values.BERelationCCALLOCVO s in user.AllocatedCostCenters)
                        {
                                BERelationCCALLOCVO newO = CreateATBERelationCCALLOCVO(s, user.Id);
                                if (newO != null)
                                {
                                        newUser.AllocatedCostCenters.Add(newO);
                                }

                        }

                        // Details may be null. In that case the whole first-open-date block below
                        // is skipped.
                        newUser.Details = CreateATUserDetailsVO(user.Details, user.Id);

                        if (newUser.Details != null)
                        {
                                // DateTime.MinValue from GetFODForUser stands for no first open
                                // date, and that value skips the shifting loop.
                                newUser.Details.FirstOpenDate = UserBO.Instance.GetFODForUser(user.Id);
                                if (newUser.Details.FirstOpenDate != DateTime.MinValue)
                                {
                                        // Moves the date forward one day at a time until it is a
                                        // working day that is neither vacation nor holiday.
                                        // Example: if the returned date and the day after both
                                        // fail the check, the result is two days later. The loop
                                        // ends only when the calendar yields such a day.
                                        while (!CalendarBO.IsWorkingDay(newUser.Details.FirstOpenDate) || CalendarSL.Instance.IsVacationOrHoliday(newUser.Details.FirstOpenDate))
                                        {
                                                newUser.Details.FirstOpenDate = newUser.Details.FirstOpenDate.AddDays(1);
                                        }
                                }
                                // With no first open date, the start date is used as is, without
                                // the working-day shift. StartDate is only used when it has a value,
                                // because .Value on an empty nullable throws.
                                if (newUser.Details.FirstOpenDate == DateTime.MinValue && newUser.Details.StartDate.HasValue)
                                {
                                        newUser.Details.FirstOpenDate = newUser.Details.StartDate.Value;
                                }
                        }

                        // A manager link is built only with a person. Its RepId is the person's
                        // id.
                        if (user.Person != null)
                        {
                                newUser.Manager = CreateATBERelationREPMANAGERVO(user.Person.Manager, user.Person.Id);
                        }

                        // Validity is copied unchanged, with no MinValue or MaxValue filtering,
                        // unlike the allocation and geo unit converters.
                        newUser.ValidFrom = user.ValidFrom;
                        newUser.ValidTo = user.ValidTo;
                        return newUser;
                }

                /// <summary>
                /// Reduces the manager to ManagerId, which keeps its default when no manager is
                /// set. RepId comes from the caller. Only ValidFrom is copied, not ValidTo.
                /// </summary>
                public static BERelationREPMANAGERVO CreateATBERelationREPMANAGERVO(TelsaVio.Core.Values.BERelationREPMANAGERVO beRelRepMan, Guid pPersonId)
                {
                        if (beRelRepMan == null)
                        {
                                return null;
                        }
                        BERelationREPMANAGERVO newBERelationREPMANAGER = new BERelationREPMANAGERVO();
                        newBERelationREPMANAGER.Id = beRelRepMan.Id;
                        if (beRelRepMan.Manager != null)
                        {
                                newBERelationREPMANAGER.ManagerId = beRelRepMan.Manager.Id;
                        }

                        newBERelationREPMANAGER.RepId = pPersonId;
                        newBERelationREPMANAGER.ValidFrom = beRelRepMan.ValidFrom;
                        return newBERelationREPMANAGER;
                }

                /// <summary>
                /// Treats DateTime.MinValue and DateTime.MaxValue as open bounds and leaves the
                /// matching field at its default. Example: a ValidTo of DateTime.MaxValue is not
                /// copied, while a ValidTo of a real date is.
                /// </summary>
                private static BERelationCCALLOCVO CreateATBERelationCCALLOCVO(TelsaVio.Core.Values.BERelationCCALLOCVO beRelCCAlloc, Guid pUserId)
                {
                        if (beRelCCAlloc == null)
                        {
                                return null;
                        }
                        BERelationCCALLOCVO newBeRelationCCAlloc = new BERelationCCALLOCVO();
                        newBeRelationCCAlloc.Id = beRelCCAlloc.Id;
                        if (beRelCCAlloc.CostCenter != null)
                        {
                                newBeRelationCCAlloc.CostCenterId = beRelCCAlloc.CostCenter.Id;
                        }

                        // The user id is supplied by the caller. The public overload passes
                        // Guid.Empty here and then overwrites it.
                        newBeRelationCCAlloc.UserId = pUserId;
                        if (beRelCCAlloc.ValidFrom != DateTime.MinValue)
                        {
                                newBeRelationCCAlloc.ValidFrom = beRelCCAlloc.ValidFrom;
                        }

                        if (beRelCCAlloc.ValidTo != DateTime.MaxValue)
                        {
                                newBeRelationCCAlloc.ValidTo = beRelCCAlloc.ValidTo;
                        }

                        return newBeRelationCCAlloc;
                }

                /// <summary>
                /// For allocations read without a known owning user, the user id is taken from the
                /// allocation's own User. Throws InvalidOperationException when that User is not
                /// loaded.
                /// </summary>
                public static BERelationCCALLOCVO CreateATBERelationCCALLOCVO(TelsaVio.Core.Values.BERelationCCALLOCVO beRelCCAlloc)
                {
                        // Converting before the null check is harmless, because the private
                        // overload already returns null for a null allocation.
                        BERelationCCALLOCVO newBeRelationCCAlloc = CreateATBERelationCCALLOCVO(beRelCCAlloc, Guid.Empty);
                        if (beRelCCAlloc == null)
                        {
                                return null;
                        }
                        if (beRelCCAlloc.User == null)
                        {
                                throw new InvalidOperationException("Cost Center assignment does not have popupated user");
                        }
                        newBeRelationCCAlloc.UserId = beRelCCAlloc.User.Id;
                        return newBeRelationCCAlloc;

                }

                /// <summary>
                /// Key is cast from the core enum to the admin tool enum by its numeric value, so
                /// both enums must keep the same numbers for the same keys.
                /// </summary>
                public static UserSettingVO CreateATUserSettingVO(TelsaVio.Core.Values.UserSettingVO us)
                {
                        if (us == null)
                        {
                                return null;
                        }
                        return new UserSettingVO()
                        {
                                Id = us.Id,
                                DbKey = us.DbKey,
                                Key = (Welvolor.Dalnetix.AdminTool.VO.UsrManager.UserSettingVO.KeyEnum)us.Key,
                                OwnerId = us.OwnerId,
                                ValidFrom = us.ValidFrom,
                        };
                }

                /// <summary>
                /// UserId comes from the caller. StartDate is copied because CreateATUserVO falls
                /// back to it when there is no first open date.
                /// </summary>
                public static UserDetailsVO CreateATUserDetailsVO(TelsaVio.Core.Values.UserDetailsVO userDetail, Guid pUserId)
                {
                        if (userDetail == null)
                        {
                                return null;
                        }
                        UserDetailsVO newDetails = new UserDetailsVO()
                        {
                                Id = userDetail.Id,
                                PersonalNo = userDetail.PersonalNo,
                                CarLicenceNo = userDetail.CarLicenceNo,
                                CreditCardNo = userDetail.CreditCardNo,
                                Note = userDetail.Note,
                                Photo = CreateATBinaryDataVO(userDetail.Photo),
                                UserId = pUserId,
                                ValidFrom = userDetail.ValidFrom,
                                StartDate = userDetail.StartDate,
                        };
                        return newDetails;
                }


                /// <summary>
                /// The file type is reduced to its id, which keeps its default when Type is null.
                /// Extension goes into Filext, and both validity bounds are copied as they are.
                /// </summary>
                private static BinaryDataVO CreateATBinaryDataVO(TelsaVio.Core.Values.BinaryDataVO binData)
                {
                        if (binData == null)
                        {
                                return null;
                        }
                        BinaryDataVO newBinData = new BinaryDataVO();
                        newBinData.Id = binData.Id;
                        newBinData.Data = binData.Data;
                        newBinData.Name = binData.Name;
                        if (binData.Type != null)
                        {
                                newBinData.FileTypeId = binData.Type.Id;
                        }

                        newBinData.Filext = binData.Extension;
                        newBinData.Description = binData.Description;
                        newBinData.ValidFrom = binData.ValidFrom;
                        newBinData.ValidTo = binData.ValidTo;

                        return newBinData;
                }


                /// <summary>
                /// The org unit is reduced to id and name by CreateATOrgUnitVO, and the person id
                /// comes from the caller.
                /// </summary>
                public static BEOrgUnitVO CreateATBEOrgUnitVO(TelsaVio.Core.Values.BEOrgUnitVO beOrgUnit, Guid pPersonId)
                {
                        if (beOrgUnit == null)
                        {
                                return null;
                        }
                        BEOrgUnitVO newBEOrgUnit = new BEOrgUnitVO()
                        {
                                Id = beOrgUnit.Id,
                                PersonId = pPersonId,
                                OrgUnit = CreateATOrgUnitVO(beOrgUnit.OrgUnit),
                                ValidFrom = beOrgUnit.ValidFrom,
                                HideWinClientStructure = beOrgUnit.HideInWinClientOrgStructure,
                        };
                        return newBEOrgUnit;
                }

                /// <summary>
                /// Unlike CreateATBEOrgUnitVO, the person id is read from the link's own Person and
                /// the org unit is built by OrgUnitFactory. ValidFrom is not copied.
                /// </summary>
                public static BEOrgUnitVO CreateBeOrgUnit(TelsaVio.Core.Values.BEOrgUnitVO wcBeOrgUnit)
                {
                        if (wcBeOrgUnit == null)
                        {
                                return null;
                        }
                        BEOrgUnitVO newBEOrgUnit = new BEOrgUnitVO();
                        newBEOrgUnit.Id = wcBeOrgUnit.Id;
                        if (wcBeOrgUnit.OrgUnit != null) { newBEOrgUnit.OrgUnit = OrgUnitFactory.CreateOrgUnitVO(wcBeOrgUnit.OrgUnit); }
                        if (wcBeOrgUnit.Person != null) { newBEOrgUnit.PersonId = wcBeOrgUnit.Person.Id; }
                        newBEOrgUnit.HideWinClientStructure = wcBeOrgUnit.HideInWinClientOrgStructure;
                        return newBEOrgUnit;
                }

                /// <summary>
                /// A ValidTo of DateTime.MaxValue is treated as open and not copied. The relation
                /// type's id and key are set together, or neither is when RelType is null.
                /// </summary>
                public static BEGeoUnitVO CreateATBEGeoUnitVO(TelsaVio.Core.Values.BEGeoUnitVO beGeoUnit, Guid pPersonId)
                {
                        if (beGeoUnit == null)
                        {
                                return null;
                        }
                        BEGeoUnitVO newBEGeoUnit = new BEGeoUnitVO();
                        newBEGeoUnit.Id = beGeoUnit.Id;
                        newBEGeoUnit.PersonId = pPersonId;
                        newBEGeoUnit.GeoUnit = CreateATGeoUnitVO(beGeoUnit.GeoUnit);
                        newBEGeoUnit.ValidFrom = beGeoUnit.ValidFrom;
                        if (beGeoUnit.ValidTo != DateTime.MaxValue)
                        {
                                newBEGeoUnit.ValidTo = beGeoUnit.ValidTo;
                        }
                        if (beGeoUnit.RelType != null)
                        {
                                newBEGeoUnit.RelTypeId = beGeoUnit.RelType.Id;
                                newBEGeoUnit.RelationTypeKey = beGeoUnit.RelType.Key;
                        }
                        return newBEGeoUnit;
                }

                /// <summary>
                /// Only the id and name are carried over.
                /// </summary>
                public static OrgUnitVO CreateATOrgUnitVO(TelsaVio.Core.Values.OrgUnitVO orgUnit)
                {
                        if (orgUnit == null)
                        {
                                return null;
                        }
                        return new OrgUnitVO(orgUnit.Id)
                        {
                                Name = orgUnit.OrgUnitName,
                        };
                }

                /// <summary>
                /// Only the id, name and IdNo1 are carried over.
                /// </summary>
                public static Welvolor.Dalnetix.AdminTool.VO.GeoUnits.GeoUnitVO CreateATGeoUnitVO(TelsaVio.Core.Values.GeoUnitVO geoUnit)
                {
                        if (geoUnit == null)
                        {
                                return null;
                        }
                        return new Welvolor.Dalnetix.AdminTool.VO.GeoUnits.GeoUnitVO(geoUnit.Id)
                        {
                                Name = geoUnit.GeoUnitName,
                                IdNo1 = geoUnit.IdNo1,
                        };
                }



                /// <summary>
                /// Car and User are read without a null check, so both must be loaded on the input.
                /// </summary>
                public static DriverVO CreateATDriverVO(CarAndDriverVO car)
                {
                        if (car == null)
                        {
                                return null;
                        }

                        DriverVO newDriver = new DriverVO(car.Id);
                        newDriver.Sorder = car.Sorder;
                        newDriver.CarId = car.Car.Id;
                        newDriver.User = new Welvolor.Dalnetix.AdminTool.VO.UsrManager.User2VO(car.User.Id);
                        // DateTime.MinValue and DateTime.MaxValue both become null, meaning no
                        // bound. Example: ValidFrom of DateTime.MinValue gives DateValidFrom null,
                        // while any other date is copied.
                        if (car.ValidFrom != DateTime.MinValue && car.ValidFrom != DateTime.MaxValue)
                        {
                                newDriver.DateValidFrom = car.ValidFrom;
                        }
                        else
                        {
                                newDriver.DateValidFrom = null;
                        }

                        if (car.ValidTo != DateTime.MinValue && car.ValidTo != DateTime.MaxValue)
                        {
                                newDriver.DateValidTo = car.ValidTo;
                        }
                        else
                        {
                                newDriver.DateValidTo = null;
                        }
                        return newDriver;
                }


                /// <summary>
                /// The id is passed to the constructor and set again in the initializer.
                /// </summary>
                public static OccupancyVO CreateATOccupancyVO(welvolor.dalnetix.Core.Values.OccupancyVO occupancy)
                {
                        if (occupancy == null)
                        {
                                return null;
                        }
                        return new OccupancyVO(occupancy.Id)
                        {
                                Id = occupancy.Id,
                                Name = occupancy.Name
                        };
                }
                /// <summary>
                /// The occupancy and the user are reduced to ids, and each keeps its default when
                /// missing.
                /// </summary>
                public static OccupancyAssignmentVO CreateATOccupancyAssignmentVO(welvolor.dalnetix.Core.Values.UserOccupancyVO occupancyAssignment)
                {
                        if (occupancyAssignment == null)
                        {
                                return null;
                        }

                        OccupancyAssignmentVO newOccupancyAssignment = new OccupancyAssignmentVO(occupancyAssignment.Id);
                        newOccupancyAssignment.Id = occupancyAssignment.Id;
                        if (occupancyAssignment.Occupancy != null)
                        {
                                newOccupancyAssignment.OccupancyId = occupancyAssignment.Occupancy.Id;
                        }
                        if (occupancyAssignment.User != null)
                        {
                                newOccupancyAssignment.UserId = occupancyAssignment.User.Id;
                        }
                        return newOccupancyAssignment;

                }

                /// <summary>
                /// The user is reduced to its id. Validity is copied unchanged, unlike the driver
                /// converter, which turns extreme dates into null.
                /// </summary>
                public static LicenseVO CreateATLicenseVO(welvolor.dalnetix.Core.Values.LicenseVO license)
                {
                        if (license == null)
                        {
                                return null;
                        }

                        LicenseVO newLicense = new LicenseVO(license.Id);
                        newLicense.Id = license.Id;
                        newLicense.Discount = license.Discount;
                        if (license.User != null)
                        {
                                newLicense.UserId = license.User.Id;
                        }

                        newLicense.Exclude = license.Exclude;
                        newLicense.ValidFrom = license.ValidFrom;
                        newLicense.ValidTo = license.ValidTo;


                        return newLicense;

                }
        }
}
