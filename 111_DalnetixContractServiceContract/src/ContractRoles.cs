namespace Dalnetix.Contract.Service.Contract
{
    /// <summary>
    /// The role names are compared as exact strings, so renaming a value revokes that permission
    /// from every user who holds the old name.
    /// </summary>
    public static class ContractRoles
    {
        /// <summary>
        /// Ruolo per editare i contratti
        /// </summary>
        public const string Edit = "WinClient.Contracts.Edit";
        /// <summary>
        /// Ruolo per stampare i contratti
        /// </summary>
        public const string Print = "WinClient.Contracts.Print";
        /// <summary>
        /// Ruolo per stampare in PDF i contratti
        /// </summary>
        public const string PrintPDF = "WinClient.Contracts.PrintPDF";
        /// <summary>
        /// Ruolo per gestire gli attachments dei contratti
        /// </summary>
        public const string EditAttachments = "WinClient.Contracts.EditAttachments";
        /// <summary>
        /// Ruolo per cambiare il tipo di contratto
        /// </summary>
        public const string ChangeType = "WinClient.Contracts.ChangeType";
        /// <summary>
        /// Ruolo per cambiare lo stato di un contratto manualmente
        /// </summary>
        public const string ShiftState = "WinClient.Contracts.ShiftState";
        /// <summary>
        /// Ruolo per vedere le note di un contratto
        /// </summary>
        public const string ViewNotes = "WinClient.Contracts.ViewNotes";
        /// <summary>
        /// Ruolo per modificare le note di un contratto
        /// </summary>
        public const string EditNotes = "WinClient.Contracts.EditNotes";
    }
}
