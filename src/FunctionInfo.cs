using System;

namespace LANNOLOR.Math.Expression
{
  /// <summary>
  /// A function or variable offered to the user. Arguments null means a variable, "" a function
  /// without arguments, otherwise the argument names separated by commas.
  /// </summary>
  public class FunctionInfo
  {
    public FunctionInfo(string name, string arguments, string description, Type returnType)
    {
      Name = name;
      Arguments = arguments;
      Description = description;
      ReturnType = returnType;
    }

    public string Name { get; private set; }
    public string Arguments { get; private set; }
    public string Description { get; private set; }
    public Type ReturnType { get; private set; }

    public override string ToString()
    {
      return Arguments == null ? Name : Name + "(" + Arguments + ")";
    }
  }
}
