/*
 * Checks an expression's text for syntax and types without evaluating it. Tokenize splits the text
 * into tokens that end with an End token, and a recursive-descent parser (ParseBinary down to
 * ParsePrimary and ParseCall) walks them, returning the type each part yields, or null after an
 * error. Errors take two routes through the shared list: AddError records a name or type error and
 * parsing goes on, while a thrown SyntaxException stops parsing and Compile adds that one error. A
 * null operand type silences the operators and calls above it, so one fault gives one error.
 * Compile resets the tokens, position and error list, so it can run again after variables or
 * factories are added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LANNOLOR.Math.Expression
{
  /// <summary>
  /// An expression in text. Compile checks its syntax and its types against the added variables
  /// and functions; nothing evaluates it.
  /// </summary>
  public class MathExpression
  {
    private enum TokenKind { Number, Name, Bracketed, Symbol, End }

    private class Token
    {
      public TokenKind Kind;
      public string Text;
      public int Line;
      public int Char;
      /// <summary>
      /// EndChar is inclusive and, like Char, an offset from the start of Line.
      /// </summary>
      public int EndChar;
    }

    private class SyntaxException : Exception
    {
      public ExpressionError Error;
    }

    // Binary operators from the loosest binding to the tightest.
    private static readonly string[][] _levels =
    {
      new[] { "||" },
      new[] { "&&" },
      new[] { "<", ">", "<=", ">=", "==", "!=" },
      new[] { "+", "-" },
      new[] { "*", "/" }
    };
    /// <summary>
    /// The index of the comparisons in _levels. Levels below it join Booleans, and levels above it
    /// do arithmetic on doubles.
    /// </summary>
    private const int ComparisonLevel = 2;

    private readonly string m_text;
    private readonly Dictionary<string, Type> _variables = new Dictionary<string, Type>();
    /// <summary>
    /// The language's own factory is first in the list, so its functions win over any later factory
    /// that answers the same name and argument types.
    /// </summary>
    private readonly List<IUserFunctionFactory> _factories = new List<IUserFunctionFactory> { new ExpressionFactory() };
    private List<Token> _tokens;
    /// <summary>
    /// The index of the next unread token. The trailing End token keeps every _tokens[_pos] read in
    /// range.
    /// </summary>
    private int _pos;
    private List<ExpressionError> _errors;

    public MathExpression(string text)
    {
      m_text = text;
    }

    public void AddVariable(Variable variable)
    {
      // A second variable with the same name replaces the first one's type.
      _variables[variable.Name] = variable.Type;
    }

    public void AddUserFunctionFactory(IUserFunctionFactory factory)
    {
      _factories.Add(factory);
    }

    /// <summary>
    /// Returns the errors found, or null when there is none.
    /// </summary>
    public IList<ExpressionError> Compile(Type returnType)
    {
      _errors = new List<ExpressionError>();
      try
      {
        _tokens = Tokenize();
        _pos = 0;
        // A list holding only the End token means the text had nothing but whitespace, e.g. " \n
        // ".
        if (_tokens.Count == 1)
          throw new SyntaxException { Error = new ExpressionError("The condition is empty", -1, -1, -1, -1) };
        var type = ParseBinary(0);
        // ParseBinary stops at the first token it can't use, such as a stray ')' or ',' or a
        // second operand, e.g. the '2' in "x > 1 2".
        if (_tokens[_pos].Kind != TokenKind.End)
          throw Error("Unexpected '" + _tokens[_pos].Text + "'", _tokens[_pos], _tokens[_pos]);
        // This check runs only when no error was recorded. type is null only after an error, so
        // the check also keeps type.Name from being read on a null.
        if (_errors.Count == 0 && type != returnType)
          _errors.Add(new ExpressionError($"The result is {type.Name}, not {returnType.Name}", -1, -1, -1, -1));
      }
      catch (SyntaxException e)
      {
        // A syntax error ends parsing, so at most one such error follows any type errors already
        // recorded.
        _errors.Add(e.Error);
      }
      return _errors.Count == 0 ? null : _errors;
    }

    private List<Token> Tokenize()
    {
      var tokens = new List<Token>();
      int line = 1, lineStart = 0, i = 0;
      while (i < m_text.Length)
      {
        char c = m_text[i];
        int start = i;
        var kind = TokenKind.Symbol;
        // lineStart moves past the newline so that offsets restart at 0 on each line. A '\r'
        // before the newline is skipped as whitespace.
        if (c == '\n')
        {
          line++;
          lineStart = ++i;
          continue;
        }
        if (char.IsWhiteSpace(c))
        {
          i++;
          continue;
        }
        if (char.IsDigit(c) || c == '.')
        {
          kind = TokenKind.Number;
          // Digits and dots are taken greedily, so "1.2.3" becomes one token, which ParsePrimary
          // then rejects.
          while (i < m_text.Length && (char.IsDigit(m_text[i]) || m_text[i] == '.'))
            i++;
        }
        else if (char.IsLetter(c) || c == '_')
        {
          kind = TokenKind.Name;
          while (i < m_text.Length && (char.IsLetterOrDigit(m_text[i]) || m_text[i] == '_'))
            i++;
        }
        else if (c == '[')
        {
          // A bracketed name may hold spaces, but ends on its own line.
          kind = TokenKind.Bracketed;
          // Finds the closing bracket or the end of the line, whichever comes first. A newline, or
          // no match at all, leaves the bracket unclosed, and the error marks the '['.
          i = m_text.IndexOfAny(new[] { ']', '\n' }, i);
          if (i < 0 || m_text[i] != ']')
            throw Error("Missing ']'", line, start - lineStart, start - lineStart);
          i++;
        }
        else if (i + 1 < m_text.Length && _levels.Any(level => level.Contains(m_text.Substring(i, 2))))
          i += 2;
        else if ("+-*/<>(),".IndexOf(c) >= 0)
          i++;
        else
          throw Error("Unexpected character '" + c + "'", line, start - lineStart, start - lineStart);
        // Offsets are within the line, with EndChar inclusive. For "1.2.3" in "x > 1.2.3", start
        // is 4 and i stops at 9, giving 4..8.
        tokens.Add(new Token { Kind = kind, Text = m_text.Substring(start, i - start), Line = line, Char = start - lineStart, EndChar = i - 1 - lineStart });
      }
      // The end stands at the last token, so that an unexpected end marks where the text stops.
      var last = tokens.LastOrDefault() ?? new Token();
      // With no tokens at all, the End token gets a zeroed position. Compile reports that case
      // without a position and never reads it.
      tokens.Add(new Token { Kind = TokenKind.End, Text = string.Empty, Line = last.Line, Char = last.Char, EndChar = last.EndChar });
      return tokens;
    }

    /// <summary>
    /// Level n parses its operands at level n+1 and joins them left to right, so "a - b - c" is (a
    /// - b) - c. Past the last level, it parses a unary operand.
    /// </summary>
    private Type ParseBinary(int level)
    {
      if (level == _levels.Length)
        return ParseUnary();
      var left = ParseBinary(level + 1);
      // The type rules are as follows. || and && take two Booleans. Comparisons take two doubles
      // or two DateTimes and give a Boolean. + - * / take two doubles. A chain such as "a < b < c"
      // therefore fails at the second comparison.
      while (_tokens[_pos].Kind == TokenKind.Symbol && _levels[level].Contains(_tokens[_pos].Text))
      {
        var op = _tokens[_pos++];
        var right = ParseBinary(level + 1);
        // A null operand already carries its error, so keeping null adds none for this operator.
        if (left == null || right == null)
          left = null;
        else if (left == right && left == (level < ComparisonLevel ? typeof(bool) : typeof(double)))
          left = level <= ComparisonLevel ? typeof(bool) : left;
        else if (left == right && level == ComparisonLevel && left == typeof(DateTime))
          left = typeof(bool);
        else
        {
          // This branch catches mixed types, and Booleans in a comparison, as in "(x > 1) == (x >
          // 2)". Only the operator is marked, e.g. chars 6..7 in "x > 1 && x".
          AddError($"Operator '{op.Text}' does not take {left.Name} and {right.Name}", op, op);
          left = null;
        }
      }
      return left;
    }

    private Type ParseUnary()
    {
      var token = _tokens[_pos];
      // Unary minus binds tighter than every binary operator and may repeat, as in "--x". It takes
      // only doubles.
      if (token.Kind != TokenKind.Symbol || token.Text != "-")
        return ParsePrimary();
      _pos++;
      var type = ParseUnary();
      if (type == null || type == typeof(double))
        return type;
      AddError($"Operator '-' does not take {type.Name}", token, token);
      return null;
    }

    private Type ParsePrimary()
    {
      // The token is consumed before the switch. An End token throws at once, so _pos is never
      // read past the list.
      var token = _tokens[_pos++];
      double number;
      switch (token.Kind)
      {
        case TokenKind.End:
          throw Error("Unexpected end of the condition", token, token);
        case TokenKind.Number:
          // Only digits with a decimal point parse. The parsed value itself is not kept.
          if (!double.TryParse(token.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            throw Error("Unexpected '" + token.Text + "'", token, token);
          return typeof(double);
        case TokenKind.Bracketed:
          // The brackets are stripped, so "[Tank level]" looks up "Tank level".
          return VariableType(token, token.Text.Substring(1, token.Text.Length - 2));
        case TokenKind.Name:
          // Tokenize drops whitespace, so "Sqrt (4)" is a call just as "Sqrt(4)" is.
          return _tokens[_pos].Text == "(" ? ParseCall(token) : VariableType(token, token.Text);
      }
      // Only a symbol is left here. Of the symbols, only '(' can start an operand; any other, such
      // as ')' or an operator, is unexpected.
      if (token.Text != "(")
        throw Error("Unexpected '" + token.Text + "'", token, token);
      var type = ParseBinary(0);
      Expect(token);
      return type;
    }

    private Type ParseCall(Token name)
    {
      var open = _tokens[_pos++];
      var argumentTypes = new List<Type>();
      // An empty list, as in "ElapsedHours ()", asks the factories for a function with no
      // arguments.
      if (_tokens[_pos].Text != ")")
      {
        argumentTypes.Add(ParseBinary(0));
        while (_tokens[_pos].Text == ",")
        {
          _pos++;
          argumentTypes.Add(ParseBinary(0));
        }
      }
      var close = Expect(open);
      // An argument that failed already has its error, so the call adds none.
      if (argumentTypes.Contains(null))
        return null;
      // Factories are asked in the order they were added, and the first non-null answer wins.
      var returnType = _factories.Select(f => f.GetReturnType(name.Text, argumentTypes.ToArray())).FirstOrDefault(t => t != null);
      // The error spans from the name to the ')', so "Foo (x)" marks chars 0..6.
      if (returnType == null)
        AddError($"No function {name.Text} takes ({string.Join(", ", argumentTypes.Select(t => t.Name))})", name, close);
      return returnType;
    }

    /// <summary>
    /// Reads the ')' that closes open.
    /// </summary>
    private Token Expect(Token open)
    {
      var token = _tokens[_pos];
      if (token.Text == ")")
        return _tokens[_pos++];
      if (token.Kind == TokenKind.End)
        throw Error("Missing ')'", open, open);
      throw Error("Unexpected '" + token.Text + "'", token, token);
    }

    private Type VariableType(Token token, string name)
    {
      Type type;
      // Names are matched with the dictionary's default comparer, which is case-sensitive.
      if (_variables.TryGetValue(name, out type))
        return type;
      AddError($"Unknown variable '{name}'", token, token);
      return null;
    }

    private void AddError(string message, Token from, Token to)
    {
      _errors.Add(new ExpressionError(message, from.Line, from.Char, to.Line, to.EndChar));
    }

    private static SyntaxException Error(string message, Token from, Token to)
    {
      // The span is placed on from's line, using to's end offset.
      return Error(message, from.Line, from.Char, to.EndChar);
    }

    private static SyntaxException Error(string message, int line, int startChar, int endChar)
    {
      return new SyntaxException { Error = new ExpressionError(message, line, startChar, line, endChar) };
    }
  }
}
