/*
 * Declares an immutable record holding one boolean, IsShowing, with value-based equality.
 */
namespace INPUT.Services;

public record IsShowingDialogMessage(bool IsShowing);
