/*
 * Converts value objects from the TelsaVio and welvolor.dalnetix core layers into the admin tool's
 * own VO types, with one static method per entity. Every method returns null for a null input.
 * Otherwise it copies fields one to one and often reduces referenced objects to their Id. Some
 * conversions build on others: CreatePersonVO maps each workplace through CreateWorkplaceVO, which
 * maps its address through CreateAddressVO, and CreatePrintTemplateVO maps each role assignment
 * through CreatePrintTemplateRoleVO. CreateBackgroundPhoto takes an already converted admin
 * BinaryDataVO, so it runs after CreateATBinaryDataVO in a conversion chain.
 */
using System;

using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.GeoUnits;


namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    /// <summary>
    /// Holds only static conversion methods and keeps no state, so calls can be made in any order.
    /// </summary>
    public class CoreDataFactory
    {
        /// <summary>
        /// The parameter is the TelsaVio type, while the return type is the admin tool's CoreData
        /// BinaryDataVO imported above.
        /// </summary>
        public static BinaryDataVO CreateATBinaryDataVO(TelsaVio.Core.Values.BinaryDataVO binData)
        {
            if (binData == null)
                return null;

            Welvolor.Dalnetix.AdminTool.VO.CoreData.BinaryDataVO retVal = new Welvolor.Dalnetix.AdminTool.VO.CoreData.BinaryDataVO();

            // BE
            retVal.Id = binData.Id;

            // binarydata
            retVal.Data = binData.Data;
            retVal.Name = binData.Name;
            // The file type is optional on the source; when it is missing, FileTypeId keeps its
            // default value.
            if (binData.Type != null)
                retVal.FileTypeId = binData.Type.Id;
            retVal.Filext = binData.Extension;
            retVal.Description = binData.Description;
            retVal.ValidFrom = binData.ValidFrom;
            retVal.ValidTo = binData.ValidTo;
            
            // The source's Created/Changed audit fields are renamed to the Add/Change fields of
            // the admin VO.
            retVal.AddDate = binData.CreatedDate;
            retVal.AddUser = binData.CreatedUser;
            retVal.ChangeDate = binData.ChangedDate;
            retVal.ChangeUser = binData.ChangedUser;

            return retVal;
        }

        public static BackgroundPhotoVO CreateBackgroundPhoto(BinaryDataVO vo)
        {
            if (vo == null)
                return null;

            // The id goes through the constructor and the remaining fields are copied from the
            // converted record; the change audit values land in ChangeDateAT and ChangeUserAT
            // rather than fields named ChangeDate/ChangeUser.
            return new BackgroundPhotoVO(vo.Id)
            {
                Data = vo.Data,
                Name = vo.Name,
                FileTypeId = vo.FileTypeId,
                Filext = vo.Filext,
                Description = vo.Description,
                ValidFrom = vo.ValidFrom,
                ValidTo = vo.ValidTo,
                AddDate = vo.AddDate,
                AddUser = vo.AddUser,
                ChangeDateAT = vo.ChangeDate,
                ChangeUserAT = vo.ChangeUser
            };
        }
        
        public static PositionVO CreatePositionVO(TelsaVio.Core.Values.PositionVO position)
        {
            if (position == null)
                return null;

            // PositionName becomes Name and Key is copied unchanged.
            return new PositionVO(position.Id)
            {
                Name = position.PositionName,
                Key = position.Key
            };
        }
        public static SpecializationVO CreateSpecializationVO(TelsaVio.Core.Values.SpecializationVO spec)
        {
            if (spec == null)
                return null;

            return new SpecializationVO(spec.Id)
            {
                Name = spec.SpecializationName,
                Key = spec.Key
            };
        }

        public static TypeVO CreateTypeVO(TelsaVio.Core.Values.TypeVO typ)
        {
            if (typ == null)
                return null;

            return new TypeVO(typ.Id)
            {
                Name = typ.TypeName,
                Key = typ.TypeKey,
                GroupId = typ.GroupId,
                GroupName = typ.Group.ToString(),
                Sorder = typ.SortNo
            };
        }

        public static TypeGroupVO CreateTypeGroupVO(TelsaVio.Core.Values.TypeGroupVO typeGroup)
        {
            if (typeGroup == null)
                return null;

            return new TypeGroupVO(typeGroup.Id)
            {
                Name = typeGroup.Name,
                Key = typeGroup.Key
            };
        }

        public static PrintTemplateVO CreatePrintTemplateVO(welvolor.dalnetix.Core.Values.PrintTemplateVO printTemplate)
        {
            if (printTemplate == null)
                return null;

            // The id is passed to the constructor and the other fields are set one by one
            // afterwards.
            PrintTemplateVO printTemplateVO = new PrintTemplateVO(printTemplate.Id);
            printTemplateVO.Name = printTemplate.Name;
            printTemplateVO.Compressed = printTemplate.Compressed;
            printTemplateVO.Data = printTemplate.Data;
            printTemplateVO.Extension = printTemplate.Extension;
            // The template type is reduced to its Id.
            printTemplateVO.TypeId = printTemplate.PrintTemplateType.Id;
            // Each assignment is converted with CreatePrintTemplateRoleVO and appended to the
            // Assignments collection of the new VO; because that helper returns null for a null
            // element, such an element is added as null.
            foreach(welvolor.dalnetix.Core.Values.PrintTemplateRoleVO ptr in printTemplate.Assignments)
                printTemplateVO.Assignments.Add(CreatePrintTemplateRoleVO(ptr));

            return printTemplateVO;
        }

        public static PrintTemplateRoleVO CreatePrintTemplateRoleVO(welvolor.dalnetix.Core.Values.PrintTemplateRoleVO printTemplateRole)
        {
            if (printTemplateRole == null)
                return null;

            PrintTemplateRoleVO printTemplateRoleVO = new PrintTemplateRoleVO(printTemplateRole.Id);
            printTemplateRoleVO.Default = printTemplateRole.Default;
            // A role-less assignment keeps the default RoleId.
            if (printTemplateRole.Role != null)
                printTemplateRoleVO.RoleId = printTemplateRole.Role.Id;
            printTemplateRoleVO.TemplateId = printTemplateRole.PrintTemplate.Id;
            // DateTime.MinValue and DateTime.MaxValue are the source's open-ended markers and are
            // not copied. For example, an assignment running from MinValue to MaxValue ends up
            // with neither DateFrom nor DateTo set.
            if (printTemplateRole.ValidFrom != DateTime.MinValue)
                printTemplateRoleVO.DateFrom = printTemplateRole.ValidFrom;
            if (printTemplateRole.ValidTo != DateTime.MaxValue)
                printTemplateRoleVO.DateTo = printTemplateRole.ValidTo;

            return printTemplateRoleVO;
        }
        /// <summary>
        /// Prevod z objektu z DAL na objekt z VO pre geografické jedotky
        /// </summary>
        public static GeoUnitVO CreateGeoUnitVO(TelsaVio.Core.Values.GeoUnitVO geo)
        {
            if (geo == null)
                return null;

            // Copies the name and the three IdNo identifiers; no type or parent information is
            // carried over here.
            GeoUnitVO geoUnitVO = new GeoUnitVO(geo.Id)
            {
                Name = geo.GeoUnitName,
                IdNo1 = geo.IdNo1,
                IdNo2 = geo.IdNo2,
                IdNo3 = geo.IdNo3
            };

            return (geoUnitVO);
        }

        /// <summary>
        /// Prevod z objektu z DAL na objekt z VO pre typ geografickej jednotky
        /// </summary>
        public static GeoUnitTypeVO CreateGeoUnitTypeVO(welvolor.dalnetix.Core.Values.GeoUnitTypeVO geo)
        {
            if (geo == null)
                return null;

            GeoUnitTypeVO typeVO = new GeoUnitTypeVO(geo.Id)
            {                
                Name = geo.TypeName,
                Key = geo.TypeKey
            };
            return (typeVO);
        }

        /// <summary>
        /// Prevod z objektu z DAL na objekt z VO pre vztahy geografických jednotiek
        /// </summary>
        public static GeoUnitRelationsVO CreateGeoUnitRelationsVO(welvolor.dalnetix.Core.Values.GeoUnitTreeVO geo)
        {
            if (geo == null)
                return null;

            GeoUnitRelationsVO geoRelationVO = new GeoUnitRelationsVO(geo.Id);
            geoRelationVO.RelationId = geoRelationVO.Id;
            // The tree node is reduced to the ids of its parent, child and root geographic units.
            geoRelationVO.ParentGeoUnitId = geo.Parent.Id;
            geoRelationVO.ChildGeoUnitId = geo.Child.Id;
            geoRelationVO.RootGeoUnitId = geo.Root.Id;            

            return (geoRelationVO);
        }

        /// <summary>
        /// Prevod z objektu z DAL na objekt z VO pre osobu
        /// </summary>
        public static PersonVO CreatePersonVO(TelsaVio.Core.Values.PersonVO pers)
        {
            if (pers == null)
                return null;

            // Unlike most conversions here, the id is set after construction through the Id
            // property.
            PersonVO retVal = new PersonVO();

            // BE
            retVal.Id = pers.Id;

            retVal.FirstName = pers.FirstName;
            retVal.LastName = pers.LastName;
            retVal.MiddleName = pers.MiddleName;
            retVal.TitleBefore = pers.TitleBefore;
            retVal.TitleAfter = pers.TitleAfter;
            // The person type is optional; without it, TypeId keeps its default.
            if (pers.Type != null)
                retVal.TypeId = pers.Type.Id;
            // Gender is stored as a single character, the first character of its string form; a
            // value whose name starts with F, for example, yields 'F'.
            retVal.Gender = pers.Gender.ToString()[0];;
            retVal.IdNo1 = pers.IdNo1;
            retVal.IdNo2 = pers.IdNo2;
            retVal.IdNo3 = pers.IdNo3;
            retVal.BirthDate = pers.BirthDate;
            retVal.BirthNumber = pers.BirthNumber;
            retVal.Ico = pers.Ico;            
            retVal.ValidFrom = pers.ValidFrom;
            
            // A workplace whose conversion returns null is skipped, so the Workplaces list holds
            // only converted entries.
            foreach (TelsaVio.Core.Values.WorkplaceVO wpl in pers.Workplaces)
            {
                Welvolor.Dalnetix.AdminTool.VO.Institutions.WorkplaceVO newWpl = CreateWorkplaceVO(wpl);
                if (newWpl != null)
                    retVal.Workplaces.Add(newWpl);
            }

            return retVal;
        }

        /// <summary>
        /// Prevod z objektu z DAL na objekt z VO pre adresu
        /// </summary>
        public static AddressVO CreateAddressVO(TelsaVio.Core.Values.AddressVO addr)
        {
            if (addr == null)
                return null;

            AddressVO addrVO = new AddressVO(addr.Id);
            addrVO.EmailHome = addr.EmailHome;
            addrVO.EmailWork = addr.EmailWork;
            addrVO.FaxWork = addr.FaxWork;
            // The geo unit id and name are copied together, and only when a geo unit is attached;
            // otherwise both keep their defaults.
            if (addr.GeoUnit != null)
            {
                addrVO.GeoUnitId = addr.GeoUnit.Id;
                addrVO.GeoUnitName = addr.GeoUnit.GeoUnitName;
            }
            addrVO.IdNo1 = addr.IdNo1;
            addrVO.IdNo2 = addr.IdNo2;
            addrVO.IdNo3 = addr.IdNo3;
            // AddressLine1..3 map to Line1..3 and Zip maps to ZipCode.
            addrVO.Line1 = addr.AddressLine1;
            addrVO.Line2 = addr.AddressLine2;
            addrVO.Line3 = addr.AddressLine3;
            addrVO.Parish = addr.Parish;
            addrVO.PhoneCell = addr.PhoneCell;
            addrVO.PhoneHome = addr.PhoneHome;
            addrVO.PhoneWork1 = addr.PhoneWork1;
            addrVO.PhoneWork2 = addr.PhoneWork2;
            addrVO.PhoneWork3 = addr.PhoneWork3;
            if (addr.Type != null)
                addrVO.TypeId = addr.Type.Id;
            addrVO.ZipCode = addr.Zip;
            addrVO.City = addr.City;
			addrVO.Active = addr.Active;

            return addrVO;
        }

        /// <summary>
        /// Prevod z objektu z DAL na objekt z VO pre miesto pracoviska
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Institutions.WorkplaceVO CreateWorkplaceVO(TelsaVio.Core.Values.WorkplaceVO wpl)
        {
            if (wpl == null)
                return null;

            Welvolor.Dalnetix.AdminTool.VO.Institutions.WorkplaceVO wplVO = new Welvolor.Dalnetix.AdminTool.VO.Institutions.WorkplaceVO(wpl.Id);

            // Person and Institution are read as always present. InstitutionUnit, Address, the
            // three specializations and Position are optional and are copied only when set.
            wplVO.PersonId = wpl.Person.Id;
            wplVO.InstiId = wpl.Institution.Id;
            if (wpl.InstitutionUnit != null)
                wplVO.InstUnitId = wpl.InstitutionUnit.Id;
            wplVO.Primary = wpl.Primary;
            wplVO.IdNo1 = wpl.IdNo1;
            wplVO.IdNo2 = wpl.IdNo2;
            wplVO.IdNo3 = wpl.IdNo3;
            if (wpl.Address != null)
                wplVO.Address = CreateAddressVO(wpl.Address);
            if (wpl.Specialization1 != null)
                wplVO.Spec1Id = wpl.Specialization1.Id;
            if (wpl.Specialization2 != null)
                wplVO.Spec2Id = wpl.Specialization2.Id;
            if (wpl.Specialization3 != null)
                wplVO.Spec3Id = wpl.Specialization3.Id;
            if (wpl.Position != null)
                wplVO.PositionId = wpl.Position.Id;
            // SortOrder becomes Sorder.
            wplVO.Sorder = wpl.SortOrder;

            return wplVO;
        }

        public static TypeAssignmentVO CreateTypeAssignmentVO(welvolor.dalnetix.Core.Values.TypeAssignmentVO typeAssignment)
        {
            if (typeAssignment == null)
                return null;

            TypeAssignmentVO retVal = new TypeAssignmentVO(typeAssignment.Id);
            retVal.Id = typeAssignment.Id;
            // The user group and the type are optional references, and each one is reduced to its
            // Id.
            if (typeAssignment.Group != null)
                retVal.UserGroupId = typeAssignment.Group.Id;
            if (typeAssignment.Type != null)
                retVal.TypeId = typeAssignment.Type.Id;
            // The same boundary rule as for print template roles applies: MinValue and MaxValue
            // leave DateValidFrom and DateValidTo unset.
            if (typeAssignment.ValidFrom != DateTime.MinValue)
                retVal.DateValidFrom = typeAssignment.ValidFrom;
            if (typeAssignment.ValidTo != DateTime.MaxValue)
                retVal.DateValidTo = typeAssignment.ValidTo;

            return (retVal);
        }
    }
}
