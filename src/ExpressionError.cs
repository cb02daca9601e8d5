namespace LANNOLOR.Math.Expression
{
  /// <summary>
  /// An error found by MathExpression.Compile. Lines count from 1, chars are offsets from 0 within
  /// their line and the end is inclusive. StartLine and StartChar are -1 for an error tied to no
  /// part of the text.
  /// </summary>
  public class ExpressionError
  {
    public ExpressionError(string message, int startLine, int startChar, int endLine, int endChar)
    {
      Message = message;
      StartLine = startLine;
      StartChar = startChar;
      EndLine = endLine;
      EndChar = endChar;
    }

    public string Message { get; private set; }
    public int StartLine { get; private set; }
    public int StartChar { get; private set; }
    public int EndLine { get; private set; }
    public int EndChar { get; private set; }

    public override string ToString()
    {
      return $"Line {StartLine}, char {StartChar}: {Message}";
    }
  }
}
