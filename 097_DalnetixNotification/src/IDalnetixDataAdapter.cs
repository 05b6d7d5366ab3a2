/*
 * Data adapter contract that also carries a notification data context. The push adapter's SetData
 * assigns the context both to Context and to its data.
 */
using Welvolor.Notification;
using Welvolor.Notification.Dto;
using Welvolor.Templates;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Templates;
using IDataAdapter = Welvolor.Notification.IDataAdapter;

namespace Dalnetix.Notification
{
    public interface IDalnetixDataAdapter : IDataAdapter
    {
        IDalnetixNotificationDataContext Context { get; set; }
        void SetData(IDalnetixNotificationDataContext data);
    }
}
