/*
 * Converts between the update-request service objects (Institution, Address, Workplace, Person,
 * search) and the stored value objects, and applies an accepted institution change to storage.
 * SaveChangesFromUpdateRequests is the main path. It loads or creates the institution and copies
 * the fields across, using UpdateAddress for the address. It checks duplicates and validation,
 * saves the address before the institution, records sales uploads when the district moves, and
 * reconciles the chain provider. It then publishes a change message and optionally calls
 * SendEmailNotification and SendToOracle. The export builds XML with PrepareOracleTemplate and
 * uploads it over SFTP, numbering files from a counter kept in system info; notification and
 * export failures are logged through the shared Log and do not reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Configuration;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;
using Welvolor.Notification;
using Welvolor.Templates;
using PRIVONOR.Core.Messaging;
using welvolor.dalnetix.Communication.Messages;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Data.Sql;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Bus;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.TOrder.Export.Custom;
using Seltevan.dalnetix.Communication.Synchronization;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest;

using Institution = Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Institution;
using Address = Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Address;
using InstitutionVO = TelsaVio.Core.Values.InstitutionVO;
using AddressVO = TelsaVio.Core.Values.AddressVO;
using WorkplaceVO = TelsaVio.Core.Values.WorkplaceVO;

/// <summary>
/// All members are static extension or helper methods; the only shared field is the Serilog logger
/// Log.
/// </summary>
public static class UpdateRequestServiceConverters
{
    /// <summary>
    /// Only the first chain provider is mapped. With a null or empty ChainProviders list,
    /// ChainProviderId and ChainProviderPrint keep their defaults. Type and Address go through the
    /// null-tolerant converters below, so either can come back null.
    /// </summary>
    public static Institution ToInstitution(this InstitutionVO original)
    {
        var institution = new Institution
        {
            Id = original.Id,
            Idno1 = original.IdNo1,
            Name = original.CompanyName,
            Type = original.Type.ToDramerexType(),
            VDL = original.VDL,
            Address = original.Address.ToAddress(),
            Ico = original.Ico,
            Dic = original.Dic,
            IBAN = original.IBAN,
            Idno2 = original.IdNo2,
            Idno3 = original.IdNo3,
        };

        if (original.ChainProviders != null && original.ChainProviders.Count > 0)
        {
            // The element is cast to InstitutionVO, so the list must hold that type; the print
            // text joins DisplayName and the address PrintName with a comma.
            var chainProvider = (InstitutionVO) original.ChainProviders[0];
            institution.ChainProviderId = chainProvider.Id;
            institution.ChainProviderPrint = $"{chainProvider.DisplayName}, {chainProvider.Address.PrintName}";
        }

        return institution;
    }

    /// <summary>
    /// Chain provider fields are not carried back. Type and Address are dereferenced, so both must
    /// be set, and a null Name becomes an empty string.
    /// </summary>
    public static InstitutionVO ToVO(this Institution institution)
    {
        var vo = new InstitutionVO();
        vo.Id = institution.Id;
        vo.IdNo1 = institution.Idno1;
        vo.CompanyName = institution.Name ?? string.Empty;
        // Only the type Id is kept; name and key are whatever the InstitutionTypeVO built from
        // that Id provides.
        vo.Type = new InstitutionTypeVO(institution.Type.Id);
        vo.VDL = institution.VDL;
        vo.Address = institution.Address.ToVO();
        vo.Ico = institution.Ico;
        vo.Dic = institution.Dic;
        vo.IBAN = institution.IBAN;
        vo.IdNo2 = institution.Idno2;
        vo.IdNo3 = institution.Idno3;
        return vo;
    }


    /// <summary>
    /// Null in gives null out, which lets ToAddress pass a missing GeoUnit straight through.
    /// </summary>
    public static District ToDistrict(this GeoUnitVO geounit)
    {
        if (geounit == null)
            return null;

        return new District
        {
            Id = geounit.Id,
            Name = geounit.GeoUnitName,
            Key = geounit.IdNo1
        };
    }

    /// <summary>
    /// The three ToDramerexType overloads flatten type, position and specialization objects into
    /// the same Id/Name/Key shape, and each returns null for null input.
    /// </summary>
    public static DramerexType ToDramerexType(this TypeVO valueObject)
    {
        if (valueObject == null)
            return null;

        return new DramerexType
        {
            Id = valueObject.Id,
            Name = valueObject.TypeName,
            Key = valueObject.TypeKey
        };
    }

    public static DramerexType ToDramerexType(this PositionVO valueObject)
    {
        if (valueObject == null)
            return null;

        return new DramerexType
        {
            Id = valueObject.Id,
            Name = valueObject.PositionName,
            Key = valueObject.Key
        };
    }

    public static DramerexType ToDramerexType(this SpecializationVO valueObject)
    {
        if (valueObject == null)
            return null;

        return new DramerexType
        {
            Id = valueObject.Id,
            Name = valueObject.SpecializationName,
            Key = valueObject.Key
        };
    }


    /// <summary>
    /// Returns null for a null address; the GPS location is copied only when present and not empty.
    /// </summary>
    public static Address ToAddress(this AddressVO original)
    {
        if (original == null)
            return null;

        var address = new Address
        {
            Id = original.Id,
            Line = original.AddressLine1,
            City = original.City,
            ZipCode = original.Zip,
            PhoneWork1 = original.PhoneWork1,
            PhoneWork2 = original.PhoneWork2,
            PhoneHome = original.PhoneHome,
            PhoneCell = original.PhoneCell,
            Fax = original.FaxWork,
            EmailWork = original.EmailWork,
            District = original.GeoUnit.ToDistrict(),
            Active = original.Active,
        };

        // GpsPoint receives Y then X here, and UpdateAddress compares Coordinate.Y with Latitude
        // and X with Longitude, so a point read here and written back lands on the same
        // coordinates.
        if (original.Location != null && !original.Location.IsEmpty)
        {
            // inverted lat/lon here on purpose
            address.Location = new GpsPoint(original.Location.Coordinate.Y, original.Location.Coordinate.X);
        }

        return address;
    }

    /// <summary>
    /// Returns true if anything has changed
    /// </summary>
    public static bool HasChanged(this Address address, AddressVO original)
    {
        // Only the address lines, street Id, house number, city and district Id are compared; zip,
        // phones, e-mail and location differences do not count. A null original counts as changed.
        if (original == null)
            return true;
        
        // address.District is read without a null check, so it must be set, while the original's
        // Street and GeoUnit may be null; two null streets compare equal.
        var isChange = address.Line != original.AddressLine1
        || address.Street?.Id != original.Street?.Id
        || address.HouseNo != original.HouseNo
        || address.City != original.City
        || address.District.Id != original.GeoUnit?.Id
        || address.Line2 != original.AddressLine2
        || address.Line3 != original.AddressLine3;

        return isChange;
    }


    /// <summary>
    /// Maps an enum value by member name, not by number: a source value named New becomes the
    /// destination member named New whatever its numeric value. A value that has no name in the
    /// source enum, or a name missing from the destination enum, makes Enum.Parse throw.
    /// </summary>
    public static Tdest ConvertEnum<Tdest, Tsrc>(Tsrc source) where Tsrc : struct, IConvertible where Tdest : struct, IConvertible
    {
        if (typeof(Tsrc).IsEnum == false) throw new ArgumentException("Source type must be an enumerated type");
        if (typeof(Tdest).IsEnum == false) throw new ArgumentException("Destination type must be an enumerated type");

        return (Tdest)Enum.Parse(typeof(Tdest), Enum.GetName(typeof(Tsrc), source)!);
    }

    /// <summary>
    /// District must be set because its Id and Name are read. GeoUnit is rebuilt from the Id alone
    /// and Parish takes the district name, while Street, HouseNo and Location are not mapped here.
    /// </summary>
    public static AddressVO ToVO(this Address address)
    {
        var vo = new AddressVO();
        vo.Id = address.Id;
        vo.IdNo1 = address.Idno1;
        vo.AddressLine1 = address.Line ?? string.Empty;
        vo.AddressLine2 = address.Line2;
        vo.AddressLine3 = address.Line3;
        vo.City = address.City;
        vo.Zip = address.ZipCode;
        vo.PhoneWork1 = address.PhoneWork1;
        vo.PhoneWork2 = address.PhoneWork2;
        vo.PhoneHome = address.PhoneHome;
        vo.PhoneCell = address.PhoneCell;
        vo.FaxWork = address.Fax;
        vo.EmailWork = address.EmailWork;
        vo.GeoUnit = new GeoUnitVO(address.District.Id);
        vo.Parish = address.District.Name;
        return vo;
    }

    /// <summary>
    /// The unit's Institution must be non-null because ToInstitution reads its members; ToWorkplace
    /// fills it in beforehand when it is missing.
    /// </summary>
    public static InstitutionUnit ToInstitutionUnit(this InstitutionUnitVO unit)
    {
        return new InstitutionUnit
        {
            Id = unit.Id,
            Name = unit.InstUnitName,
            Institution = unit.Institution.ToInstitution(),
            Address = unit.Address.ToAddress(),
        };
    }

    /// <summary>
    /// Each optional position, specialization and institution is converted only when present,
    /// otherwise the matching target property keeps its default.
    /// </summary>
    public static Workplace ToWorkplace(this WorkplaceVO workplace)
    {
        var res = new Workplace();
        res.Id = workplace.Id;
        res.Idno1 = workplace.IdNo1;
        if (workplace.Position != null)
        {
            res.Position = workplace.Position.ToDramerexType();
        }
        if (workplace.Position2 != null)
        {
            res.Position2 = workplace.Position2.ToDramerexType();
        }
        if (workplace.Position3 != null)
        {
            res.Position3 = workplace.Position3.ToDramerexType();
        }
        if (workplace.Position4 != null)
        {
            res.Position4 = workplace.Position4.ToDramerexType();
        }
        if (workplace.Position5 != null)
        {
            res.Position5 = workplace.Position5.ToDramerexType();
        }
        if (workplace.Specialization1 != null)
        {
            res.Specialization1 = workplace.Specialization1.ToDramerexType();
        }
        if (workplace.Specialization2 != null)
        {
            res.Specialization2 = workplace.Specialization2.ToDramerexType();
        }
        if (workplace.Specialization3 != null)
        {
            res.Specialization3 = workplace.Specialization3.ToDramerexType();
        }

        if (workplace.Institution != null)
        {
            res.Institution = workplace.Institution.ToInstitution();
        }

        res.Address = workplace.Address.ToAddress();

        if (workplace.InstitutionUnit != null)
        {
            // Writes the workplace's own institution into the unit when the unit has none, so
            // ToInstitutionUnit has an institution to convert; this changes the caller's
            // WorkplaceVO.
            if (workplace.InstitutionUnit.Institution == null)
                workplace.InstitutionUnit.Institution = workplace.Institution;
            res.InstitutionUnit = workplace.InstitutionUnit.ToInstitutionUnit();
        }

        // IsPrimary is computed by wrapping the value object in a WorkplaceBO rather than copied
        // from a field.
        var workplaceBO = new WorkplaceBO(workplace);
        res.IsPrimary = workplaceBO.IsPrimary();
        return res;
    }

    /// <summary>
    /// Values and Workplace of the business object must be loaded. A null LastName becomes empty,
    /// and PDAgree is carried over as DoNotSynchronize.
    /// </summary>
    public static VO.UpdateRequestService.Person ToPerson(this PersonBO bo)
    {
        var res = new VO.UpdateRequestService.Person();
        res.Id = bo.Values.Id;
        res.Idno1 = bo.Values.IdNo1;
        res.Idno2 = bo.Values.IdNo2;
        res.TitleAfter = bo.Values.TitleAfter;
        res.TitleBefore = bo.Values.TitleBefore;
        res.FirstName = bo.Values.FirstName;
        res.MiddleName = bo.Values.MiddleName;
        res.LastName = bo.Values.LastName ?? string.Empty;
        res.BirthDate = bo.Values.BirthDate;
        res.Type = bo.Values.Type.ToDramerexType();
        res.DoNotSynchronize = bo.Values.PDAgree;
        // Each of the three known genders maps to the member of the same name; any other value
        // throws ArgumentOutOfRangeException, so a new gender needs a new case here.
        switch (bo.Values.Gender)
        {
            case PersonVO.PersonGender.Male:
                res.Gender = PersonGender.Male;
                break;
            case PersonVO.PersonGender.Female:
                res.Gender = PersonGender.Female;
                break;
            case PersonVO.PersonGender.Unknown:
                res.Gender = PersonGender.Unknown;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        res.Workplace = bo.Workplace.Values.ToWorkplace();
        return res;
    }


    /// <summary>
    /// Missing dates become DateTime.MinValue. UnprocessedOnly narrows the status to New, otherwise
    /// UREStatusAll selects every status. The action is mapped by member name through ConvertEnum.
    /// </summary>
    public static UpdateRequestSearchVO ToVO(this VO.UpdateRequestService.UpdateRequestSearch search)
    {
        var vo = new UpdateRequestSearchVO()
        {
            Action = ConvertEnum<UpdateRequestVO.UpdateRequestAction, VO.UpdateRequest.UpdateRequestAction>(search.Action),
            DateFrom = search.DateFrom ?? DateTime.MinValue,
            DateTo = search.DateTo ?? DateTime.MinValue,
            OwnerId = search.OwnerId,
            UseServerDate = true,
            Status = search.UnprocessedOnly
                ? UpdateRequestVO.UpdateRequestStatus.New
                : UpdateRequestVO.UpdateRequestStatus.UREStatusAll
        };
        return vo;
    }

    /// <summary>
    /// Returns null on success or a message saying why nothing was saved; the duplicate and
    /// validation checks all return before the first save call. On success institution.Id holds the
    /// stored Id, which matters when a new institution was inserted.
    /// </summary>
    public static string? SaveChangesFromUpdateRequests(this Institution institution, UserVO changeUser, string? note, Guid? updateRequestId = null, List<string> to = null, bool skipCustomValidations = false)
    {
        // Stays null for a new institution; for an existing one it holds a separately loaded copy
        // used to decide what actually changed and as the previous state in the notification.
        InstitutionBO origBo = null;
        var institutionBo = new InstitutionBO(institution.Id);
        // success records whether the institution was found; it later chooses update versus
        // insert, and its negation is passed to the notification as isNew.
        bool success = institutionBo.ensureLoaded();

        if (!success)
        {
            // When the Id is unknown, the institution is looked up by Idno1, and a record without
            // Idno1 gets a generated unique value instead.
            if (!string.IsNullOrEmpty(institution.Idno1))
            {
                institutionBo.Values.IdNo1 = institution.Idno1;
                success = institutionBo.findByIdno();
            }
            else
            {
                institutionBo.Values.IdNo1 = new PersonVO().getUniqueId();
            }

            // Assign anew address
            if (!success)
            {
                // A new address object is created only when neither lookup found the institution,
                // keyed by the incoming address Id.
                institutionBo.Values.Address = new AddressVO(institution.Address.Id);
            }

            // Assign/Override the address-type to BUSINESS i.e BUSINESS_ADDRESS
            institutionBo.Values.Address.Type = TelsaVio.Core.Objects.StaticLists.AddressTypeSL.GetBusinessAddress();
        }
        else
        {
            // A second instance loads the same record, so origBo keeps the stored values while
            // institutionBo is overwritten below.
            origBo = new InstitutionBO(institution.Id);
            origBo.ensureLoaded();
        }

        // The incoming name overwrites company, print and sort name alike.
        institutionBo.Values.CompanyName = institution.Name;
        institutionBo.Values.PrintName = institution.Name;
        institutionBo.Values.SortName = institution.Name;
        institutionBo.Values.VDL = institution.VDL;

        // A blank Idno1 leaves the loaded value in place. Otherwise another institution already
        // holding the same Idno1 stops the save with a message naming it; finding the same Id is
        // not a conflict.
        if (!string.IsNullOrWhiteSpace(institution.Idno1))
        {
            institutionBo.Values.IdNo1 = institution.Idno1;

            var institutionWithThisNo = new InstitutionBO();
            institutionWithThisNo.Values.IdNo1 = institutionBo.Values.IdNo1;
            if (institutionWithThisNo.findByIdno() && institutionWithThisNo.Values.Id != institution.Id)
            {
                institutionWithThisNo.ensureLoaded();
                return $"Can't save duplicit Id no 1, already at: {institutionWithThisNo.Values.CompanyName}, {institutionWithThisNo.Values.Address.PrintName}";
            }
        }

        // A given VDL must be unique across institutions. Without one, a VDL is generated as the
        // current maximum plus one, but only when the module setting exists and GenerateVdl is on;
        // a maximum of 1041 gives 1042.
        if (institution.VDL is not null)
        {
            var institutionWithThisVdl = new InstitutionBO();
            institutionWithThisVdl.Values.VDL = institution.VDL;
            if (institutionWithThisVdl.findByVDL() && institutionWithThisVdl.Values.Id != institution.Id)
            {
                institutionWithThisVdl.ensureLoaded();
                return $"Can't save duplicit VDL, already at: {institutionWithThisVdl.Values.CompanyName}, {institutionWithThisVdl.Values.Address.PrintName}";
            }
        }
        else
        {
            var vdlModuleSetting = new UpdateRequestModuleSetting();
            var found = new ModuleSettingBO(vdlModuleSetting).FindByKey(vdlModuleSetting.SettingsKey);
            if (found && vdlModuleSetting.GenerateVdl)
            {
                var currentMax = ServiceLocator.Locator.Get<IInstitutionDao>("InstitutionDao").GetMaxVdl();
                institutionBo.Values.VDL = currentMax + 1;
            }
        }

        // The values before the overwrite are kept so the notification rule can detect an IBAN or
        // Ico change after the save.
        var oldIban = institutionBo.Values.IBAN;
        var oldIco = institutionBo.Values.Ico;
        institutionBo.Values.Ico = institution.Ico;

        institutionBo.Values.Dic = institution.Dic;

        institutionBo.Values.IBAN = institution.IBAN;

        institutionBo.Values.Type = UpdateRequestService.ConvertDramerexType<InstitutionTypeVO>(institution.Type);

        // Idno2 is only overwritten by a non-empty value, while IdNo3 is always taken as sent,
        // null included.
        if (!string.IsNullOrEmpty(institution.Idno2))
        {
            institutionBo.Values.IdNo2 = institution.Idno2;
        }

        institutionBo.Values.IdNo3 = institution.Idno3;

        // if address changes, we need to check if we need to resync data
        // get stats from online only if we're changing geounit
        var periodFrom = DateTime.MinValue;
        var periodTo = DateTime.MinValue;
        // The sales period is fetched only when the stored district differs from the incoming one
        // and a VDL exists. Otherwise periodFrom stays DateTime.MinValue, which later means there
        // is no sales data to move. The incoming District must be non-null here.
        if (institutionBo.Values.Address.GeoUnit != null && institutionBo.Values.Address.GeoUnit.Id != institution.Address.District.Id)
        {
            if (institution.VDL != null)
                SalesDataDO.GetSalesDataInfoForInstitution(institution.VDL.Value, out periodFrom, out periodTo);
        }

        // UpdateAddress does not touch GeoUnit, so right after it GeoUnit still holds the old
        // district; that is why GeoUnit is replaced only afterwards.
        UpdateAddress(institutionBo.Values.Address, institution.Address);
        // Stays Guid.Empty unless sales data exists, in which case it captures the old district
        // for the first upload record.
        var currentDistrict = new Guid();
        if (periodFrom != DateTime.MinValue)
            // we have something uploaded!
            currentDistrict = institutionBo.Values.Address.GeoUnit.Id;

        // The geounit is replaced from the incoming district, and Parish is refreshed from its
        // name.
        institutionBo.Values.Address.GeoUnit = UpdateRequestService.ConvertGeounit(institution.Address.District);
        institutionBo.Values.Address.Parish = institutionBo.Values.Address.GeoUnit.GeoUnitName;

        // Validation runs on the merged values unless skipCustomValidations is set. On failure the
        // errors are joined with newlines, or a generic message is returned when none were
        // reported.
        var vm = ServiceLocator.Locator.Get<dalnetix.Validation.ValidationManager>();
        string? error = null;
        if (!skipCustomValidations && !vm.Validate(institutionBo.Values, out IEnumerable<string> validationErrors, null))
        {
            error = validationErrors == null || !validationErrors.Any() ? null : string.Join(Environment.NewLine, validationErrors);
            return error ?? "Server validation failed! Can't save object.";
        }

        // Existing institutions are saved piecewise. The address is saved only when the full
        // address comparer sees a difference, and the institution only when the full institution
        // comparer does, so an unchanged request writes nothing. New institutions always save the
        // address first and then the institution.
        if (success)
        {
            // update original - update existing r
            if (!new AddressVOFullComparer().Equals(origBo!.Values.Address, institutionBo.Values.Address))
            {
                // Address has changed - update address first
                var addressBo = new AddressBO(institutionBo.Values.Address);
                addressBo.save(changeUser);
            }

            if (!new InstitutionVOFullComparer().Equals(origBo.Values, institutionBo.Values))
            {
                // Institution has changed - update institution
                institutionBo.save(changeUser);
            }
        }
        else
        {
            // insert new
            var addressBo = new AddressBO(institutionBo.Values.Address);
            addressBo.save(changeUser);

            institutionBo.save(changeUser);
        }

        // sales need to be updated
        if (periodFrom != DateTime.MinValue)
        {
            // With sales data present, the sales rows for the VDL are updated. One SalesUploadBO
            // is then saved as in progress with the old district, and saved again after GeounitId
            // is switched to the new district.
            SalesDataBO.UpdateVdl(institution.VDL.Value, institution.VDL.Value);

            // we need to store informational entry for Sales source
            var su = new SalesUploadBO()
            {
                GeounitId = currentDistrict, // record for current district..
                DateFrom = periodFrom,
                DateTo = periodTo,
                UploadDate = DateTime.Now,
                UploadStatus = SalesUploadStatus.InProgress,
                UploadUser = changeUser.LoginName,
            };

            Log.Information("Load SD info for VDL {0}. Sales are from {1:yyyyMMdd} to {2:yyyyMMdd}, creating SD packages for districts '{3}' and '{4}'",
                institution.VDL.Value,
                periodFrom,
                periodTo,
                institutionBo.Values.Address.GeoUnit.Id,
                institution.Address.District.Id
            );

            // store info with original geoUnit
            su.save();

            // store info with processingAreaid (which is what will be processed
            su.GeounitId = institution.Address.District.Id;
            su.save();
        }

        // what is happening with chain providers
        institutionBo.loadChain();
        // Remove old ones
        if (institutionBo.Values.ChainProviders is not null)
        {
            // The chain is reloaded and every provider whose Id differs from ChainProviderId is
            // removed. The index advances only when an entry is kept, so after a removal the same
            // position is read again. A null ChainProviderId removes every loaded provider.
            for (int x = 0; x < institutionBo.Values.ChainProviders.Count;)
            {
                var l = (InstitutionVO)institutionBo.Values.ChainProviders[x];
                if (l.Id != institution.ChainProviderId)
                {
                    // Not in written list - remove old
                    institutionBo.removeChainProvider(l, changeUser, true);
                }
                else
                {
                    // keep
                    x++;
                }
            }
        }
        // A link is added only when nothing remains after pruning, so a provider that was already
        // linked is not added a second time.
        if ((institutionBo.Values.ChainProviders is null || institutionBo.Values.ChainProviders.Count == 0) && institution.ChainProviderId.HasValue)
        {
            // New chains - not loaded from existing linkdb
            institutionBo.addChainProvider(new InstitutionVO(institution.ChainProviderId.Value), changeUser, true);
        }

        // Copies the stored Id back to the caller, so a newly inserted institution reports its new
        // Id. The InstitutionChangedMessage below carries this Id and is published only when the
        // transaction completes.
        institution.Id = institutionBo.Values.Id;

        // The institution change-message to effect changes in profile
        ServiceLocator.Locator.Get<IMessageBusManager>("BusManager")
            .Bus.PublishWhenTransactionCompletes(new InstitutionChangedMessage()
            {
                Id = institution.Id.ToString()
            });

        // When a request Id is given, the request is loaded and the owner's back-references are
        // cleared: the Person link of each geo and org unit, Details.User and the manager's Rep.
        // Its allocated cost centers are emptied too, and the loaded object is then passed to the
        // notification and the export. Without an Id both receive null.
        UpdateRequestVO updateRequestVO;
        if (updateRequestId != null)
        {
            updateRequestVO = new UpdateRequestVO(updateRequestId.Value);
            var updateRequest = new UpdateRequestImplBO
            {
                Values = updateRequestVO
            };
            updateRequest.ensureLoaded();

            foreach (BEGeoUnitVO geo in updateRequestVO.Owner.Person.GeoUnits)
            {
                geo.Person = null;
            }

            foreach (BEOrgUnitVO org in updateRequestVO.Owner.Person.OrgUnits)
            {
                org.Person = null;
            }

            if (updateRequestVO.Owner.Details != null)
            {
                updateRequestVO.Owner.Details.User = null;
            }

            if (updateRequestVO.Owner.Person.Manager != null)
            {
                updateRequestVO.Owner.Person.Manager.Rep = null;
            }

            updateRequestVO.Owner.AllocatedCostCenters?.Clear();
        }
        else
        {
            updateRequestVO = null;
        }

        // The module setting is loaded lazily on first use; when SkipEmailNotify is set and
        // SendToOracle is false it is never loaded, because the export condition checks
        // SendToOracle first.
        var urModuleSetting = new Lazy<UpdateRequestModuleSetting>(ModuleSettingBO.Load<UpdateRequestModuleSetting>);

        if (!institution.SkipEmailNotify)
        {
            // Mail goes out when NotifyOnSubmit is set, or when URSendEmailWhenChangingIBANorNIF
            // is set and IBAN or Ico differs from its value before this call. The release run mode
            // marks the send as live.
            if (urModuleSetting.Value.NotifyOnSubmit || (urModuleSetting.Value.URSendEmailWhenChangingIBANorNIF && (oldIban != institutionBo.Values.IBAN || oldIco != institutionBo.Values.Ico)))
            {
                SendEmailNotification(
                    institutionBo,
                    origBo?.Values,
                    updateRequestVO,
                    to,
                    success == false,
                    RuntimeConfig.ApplicationRunMode == ApplicationRunModes.Release,
                    urModuleSetting.Value,
                    note
                );
            }
        }

        // The export needs the request flag, a configured host, and a non-blank Ico and IBAN; if
        // any is missing it is skipped without a log entry.
        if (institution.SendToOracle && !string.IsNullOrEmpty(urModuleSetting.Value.OracleHost) && !string.IsNullOrWhiteSpace(institution.Ico) && !string.IsNullOrWhiteSpace(institution.IBAN))
        {
            SendToOracle(institution, updateRequestVO, oldIco, urModuleSetting.Value);
        }

        return null;
    }

    /// <summary>
    /// Shared by all static methods; entries carry this class as their source context.
    /// </summary>
    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext(typeof(UpdateRequestServiceConverters));
    
    /// <summary>
    /// Every exception raised while building or sending is logged with the institution Id and
    /// swallowed, so the save result is not affected.
    /// </summary>
    public static void SendEmailNotification(
        InstitutionBO institution,
        InstitutionVO oldInstitution,
        UpdateRequestVO updateRequest,
        List<string> to,
        bool isNew,
        bool isLive,
        UpdateRequestModuleSetting ms, string note)
    {
        try
        {
            // The account manager is looked up only when the request has an owner; without one
            // both owner and manager stay null.
            var bo = new dalnetix.Notifications.Emails.InstitutionURCompositeObject(
                institution.Values,
                updateRequest?.Owner,
                updateRequest?.Owner != null ? new TelsaVio.Core.Objects.UserBO(updateRequest?.Owner).findAMForUser() : null,
                note);
            // When isNew is true only the current values are attached; otherwise OriginalInst and
            // the employee list from getPersonsList are attached too.
            if (isNew == false)
            {
                bo.OriginalInst = oldInstitution;
                bo.Employees = institution.getPersonsList(true).ToList();
            }

            // An explicit list takes precedence; otherwise isLive chooses between the live and
            // test recipient lists from the settings, and SendNotification may extend it further.
            to ??= (isLive ? ms.UREmailAddressesWhenChangingIBANorNIF_Live : ms.UREmailAddressesWhenChangingIBANorNIF_Test);
            Log.Information("Sending notification to: {To} about institution '{Id}'", string.Join(";", to), bo.Inst.Id);
            SendNotification(bo, ms, to, ms.AcceptedEmailTemplate);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to send notification about {Id}", institution.Values.Id);
        }
    }

    /// <summary>
    /// Skips Ico values starting with 'B'. For link-data requests it also skips when the stored
    /// original and updated institution share the same name, Ico or IBAN, so the export goes ahead
    /// only when all three differ. Failures while numbering, writing or uploading are logged and
    /// not rethrown.
    /// </summary>
    public static void SendToOracle(Institution institution, UpdateRequestVO updateRequest, string oldNif, UpdateRequestModuleSetting ms)
    {
        if (institution.Ico?.StartsWith('B') ?? false)
        {
            // NIF starting with B -> is not sent
            Log.Information("Not exporting to Oracle, due to NIF {Ico}", institution.Ico);
            return;
        }

        if (updateRequest is not null && updateRequest.Action == UpdateRequestVO.UpdateRequestAction.AccountLinkData)
        {
            // check if there is any change in intresting fields, or not
            var ur = new InstitutionUpdateRequestBO(updateRequest);
            ur.LoadData();

            if (ur.OriginalBO.Values.CompanyName == ur.UpdatedBO.Values.CompanyName)
            {
                Log.Information("Not exporting to Oracle, due to same name {Name}", ur.OriginalBO.Values.CompanyName);
                return;
            }
            if (ur.OriginalBO.Values.Ico == ur.UpdatedBO.Values.Ico)
            {
                Log.Information("Not exporting to Oracle, due to same NIF {Ico}", ur.OriginalBO.Values.Ico);
                return;
            }
            if (ur.OriginalBO.Values.IBAN == ur.UpdatedBO.Values.IBAN)
            {
                Log.Information("Not exporting to Oracle, due to same account {Iban}", ur.OriginalBO.Values.IBAN);
                return;
            }
        }
        
        Log.Information("Sending to Oracle {InstitutionId} from {RequestId}", institution.Id, updateRequest?.Id);
        try
        {
            // The counter is read from system info, and a missing or non-numeric value counts as
            // 0. It is incremented and stored before the file is built, so a stored 41 produces
            // UR_42.xml and leaves 42 behind even if a later step fails.
            if (!int.TryParse(SystemInfoDO.Instance.findValue("UR_ORACLE_SEQNO", false), out var i))
            {
                i = 0;
            }

            var seq = ++i;
            SystemInfoBO.updateValueForKey("UR_ORACLE_SEQNO", seq.ToString());
            
            var content = PrepareOracleTemplate(institution, updateRequest, oldNif, ms, seq);
            var filename = $"UR_{seq}.xml";
            Log.Information("Generated Oracle file {Filename}", filename);
            // The file is written under a requests folder below the temp path chosen for the
            // current OS, then uploaded with the same name to OracleInPath.
            var filePath = Path.Combine(RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? ms.OracleTempPath : ms.OracleLinuxTempPath, "requests", filename);
            File.WriteAllText(filePath, content, System.Text.Encoding.UTF8);
            Log.Information("Uploading to sftp://{Host}:{Port}/{Path}", ms.OracleHost, ms.OraclePort, ms.OracleInPath);
            new SftpService(ms.OracleHost, ms.OraclePort, ms.OracleUser, ms.OraclePassword, false).UploadFile(ms.OracleInPath + "/" + filename, filePath);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to export to Oracle");
        }
    }

    /// <summary>
    /// Fills an embedded XML template by replacing {{key}} placeholders, then parses the result so
    /// empty elements can be collapsed. The owner's Details are reloaded first, which changes the
    /// passed UpdateRequestVO.
    /// </summary>
    private static string PrepareOracleTemplate(Institution institution, UpdateRequestVO? updateRequest, string oldNif, UpdateRequestModuleSetting ms, int seq)
    {
        // Ids of the two dynamic fields read for the legal name and the segmentation value.
        Guid urOracleLegalNamePhysicalPersonInstDynFieldId = new Guid("0FBF1941-F038-4DF7-96A3-9AD5866BAC9D");
        Guid urOracleSegmentationInstDynFieldId = new Guid("346eaab1-f109-42e4-8113-ce8c18ca6409");

        if (updateRequest is not null)
        {
            updateRequest.Owner.Details = UserDetailsBO.findForUser(updateRequest.Owner);
        }

        var resourceTxt = typeof(UpdateRequestServiceConverters);
        // The template is an embedded resource in this assembly, named after the class namespace.
        var xmlTemplate = StringHelper.ReadFullNameResource(resourceTxt.Assembly, resourceTxt.Namespace + ".ZENBERA_CUSTOMER_INBOUND_MODIFIED2.xml");
        // Both dynamic fields are looked up against this object built from the institution Id.
        var urOwnerSafe = new UnknownVO(institution.Id);

        // Values are XML-escaped through XText.ToString, so an ampersand in a name becomes &amp;.
        // A null value makes string.Replace remove the placeholder, leaving an empty element, and
        // each key replaces every occurrence.
        void ReplaceXml(string key, string? value) =>
            xmlTemplate = xmlTemplate.Replace("{{" + key + "}}", value == null ? null : new XText(value).ToString());

        ReplaceXml("sequence", seq.ToString());
        // Uses the request creation time, or the current time without a request, as day,
        // abbreviated month and four-digit year followed by a 24-hour time.
        ReplaceXml("now", updateRequest?.DateCreated.ToString("dd-MMM-yyyy HH:mm:ss") ?? DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
        // The legal name falls back to the institution name when the dynamic field has no value.
        ReplaceXml("legalName", DynFldItemBO.FindValue(urOracleLegalNamePhysicalPersonInstDynFieldId, urOwnerSafe) ?? institution.Name);
        ReplaceXml("name", institution.Name);
        ReplaceXml("nif", institution.Ico);
        ReplaceXml("id", institution.Id.ToString());
        ReplaceXml("requestId", updateRequest?.Id.ToString());
        ReplaceXml("note", updateRequest?.Note);
        ReplaceXml("street", institution.Address.Line);

        ReplaceXml("city", institution.Address.City);
        // Uses the upper-cased name of the district's parent in the geounit tree, or the
        // district's own name upper-cased when there is no parent name.
        ReplaceXml("parentGeounit", GeoUnitsTree.ET.GetParent(institution.Address.District.Id)?.Name?.ToUpper() ?? institution.Address.District.Name.ToUpper());
        ReplaceXml("zip", institution.Address.ZipCode);
        ReplaceXml("urOwnerPersonNo", updateRequest?.Owner.Details?.PersonalNo);
        ReplaceXml("oldNif", oldNif);
        ReplaceXml("phone", institution.Address.PhoneWork1);
        // "Mail" is chosen when there is no work e-mail and "Email" when there is one.
        ReplaceXml("sendEmail", string.IsNullOrWhiteSpace(institution.Address.EmailWork) ? "Mail" : "Email");
        ReplaceXml("segmentation", DynFldItemBO.FindValue(urOracleSegmentationInstDynFieldId, urOwnerSafe));
        ReplaceXml("email", institution.Address.EmailWork);
        ReplaceXml("iban", institution.IBAN);

        // With a request, the stored data decide the fields. An empty original Ico gives a blank
        // change reason and date, otherwise "Owner modification" and the request's created date.
        // Classification maps the updated type Id through the settings dictionary and falls back
        // to the type name.
        if (updateRequest is not null)
        {
            var ur = new InstitutionUpdateRequestBO(updateRequest);
            ur.LoadData();

            if (string.IsNullOrEmpty(ur.OriginalBO.Values.Ico))
            {
                ReplaceXml("changeReason", "");
                ReplaceXml("changeDate", "");
            }
            else
            {
                ReplaceXml("changeReason", "Owner modification");
                ReplaceXml("changeDate", ur.Values.CreatedDate.ToString("dd-MMM-yyyy hh:mm:ss"));
            }

            ReplaceXml("requestType", GetOracleRequestType(ur));
            ReplaceXml("classification", ms.OracleInstitutionTypeClassification.TryGetValue(ur.UpdatedBO.Values.Type.Id, out var t) ? t : ur.UpdatedBO.Values.Type.TypeName);
        }
        else
        {
            // Without a request, change date and request type stay blank, the reason is "To be
            // reviewed", and classification uses the incoming institution type.
            ReplaceXml("changeDate", "");
            ReplaceXml("requestType", "");
            ReplaceXml("changeReason", "To be reviewed");
            ReplaceXml("classification", ms.OracleInstitutionTypeClassification.TryGetValue(institution.Type.Id, out var t) ? t : institution.Type.Name);
        }

        // Parsing throws if the substituted template is not well-formed XML; SendToOracle catches
        // and logs that exception.
        var xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlTemplate);
        FormatEmptyNodes(xmlDoc);
        xmlTemplate = xmlDoc.OuterXml;
        return xmlTemplate;
    }

    /// <summary>
    /// Walks children before their parent, so an element whose descendants are all empty is itself
    /// collapsed. Any element with empty InnerText is written as a self-closing tag such as
    /// &lt;name /&gt;.
    /// </summary>
    private static void FormatEmptyNodes(XmlNode rootNode)
    {
        foreach (XmlNode node in rootNode.ChildNodes)
        {
            FormatEmptyNodes(node);
            if (node is XmlElement elem && string.IsNullOrEmpty(elem.InnerText))
            {
                elem.IsEmpty = true;
            }
        }
    }

    /// <summary>
    /// Acceptance requests give "New client" and inactivity changes give "Inactivity", while other
    /// actions fall back to the enum member name. For link-data requests, differing Ico values or a
    /// null original Ico give "Old Owner", and equal values give "To be reviewed"; case is ignored,
    /// so "b123" against "B123" counts as equal.
    /// </summary>
    private static string GetOracleRequestType(InstitutionUpdateRequestBO updateRequest) => updateRequest.Values.Action switch
    {
        UpdateRequestVO.UpdateRequestAction.AccountAcceptanceRequest => "New client",
        UpdateRequestVO.UpdateRequestAction.AccountLinkData => updateRequest.OriginalBO?.Values.Ico?.Equals(updateRequest.UpdatedBO?.Values.Ico, StringComparison.InvariantCultureIgnoreCase) != true  ? "Old Owner" : "To be reviewed",
        UpdateRequestVO.UpdateRequestAction.ChangeInstitutionInactivity => "Inactivity",

        _ => updateRequest.Values.Action.ToString()
    };

    /// <summary>
    /// Copies the service address onto the stored value object in place, leaving GeoUnit to the
    /// caller. HasChanged runs before any field is overwritten; called later, it would compare the
    /// new values with themselves.
    /// </summary>
    public static void UpdateAddress(AddressVO vo, Address address)
    {
        // Idno1 is only overwritten by a non-empty value.
        if (!string.IsNullOrEmpty(address.Idno1))
        {
            vo.IdNo1 = address.Idno1;
        }

        var addressChanged = address.HasChanged(vo);

        vo.AddressLine1 = address.Line;
        vo.AddressLine2 = address.Line2;
        vo.AddressLine3 = address.Line3;
        vo.City = address.City;
        vo.Zip = address.ZipCode;
        vo.HouseNo = address.HouseNo;
        // A street is set only for a non-empty Id; otherwise the existing Street stays as it was.
        if (address.Street != null && address.Street.Id != Guid.Empty)
        {
            vo.Street = new StreetVO()
            {
                Id = address.Street.Id,
            };
        }

        vo.PhoneWork1 = address.PhoneWork1;
        vo.PhoneWork2 = address.PhoneWork2;
        vo.PhoneCell = address.PhoneCell;
        vo.PhoneHome = address.PhoneHome;
        vo.EmailWork = address.EmailWork;
        vo.FaxWork = address.Fax;
        vo.Active = address.Active;

        // compare the location with the older value
        if (!address.Location.IsEmpty && (vo.Location?.Coordinate.Y != address.Location.Latitude || vo.Location?.Coordinate.X != address.Location.Longitude))
        {
            // we have changed location
            vo.ManualLocationResolveStatus = ManualLocationResolveStatus.ManuallyFixed;
        }
        else
        {
            // A non-empty location that differs from the stored point marks the address
            // ManuallyFixed. Otherwise a changed address text marks it NeedsToBeResolvedManually,
            // and with neither the status is left unchanged; same text with new coordinates gives
            // ManuallyFixed.
            if (addressChanged)
            {
                // we have changed address, which will be interpreted as a need to re-geocode the address
                vo.ManualLocationResolveStatus = ManualLocationResolveStatus.NeedsToBeResolvedManually;
            }
        }

        // An empty location clears the stored point; otherwise CreateGeographyPoint receives
        // longitude first, matching the X/Y comparison above.
        vo.Location = address.Location.IsEmpty
            ? null
            : AddressVO.CreateGeographyPoint(address.Location.Longitude, address.Location.Latitude);
    }

    /// <summary>
    /// Builds a one-event notification on each call. The persister holds just this e-mail event,
    /// and the template processor renders the named template through XSL, loading it from the
    /// template store. Failures while preparing and while sending are logged separately and not
    /// rethrown.
    /// </summary>
    public static void SendNotification(dalnetix.Notifications.Emails.InstitutionURCompositeObject bo, UpdateRequestModuleSetting urMS, List<string> to = null, string template = "UR_EMAIL_TEMPLATE")
    {
        try
        {
            var notification = new Welvolor.Notification.Notification
            {
                Persister = new dalnetix.Notifications.Emails.DalnetixSLNotificationPersister(),
                ChannelFactory = new ChannelFactory(),
                DataAdapterFactory = new DataAdapterFactory()
            };

            var notificationEvent = new EmailNotificationEvent()
            {
                Template = template,
                DataAdapterClass = "Welvolor.Notification.EmailDataAdapter, Welvolor.Notification",
                ChannelClass = "Welvolor.Notification.EmailChannel, Welvolor.Notification",
                Subject = "UR Notification",
                From = EmailAddress.Create("noreply@support.example"),
                ReplyTo = new List<EmailAddress>(),
            };

            ((dalnetix.Notifications.Emails.DalnetixSLNotificationPersister)notification.Persister).Events = new List<EmailNotificationEvent>();
            ((dalnetix.Notifications.Emails.DalnetixSLNotificationPersister)notification.Persister).Events.Add(notificationEvent);

            var tp = new StandardTemplateProcessor();
            tp.DataAdapterFactory = new BaseDataAdapterFactory();
            tp.Render = new XSLRender();
            var templateStoreDao = ServiceLocator.Locator.Get<global::Dalnetix.Templates.Dao.Contract.ITemplateStoreDao>("TemplateStoreDao");
            tp.TemplateManager = new dalnetix.Notifications.Emails.DalnetixSLTemplateManager(templateStoreDao);
            notification.TemplateProcessor = tp;


            // When to is null, the recipients fall back to the live or test list from the
            // settings, chosen by run mode.
            notificationEvent.To = EmailExt.ToEmail(to ?? (RuntimeConfig.ApplicationRunMode == ApplicationRunModes.Release ? urMS.UREmailAddressesWhenChangingIBANorNIF_Live : urMS.UREmailAddressesWhenChangingIBANorNIF_Test));
            // In release mode the owner's e-mail and the owner's manager's e-mail are added when
            // the matching settings are on and an address is present; other modes send only to the
            // configured list.
            if (RuntimeConfig.ApplicationRunMode == ApplicationRunModes.Release)
            {
                // For test environment lets be more reserved...
                if (urMS.URSendEmailToOwner)
                {
                    if (string.IsNullOrEmpty(bo.UROwner?.Email) == false)
                        notificationEvent.To.Add(EmailAddress.Create(bo.UROwner.Email));
                }
                if (urMS.URSendEmailToRepManager && bo.UROwnerManager != null)
                {
                    var managerBo = new TelsaVio.Core.Objects.UserBO();
                    if (managerBo.find(bo.UROwnerManager) && !string.IsNullOrEmpty(managerBo.Values.Email))
                    {
                        notificationEvent.To.Add(EmailAddress.Create(managerBo.Values.Email));
                    }
                }
            }

            Log.Information("Sending notification email {To} about institution {Id}, {Name}", string.Join(", ", notificationEvent.To), bo.Inst.Id, bo.Inst.CompanyName);
            try
            {
                notification.Notify(notificationEvent, bo);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Sending notification email {To} about institution {Id}, {Name} failed", string.Join(", ", notificationEvent.To), bo.Inst.Id, bo.Inst.CompanyName);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Can't prepare notification");
        }
    }
}
