/*
 * Pairs a token's text with its TokenType; as a record struct it compares by value.
 */
using System;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

public record struct Token(string Value, TokenType Type);
