/*
 * Flag set in which YesToAll is Yes combined with NoToAll, giving 16 | 1 = 17.
 */
using MaterialDesignThemes.Wpf;
using System;

namespace INPUT.Services
{
    [Flags]
    public enum YesNoDialogResults
    {
        No = 0,
        NoToAll = 1,
        Yes = 16,
        YesToAll = Yes|NoToAll
    }
}
