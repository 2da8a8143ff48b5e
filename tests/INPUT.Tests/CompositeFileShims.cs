// Compile-only: linked app files name namespaces whose files the net10.0 tests can't build (the WPF dialog
// library, the app's models); nothing in them is used.
namespace MaterialDesignThemes.Wpf
{
}

namespace INPUT.Models
{
}
