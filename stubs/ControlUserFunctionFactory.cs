// Stand-in for the control module of the simulator that hosts the condition editor. It offers the
// module's built-in variables and functions to the editor and answers for the functions' types;
// nothing here runs a simulation.
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Math.Expression;

namespace LANNOLOR.Mike1D.ControlModule
{
  public class ControlUserFunctionFactory : IUserFunctionFactory
  {
    public static readonly FunctionInfo[] BuildInFunctions =
    {
      new FunctionInfo("SimulationTime", null, "The current time of the simulation.", typeof(DateTime)),
      new FunctionInfo("TimeStep", null, "The length of the current time step, in seconds.", typeof(double)),
      new FunctionInfo("ElapsedHours", "", "The hours since the simulation started.", typeof(double)),
      new FunctionInfo("Hour", "time", "The hour of the day of a time.", typeof(double)),
      new FunctionInfo("MeanOver", "[sensor],hours", "The mean of a sensor over the last hours.", typeof(double))
    };

    private static readonly Dictionary<string, Type[]> _argumentTypes = new Dictionary<string, Type[]>
    {
      { "ElapsedHours", new Type[0] },
      { "Hour", new[] { typeof(DateTime) } },
      { "MeanOver", new[] { typeof(double), typeof(double) } }
    };

    public Type GetReturnType(string name, Type[] argumentTypes)
    {
      Type[] expected;
      if (!_argumentTypes.TryGetValue(name, out expected) || !expected.SequenceEqual(argumentTypes))
        return null;
      return BuildInFunctions.First(f => f.Name == name).ReturnType;
    }
  }
}
