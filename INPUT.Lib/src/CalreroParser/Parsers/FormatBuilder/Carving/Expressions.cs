/*
 * Builds the expression trees that the carving parser produces for named function calls.
 * Parser.Functions maps each function name to one of the builder methods here. Each builder
 * receives its argument expressions already parsed, checks how many there are and converts them to
 * the needed parameter types. It then returns a call into a decoding helper, a constructor call,
 * or an assignment to a property of FormatBuilderRule.Frame. WAV headers come from a static cache
 * that every rule shares, keyed on all five header values, and ClearWavHeaderCache empties it.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Ffmpeg.Ffme;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;

internal static class Expressions
{
    /// <summary>
    /// Finds the public constructor of TFormat whose parameter types exactly equal the argument
    /// expressions' types, so callers must convert first. For example, Adts passes (long) or (long,
    /// int, int). It throws when no constructor matches.
    /// </summary>
    private static NewExpression Ctor<TFormat>(params Expression[] arguments)
    {
        var constructor = typeof(TFormat).GetConstructor(arguments.Select(a => a.Type).ToArray())
            ?? throw new InvalidOperationException($"No constructor found for {typeof(TFormat)}.");

        return Expression.New(constructor, arguments);
    }

    public static Expression DistanceBetween(IReadOnlyList<Expression> arguments)
    {
        Guard.HasSizeEqualTo(arguments, 3);

        // Wrapping each argument in Convert lets any numeric or byte expression from the parser
        // reach the long and FuzzyByteArray parameters. Expression.Convert throws while the tree
        // is built if no conversion exists.
        var bytes = Expression.Convert(arguments[0], typeof(long));
        var end = Expression.Convert(arguments[1], typeof(long));
        var fuzzy = Expression.Convert(arguments[2], typeof(FuzzyByteArray));

        // Calls the static Find on the Decoding.DistanceBetween type, with
        // FormatBuilderRule.Stream prepended as the first argument. Nothing reads the stream until
        // the tree is compiled and invoked.
        return Expression.Call(typeof(DistanceBetween), nameof(Decoding.DistanceBetween.Find), null, FormatBuilderRule.Stream, bytes, end, fuzzy);
    }

    public static Expression TakeUntil(IReadOnlyList<Expression> arguments)
    {
        Guard.HasSizeEqualTo(arguments, 3);

        var bytes = Expression.Convert(arguments[0], typeof(long));
        var end = Expression.Convert(arguments[1], typeof(long));
        var fuzzy = Expression.Convert(arguments[2], typeof(FuzzyByteArray));

        // Same argument handling as DB, but the call goes to Take instead of Find.
        return Expression.Call(typeof(DistanceBetween), nameof(Decoding.DistanceBetween.Take), null, FormatBuilderRule.Stream, bytes, end, fuzzy);
    }

    public static Expression First(IReadOnlyList<Expression> arguments)
    {
        Guard.HasSizeEqualTo(arguments, 4);

        // arguments, below, should be of types (start bytes, size, first bytes, end bytes)
        var start = Expression.Convert(arguments[0], typeof(long));
        var size = Expression.Convert(arguments[1], typeof(long));
        var firstBytes = Expression.Convert(arguments[2], typeof(FuzzyByteArray));
        var endBytes = Expression.Convert(arguments[3], typeof(FuzzyByteArray));

        return Expression.Call(typeof(DistanceBetween), nameof(Decoding.DistanceBetween.First), null, FormatBuilderRule.Stream, start, size, firstBytes, endBytes);
    }

    private static WavHeader WavHeader(WavFormat fmt, short channelCount, int sampleRate, short bitsPerSample)
        => WavHeader(fmt, channelCount, sampleRate, bitsPerSample, null);

    /// <summary>
    /// AdpcmMs and MsImaAdpcm headers use blockAlign and ignore bitsPerSample. Every other format
    /// builds a PcmWavHeader that ignores blockAlign, though both values still form part of the
    /// cache key.
    /// </summary>
    private static WavHeader WavHeader(WavFormat fmt, short channelCount, int sampleRate, short bitsPerSample, short? blockAlign)
    {
        var key = (fmt, channelCount, sampleRate, bitsPerSample, blockAlign);
        
        // Equal parameter sets return one shared header instance across all frames and rules.
        // Under contention GetOrAdd may run the factory more than once, but it stores a single
        // value per key.
        return Expressions.WavHeaderCache.GetOrAdd(key, _ => fmt switch
        {
            WavFormat.AdpcmMs   => new MsAdpcmHeader(channelCount, sampleRate, blockAlign),
            WavFormat.MsImaAdpcm=> new MsImaAdpcmHeader(channelCount, sampleRate, blockAlign),
            _                   => new PcmWavHeader(fmt, channelCount, sampleRate, bitsPerSample),
        });
    }
    
    private static ConcurrentDictionary< // fmt, channelCount, sampleRate, bitsPerSample, blockAlign
        (WavFormat, short, int, short, short?), WavHeader> WavHeaderCache { get; } = new();

    public static Expression Wave(IReadOnlyList<Expression> arguments)
    {
        if (arguments.Count is not (4 or 5))
            throw new InvalidOperationException($"WAV expects 4 or 5 arguments (fmt, channels, sampleRate, bitsPerSample, [blockAlign]), got {arguments.Count}.");

        // The format must be a bare identifier, which the parser turns into a string constant, and
        // it is parsed ignoring case and surrounding spaces. For example, WAV(adpcmms, 2, 44100,
        // 4, 2048) selects AdpcmMs. A number or any other expression throws.
        if(arguments[0] is not (ConstantExpression { Value: string fmtRaw }) || !Enum.TryParse(fmtRaw.Trim(), true, out WavFormat fmt))
            throw new InvalidOperationException("Invalid wave header defined");

        // Converting to long first and then narrowing accepts any numeric argument. The narrowing
        // is unchecked, so a channel count of 70000 becomes 4464.
        var channelCount = Expression.Convert(Expression.Convert(arguments[1], typeof(long)), typeof(short));
        var sampleRate = Expression.Convert(Expression.Convert(arguments[2], typeof(long)), typeof(int));
        var bitsPerSample = Expression.Convert(Expression.Convert(arguments[3], typeof(long)), typeof(short));

        Expression blockAlign = arguments.Count switch
        {
            4 => Expression.Constant(null, typeof(short?)),
            5 => Expression.Convert(Expression.Convert(arguments[4], typeof(long)), typeof(short?)),
            _ => throw new InvalidOperationException()
        };

        // fmt is fixed when the rule is parsed, while the other four values are evaluated each
        // time the tree runs. Passing five arguments selects the five-parameter WavHeader
        // overload.
        var wavHeader = Expression.Call(typeof(Expressions), nameof(WavHeader), null, Expression.Constant(fmt), channelCount, sampleRate, bitsPerSample, blockAlign);
        // The assignment stores the header on the current frame and also yields it as the
        // expression's value.
        return Expression.Assign(Expression.Property(FormatBuilderRule.Frame, nameof(CalreroParsedFrame.WavHeaderData)), wavHeader);
    }

    public static Expression Adts(IReadOnlyList<Expression> arguments)
    {
        // AacHeader(long headerStart, int Hz, int Channels)
        // AacHeader(long headerStart) and will find the header/descriptors and get the Hz/Channels from there

        Guard.IsTrue(arguments.Count is 1 or 3, "arguments.Count is 1 or 3");

        // Unlike WAV, this sets no frame property and uses no cache: the expression's value is a
        // new AacHeader each time it runs.
        var headerStart = Expression.Convert(arguments[0], typeof(long));
        return arguments.Count == 1
            ? Ctor<AacHeader>(headerStart)
            : Ctor<AacHeader>(headerStart, Expression.Convert(Expression.Convert(arguments[1], typeof(long)), typeof(int)), Expression.Convert(Expression.Convert(arguments[2], typeof(long)), typeof(int)));
    }

    public static Expression GpsMerge(IReadOnlyList<Expression> arguments)
    {
        Guard.HasSizeEqualTo(arguments, 1);
        // The merge method is resolved once, at parse time, and stored on the frame as a constant.
        if (arguments[0] is not (ConstantExpression { Value: string mergeRaw }) || !Enum.TryParse(mergeRaw.Trim(), true, out GpsMergeMethod method))
            throw new InvalidOperationException("Invalid GpsMergeMethod defined");

        return Expression.Assign(Expression.Property(FormatBuilderRule.Frame, nameof(CalreroParsedFrame.GpsMergeMethod)), Expression.Constant(method));
    }

    public static Expression Count(IReadOnlyList<Expression> arguments)
    {
        Guard.HasSizeEqualTo(arguments, 2);
        // This is going to be COUNT(Channel Number bytes, bytes expected per channel)

        var channelNumberBytes = Expression.Convert(arguments[0], typeof(long));
        var bytesPerChannel = Expression.Convert(arguments[1], typeof(long));

        // Unlike DB, TU and FIRST, no stream is passed: CountingChannel receives only the two long
        // values.
        return Expression.Call(typeof(CountingChannelNumber), nameof(CountingChannelNumber.CountingChannel), null, channelNumberBytes, bytesPerChannel);
    }

    /// <summary>
    /// After clearing, later WAV evaluations build new header instances.
    /// </summary>
    public static void ClearWavHeaderCache() => Expressions.WavHeaderCache.Clear();
}
