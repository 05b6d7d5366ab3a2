/*
 * Holds one attachment's bindable state for the transfer-order screens, and each setter stores its
 * value and then raises a change notification so bound views refresh. The DTO constructor fills
 * only Name, BinaryDataId, Added and Editable. FileName, IsDeleted and IsNewOrModified keep their
 * defaults (null, false, false) until they are set later, and the parameterless constructor leaves
 * every field at its default.
 */
using System;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels
{
    public class AttachmentViewModel : BaseViewModel
    {
        private string _name;
        private string _fileName;
        private Guid? _binaryDataId;
        private bool _isDeleted;
        private bool _isNewOrModified;
        private bool _editable;
        private DateTime? _added;


        public AttachmentViewModel(AttachmentDto dto, bool editable)
        {
            Name = dto.Name;
            // BinaryDataId takes the DTO's Id, so an attachment loaded from the service carries
            // that identifier here.
            BinaryDataId = dto.Id;
            Added = dto.Added;
            Editable = editable;
        }

        public AttachmentViewModel() { }

        /// <summary>
        /// Setters raise the notification on every assignment, even when the value is unchanged.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged(nameof(Name)); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; RaisePropertyChanged(nameof(FileName)); }
        }

        public Guid? BinaryDataId
        {
            get { return _binaryDataId; }
            set { _binaryDataId = value; RaisePropertyChanged(nameof(BinaryDataId)); }
        }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; RaisePropertyChanged(nameof(IsDeleted)); }
        }
        public bool IsNewOrModified
        {
            get { return _isNewOrModified; }
            set { _isNewOrModified = value; RaisePropertyChanged(nameof(IsNewOrModified)); }
        }
        public DateTime? Added
        {
            get { return _added; }
            set
            {
                _added = value;
                RaisePropertyChanged(nameof(Added));
            }
        }

        public bool Editable
        {
            get { return _editable; }
            set
            {
                _editable = value;
                RaisePropertyChanged(nameof(Editable));
            }
        }
    }

}
