using System.Runtime.InteropServices;

namespace Solrovio.Helper {
    /// <summary>
    /// Windows Firewall COM interfaces (netfw.h), declared late-bound with only the members
    /// FirewallUtils reads.
    /// </summary>
    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwPolicy2 {
        [DispId(7)]
        object Rules { get; }
    }

    [ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwRule {
        [DispId(1)]
        string Name { get; }
        [DispId(6)]
        string LocalPorts { get; }
    }
}
