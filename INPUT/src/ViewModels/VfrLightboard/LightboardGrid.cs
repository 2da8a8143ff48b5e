/*
 * Keeps a set of detected 2D points and sorts them into rows, from which it derives three lists of
 * lights: reference, revolution and interval. Every change to the points, whether from Add, Remove
 * or LoadFrom, goes through OnPointsChanged, which rebuilds the light lists and raises
 * LightsChanged. A one-slot semaphore acts as a guard, so the many collection events fired while
 * LoadFrom rewrites the points are ignored. LoadFrom then sends a single Reset notification by
 * hand. GetPosition reads a light by its 1-based index.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using INPUT.Lib.Extensions;
using INPUT.ViewModels.VfrLightboard;
using Newtonsoft.Json;
using OpenCvSharp;

namespace INPUT.ViewModels.VfrLightboard;

public partial class LightboardGrid
{
    /// <summary>
    /// Used as a non-blocking guard, not a lock between threads. While it is held, OnPointsChanged
    /// returns at once.
    /// </summary>
    private readonly SemaphoreSlim _SuppressChangeNotifications = new(1, 1);
    /// <summary>
    /// Only the points are serialized. The light lists are marked JsonIgnore because they are
    /// always derived from the points.
    /// </summary>
    [JsonProperty("Points")]
    private readonly ObservableCollection<Point2f> _Points;

    /// <summary>
    /// With no points, the light lists stay empty and IsValid is false. LightsChanged is not
    /// raised, because OnPointsChanged returns on an empty collection.
    /// </summary>
    public LightboardGrid() : this([]) { }

    /// <summary>
    /// Builds the grid from detected points; later changes to the points recompute the lights.
    /// </summary>
    public LightboardGrid(IEnumerable<Point2f> points)
    {
        _Points = [];
        _Points.CollectionChanged += OnPointsChanged;
        LoadFrom(points);
    }

    public bool IsValid { get; private set; }

    [JsonIgnore]
    public IReadOnlyList<Point2f> Lights { get; private set; } = [];

    [JsonIgnore]
    public IReadOnlyList<Point2f> RevLights { get; private set; } = [];

    [JsonIgnore]
    public IReadOnlyList<Point2f> IntervalLights { get; private set; } = [];

    public event EventHandler LightsChanged = (_, _) => { };

    /// <summary>
    /// Indexes are 1-based. When a list is too short, a default Point2f comes back rather than
    /// null.
    /// </summary>
    public Point2f? GetPosition(LightKind kind, int index)
    {
        Point2f point;
        switch (kind)
        {
            case LightKind.Reference:
                // Reference indexes are first mapped to a position in Lights. For example, 13 maps
                // to 7, which gives Lights[6].
                int i = ReferenceLightArrayNumber(index);
                if (Lights.Count >= i)
                    point = Lights[i - 1];
                else
                    point = default;
                break;
            case LightKind.Revolution:
                if (RevLights.Count < index)
                    point = default;
                else
                    point = RevLights[index - 1];
                break;
            case LightKind.Interval:
                if(IntervalLights.Count < index)
                    point = default;
                else
                    point = IntervalLights[index - 1];
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(kind));
        }
        return point;
    }

    /// <summary>
    /// Maps indexes 1 to 54 to 1-based positions in Lights, which is row-major with up to 9 points
    /// per row. For example, 27 maps to 44; with full rows that is the fifth row, eighth point. Any
    /// other index throws.
    /// </summary>
    public static int ReferenceLightArrayNumber(int index) => index switch
    {
        1 => 1,

        13 => 7,
        15 => 8,

        27 => 44,
        25 => 45,
        18 => 46,

        30 => 12,
        32 => 13,

        16 => 47,
        14 => 48,

        24 => 19,
        43 => 20,
        45 => 21,

        12 => 49,
        10 => 50,
        8 => 51,

        21 => 27,
        22 => 28,

        6 => 52,
        4 => 53,

        20 => 37,
        39 => 38,

        7 => 4,
        9 => 5,
        11 => 6,

        3 => 2,
        5 => 3,

        40 => 17,
        19 => 18,

        41 => 29,
        54 => 30,
        52 => 31,

        37 => 39,
        35 => 40,
        33 => 41,

        50 => 32,
        48 => 33,

        34 => 14,
        36 => 15,
        38 => 16,

        51 => 24,
        53 => 25,
        42 => 26,

        17 => 9,
        26 => 10,
        28 => 11,

        31 => 42,
        29 => 43,

        47 => 22,
        49 => 23,

        46 => 34,
        44 => 35,
        23 => 36,

        2 => 54,

        _ => throw new ArgumentOutOfRangeException(nameof(index), index, $"index が無効な値です."),
    };

    /// <summary>
    /// グリッドにポイントを追加します。
    /// </summary>
    /// <param name="point"> 追加するポイント。 </param>
    public void Add(Point2f point)
    {
        // Raises CollectionChanged, so all lights are recomputed from the whole point set.
        _Points.Add(point);
    }

    /// <summary>
    /// Removes a point from the grid.
    /// </summary>
    public void Remove(Point2f point)
    {
        _Points.Remove(point);
    }

    /// <summary>
    /// 指定したグリッドの座標で初期化を行います。
    /// </summary>
    /// <param name="grid"> 初期化に利用するグリッド </param>
    public void LoadFrom(LightboardGrid grid)
    {
        LoadFrom(grid._Points);
    }

    /// <summary>
    /// 指定した座標で初期化を行います。
    /// </summary>
    /// <param name="points"> 初期化に利用する座標 </param>
    public void LoadFrom(IEnumerable<Point2f> points)
    {
        // Holding the guard makes OnPointsChanged ignore the events raised by Clear and AddRange
        // below.
        _SuppressChangeNotifications.Wait();
        try
        {
            UpdateLights(points);
            // The points are replaced with only those that landed in a light list, in the order
            // Lights, RevLights, IntervalLights. Extra points and default placeholders are
            // dropped.
            _Points.Clear();
            _Points.AddRange(
                Lights
                .Concat(RevLights)
                .Concat(IntervalLights)
                .Where(x => x != default)
            );
        }
        finally
        {
            _SuppressChangeNotifications.Release();
            // Runs after the release, so this single Reset rebuilds the lights from the normalized
            // points and raises LightsChanged.
            OnPointsChanged(_Points, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>
    /// 座標から <see cref="Lights"/>、<see cref="RevLights"/>、<see cref="IntervalLights"/> を更新します。
    /// </summary>
    private void UpdateLights(IEnumerable<Point2f> points)
    {
        var rows = points.SortGrid().ToList();
        // From the first six rows, up to 9 points each, giving at most 54 points.
        Lights = rows
            .Take(6) // 上から6行
            .SelectMany(row => row.Take(9)) // 行ごとに最大9個
            .ToList();

        // Up to 9 points from the seventh row. The list is empty when there are fewer than seven
        // rows.
        RevLights = rows
            .Skip(6) // 7行目
            .FirstOrDefault()
            ?.Take(9) //9個
            .ToArray()
            ?? [];

        // Always four entries: the tenth point of rows 1, 3, 5 and 7, or default where that point
        // is missing.
        IntervalLights = new[] { 0, 2, 4, 6 }
             .Select(row =>
             {
                 if (row < rows.Count && rows[row].Count > 9)
                     return rows[row][9];
                 return default(Point2f);
             })
             .ToList();

        // The interval lights must be one or more real points followed only by defaults. For
        // example, [p, p, default, default] passes, while [default, p, default, default] and [p,
        // default, p, default] fail.
        IsValid = Lights.Count == 54 && RevLights.Count == 9
            && IntervalLights.TakeWhile(pt => pt != default).Any()
            && IntervalLights
               .SkipWhile(pt => pt != default)
               .All(pt => pt == default);
    }

    private void OnPointsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Wait(0) does not block. It fails while LoadFrom holds the guard, and the early return
        // leaves the lights unchanged.
        if (_Points.Count == 0 || _SuppressChangeNotifications.Wait(0) is false)
        {
            return;
        }
        try
        {
            UpdateLights(_Points);
        }
        finally
        {
            _SuppressChangeNotifications.Release();
            // Raised in finally, so it fires even if UpdateLights throws.
            this.LightsChanged(sender, e);
        }
    }
}
