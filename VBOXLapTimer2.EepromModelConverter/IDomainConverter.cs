/*
 * Maps the settings domain model to the on-file data block and software metadata, and back again;
 * CreateDomain takes the block as object, the form in which loading returns it.
 */
namespace VBOXLapTimer2.EepromModelConverter;

using VBOXLapTimer2.DataAccess.Model;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.Model;

public interface IDomainConverter
{
    (DataBlockEepromV1, SoftwareMetadataEeprom) CreateEeproms(SettingsModel domain, bool encryptSignals);

    SettingsModel CreateDomain(object dataStruct, SoftwareMetadataEeprom softwareMetadata);
}
