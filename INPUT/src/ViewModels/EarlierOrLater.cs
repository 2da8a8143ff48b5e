/*
 * Two-valued choice, Earlier (0) or Later (1).
 */
namespace INPUT.ViewModels {
    using INPUT.Extensions;

    public enum EarlierOrLater {
        Earlier,
        Later
    }
}
