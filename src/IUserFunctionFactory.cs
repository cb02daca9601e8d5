using System;

namespace LANNOLOR.Math.Expression
{
  /// <summary>
  /// Functions that a MathExpression may call beside its own.
  /// </summary>
  public interface IUserFunctionFactory
  {
    /// <summary>
    /// The return type of the function with that name taking those argument types, or null when
    /// the factory has none such.
    /// </summary>
    Type GetReturnType(string name, Type[] argumentTypes);
  }
}
