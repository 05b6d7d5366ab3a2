/*
 * Warehouse module switches stored as string values by key under one settings key; most are
 * booleans and one is a list of activity type ids. Some getters use GetBoolValue, others read the
 * raw string and parse it themselves, returning a fixed default when the key is absent:
 * AllowTranferToTheFuture defaults to true and the other hand-parsed flags to false. DisplayName
 * and Description attributes carry labels and explanations for the properties that have them.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using System.ComponentModel;
using System.Linq;

namespace dalnetix.Core.Values.Warehouse
{
	public class WarehouseModuleSetting : ModuleSettingVO
	{
		public override string SettingsKey => "WAREHOUSE_SETTINGS";

		/// <summary>
		/// Changing any of these key strings makes reads look up a different entry than earlier
		/// writes used.
		/// </summary>
		private const string ShowPrintKey = "show-print";
		private const string AllowTransactionOnInstitutionKey = "allow-tran-inst";
		private const string AllowTransactionOnInstitutionStatusChangeKey = "allow-tran-inst-status-change";
		private const string ShowTransactionIDKey = "show-tran-id";
		private const string AllowTransferBetweenWarehousesKey = "allow-tran-between-wh";
		private const string ShowBatchKey = "show-batch";
		private const string StockOutActivityTypesKey = "stock-out-act-types";
		private const string AllowTransferToTheFutureKey = "allow-transfer-to-the-future";
		private const string ShowSAPNumberOnTransactionsKey = "show-sap-number-on-transactions";
		private const string TransferUseConfirmRoleKey = "transfer-use-confirm-role";
		private const string ShowCheckpointDateKey = "show-checkpointdate";
		private const string WarehouseTransactionDistributionNotificationKey = "warehouseTransactionDistributionNotification";

	    private const string ShowExtendedProductInformationKey = "showExtendedProductInformation";

        [DisplayName("Allow transaction on institutions")]
		public bool AllowTransactionOnInstitution
		{
			get => GetBoolValue(AllowTransactionOnInstitutionKey);
			set => SetValue(AllowTransactionOnInstitutionKey, value);
		}

        [DisplayName("Show transaction ID")]
		public bool ShowTransactionID
		{
			get => GetBoolValue(ShowTransactionIDKey);
			set => SetValue(ShowTransactionIDKey, value);
		}

        [DisplayName("Show checkpoint date")]
        public bool ShowCheckpointDate
		{
            get => GetBoolValue(ShowCheckpointDateKey);
            set => SetValue(ShowCheckpointDateKey, value);
        }

        [DisplayName("Show WarehouseTransactionDistributionNotification")]
        public bool WarehouseTransactionDistributionNotification
        {
            get => GetBoolValue(WarehouseTransactionDistributionNotificationKey);
            set => SetValue(WarehouseTransactionDistributionNotificationKey, value);
        }

        /// <summary>
        /// Has no DisplayName attribute, unlike most flags in this class.
        /// </summary>
        public bool AllowTransactionOnInstitutionStatusChange
		{
			get
			{
				// Null means the key was never set and yields false; a stored string other than
				// true or false, in any letter case, makes bool.Parse throw a FormatException.
				var boolValue = GetValue(AllowTransactionOnInstitutionStatusChangeKey);
				if (boolValue == null)
					return false;
				return bool.Parse(boolValue);
			}
			set => SetValue(AllowTransactionOnInstitutionStatusChangeKey, value);
		}

        [DisplayName("Show print")]
		[Description("If true, warehouse transaction tab shows print buttons and combo with print templates")]
		public bool ShowPrint
		{
			get
			{
				// Same absent-means-false pattern as above; a value that is not true or false
				// throws.
				var boolValue = GetValue(ShowPrintKey);
				if (boolValue == null)
					return false;
				return bool.Parse(boolValue);
			}
			set => SetValue(ShowPrintKey, value);
		}

        [DisplayName("Allow transfer among warehouses")]
		[Description("Allow transfer items between warehouses to everyone")]
		public bool AllowTransferBetweenWarehouses
		{
			get
			{
				var boolValue = GetValue(AllowTransferBetweenWarehousesKey);
				if (boolValue == null)
					return false;
				return bool.Parse(boolValue);
			}
			set => SetValue(AllowTransferBetweenWarehousesKey, value);
		}

        [DisplayName("Show batch column")]
		public bool ShowBatch
		{
			get
			{
				var boolValue = GetValue(ShowBatchKey);
				if (boolValue == null)
					return false;
				return bool.Parse(boolValue);
			}
			set => SetValue(ShowBatchKey, value);
		}

		/// <summary>
		/// A new list is built on each read, so adding to the returned list does not change the
		/// stored setting.
		/// </summary>
		public List<Guid> StockOutActivityTypesList => GetIdListValue(StockOutActivityTypesKey).ToList();

		public bool AllowTranferToTheFuture
		{
			get
			{
				var boolValue = GetValue(AllowTransferToTheFutureKey);
				// Unlike the other hand-parsed flags, an unset value allows transfers to the
				// future.
				if (boolValue == null)
					return true;
				return bool.Parse(boolValue);
			}
			set => SetValue(AllowTransferToTheFutureKey, value);
		}

		public bool ShowSAPNumberOnTransactions
		{
			get
			{
				var boolValue = GetValue(ShowSAPNumberOnTransactionsKey);
				if (boolValue == null)
					return false;
				return bool.Parse(boolValue);
			}
			set => SetValue(ShowSAPNumberOnTransactionsKey, value);
		}

		/// <summary>
		/// There is no setter, so this class only reads the value.
		/// </summary>
		public bool TransferUseConfirmRole => GetBoolValue(TransferUseConfirmRoleKey);




	    [DisplayName("Show Product information like Paskage, Dosage, Dosage form in grids.")]
        public bool ShowExtendedProductInformation
	    {
	        get
	        {
	            // Null yields false; any stored text other than true or false throws on parse.
	            var b = this.GetValue(ShowExtendedProductInformationKey);
                if (b == null) return false;

                return bool.Parse(b);
	        }
            set { this.SetValue(ShowExtendedProductInformationKey, value); }
	    }
    }
}
