/*
 * Shows announcement messages of the InvestmentWeb application to the current user and records
 * that user's answer. GetNotfications maps the user's messages to NotificationDto, optionally
 * keeping only unanswered ones. UploadResult builds a PDF from the message and a Word template
 * through FillTemplate, stores it as binary data plus a user attachment of type INVESTMENT_WEB,
 * and then saves the answer with the announcement service. GetAttachment and GetUserAttachments
 * read those attachments back. The injected properties must be set before any of these methods
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Audit.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.Templates.Domain;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;

namespace Dalnetix.SYTEVIA.Service
{
	public class SYTEVIANotificationService : IJOINotificationService
	{
		public string ContractTemplate { get; set; }
		public IAnnouncementService AnnouncementService { get; set; }
		public ISecurityService SecurityService { get; set; }
		public ITemplateStoreDao TemplateStoreDao { get; set; }
		public IUserAttachmentDao UserAttachmentDao { get; set; }
		public IBinaryDataDao BinaryDataDao { get; set; }


		protected DramerexTypeDto AppType
		{
			get
			{
				return AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto>.ET.FindByKey("InvestmentWeb");
			}
		}


		protected DramerexTypeDto AttachmentType
		{
			get
			{
				return AbstractEnumerationTable<Common.Service.Contract.ET.AttachmentTypes, DramerexTypeDto>.ET.FindByKey("INVESTMENT_WEB");
			}
		}

		public IList<NotificationDto> GetNotfications(bool onlyWithoutAnswer)
		{
			var search = new MessageSearchFilterDto
			{
				Application = AppType.Id,
				User = SecurityService.CurrentUser.Id
			};

			// With onlyWithoutAnswer false every message is kept; with true only messages whose
			// Results is empty remain.
			return AnnouncementService.GetMessages(search).Where( x =>
				!onlyWithoutAnswer || !x.Results.Any()
			).Select(GetNotificationDto).ToList();
		}

		public void UploadResult(Guid msg,string answerKey)
		{
			// Takes the first template stored under the ContractTemplate name.
			var template = TemplateStoreDao.FindByName(ContractTemplate).FirstOrDefault();

			// Only unanswered messages of the current user are searched. A message that already
			// has a result is therefore skipped by the early return, and nothing is stored for it
			// a second time.
			var message = GetNotfications(true).FirstOrDefault(x => x.Id == msg);

			if (message == null) return;

			var data = FillTemplate(message, answerKey, template);

			// The binary data is saved first because its Id links the attachment record.
			var binnaryData = BinaryDataDao.Save(data);

			UserAttachmentDao.Save(new UserAttachment
			{
				UserId = SecurityService.CurrentUser.Id,
				AttachmentTypeId = AttachmentType.Id,
				Name = message.Title,
				BinaryDataId = binnaryData.Id
			});

			// The answer is recorded last, after the PDF and its attachment are stored.
			AnnouncementService.UpdateResult(msg, SecurityService.CurrentUser.Id, answerKey, answerKey, null);
		}

		public BinaryData FillTemplate(NotificationDto message, string answerKey, TemplateStore template)
		{
			string html = message.Content;
			WordDocument doc;
			using (var templateStream = new MemoryStream(template.Data))
			{
				doc = new WordDocument(templateStream, FormatType.Automatic);
				// Only the header paragraphs of the first section get [NAME] replaced by the
				// title; the match is case-sensitive and is not limited to whole words.
				doc.Sections[0].HeadersFooters.Header.Paragraphs.Cast<WParagraph>().ToList()
					.ForEach(x =>
					{
						x.Replace("[NAME]", message.Title, true, false);
					});

				var htmlDoc = new HtmlAgilityPack.HtmlDocument();
				htmlDoc.LoadHtml(html);

				//extracting body node from HTML
				html = htmlDoc.DocumentNode.Descendants("body").First().InnerHtml;

				//removing xml tags
				html = System.Text.RegularExpressions.Regex.Replace(html, "<\\?xml.*\\?>", "");

				//removing html &nbsp character 
				html = html.Replace("&nbsp;", "");

				//removing pt sizes from different tags
				html = System.Text.RegularExpressions.Regex.Replace(html, @"\.[0-9]*pt", "");

				//removing all unwanted prefix tags 
				html = System.Text.RegularExpressions.Regex.Replace(html, @"<(?:[\S]\:[\S])[^>]*>", "");

				//removing all unwanted suffix tags
				html = System.Text.RegularExpressions.Regex.Replace(html, @"</(?:[\S]\:[\S])[^>]*>", "");

				//remove tags with xml namespaces ex:<o:p>
				html = System.Text.RegularExpressions.Regex.Replace(html, @"<[/]?[a-zA-Z]+[:][a-zA-Z]+>", "");

				//remove tags with self closing tags with :
				html = System.Text.RegularExpressions.Regex.Replace(html, @"<[?]?[a-zA-Z]+[:].+\/>", "");

				// Self-closes line breaks so the content parses as XHTML in AppendHTML.
				html = html.Replace("<br>", "<br />");

				// The cleaned HTML goes into a new paragraph after the template's existing
				// content.
				doc.Sections[0].AddParagraph().AppendHTML(html);

				var para = doc.Sections[0].AddParagraph();
				// Each button becomes a checkbox named by its key, ticked only when the key equals
				// answerKey, followed by its text and a tab, all in one paragraph. For example,
				// keys YES and NO with answerKey NO tick only the second box.
				foreach (var button in message.Buttons)
				{
					para.AppendCheckBox(button.Key, button.Key == answerKey);
					para.AppendText(" " + button.Text + "\t");
				}
			}

			PdfDocument pdfDocument = new DocIORenderer().ConvertToPDF(doc);

			using (var stream = new MemoryStream())
			{
				pdfDocument.Save(stream);
				var bytes = stream.ToArray();
				// The PDF bytes go into CompressedData as produced, and the .pdf name lets
				// GetAttachmentDto derive the type later.
				return new BinaryData
				{
					CompressedData = bytes,
					FileName = message.Title + ".pdf"
				};
			}
		}

		private NotificationDto GetNotificationDto(MessageDto messageDto)
		{
			return new NotificationDto
			{
				Id = messageDto.Id,
				Title = messageDto.Title,
				Buttons = messageDto.Buttons.Select(b =>
					new ModalButton
					{
						Key = b.Key,
						Text = b.Text
					}).ToList(),
				Content = messageDto.Content
			};
		}

		public AttachmentDto GetAttachment(Guid attachmentId)
		{
			// Only the current user's attachments of this type are searched, so another user's
			// attachment Id is not found.
			var attachment =
				UserAttachmentDao.Search(SecurityService.CurrentUser.Id, AttachmentType.Id)
					.FirstOrDefault(x => x.Id == attachmentId);

			var binnaryData = BinaryDataDao.Find(attachment.BinaryDataId);

			return GetAttachmentDto(attachment, binnaryData);
		}

		private AttachmentDto GetAttachmentDto(Common.Domain.Attachment attachment, BinaryData binnaryData)
		{
			// Type comes from the text after the last dot of the stored file name, so Offer.v2.pdf
			// gives .pdf. FileName is taken from the attachment's name, not the binary's, and
			// Status is always Unknown.
			return new AttachmentDto
			{
				Id = attachment.Id,
				Name = attachment.Name,
				Status = AttachmentStatus.Unknown,
				Type = AttachmentDto.GetAttachmentType("." + binnaryData.FileName.Split('.').Last()),
				Data = binnaryData.CompressedData,
				FileName = attachment.Name,
				Added = binnaryData.Adddate,
				Updated = binnaryData.Changedate,
				BinaryDataId = binnaryData?.Id
			};
		}

		public List<AttachmentDto> GetUserAttachments(Guid? userId = null)
		{
			// Without userId, the current user's attachments are listed. Each attachment costs a
			// separate BinaryDataDao.Find.
			userId = userId ?? SecurityService.CurrentUser.Id;
			var attachments = UserAttachmentDao.Search(userId.Value,AttachmentType.Id);

			var list = new List<AttachmentDto>();
			foreach (var attachment in attachments)
			{
				list.Add(GetAttachmentDto(attachment, BinaryDataDao.Find(attachment.BinaryDataId)));
			}

			return list;
		}
	}
}
