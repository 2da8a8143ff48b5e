/*
 * Declares an internal delegate type that takes no parameters and returns a string.
 */
namespace INPUT.ComponentModel;

internal delegate string GetPublicKey();
