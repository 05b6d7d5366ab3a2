/*
 * Carries an issue between the service and its callers: the people involved, its typed state,
 * priority, channel and kind, its dates and reference numbers, and its comments, links and offered
 * actions. Clone builds a new issue from an existing one. It resets Created to now, copies the
 * scalar fields and references, and rebuilds institution and TOrder links as fresh objects of the
 * same subtype.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Dalnetix.Issues.Contract.Dto
{
    public class IssueDto : ObjectWithIdDto 
	{
		public IssueDto()
		{
			Comments = new List<IssueCommentDto>();
		}

		/// <summary>
		/// Sets only Id; unlike the parameterless constructor, this one leaves Comments null.
		/// </summary>
		public IssueDto(Guid id)
		{
			this.Id = id;
		}

		public UserDto ReportedBy { get; set; }

		public UserDto AssignedTo { get; set; }

		public UserDto Operator { get; set; }

		public DramerexTypeDto State { get; set; }

		public DramerexTypeDto Type { 
			get; set; 
		}

		public DramerexTypeDto Priority { get; set; }

		public DramerexTypeDto Channel { get; set; }

		public string Description { get; set; }

		public DateTime Created { get; set; }

		public DateTime Resolved { get; set; }

		public DateTime DueDate { get; set; }

		public bool IsCritical { get; set; }

		public string InvoiceNumber { get; set; }

		public string DepositNumber { get; set; }
		
		public string IssueNumber { get; set; }

		public string ExternalLink { get; set; }

		public virtual IList<IssueCommentDto> Comments { get; set; }

		public virtual IList<IssueLinkDto> Links { get; set; }

		public IList<ActionDto> AvailableActions { get; set; }

		public bool Editable { get; set; }


		/// <summary>
		/// Id, Operator, Resolved, DueDate and IssueNumber are not copied, and Comments starts as
		/// an empty list; the DramerexTypeDto and UserDto values are shared references, not copies.
		/// </summary>
		public IssueDto Clone()
		{
			IssueDto newDto = new IssueDto();
			newDto.Created = DateTime.Now;
			newDto.Description =this.Description;
			newDto.Channel = this.Channel;
			newDto.IsCritical = this.IsCritical;
			newDto.Priority = this.Priority;
			newDto.Type = this.Type;

			// A fresh list keeps the clone's links independent of the source's list.
			newDto.Links = new List<IssueLinkDto>();
			// Links is null after either constructor until set; a null Links copies no links.
			foreach (IssueLinkDto link in Links ?? new List<IssueLinkDto>())
			{
				IssueLinkDto newLink=null;
				// Each link is rebuilt according to its runtime subtype so the copy keeps that
				// subtype; the new link's Issue is left unset, and institution links share the
				// same InstitutionDto object.
				if (link is IssueInstitutionLinkDto)
				{
					newLink = new IssueInstitutionLinkDto()
					{

						Institution = (link as IssueInstitutionLinkDto).Institution
					};
				}
				else
				{
					if (link is IssueTOrderLinkDto)
					{
						newLink = new IssueTOrderLinkDto()
						{

							TOrderId = (link as IssueTOrderLinkDto).TOrderId
						};
					}
				}
				
				newDto.Links.Add(newLink);
			}

			newDto.State = State;
			newDto.AssignedTo = AssignedTo;
			newDto.ReportedBy = ReportedBy;
			newDto.DepositNumber = DepositNumber;
			newDto.InvoiceNumber = InvoiceNumber;
			newDto.ExternalLink = ExternalLink;
			return newDto;
		}

    }
}
