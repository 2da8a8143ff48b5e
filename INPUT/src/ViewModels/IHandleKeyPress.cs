/*
 * Lets a view model handle a WPF key press asynchronously through KeyEventArgs.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using INPUT.ViewModels.CourtProject;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels
{
    internal interface IHandleKeyPress
    {
        Task OnKeyPress(KeyEventArgs e);
    }
}
