/*
 * Lets a view model ask to be closed, passing a bool with the request.
 */
using System;

namespace dalnetix.Client.Presentation.Shared
{
    public interface IClosableViewModel
    {
        event EventHandler<bool> ClosingRequest;
    }
}
