/*
 * Close-request event paired with an asynchronous check of whether closing is allowed.
 */
using System;
using System.Threading.Tasks;

namespace INPUT.ViewModels
{
    internal interface IRequestClose
    {
        event EventHandler<EventArgs>? RequestClose;
        Task<bool> CanClose();
    }
}
