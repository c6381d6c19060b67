/*
 * Converts a SettingsModel to and from the byte form of its EEPROM structure. Saving asks the
 * domain converter to split the settings into a data block and a software block, then has the data
 * access provider wrap them in a root EEPROM, optionally encrypted, and serialises that structure
 * to bytes. Loading goes the other way: the provider decodes the bytes into an error code, the
 * EEPROM and its metadata, and the converter rebuilds the domain model. If decoding reports an
 * error, a default model is returned instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Racelogic.Core;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.DataAccess.Model;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.EepromModelConverter;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.Model.GNSS;

namespace VBOXLapTimer2.WPF.MediatorService;

/// <summary>
/// This class encapsulates the passage of settings between the different models.
/// </summary>
public class BaseMediatorService : IMediatorService
{
    public BaseMediatorService(IDataAccessProviderWithCryptography dataAccessProvider, IDomainConverter converter)
    {
        this.DataAccessProvider = dataAccessProvider;
        this.Converter = converter;
    }

    /// <summary>
    /// Gets the domain converter.
    /// </summary>
    protected IDomainConverter Converter { get; }

    protected IDataAccessProviderWithCryptography DataAccessProvider { get; }

    public virtual string VehicleDatabaseVersion
    {
        get { throw new NotImplementedException(); }
    }

    public virtual Version StartFinishDatabaseVersion
    {
        get { throw new NotImplementedException(); }
    }

    public byte[] SaveToByteArray(SettingsModel settingsModel)
    {
        return StructureFunctions.StructureToByteArray(GenerateSettingsEEProm(settingsModel));
    }
    
    /// <summary>
    /// Lets the caller choose file and signal encryption separately; the one-argument overload
    /// above turns both on through the default parameter values.
    /// </summary>
    public byte[] SaveToByteArray(SettingsModel settingsModel, bool encryptFile, bool encryptSignals)
    {
        return StructureFunctions.StructureToByteArray(GenerateSettingsEEProm(settingsModel, encryptFile, encryptSignals));
    }

    /// <summary>
    /// Explicit interface implementation, so it can only be called through an IMediatorService
    /// reference.
    /// </summary>
    SettingsModel IMediatorService.LoadFromByteArray(byte[] binaryRepresentation)
    {
        var (error, settingsEeprom, metaData) = this.DataAccessProvider.LoadFromByteArrayAndDecode(binaryRepresentation);

        // Any code other than NoError, such as for corrupt input, yields default settings, so
        // callers cannot tell a failed load from a fresh model.
        if (error != LoadingErrorCodes.NoError)
        {
            return this.CreateNewDomainModel();
        }
        
        // The null-forgiving operator relies on the provider always returning an EEPROM when it
        // reports NoError.
        return this.Converter.CreateDomain(metaData, settingsEeprom!.Value.SoftwareMetadata);
    }

    /// <summary>
    /// Encryption of the file and of the signals both default to on.
    /// </summary>
    protected internal RootEeprom GenerateSettingsEEProm(SettingsModel settings, bool encryptFile = true, bool encryptSignals = true)
    {
        var (dataBlockEepromV1, softwareBlock) = this.Converter.CreateEeproms(settings, encryptSignals);
        
        return this.DataAccessProvider.CreateRootEeprom(dataBlockEepromV1, softwareBlock, encryptFile);
    }
    
    private RaceLogicConfigHeaderEeprom RaceLogicConfigHeaderEepromFromDomain(byte[] encryptedData, byte[] encryptionKey)
    {
        return new RaceLogicConfigHeaderEeprom
        {
            type = FileTypeEnum.VBoxLapTimerMk2,
            payLoadLength = (uint)encryptedData.Length,
            fileVersion = 1,
            payLoadVersion = new byte[6] {0, 0, 0, 0, 0, 1},
            payLoadChecksum =
                Checksum.Calculate(new List<byte>(encryptedData), (uint)encryptedData.Length, 0x1021, 0),
            keyPart = encryptionKey.Take(4).ToArray(),
            reserved = new byte[9]
        };
    }

    /// <summary>
    /// Builds a model whose log mode, GNSS and CAN parts are all newly constructed with their own
    /// defaults.
    /// </summary>
    public SettingsModel CreateNewDomainModel()
    {
        return new SettingsModel(new LogModeSettings(), new GnssSettings(), new CanSettings(new(), new CanSignalsSettings()));
    }
}
