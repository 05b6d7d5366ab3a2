/*
 * Wraps a transfer order for email templates, adding the owner's employee details and the action
 * links to show in the message.
 */
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Notification
{
    public class EmailOrderWrapper : TransferOrderDto
    {
        public EmployeeDto OwnerDetail { get; set; }

        public IList<ActionLinkDto> ActionLinks {get;set;}

        /// <summary>
        /// Copies the listed properties from obj one by one; OwnerDetail and ActionLinks are left
        /// null for the caller to fill. Reference-typed values end up shared with obj, not cloned,
        /// so changing such an object through the wrapper also changes the source. Properties not
        /// listed, BillToInstitution among them, keep their defaults, so a new property on
        /// TransferOrderDto must be added here to appear on the wrapper. A null obj throws
        /// NullReferenceException.
        /// </summary>
        public static EmailOrderWrapper Create(TransferOrderDto obj)
        {
            EmailOrderWrapper rv = new EmailOrderWrapper();
            rv.Items = obj.Items;
            rv.AddDate = obj.AddDate;
            rv.AppliedDiscount = obj.AppliedDiscount;
            rv.Date = obj.Date;
            rv.DistribInstCode = obj.DistribInstCode;
            rv.DistributorEmail = obj.DistributorEmail;
            rv.DistributorId = obj.DistributorId;
            rv.DistributorName = obj.DistributorName;
            rv.FSMType = obj.FSMType;
            rv.Id = obj.Id;
            rv.Institution = obj.Institution;
            rv.InstitutionId = obj.InstitutionId;
            rv.IsCollected = obj.IsCollected;
            rv.IsEditable = obj.IsEditable;
            rv.MaximalDiscount = obj.MaximalDiscount;
            rv.MotivationTypeKey = obj.MotivationTypeKey;
            rv.Name = obj.Name;
            rv.Note = obj.Note;
            rv.OrderNumber = obj.OrderNumber;
            rv.Owner = obj.Owner;
            rv.OwnerName = obj.OwnerName;
            rv.PaymentDueDate = obj.PaymentDueDate;
            rv.PharmacistName = obj.PharmacistName;
            rv.PharmacistEmail = obj.PharmacistEmail;
            rv.SecondDistribInstCode = obj.SecondDistribInstCode;
            rv.SecondDistributorEmail = obj.SecondDistributorEmail;
            rv.SecondDistributorId = obj.SecondDistributorId;
            rv.SecondDistributorName = obj.SecondDistributorName;
            rv.SequenceNumber = obj.SequenceNumber;
            rv.ShippingDate = obj.ShippingDate;
            rv.State = obj.State;
            rv.Template = obj.Template;
            rv.TemplateId = obj.TemplateId;
            rv.TemplateName = obj.TemplateName;
            rv.TotalDiscount = obj.TotalDiscount;
            rv.TotalPrice = obj.TotalPrice;
            rv.Type = obj.Type;
            rv.WhTransId = obj.WhTransId;
            return rv;
        }
    }
}
