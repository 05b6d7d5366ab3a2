/*
 * Carries one attachment's name, MIME type, raw bytes and optional id; ThrowIfNull checks the
 * three required properties, since their null-forgiving defaults leave them null until they are
 * set.
 */
using System.Diagnostics.CodeAnalysis;

namespace Welvolor.Notification.Dto
{
    public class AttachmentDto
    {
        public string Name { get; set; } = default!;
        public string ContentType { get; set; } = default!;
        public byte[] Data { get; set; } = default!;
        public string? Id { get; set; }

        [MemberNotNull(nameof(Data), nameof(ContentType), nameof(Name))]
        public void ThrowIfNull()
        {
            ArgumentNullException.ThrowIfNull(Data);
            ArgumentNullException.ThrowIfNull(ContentType);
            ArgumentNullException.ThrowIfNull(Name);
        }
    }
}
