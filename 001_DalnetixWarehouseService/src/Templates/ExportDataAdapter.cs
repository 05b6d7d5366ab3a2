/*
 * Turns one warehouse transaction into a dictionary that maps bracketed placeholder keys to
 * display strings, adds a nested "Items" list of row dictionaries, and serializes it to XML for a
 * template renderer. PrepareData must run before GetXmlData, because GetXmlData only serializes
 * OutputData, which PrepareData fills. Target fields come from the first transaction target, which
 * is handled as a warehouse, an institution or a person. For institution and person targets, the
 * address is looked up through the injected search services. If the context DTO is not a
 * TransactionEntryDto, the result is an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Templates;
using Dalnetix.Templates;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract;

namespace Dalnetix.Warehouse.Service.Templates {
    public class ExportDataAdapter : BaseDalnetixDataAdapter {
        public ISecurityService SecurityService { get; set; }
        public IPersonSearchService PersonSearchService { get; set; }
        public IInstitutionSearchService InstitutionSearchService { get; set; }

        /// <summary>
        /// Yields null when the context DTO is some other type, and BuildDictionaryForReplacements
        /// then returns an empty dictionary.
        /// </summary>
        public virtual TransactionEntryDto WHTransaction {
            get { return _data.Dto as TransactionEntryDto; }
        }

        /// <summary>
        /// Stays null until PrepareData has run.
        /// </summary>
        public Dictionary<string, object> OutputData { get; private set; }

        public override void PrepareData() {
            OutputData = BuildDictionaryForReplacements();
        }

        public override System.Xml.XPath.IXPathNavigable GetXmlData() {
            // Returns whatever OutputData holds at the time of the call, so calling this before
            // PrepareData serializes a null dictionary.
            return ToXml(OutputData);
        }

        public Dictionary<string, object> BuildDictionaryForReplacements() {
            var result = new Dictionary<string, object>();
            var trn = WHTransaction;
            if (trn == null)
                return new Dictionary<string, object>();

            // Dictionary.Add throws on a duplicate key, so each key may be added only once per
            // call. SecurityService must be set and must have a current user.
            result.Add("[DATA_CURRENT_USER]", SecurityService.CurrentUser.Name);
            // Uses "F", the culture's full date and time pattern, so the text follows the server
            // culture.
            result.Add("[DATA_PRINT_DATETIME]", DateTime.Now.ToString("F"));
            result.Add("[DATA_PRINT_ONLYDATE]", DateTime.Today.ToShortDateString());
            result.Add("[DATA_TRANSACTION_CREATEDATE]", trn.CreateDate.ToShortDateString());
            result.Add("[DATA_TRANSACTION_TRANSFERDATE]", trn.TransferDate != null ? trn.TransferDate.Value.ToShortDateString() : "");
            result.Add("[DATA_TRANSACTION_ID]", trn.Id.ToString());
            // An empty or null transaction number prints as "-" rather than as blank.
            result.Add("[DATA_TRANSACTION_TRNNO]", !String.IsNullOrEmpty(trn.TrnNum) ? trn.TrnNum.ToString() : "-");
            result.Add("[DATA_TRANSACTION_OPERATION_NAME]", trn.Operation != null ? trn.Operation.Name : "");
            result.Add("[DATA_TRANSACTION_OPERATION_CODE]", trn.Operation != null ? trn.Operation.Key : "");

            result.Add("[DATA_SRCWAREHOUSE_OWNER_USERNAME]", trn.Warehouse != null ? trn.Warehouse.OwnerName : "");
            // When Warehouse is set, Type is dereferenced without a check, so a warehouse with no
            // type throws here.
            result.Add("[DATA_SRCWAREHOUSE_TYPENAME]", trn.Warehouse != null ? trn.Warehouse.Type.Name : "");
            result.Add("[DATA_SRCWAREHOUSE_TYPEKEY]", trn.Warehouse != null ? trn.Warehouse.Type.Key : "");

            // Only the first target is used. With no targets this is null, no branch below
            // matches, DATA_TARGET_DISPLAYNAME is never added and all address keys stay empty.
            var target = trn.Targets.FirstOrDefault();

            string result_ADDRESS_DISPLAYNAME = "";
            string result_ADDRESS_CITY = "";
            string result_ADDRESS_ZIP = "";
            string result_ADDRESS_STREET = "";
            string result_ADDRESS_PHONE = "";
            string result_ADDRESS_EMAIL = "";
            string result_IDNO1 = "";
            string result_IDNO2 = "";
            string result_IDNO3 = "";

            if (target is WarehouseDto) {
                WarehouseDto warehouse = target as WarehouseDto;
                // The destination warehouse key exists only for warehouse targets, so a template
                // using it gets no replacement for other target kinds.
                result.Add("[DATA_DESTWAREHOUSE_NAME]", warehouse != null ? warehouse.OwnerName : "");
                result.Add("[DATA_TARGET_DISPLAYNAME]", warehouse != null ? warehouse.PrintName : "");
            } else if (target is InstitutionSimpleDto) {
                InstitutionSimpleDto institution = target as InstitutionSimpleDto;
                result.Add("[DATA_TARGET_DISPLAYNAME]", institution != null ? institution.PrintName : "");

                // Only the first detail record is used. If there is none, the address fields keep
                // their empty defaults.
                var cont = InstitutionSearchService.GetInstitutionDetail(institution.Id, null, false, false, false).FirstOrDefault();

                if (cont != null) {
                    var addressDto = cont.Institution.Address;
                    result_ADDRESS_DISPLAYNAME = addressDto.PrintName;
                    result_ADDRESS_CITY = addressDto.City;
                    result_ADDRESS_ZIP = addressDto.Zip;
                    result_ADDRESS_STREET = addressDto.Line1;
                    result_ADDRESS_PHONE = addressDto.PhoneWork1;
                    result_ADDRESS_EMAIL = addressDto.EmailWork;
                }

                // DIC and ICO keys are added only for institution targets.
                result.Add("[DATA_TARGET_DIC]", institution.Dic);
                result.Add("[DATA_TARGET_ICO]", institution.Ico);

            } else if (target is PersonSimpleDto) {
                PersonSimpleDto person = target as PersonSimpleDto;
                result.Add("[DATA_TARGET_DISPLAYNAME]", person != null ? person.PrintName : "");

                // The person contact is looked up by both person id and workplace id.
                var cont = PersonSearchService.GetContactDetail(person.Id, person.WorkplaceId, false, false, true, false, true, false, false).FirstOrDefault();

                if (cont != null) {
                    AddressDto addressDto = cont.Person.Address;
                    result_ADDRESS_DISPLAYNAME = addressDto.PrintName;
                    result_ADDRESS_CITY = addressDto.City;
                    result_ADDRESS_ZIP = addressDto.Zip;
                    result_ADDRESS_STREET = addressDto.Line1;
                    result_ADDRESS_PHONE = addressDto.PhoneWork1;
                    result_ADDRESS_EMAIL = addressDto.EmailWork;
                }
            }

            // The address keys are added for every transaction with a target or not, so templates
            // always find them, possibly empty.
            result.Add("[DATA_TARGET_ADDRESS_DISPLAYNAME]", result_ADDRESS_DISPLAYNAME);
            result.Add("[DATA_TARGET_ADDRESS_CITY]", result_ADDRESS_CITY);
            result.Add("[DATA_TARGET_ADDRESS_ZIP]", result_ADDRESS_ZIP);
            result.Add("[DATA_TARGET_ADDRESS_STREET]", result_ADDRESS_STREET);
            result.Add("[DATA_TARGET_ADDRESS_PHONE]", result_ADDRESS_PHONE);
            result.Add("[DATA_TARGET_ADDRESS_EMAIL]", result_ADDRESS_EMAIL);
            result.Add("[DATA_TARGET_IDNO1]", result_IDNO1);
            result.Add("[DATA_TARGET_IDNO2]", result_IDNO2);
            result.Add("[DATA_TARGET_IDNO3]", result_IDNO3);

            int rowNo = 1;

            var ItemsList = new List<Dictionary<string, object>>();

            // The list is registered before it is filled. Rows added in the loop show up through
            // this same reference.
            result.Add("Items", ItemsList);

            foreach (var item in trn.Items) {
                var row = new Dictionary<string, object>();
                // The format strings contain no placeholders, so every row carries the same six
                // plain keys. The renderer depends on this, because it builds table columns from
                // the first row only.
                row.Add(String.Format("BATCHNO", rowNo), item.Batch != null ? item.Batch : "");
                row.Add(String.Format("PRODUCT", rowNo), item.Product != null && item.Product.Name != null ? item.Product.Name : "");
                row.Add(String.Format("BRAND", rowNo), item.Product != null && item.Product.Brand != null ? item.Product.Brand.Name : "");
                row.Add(String.Format("AMOUNT", rowNo), item.Amount.ToString());
                // Always two decimals, for example 12.5 becomes "12.50", with the culture's
                // decimal separator.
                row.Add(String.Format("PRICE", rowNo), item.Price.ToString("0.00"));
                row.Add(String.Format("EXPIRATIONDATE", rowNo), (item.ExpirationDate != null ? item.ExpirationDate.Value.ToShortDateString() : String.Empty));
                rowNo++;

                ItemsList.Add(row);
            }
            return result;
        }
    }
}
