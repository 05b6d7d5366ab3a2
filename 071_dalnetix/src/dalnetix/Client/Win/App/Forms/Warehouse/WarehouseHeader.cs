/*
 * Holds the bindable state of a warehouse module header: the warehouse list and current selection,
 * two filter toggles, four flags and four commands. Every settable property goes through
 * RaiseAndSetIfChanged, so a bound view is told of a change only when the new value differs from
 * the stored one. The commands only wrap actions passed in by whoever builds the header, so the
 * header itself runs no warehouse logic.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using ReactiveUI;
using Seltevan.Common.Utils;
using dalnetix.Core.Objects.Warehouse;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    /// <summary>
    /// ViewModel nagłówka modułu Magazyny
    /// </summary>
    public sealed class WarehouseHeader : ReactiveObject
    {
        #region Pola prywatne

        /// <summary>
        /// Starts as an empty array rather than null, so the list can be read and enumerated before
        /// any warehouses are assigned.
        /// </summary>
        private IReadOnlyList<WarehouseBO> _warehouses = Array.Empty<WarehouseBO>();
        /// <summary>
        /// Stays null until a warehouse is assigned.
        /// </summary>
        private WarehouseBO _selectedWarehouse;
        private bool _canChooseWarehouse;
        private bool _onlyMy;
        private bool _showClosed;
        private bool _canTransfer;
        private bool _canMultiTransfer;
        private bool _canInventory;
        private bool _canCloseWarehouse;

        #endregion

        #region Konstruktor

        public WarehouseHeader(
            Action transfer,
            Action multiTransfer,
            Action inventory,
            Action closeWarehouse)
        {
            // ReactiveCommand.Create gets no can-execute observable here, so the Can* flags do not
            // by themselves enable or disable these commands.
            TransferCommand = ReactiveCommand.Create(transfer);
            MultiTransferCommand = ReactiveCommand.Create(multiTransfer);
            InventoryCommand = ReactiveCommand.Create(inventory);
            CloseWarehouseCommand = ReactiveCommand.Create(closeWarehouse);
        }

        #endregion

        #region Pola publiczne

        /// <summary>
        /// Each static text is looked up again on every read by a key paired with an English
        /// string, so nothing is cached in this class.
        /// </summary>
        public static string Caption => SharedStringsHelper.Text("whFRM", "Warehouse");

        public static string OnlyMyText => SharedStringsHelper.Text("whOnlyMy", "Only my");
        public static string ShowClosedText => SharedStringsHelper.Text("whShowClosed", "Show closed");

        public static string TransferText => SharedStringsHelper.Text("whcmdTransfer", "Transfer");
        public static string MultiTransferText => SharedStringsHelper.Text("whMultiTransfer", "Multi transfer");
        public static string InventoryText => SharedStringsHelper.Text("whInvent", "Inventory");
        public static string CloseWarehouseText => SharedStringsHelper.Text("whCloseWarehouse", "Close warehouse");

        public IReadOnlyList<WarehouseBO> Warehouses
        {
            get => _warehouses;
            // For a list the default equality check compares references, so assigning the same
            // list instance again raises no notification even if its contents differ.
            set => this.RaiseAndSetIfChanged(ref _warehouses, value);
        }

        public WarehouseBO SelectedWarehouse
        {
            get => _selectedWarehouse;
            set => this.RaiseAndSetIfChanged(ref _selectedWarehouse, value);
        }

        public bool CanChooseWarehouse
        {
            get => _canChooseWarehouse;
            set => this.RaiseAndSetIfChanged(ref _canChooseWarehouse, value);
        }

        public bool OnlyMy
        {
            get => _onlyMy;
            set => this.RaiseAndSetIfChanged(ref _onlyMy, value);
        }

        public bool ShowClosed
        {
            get => _showClosed;
            set => this.RaiseAndSetIfChanged(ref _showClosed, value);
        }

        public bool CanTransfer
        {
            get => _canTransfer;
            set => this.RaiseAndSetIfChanged(ref _canTransfer, value);
        }

        public bool CanMultiTransfer
        {
            get => _canMultiTransfer;
            set => this.RaiseAndSetIfChanged(ref _canMultiTransfer, value);
        }

        public bool CanInventory
        {
            get => _canInventory;
            set => this.RaiseAndSetIfChanged(ref _canInventory, value);
        }

        public bool CanCloseWarehouse
        {
            get => _canCloseWarehouse;
            set => this.RaiseAndSetIfChanged(ref _canCloseWarehouse, value);
        }

        public ReactiveCommand<Unit, Unit> TransferCommand { get; }
        public ReactiveCommand<Unit, Unit> MultiTransferCommand { get; }
        public ReactiveCommand<Unit, Unit> InventoryCommand { get; }
        public ReactiveCommand<Unit, Unit> CloseWarehouseCommand { get; }

        #endregion
    }
}
