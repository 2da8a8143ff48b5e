/*
 * Creates one EformViewModel per eform of an input node through the injected factory, loading each
 * in turn, then publishes the finished list through the observable Eforms property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Evidence;
public partial class EformsTabViewModel : ObservableObject
{
    private readonly Func<EformViewModel> _EformViewModelFactory;
    
    [ObservableProperty]
    private List<EformViewModel>? _Eforms;
    
    public EformsTabViewModel(Func<EformViewModel> eformViewModelFactory)
    {
        ArgumentNullException.ThrowIfNull(eformViewModelFactory);
        _EformViewModelFactory = eformViewModelFactory;
    }
    
    public async Task LoadFromNode(BaseInputNode? inputNode)
    {
        // A null node or null EForms leaves any earlier Eforms list in place instead of clearing
        // it.
        if (inputNode?.EForms is not null)
        {
            List<EformViewModel> eforms = [];

            foreach (var e in inputNode!.EForms!)
            {
                var vm = _EformViewModelFactory();
                await vm.LoadFromForm(e);
                eforms.Add(vm);
            }

            Eforms = eforms;
        }
    }
}
