/*
 * Outcomes of loading a settings image; after NoError they follow the order in which loading
 * checks them.
 */
namespace VBOXLapTimer2.DataAccess;

public enum LoadingErrorCodes
{
    NoError,
    FileTooShort,
    UnknownFileType,
    UnsupportedFileVersion,
    ChecksumMismatch,
}
