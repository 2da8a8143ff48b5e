using System.Text;

namespace INPUT.Diagnostics;

/// <summary>
/// Builds the diagnostics log text, prefixing each line with the current indent.
/// </summary>
public class IndentedStringBuilder
{
    private const string IndentUnit = "  ";
    private readonly StringBuilder _Builder = new();
    private int _Indent;
    private bool _LineStart = true;

    public IndentedStringBuilder Append(string value)
    {
        // The indent is written lazily at the first non-empty text on a line, so blank lines carry
        // no spaces. For example, level 2 gives four spaces.
        if (_LineStart && value.Length > 0)
            _Builder.Insert(_Builder.Length, IndentUnit, _Indent);
        _Builder.Append(value);
        _LineStart = false;
        return this;
    }

    public IndentedStringBuilder AppendLine(string value = "")
    {
        Append(value);
        _Builder.AppendLine();
        _LineStart = true;
        return this;
    }

    public IndentedStringBuilder AppendLines(string value, bool skipFinalNewline = false)
    {
        // Splitting on LF and trimming CR means CRLF and LF text both get every line indented.
        var lines = value.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // With skipFinalNewline, the last piece stays open so a following Append continues the
            // same line.
            if (i == lines.Length - 1 && skipFinalNewline)
                Append(lines[i].TrimEnd('\r'));
            else
                AppendLine(lines[i].TrimEnd('\r'));
        }
        return this;
    }

    public IndentedStringBuilder IncrementIndent()
    {
        _Indent++;
        return this;
    }

    public IndentedStringBuilder DecrementIndent()
    {
        // Never drops below zero, so unbalanced decrements are ignored.
        if (_Indent > 0)
            _Indent--;
        return this;
    }

    /// <summary>
    /// Indents until the returned value is disposed.
    /// </summary>
    public IDisposable Indent()
    {
        IncrementIndent();
        return new Indenter(this);
    }

    public override string ToString() => _Builder.ToString();

    private sealed class Indenter(IndentedStringBuilder builder) : IDisposable
    {
        public void Dispose() => builder.DecrementIndent();
    }
}
