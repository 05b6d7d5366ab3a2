/*
 * Converts the proxy-side HP objects (messages, layouts, links and their relation entries) into
 * the admin tool's own value objects, copying field by field. Each top-level Create method first
 * copies scalar fields and turns the proxy's DateTime.MinValue placeholders into null. It then
 * walks the proxy's relation collections and converts each entry through a per-kind helper.
 * Messages gather users, org units, person types, institutions and persons into the single
 * HPMessageRelationVO type, each tagged with a numeric BETypeId, while layouts and links use a
 * separate VO per relation kind. The class keeps no state, so its methods can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.HPManager;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class HPManagerFactory
    {
        /// <summary>
        /// proxyMessage must not be null, and none of its five relation collections may be null,
        /// because each is read or enumerated without a check. A null Location or Application
        /// leaves LocationId or ApplicationId at whatever value the new VO starts with.
        /// </summary>
        public static HPMessageVO CreateHPMessageVO(HPmessageVO proxyMessage)
        {
            HPMessageVO retVal = new HPMessageVO();

            retVal.Id = proxyMessage.Id;
            if (proxyMessage.Location != null)
                retVal.LocationId = proxyMessage.Location.Id;
            if (proxyMessage.Application != null)
                retVal.ApplicationId = proxyMessage.Application.Id;
            retVal.Priority = proxyMessage.Priority;
            retVal.Published = proxyMessage.Published;
            retVal.Submitter = proxyMessage.Submitter;
            retVal.Author = proxyMessage.Author;
            retVal.Title = proxyMessage.Title;
            retVal.Content = proxyMessage.Content;
            retVal.Description = proxyMessage.Description;
            retVal.DateValidFrom = proxyMessage.ValidFrom;
            // The proxy holds an absent date as DateTime.MinValue, while the VO uses null. So a
            // ValidFrom of DateTime.MinValue becomes a null DateValidFrom, and any other date is
            // copied unchanged.
            if (retVal.DateValidFrom == DateTime.MinValue)
                retVal.DateValidFrom = null;

            // The end date follows the same MinValue-to-null rule.
            retVal.DateValidTo = proxyMessage.ValidTo;
            if (retVal.DateValidTo == DateTime.MinValue)
                retVal.DateValidTo = null;
            // The static type of each loop variable selects the matching CreateHPMessageRelationVO
            // overload, and with it the BETypeId stamped on the entry. A null item in a source
            // collection is added as a null entry, because every overload returns null for null
            // input.
            foreach (HPUserRelationVO item in proxyMessage.Users)
                retVal.Users.Add(CreateHPMessageRelationVO(item));
            foreach (HPOrgUnitRelationVO item in proxyMessage.OrgUnits)
                retVal.OrgUnits.Add(CreateHPMessageRelationVO(item));
            foreach (HPPersonTypeRelationVO item in proxyMessage.UserTypes)
                retVal.UserTypes.Add(CreateHPMessageRelationVO(item));
            // Institutions go through the private overload, the only relation converter here that
            // is not public.
            foreach (HPInstitutionRelationVO item in proxyMessage.Institutions)
                retVal.Institutions.Add(CreateHPMessageRelationVO(item));
            foreach(HPPersonRelationVO item in proxyMessage.Persons)
                retVal.Persons.Add(CreateHPMessageRelationVO(item));
            return retVal;
        }


        /// <summary>
        /// Converts an institution relation with BETypeId 12. The institution's id goes into both
        /// ObjectId and InstId, and the name, type, address parts and three profile name/value
        /// pairs are copied alongside.
        /// </summary>
        private static HPMessageRelationVO CreateHPMessageRelationVO(HPInstitutionRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPMessageRelationVO(proxyObject.Id)
            {
                BETypeId = 12,
                MessageId = proxyObject.HPObjectId,
                ObjectId = proxyObject.InstitutionId,
                InstId = proxyObject.InstitutionId,
                InstitutionName = proxyObject.InstitutionName,
                InstitutionType = proxyObject.InstitutionType,
                InstitutionStreet = proxyObject.InstitutionStreet,
                InstitutionCity = proxyObject.InstitutionCity,
                InstitutionDistrict = proxyObject.InstitutionDistrict,
                InstitutionZip = proxyObject.InstitutionZip,
                Profile1Name = proxyObject.Profile1Name,
                Profile1Value = proxyObject.Profile1Value,
                Profile2Name = proxyObject.Profile2Name,
                Profile2Value = proxyObject.Profile2Value,
                Profile3Name = proxyObject.Profile3Name,
                Profile3Value = proxyObject.Profile3Value
             };
        }

        /// <summary>
        /// Returns null for a null button. MessageId is read from the nested Message object, so a
        /// button passed in must carry its message.
        /// </summary>
        public static MsgButtonVO CreateMsgButton(HPMsgButtonVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new MsgButtonVO
            {
                Id = proxyObject.Id,
                Key = proxyObject.Key,
                Text = proxyObject.Text,
                MessageId = proxyObject.Message.Id
            };
        }

        /// <summary>
        /// Each public relation overload follows one pattern: null in gives null out, the
        /// relation's own Id goes to the constructor, HPObjectId becomes MessageId, and the related
        /// entity's id becomes ObjectId. Only the BETypeId constant differs per kind: 90 here for
        /// users, 100 for org units, 23 for person types, 10 for persons and 12 for institutions.
        /// </summary>
        public static HPMessageRelationVO CreateHPMessageRelationVO(HPUserRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPMessageRelationVO(proxyObject.Id)
            {
                BETypeId = 90,
                MessageId = proxyObject.HPObjectId,
                ObjectId = proxyObject.UserId,
                User = proxyObject.User,
            };
        }
        public static HPMessageRelationVO CreateHPMessageRelationVO(HPOrgUnitRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPMessageRelationVO(proxyObject.Id)
            {
                BETypeId = 100,
                MessageId = proxyObject.HPObjectId,
                ObjectId = proxyObject.OrgUnitId,
                OrgUnit = proxyObject.OrgUnit
            };
        }
        public static HPMessageRelationVO CreateHPMessageRelationVO(HPPersonTypeRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPMessageRelationVO(proxyObject.Id)
            {
                BETypeId = 23,
                MessageId = proxyObject.HPObjectId,
                ObjectId = proxyObject.PersonTypeId,
                PersonType = proxyObject.PersonType
            };
        }
        /// <summary>
        /// Persons also copy PersonId into PersId alongside ObjectId, plus name and address fields.
        /// The source's PersonZip feeds the target's PersonZIP.
        /// </summary>
        public static HPMessageRelationVO CreateHPMessageRelationVO(HPPersonRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPMessageRelationVO(proxyObject.Id)
            {
                BETypeId = 10,
                MessageId = proxyObject.HPObjectId,
                ObjectId = proxyObject.PersonId,
                PersId = proxyObject.PersonId,
                PersonName = proxyObject.PersonName,
                PersonCity = proxyObject.PersonCity,
                PersonStreet = proxyObject.PersonStreet,
                PersonZIP = proxyObject.PersonZip
            };
        }

        /// <summary>
        /// Parses a member name into TEnum. Enum.Parse throws ArgumentNullException on a null name
        /// and ArgumentException on a name that TEnum does not define.
        /// </summary>
        private static TEnum EnumParse<TEnum>(String enumValue)
        {
            return (TEnum)Enum.Parse(typeof(TEnum), enumValue);
        }
        
        /// <summary>
        /// Mirrors CreateHPMessageVO for layouts. proxyLayout and its Users, OrgUnits and UserTypes
        /// collections must be non-null, dates follow the same MinValue-to-null rule, and the
        /// nested definition is deep-copied by CreateHPLayoutVOLayout.
        /// </summary>
        public static HPLayoutVO CreateHPLayoutVO(HPlayoutVO proxyLayout)
        {
            HPLayoutVO layout = new HPLayoutVO();

            layout.Id = proxyLayout.Id;
            layout.Published = proxyLayout.Published;
            layout.Author = proxyLayout.Author;
            layout.Submitter = proxyLayout.Submitter;
            layout.Name = proxyLayout.Name;
            // A null LayoutDefinition yields a null definition rather than an empty one.
            layout.LayoutDefinition = CreateHPLayoutVOLayout(proxyLayout.LayoutDefinition);
            layout.DateValidFrom = proxyLayout.ValidFrom;
            if (layout.DateValidFrom == DateTime.MinValue)
                layout.DateValidFrom = null;

            layout.DateValidTo = proxyLayout.ValidTo;
            if (layout.DateValidTo == DateTime.MinValue)
                layout.DateValidTo = null;

            foreach (HPUserRelationVO item in proxyLayout.Users)
                layout.Users.Add(CreateHPLayoutUserVO(item));
            foreach (HPOrgUnitRelationVO item in proxyLayout.OrgUnits)
                layout.OrgUnits.Add(CreateHPLayoutOrgUnitVO(item));
            foreach (HPPersonTypeRelationVO item in proxyLayout.UserTypes)
                layout.PersonTypes.Add(CreateHPLayoutPersonTypeVO(item));
            return layout;
        }

        public static HPLayoutUserVO CreateHPLayoutUserVO(HPUserRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPLayoutUserVO(proxyObject.Id)
            {
                LayoutId = proxyObject.HPObjectId,
                UserId = proxyObject.UserId
            };
        }

        /// <summary>
        /// Unlike the user and person type converters, this one puts the owning layout id into a
        /// property named Layout, not LayoutId.
        /// </summary>
        public static HPLayoutOrgUnitVO CreateHPLayoutOrgUnitVO(HPOrgUnitRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPLayoutOrgUnitVO(proxyObject.Id)
            {
                Layout = proxyObject.HPObjectId,
                OrgUnitId = proxyObject.OrgUnitId
            };
        }

        public static HPLayoutPersonTypeVO CreateHPLayoutPersonTypeVO(HPPersonTypeRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPLayoutPersonTypeVO(proxyObject.Id)
            {
                LayoutId = proxyObject.HPObjectId,
                TypeId = proxyObject.PersonTypeId
            };
        }

        /// <summary>
        /// Builds new collections for columns, rows, localizations and windows instead of reusing
        /// the proxy's, so the result shares no collection instances with the source. When the
        /// definition itself is present, every one of its four source collections must be non-null,
        /// since each is enumerated without a check.
        /// </summary>
        private static HPLayoutVO.Layout CreateHPLayoutVOLayout(HPlayoutVO.Layout proxyLayout)
        {
            if (proxyLayout == null)
                return null;
            HPLayoutVO.Layout hpLayout = new HPLayoutVO.Layout();

            hpLayout.ColumnDefinitions = new HPLayoutVO.Layout.ColumnCollection();
            foreach (HPlayoutVO.Layout.Column item in proxyLayout.ColumnDefinitions)
            {
                HPLayoutVO.Layout.Column hpColumn = new HPLayoutVO.Layout.Column();
                hpColumn.Width = item.Width;
                // Size types are mapped by member name, not by numeric value. Enum.GetName reads
                // the source member's name and EnumParse finds the target member with that name,
                // so the two enums may number their members differently. A source value with no
                // defined name makes GetName return null and the parse throw.
                hpColumn.SizeType = EnumParse<HPLayoutVO.Layout.SizeTypeEnum>(Enum.GetName(typeof(HPlayoutVO.Layout.SizeTypeEnum), item.SizeType));
                hpLayout.ColumnDefinitions.Add(hpColumn);
            }
            hpLayout.RowDefinitions = new HPLayoutVO.Layout.RowCollection();
            foreach (HPlayoutVO.Layout.Row item in proxyLayout.RowDefinitions)
            {
                HPLayoutVO.Layout.Row hpRow = new HPLayoutVO.Layout.Row();
                hpRow.Height = item.Height;
                hpRow.SizeType = EnumParse<HPLayoutVO.Layout.SizeTypeEnum>(Enum.GetName(typeof(HPlayoutVO.Layout.SizeTypeEnum), item.SizeType));
                hpLayout.RowDefinitions.Add(hpRow);
            }
            hpLayout.Localization = new HPLayoutVO.Layout.StringLocalizationCollection();
            foreach (HPlayoutVO.Layout.StringLocalization item in proxyLayout.Localization)
            {
                HPLayoutVO.Layout.StringLocalization hpLocal = new HPLayoutVO.Layout.StringLocalization();
                // The Type of each localization and window entry is converted through
                // CoreDataFactory.CreateTypeVO rather than copied by reference.
                hpLocal.Type = CoreDataFactory.CreateTypeVO(item.Type);
                hpLocal.Language = item.Language;
                hpLocal.Value = item.Value;

                hpLayout.Localization.Add(hpLocal);
            }


            hpLayout.Windows = new HPLayoutVO.Layout.WindowCollection();
            foreach (HPlayoutVO.Layout.Window item in proxyLayout.Windows)
            {
                HPLayoutVO.Layout.Window hpWindow = new HPLayoutVO.Layout.Window();
                hpWindow.Column = item.Column;
                hpWindow.ColumnSpan = item.ColumnSpan;
                hpWindow.Type = CoreDataFactory.CreateTypeVO(item.Type);
                hpWindow.Row = item.Row;
                hpWindow.RowSpan = item.RowSpan;

                hpLayout.Windows.Add(hpWindow);
            }
            return hpLayout;
        }


        /// <summary>
        /// Converts a link the same way messages and layouts are converted. proxyLink and its
        /// Users, OrgUnits and UserTypes collections must be non-null.
        /// </summary>
        public static HPLinkVO CreateHPLinkVO(HPlinkVO proxyLink)
        {
            HPLinkVO hpLink = new HPLinkVO();
            hpLink.Id = proxyLink.Id;
            hpLink.Published = proxyLink.Published;
            hpLink.Author = proxyLink.Author;
            hpLink.Name = proxyLink.Name;
            hpLink.Icon = proxyLink.IconArray;
            hpLink.Url = proxyLink.Url;
            hpLink.DateValidFrom = proxyLink.ValidFrom;
            if (hpLink.DateValidFrom == DateTime.MinValue)
                hpLink.DateValidFrom = null;

            hpLink.DateValidTo = proxyLink.ValidTo;
            if (hpLink.DateValidTo == DateTime.MinValue)
                hpLink.DateValidTo = null;

            hpLink.Sorder = proxyLink.Sorder;
            // A null Localization collection gives a null Localizations list, while an empty one
            // gives an empty list.
            hpLink.Localizations = CreateHPLinkVOLinkLocalizations(proxyLink.Localization);
            // A missing LinkType leaves TypeId at whatever value the new VO starts with.
            if (proxyLink.LinkType != null)
                hpLink.TypeId = proxyLink.LinkType.Id;
            hpLink.ReportId = proxyLink.StandardReportId;
            // Guid.Empty is handled like the MinValue dates: it means no report and is stored as
            // null.
            if (hpLink.ReportId == Guid.Empty)
                hpLink.ReportId = null;
            hpLink.AutoLogon = proxyLink.AutoLogon;

            foreach (HPUserRelationVO item in proxyLink.Users)
                hpLink.Users.Add(CreateHPLinkUserVO(item));
            foreach (HPOrgUnitRelationVO item in proxyLink.OrgUnits)
                hpLink.OrgUnits.Add(CreateHPLinkOrgUnitVO(item));
            foreach (HPPersonTypeRelationVO item in proxyLink.UserTypes)
                hpLink.PersonTypes.Add(CreateHPLinkPersonTypeVO(item));
             
            return hpLink;
        }

        /// <summary>
        /// The link relation converters repeat the layout pattern: null gives null, the relation Id
        /// goes to the constructor, HPObjectId becomes LinkId, and the related entity's id is
        /// copied.
        /// </summary>
        public static HPLinkUserVO CreateHPLinkUserVO(HPUserRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPLinkUserVO(proxyObject.Id)
            {
                LinkId = proxyObject.HPObjectId,
                UserId = proxyObject.UserId
            };
        }

        public static HPLinkOrgUnitVO CreateHPLinkOrgUnitVO(HPOrgUnitRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPLinkOrgUnitVO(proxyObject.Id)
            {
                LinkId = proxyObject.HPObjectId,
                OrgUnitId = proxyObject.OrgUnitId
            };
        }

        public static HPLinkPersonTypeVO CreateHPLinkPersonTypeVO(HPPersonTypeRelationVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new HPLinkPersonTypeVO(proxyObject.Id)
            {
                LinkId = proxyObject.HPObjectId,
                TypeId = proxyObject.PersonTypeId
            };
        }

        /// <summary>
        /// Copies each localization's Language and Value into a new LinkLocalization object,
        /// keeping the source order.
        /// </summary>
        private static List<HPLinkVO.LinkLocalization> CreateHPLinkVOLinkLocalizations(IEnumerable<HPlinkVO.LinkLocalization> proxyLocal)
        {
            if (proxyLocal == null)
                return null;
            List<HPLinkVO.LinkLocalization> result = new List<HPLinkVO.LinkLocalization>();
            foreach (HPlinkVO.LinkLocalization item in proxyLocal)
            {
                HPLinkVO.LinkLocalization local = new HPLinkVO.LinkLocalization();
                local.Language = item.Language;
                local.Value = item.Value;
                result.Add(local);
            }

            return result;
        }
    }


}
