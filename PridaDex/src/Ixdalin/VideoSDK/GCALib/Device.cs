/*
 * Declares COM interop types for device discovery. A type-embedded interface, matched by its GUID,
 * exposes StartDetect and StopDetect through dispatch IDs 1 and 2. Two delegate types receive a
 * device's info, marshaled as a COM interface, when a device is detected or removed.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixdalin.VideoSDK.GCALib
{
    [ComImport, Guid("A1EF2474-818F-422D-9D4D-22F55ED5AA5D"), TypeIdentifier]
    public interface IDeviceFinder2 : IDeviceFinder
    {
        [DispId(1)]
        void StartDetect([In] int Timeout = 0);

        [DispId(2)]
        void StopDetect();

        /// <summary>
        /// Both accessors share dispatch ID 5, so reads and writes target the same COM property.
        /// </summary>
        bool EnableDuplicateIP { [DispId(5)] get; [DispId(5)] [param: In] set; }
    }

    /// <summary>
    /// The TypeIdentifier scope and name let the runtime treat this embedded delegate as equivalent
    /// to the interop assembly's type.
    /// </summary>
    [TypeIdentifier("157E83C8-70E4-4797-847C-5ADCA62A8797", "Ixdalin.VideoSDK.GCALib._IDeviceFinderEvents_DeviceDetectedEventHandler")]
    public delegate void _IDeviceFinderEvents_DeviceDetectedEventHandler([In, MarshalAs(UnmanagedType.Interface)] Ixdalin.VideoSDK.Device.DeviceInfo pDeviceInfo);

    [TypeIdentifier("157E83C8-70E4-4797-847C-5ADCA62A8797", "Ixdalin.VideoSDK.GCALib._IDeviceFinderEvents_DeviceRemovedEventHandler")]
    public delegate void _IDeviceFinderEvents_DeviceRemovedEventHandler([In, MarshalAs(UnmanagedType.Interface)] Ixdalin.VideoSDK.Device.DeviceInfo pDeviceInfo);
}
