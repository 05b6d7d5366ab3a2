namespace Dalnetix.TOrder.Export.Contract.Result
{
    /// <summary>
    /// Trạng thái kết quả xử lý sau export hoặc submit confirm
    /// </summary>
    public enum OrderResultStatus
    {
        /// <summary>
        /// Chưa xử lý có thể không có result mặc định là chưa xử lý
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// export thành công
        /// </summary>
        Exported = 1,

        /// <summary>
        /// Confirmed thành công
        /// </summary>
        Confirmed = 2,

        /// <summary>
        /// Submit fail
        /// </summary>
        Failed = 3,

        /// <summary>
        /// Lỗi tự hồi phục auto
        /// </summary>
        FailedAuto = 4,

        /// <summary>
        /// Lỗi app cần kiểm tra log
        /// </summary>
        AppError = 5,

        /// <summary>
        /// Partly delivered: the confirmed items are split off and the rest of the order keeps its
        /// state
        /// </summary>
        Pending = 6,

        /// <summary>
        /// Delivered: without items the order is closed, with items it is split
        /// </summary>
        Closed = 7,
    }
}
