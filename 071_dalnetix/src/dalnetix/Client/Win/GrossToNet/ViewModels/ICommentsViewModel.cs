/*
 * View model contract that exposes observable discount comments, an editability flag and the
 * current user, all as read-only properties.
 */
using System.Collections.ObjectModel;

using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels;

public interface ICommentsViewModel
{
    ObservableCollection<G2NDiscountCommentDto> Comments { get; }

    bool IsEditable { get; }

    UserDto CurrentUser { get; }
}
