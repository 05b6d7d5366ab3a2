/*
 * Form type details with person and institution flags and a validity range.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace PRIVONOR.Eforms.Contract.Dto
{
    public class FormTypeDetailDto : DramerexTypeDto
    {
        public bool IsForPersons { get; set; }
        public bool IsForInstitutions { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// Copies only Id, Key, Name and Sorder. The four properties declared here are left
        /// untouched, and a null obj throws NullReferenceException.
        /// </summary>
        public void Populate(DramerexTypeDto obj)
        {
            Id = obj.Id;
            Key = obj.Key;
            Name = obj.Name;
            Sorder = obj.Sorder;
        }
    }
}
