using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace PRIVONOR.Eforms
{
    /// <summary>
    /// Form service used by the command handlers and the message consumer.
    /// </summary>
    public interface IEformService
    {
        /// <summary>
        /// Settings for the contract module
        /// </summary>
        FormConfigDto GetModuleSettings();

        /// <summary>
        /// settings specific for a contract type
        /// </summary>
        FormTemplateItemDto GetModuleSettings(Guid type);
        /// <summary>
        /// Get the default template based on type and state
        /// If state is null, states are ignored
        /// if user is null, system user is used
        /// </summary>
        FormTemplateDto GetTemplate(Guid type, Guid? state = null, Guid? user = null);
        /// <summary>
        /// Returns null when the form is not found; callers check for it.
        /// </summary>
        FormDto GetForm(Guid id, bool eagerload = false, bool disablerights = false, bool loadAttachments = false);
                
        /// <summary>
        /// Search for form by given attributes
        /// </summary>
        /// <param name="typeKeys">List of contract type codes</param>
        /// <param name="supplierId">Customer that must be a supplier (=state key/code)</param>
        /// <param name="allowedStateKeys">list of allowed states, if empty all states are allowed</param>
        IList<FormDto> SearchForm(List<string> typeKeys, Guid supplierId, List<string> allowedStateKeys);

        /// <summary>
        /// Get a list of parent contract available for the given contract type and customer (as supplier)
        /// </summary>
        IList<OrderedKeyNameDto> GetAvailableParentForms(Guid contractTypeId, Guid supplierId);
        IList<FormDto> GetChildForms(Guid parentContractId, bool eagerload = false, bool disablerights = false, bool loadAttachments = false);

        /// <summary>
        /// Merges a form with a template; when no template id is given the service picks it.
        /// </summary>
        FormDto MergeWithTemplate(FormDto dto, Guid? tempid = null, Guid? stateFromId = null, bool disablerights = false);
        FormDto MergeEntries(FormDto fdto, Guid fdtoTypeId, List<FormEntryDto> entrs);

        /// <summary>
        /// Creates a new attachment when attid is null; deleteAttachment removes it instead of
        /// saving.
        /// </summary>
        AttachmentDto SaveAttachment(Guid? attid, Guid contractid, string name, byte[] indata
            , string filename = null, bool deleteAttachment = false, AttachmentStatus status = AttachmentStatus.Unknown);

        /// <summary>
        /// Binary data is loaded only when requested.
        /// </summary>
        IList<AttachmentDto> FindAttachments(Guid contractid, string name = null, bool loadBinaryData = false);
        IList<ClmAppDto> FindMedias(Guid contractid);

        /// <summary>
        /// Get attachment by id with data
        /// </summary>
        AttachmentDto GetFormAttachment(Guid id);
        void SaveValues(FormDto dto);
        void SaveValue(FormDto dto, FormFieldValueDto value, CoValue previoesValue);


        /// <summary>
        /// Get Formated customer name by type
        /// </summary>
        /// <param name="type">type FO/PO</param>
        string GetFormattedCustomerNameField(Guid customerId, string type);

        IList<EFormNoteDto> GetNoteList(Guid targetid);
        NoteDto GetNote(Guid id, Guid? ownerid = null);
        EFormNoteDto SaveNote(Guid? Id, Guid targetId, string caption, string textPlain, Guid? notetype = null, string extid = null);
        bool DeleteNote(Guid id);
        Task<OperationResultDto> AttachCLMtoEform(Guid contractId, Guid clmId, CancellationToken ct);

        Task<OperationResultDto> DeleteCLMtoEformAttachment(Guid contractId, Guid clmId, CancellationToken ct);
    }
}
