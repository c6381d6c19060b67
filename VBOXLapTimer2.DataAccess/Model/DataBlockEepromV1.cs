/*
 * Version 1 payload of the settings image. Its only content is the CAN section, so its marshalled
 * size equals that of CanEeprom.
 */
namespace VBOXLapTimer2.DataAccess.Model;

using System.Runtime.InteropServices;
using VBOXLapTimer2.DataAccess.Model.CAN;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DataBlockEepromV1
{
    public CanEeprom CanStructure;

    public DataBlockEepromV1(CanEeprom canStructure)
    {
        CanStructure = canStructure;
    }
}
