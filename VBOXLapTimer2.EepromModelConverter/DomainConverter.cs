/*
 * Turns the settings model into the V1 EEPROM data block and the software-metadata block, and
 * rebuilds the model from them. The injected cryptography handler is passed down to the CAN signal
 * conversion.
 */
using VBOXLapTimer2.DataAccess.Model;
using VBOXLapTimer2.DataAccess.Model.Metadata;

using VBOXLapTimer2.Model;

namespace VBOXLapTimer2.EepromModelConverter;

using Racelogic.Core;
using System.Runtime.InteropServices;
using VBOXLapTimer2.EepromModelConverter.CAN;
using VBOXLapTimer2.MediatorService;

public class DomainConverter : IDomainConverter
{
    private readonly ICryptographyHandler _cryptoHandler;

    public DomainConverter(ICryptographyHandler cryptoHandler)
    {
        _cryptoHandler = cryptoHandler;
    }

    /// <summary>
    /// Builds the V1 EEPROM payload and the software-metadata block.
    /// </summary>
    /// <param name="domain">The settings model.</param>
    public (DataBlockEepromV1, SoftwareMetadataEeprom) CreateEeproms(SettingsModel domain, bool encryptSignals)
    {
        // The encryption flag and crypto handler go through to the signal converter. Only CAN
        // settings feed both blocks.
        var (canEeprom, canMetadata) = domain.CanSettings.ToEepromWithMetadata(encryptSignals, _cryptoHandler);
        return (new DataBlockEepromV1(canEeprom), new SoftwareMetadataEeprom(canMetadata));
    }

    public SettingsModel CreateDomain(
        object dataStruct,
        SoftwareMetadataEeprom softwareMetadata)
    {
        // Anything other than DataBlockEepromV1, including null, throws. The message reports the
        // received type and the expected struct's marshalled size, to help diagnose a layout
        // mismatch.
        return dataStruct switch
        {
            DataBlockEepromV1 eepromStructure => new SettingsModel(
                (eepromStructure.CanStructure, softwareMetadata.CanMetadata).ToDomain(_cryptoHandler)),
            _ => throw new InvalidOperationException(
                $"CreateDomain expected a DataBlockEepromV1 but received {dataStruct?.GetType().FullName ?? "<null>"}. " +
                $"Marshal.SizeOf(typeof(DataBlockEepromV1)) = {Marshal.SizeOf(typeof(DataBlockEepromV1))}. " +
                $"Likely a stale build artefact (run a clean rebuild).")
        };
    }
}
