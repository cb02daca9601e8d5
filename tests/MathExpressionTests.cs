/*
 * Checks MathExpression.Compile on its own. Each test builds an expression over the doubles "Tank
 * level" and x and the DateTime t, compiles it for a Boolean result, and checks the errors or the
 * null that means none. OneFunctionFactory stands for a caller's factory, both in the lookup-order
 * test and in the form tests. The assembly attribute runs every test in this assembly one at a
 * time, the form tests included.
 */
using System;
using System.Linq;
using LANNOLOR.Math.Expression;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  /// <summary>
  /// A caller's factory with one function of one double argument.
  /// </summary>
  public class OneFunctionFactory : IUserFunctionFactory
  {
    private readonly string m_name;
    private readonly Type m_returnType;

    public OneFunctionFactory(string name, Type returnType)
    {
      m_name = name;
      m_returnType = returnType;
    }

    public Type GetReturnType(string name, Type[] argumentTypes)
    {
      // Only an exact single double argument matches. Any other call gives null, so the lookup
      // goes on to the next factory.
      return name == m_name && argumentTypes.SequenceEqual(new[] { typeof(double) }) ? m_returnType : null;
    }
  }

  public class MathExpressionTests
  {
    private static MathExpression Expression(string text)
    {
      var factory = new ExpressionFactory();
      var expression = new MathExpression(text);
      // A name with a space can be written only in brackets, as "[Tank level]".
      expression.AddVariable(factory.CreateVariable<double>("Tank level"));
      expression.AddVariable(factory.CreateVariable<double>("x"));
      expression.AddVariable(factory.CreateVariable<DateTime>("t"));
      return expression;
    }

    /// <summary>
    /// Positions give the line, then offsets from 0 with an inclusive end. In "x &gt;\n", the
    /// unexpected end is placed on the '&gt;' at 2, the position of the last token.
    /// </summary>
    [Theory]
    [InlineData("x # 2", "Unexpected character '#'", 1, 2, 1, 2)]
    [InlineData("x > 1 2", "Unexpected '2'", 1, 6, 1, 6)]
    [InlineData("x > 1.2.3", "Unexpected '1.2.3'", 1, 4, 1, 8)]
    [InlineData("(x > 1", "Missing ')'", 1, 0, 1, 0)]
    [InlineData("[Tank level > 1", "Missing ']'", 1, 0, 1, 0)]
    [InlineData("x >\n", "Unexpected end of the condition", 1, 2, 1, 2)]
    [InlineData("x > 1 &&\n  y > 1", "Unknown variable 'y'", 2, 2, 2, 2)]
    [InlineData("Foo (x) > 1", "No function Foo takes (Double)", 1, 0, 1, 6)]
    [InlineData("Abs(x, 1) > 1", "No function Abs takes (Double, Double)", 1, 0, 1, 8)]
    [InlineData("x > 1 && x", "Operator '&&' does not take Boolean and Double", 1, 6, 1, 7)]
    public void Compile_ReportsEachFaultWithItsPosition(string text, string message, int startLine, int startChar, int endLine, int endChar)
    {
      // Assert.Single holds because a syntax error stops parsing and a failed operand adds no
      // further error above it.
      var error = Assert.Single(Expression(text).Compile(typeof(bool)));
      Assert.Equal(message, error.Message);
      Assert.Equal(new[] { startLine, startChar, endLine, endChar }, new[] { error.StartLine, error.StartChar, error.EndLine, error.EndChar });
    }

    /// <summary>
    /// " \n " yields only the End token. "x + 1" compiles, but gives a Double where a Boolean is
    /// asked for.
    /// </summary>
    [Theory]
    [InlineData(" \n ", "The condition is empty")]
    [InlineData("x + 1", "The result is Double, not Boolean")]
    public void Compile_ReportsWholeTextFaultsWithoutPosition(string text, string message)
    {
      var error = Assert.Single(Expression(text).Compile(typeof(bool)));
      Assert.Equal(message, error.Message);
      Assert.Equal(-1, error.StartLine);
      Assert.Equal(-1, error.StartChar);
    }

    /// <summary>
    /// DateTimes may be compared only with each other. Arithmetic, unary minus and the language's
    /// functions take only doubles, and Booleans can't be compared.
    /// </summary>
    [Theory]
    [InlineData("-Abs(x) * 2 / Sqrt (4) - Min(x, 0.5) < Max(1, [Tank level]) || (t >= t)", true)]
    [InlineData("t == t && t != t", true)]
    [InlineData("t + 1 > 0", false)]
    [InlineData("-t < t", false)]
    [InlineData("t > x", false)]
    [InlineData("Sqrt(t) > 1", false)]
    [InlineData("(x > 1) == (x > 2)", false)]
    public void Compile_KeepsDoubleAndDateTimeRules(string text, bool valid)
    {
      // Compile returns null when it finds no error.
      Assert.Equal(valid, Expression(text).Compile(typeof(bool)) == null);
    }

    [Fact]
    public void Compile_LooksFunctionsUpInItsOwnThenInFactoriesInOrder()
    {
      var expression = Expression("Abs(x) > 1 && Twice(x) > 1");
      // The language's own factory answers Abs first, so this DateTime version is never used. If
      // it were used, "Abs(x) > 1" would fail.
      expression.AddUserFunctionFactory(new OneFunctionFactory("Abs", typeof(DateTime)));
      expression.AddUserFunctionFactory(new OneFunctionFactory("Twice", typeof(double)));
      // The earlier Twice factory answers first, so Twice(x) stays a double.
      expression.AddUserFunctionFactory(new OneFunctionFactory("Twice", typeof(DateTime)));
      Assert.Null(expression.Compile(typeof(bool)));
    }
  }
}
