/*
 * Contract for building a header-wrapped settings image and reading one back; on any error other
 * than NoError the root and the block come back null.
 */
namespace VBOXLapTimer2.DataAccess;

using VBOXLapTimer2.DataAccess.Model;
using VBOXLapTimer2.DataAccess.Model.Metadata;

public interface IDataAccessProviderWithCryptography
{
    RootEeprom CreateRootEeprom(DataBlockEepromV1 dataBlock, SoftwareMetadataEeprom softwareMetadata, bool encryptFile);

    (LoadingErrorCodes, RootEeprom?, object? dataBlock) LoadFromByteArrayAndDecode(byte[] bytes);
}
