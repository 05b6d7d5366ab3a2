namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Wraps the data a calculator exports, such as its current price list.
    /// </summary>
    public class MessageDto<T>
    {
        public MessageDto(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
