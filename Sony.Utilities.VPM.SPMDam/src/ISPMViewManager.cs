/*
 * Declares a dual COM interface, identified by a fixed GUID, that exposes a function count, a GUID
 * filled by reference, and per-index current values written into a struct holding an ID plus AC
 * and DC integers.
 */
using System;
using System.Runtime.InteropServices;

namespace Sony.Utilities.VPM.SPMDam
{
    [Guid("8D6FBED8-A767-4b0e-B53E-520E6B602003")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISPMViewManager
    {
        int GetFuncCount();
        bool SUSGetParam(ref Guid schemeGuid);
        bool GetFuncCurValue(int funcIndex, ref FuncValueInfo funcLabelInfo);
    }

    public struct FuncValueInfo
    {
        public int funcID;
        public int acValue;
        public int dcValue;
    }
}
