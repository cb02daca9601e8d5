using System;
using System.Linq;

namespace LANNOLOR.Math.Expression
{
  /// <summary>
  /// The expression language's own functions, all taking and giving doubles, and the variables
  /// that a MathExpression declares.
  /// </summary>
  public class ExpressionFactory : IUserFunctionFactory
  {
    public static readonly FunctionInfo[] BuildInFunctions =
    {
      new FunctionInfo("Abs", "x", "The absolute value of x.", typeof(double)),
      new FunctionInfo("Sqrt", "x", "The square root of x.", typeof(double)),
      new FunctionInfo("Min", "a,b", "The smaller of a and b.", typeof(double)),
      new FunctionInfo("Max", "a,b", "The larger of a and b.", typeof(double))
    };

    public Variable CreateVariable<T>(string name)
    {
      return new Variable(name, typeof(T));
    }

    public Type GetReturnType(string name, Type[] argumentTypes)
    {
      var function = BuildInFunctions.FirstOrDefault(f => f.Name == name && f.Arguments.Split(',').Length == argumentTypes.Length);
      if (function == null || argumentTypes.Any(t => t != typeof(double)))
        return null;
      return function.ReturnType;
    }
  }

  /// <summary>
  /// A named value of a given type that an expression may read.
  /// </summary>
  public class Variable
  {
    public Variable(string name, Type type)
    {
      Name = name;
      Type = type;
    }

    public string Name { get; private set; }
    public Type Type { get; private set; }
  }
}
