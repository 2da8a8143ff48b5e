// Compile-only: the linked ICompositeFileService names the WPF dialog library's namespace, which the net10.0
// tests can't reference; nothing in it is used.
namespace MaterialDesignThemes.Wpf
{
}
