using System.Collections.Generic;
using Dalnetix.Common.Domain;
using System.Xml.Serialization;
namespace Dalnetix.Warehouse.Dao.Contract.Domain
{
	public class WhModuleSetting : ModuleSetting
	{
		#region Constructors

        public WhModuleSetting(ModuleSetting ms)
		{
		    // Only Data is copied from ms. Every getter below reads its value from that Data.
		    Data = ms.Data;
		}

		#endregion

		#region Properties and fields
        public const string MaxPerYearKey = "max-product-per-year";
        /// <summary>
        /// Maximalni pocet produktu na rok
        /// pro davkove lze zadat pouze 1
        /// {una-prod-pota}
        /// </summary>
        public decimal? MaxPerYear
        {
            get
            {
                // GetIntValue returns -1 for a missing value, so -1 cannot be stored as a real
                // limit.
                int intValue = GetIntValue(MaxPerYearKey);
                if (intValue != -1)
                {
                    // The int widens to decimal, so a stored 5 is returned as 5m.
                    return intValue;
                }

                // Null means no yearly limit is set.
                return null;
            }
        }

        public const string MaxPerTransactionKey = "max-product";
        /// <summary>
        /// Maximalni pocet produktu na transakci
        /// {una-prod-pota}
        /// </summary>
        public decimal? MaxPerTransaction
        {
            get
            {
                int intValue = GetIntValue(MaxPerTransactionKey);
                if (intValue != -1)
                {
                    return intValue;
                }

                // Null means no limit per transaction is set.
                return null;
            }
        }

        public const string MaxProductsInTransactionKey = "max-products-in-transaction";
        /// <summary>
        /// Maximalni pocet jinych produktu na transakci
        /// </summary>
        public int MaxProductsInTransaction
        {
            get
            {
                // Unlike the two settings above, this getter returns a fixed value of 999 instead
                // of null when the key is missing.
                int intValue = GetIntValue(MaxProductsInTransactionKey);
                if (intValue != -1)
                {
                    return intValue;
                }

                // When the key is missing, 999 is used as the limit.
                return 999;
            }
        }

        
        public const string MaxProductPiecesInTransactionKey = "max-product-pieces-in-transaction";
        /// <summary>
        /// Maximalni pocet kusu produktuna transakci
        /// </summary>
        public int MaxProductPiecesInTransaction
        {
            get
            {
                int intValue = GetIntValue(MaxProductPiecesInTransactionKey);
                if (intValue != -1)
                {
                    return intValue;
                }

                // When the key is missing, the limit is 999 pieces.
                return 999;
            }
        }

        public const string TransferUseConfirmRoleKey = "transfer-use-confirm-role";
        public bool TransferUseConfirmRole
        {
            get
            {
                return GetBoolValue(TransferUseConfirmRoleKey);
            }
        }


        public const string AllowTransactionOnInstitutionStatusChangeKey = "allow-tran-inst-status-change";
        public bool AllowTransactionOnInstitutionStatusChange
        {
            get
            {
                // A missing key gives false. Any text other than "true" or "false" (in any letter
                // case) makes bool.Parse throw a FormatException.
                string data = GetValue(AllowTransactionOnInstitutionStatusChangeKey);
                if (data == null)
                { return false; }
                else
                { return bool.Parse(data); }
            }
        }
        public const string AttachmentsKey = "attachments";
        /// <summary>
        /// slovnik attachmentu pro se podle filtru vypisuji v ciselniku attachmentu
        /// klic + value ...
        /// klic je nazev filtru
        /// Value je udane "Nazev,Mimetype"
        /// pokud jde o falesny mimtype, pak se nepovoluje pouzit attachment manager..
        /// </summary>
        public Dictionary<string, string> Attachments
        {
            get
            {
                // The keys are filter names and each value has the form "Name,Mimetype".
                return GetDictionaryValue(AttachmentsKey);
            }
        }

        public const string CanSignKey = "can-sign";
        /// <summary>
        /// jestli muze podepisovat dotcena stranama a jestli je jim umozneno podepsany doklady ulozit k sobe
        /// </summary>
        public bool CanSign
        {
            get
            {                
                // This reads the setting the same way as the flag above: a missing key gives false
                // and unreadable text throws.
                string data = GetValue(CanSignKey);
                if (data == null)
                { return false; }
                else
                { return bool.Parse(data); }                
            }
        }
        #endregion
    }
}
