/*
 * Runs once as a console client of DataManager. It exits with 1 when no default scheme setting or
 * no function exists. Otherwise it prints the spec schemes, each function's AC and DC values for
 * the default scheme and that scheme's commands, then exits with 0. The using block disposes the
 * DataManager on both paths.
 */
using System;
using System.Collections.Generic;
using Sony.Utilities.VPM.SPMCommon;
using Sony.Utilities.VPM.SPMDam;

namespace SPMExample
{
    /// <summary>
    /// Takes the user interface's part once: reads the default scheme, lists the spec schemes,
    /// then prints each function's current values and the commands of the default scheme.
    /// </summary>
    class Program
    {
        static int Main()
        {
            int ret = 1;
            using (DataManager dataManager = new DataManager())
            {
                string defaultScheme = string.Empty;
                // The || stops at a failed setting read, so GetFuncCount is only asked when a
                // default scheme is stored.
                if (!dataManager.GetCommonSetting("DefaultScheme", ref defaultScheme) || dataManager.GetFuncCount() <= 0)
                {
                    Console.WriteLine("No default profile yet: start the service once first.");
                }
                else
                {
                    // Throws if the stored setting is not a GUID string, and nothing in Main
                    // catches it.
                    Guid schemeGuid = new Guid(defaultScheme);
                    Console.WriteLine("Default scheme: {0}", schemeGuid);

                    List<PowerScheme> schemeList = new List<PowerScheme>();
                    // The return value is not checked; whatever the list holds afterwards is
                    // printed, possibly nothing but the heading.
                    dataManager.GetSpecScheme(schemeList);
                    Console.WriteLine("Spec schemes:");
                    foreach (PowerScheme scheme in schemeList)
                    {
                        Console.WriteLine("  {0} {1}: {2}", scheme.SchemeGUID, scheme.FriendlyName, scheme.Description);
                    }

                    // GetFuncCurValue takes the functions in the order GetFunctionInfo gives them.
                    Dictionary<int, FunctionInfo> funcDictionary = new Dictionary<int, FunctionInfo>();
                    dataManager.GetFunctionInfo(funcDictionary);
                    dataManager.SUSGetParam(ref schemeGuid);
                    Console.WriteLine("Functions of the default scheme:");
                    // Advances for every function, even one that fails, so index n always pairs
                    // with the n-th entry of funcDictionary.Values.
                    int funcIndex = 0;
                    // One instance is reused by ref for every call; a failed call skips printing,
                    // so values left from the previous function never show.
                    FuncValueInfo funcValueInfo = new FuncValueInfo();
                    foreach (FunctionInfo funcInfo in funcDictionary.Values)
                    {
                        if (dataManager.GetFuncCurValue(funcIndex++, ref funcValueInfo))
                        {
                            Console.WriteLine("  {0} ({1}): AC {2}, DC {3}", funcInfo.Name, funcInfo.Group, funcValueInfo.acValue, funcValueInfo.dcValue);
                        }
                        else
                        {
                            Console.WriteLine("  {0} ({1}): not available on this machine", funcInfo.Name, funcInfo.Group);
                        }
                    }

                    List<CommandInfo> cmdList = new List<CommandInfo>();
                    dataManager.GetCommandInfo(ref schemeGuid, cmdList);
                    Console.WriteLine("Commands of the default scheme:");
                    foreach (CommandInfo cmdInfo in cmdList)
                    {
                        Console.WriteLine("  Command {0}: event {1}, state {2}, flag {3}, params {4} {5}, spec info '{6}'",
                            cmdInfo.CommandID, cmdInfo.Event, cmdInfo.State, cmdInfo.Flag, cmdInfo.Param1, cmdInfo.Param2, cmdInfo.SpecInfo);
                    }
                    ret = 0;
                }
            }
            return ret;
        }
    }
}
