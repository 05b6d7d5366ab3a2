/*
 * Maps person and institution attachments to transfer objects and finds a MIME type from a file
 * name's extension. The mappers and the MIME lookup share no state.
 */
using Dalnetix.Common.Service.Contract.Dto;
using MimeTypes;

namespace Dalnetix.Common.Dto.Helper
{
	public static class AttachmentExt
	{
		public static PersonAttachmentDto CreateDto(this Dalnetix.Common.Domain.PersonAttachment obj)
		{
			return new PersonAttachmentDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// AttachmentDto
				Name = obj.Name,
				// PersonAttachmentDto
				FileType = obj.Type.CreateDto(),
				PersonId = obj.PersonId,
			};
		}

		public static FileDto CreateFileDto(this Dalnetix.Common.Domain.PersonAttachment obj)

		{
			return new FileDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// Filename
				Filename = obj.Name,
			};
		}

		public static FileDto CreateFileDto(this Dalnetix.Common.Domain.InstitutionAttachment obj)
		{
			return new FileDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// Filename
				Filename = obj.Name,
			};
		}

		/// <summary>
		/// Takes everything from the last dot on, dot included, and asks MimeTypeMap for it, so
		/// "archive.tar.gz" looks up ".gz". Blank input or a name without a dot gives null.
		/// </summary>
		public static string GetMimeTypeForFileExtension(this string filePath)

		{
			if (string.IsNullOrWhiteSpace(filePath)) return null;

			int idx = filePath.LastIndexOf('.');

			if (idx < 0) return null;

			string extension = filePath.Substring(idx);

			if (string.IsNullOrEmpty(extension)) return "application/octet-stream";

			return MimeTypeMap.GetMimeType(extension);
		}
	}
}
