/*
 * Signature bytes with a key and an optional order.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SignatureDto
    {
        public int? Order { get; set; }
        public byte[] Data { get; set; }
        public string Key { get; set; }
    }
}
