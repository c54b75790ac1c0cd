using System;
using UnityEngine;

/// <summary>
/// Flags allows values to be combined with bitwise OR; every value is a single distinct bit.
/// </summary>
[Flags]
public enum OpenSaveFileDialgueFlags
{
    /// <summary>
    /// The bit values follow the Windows common file dialog OFN flags, so the combined value can be
    /// passed to that dialog as it stands.
    /// </summary>
    OFN_READONLY = 0x00000001,
    //Prompts the user for confirmation when the selected file already exists.
    OFN_OVERWRITEPROMPT = 0x00000002,
    //Hides the read-only check box
    OFN_HIDEREADONLY = 0x00000004,
    OFN_NOCHANGEDIR = 0x00000008,
    OFN_SHOWHELP = 0x00000010,
    OFN_ENABLEHOOK = 0x00000020,
    OFN_ENABLETEMPLATE = 0x00000040,
    OFN_ENABLETEMPLATEHANDLE = 0x00000080,
    OFN_NOVALIDATE = 0x00000100,
    //The user can select multiple files. 
    OFN_ALLOWMULTISELECT = 0x00000200,
    OFN_EXTENSIONDIFFERENT = 0x00000400,
    OFN_PATHMUSTEXIST = 0x00000800,
    OFN_FILEMUSTEXIST = 0x00001000,
    OFN_CREATEPROMPT = 0x00002000,
    OFN_SHAREAWARE = 0x00004000,
    OFN_NOREADONLYRETURN = 0x00008000,
    OFN_NOTESTFILECREATE = 0x00010000,
    OFN_NONETWORKBUTTON = 0x00020000,
    OFN_NOLONGNAMES = 0x00040000,
    /// <summary>
    /// Selects the Explorer style dialog; with multiselect the chosen file names come back
    /// separated by null characters.
    /// </summary>
    OFN_EXPLORER = 0x00080000,
    OFN_NODEREFERENCELINKS = 0x00100000,
    /// <summary>
    /// The highest bit here is 0x00200000, so all values fit in the int backing this enum.
    /// </summary>
    OFN_LONGNAMES = 0x00200000
}
