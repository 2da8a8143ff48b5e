namespace INPUT.Pdf.Lightboard;

using INPUT.Lib;
using INPUT.Localization;
using INPUT.Properties;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

/// <summary>
/// Interaction logic for CustomGraphControl.xaml
/// </summary>
public partial class CustomGraphControl : UserControl
{
    private const double RowHeight = 20;

    public string Header
    {
        get => HeaderTextBlock.Text;
        set => HeaderTextBlock.Text = value;
    }

    public string SampleSizeText
    {
        get => SampleSizeTextBlock.Text;
        set => SampleSizeTextBlock.Text = value;
    }

    public List<int>? CurrentIntervalRange
    {
        get => GraphRows.ItemsSource as List<int>;
        set => GraphRows.ItemsSource = value;
    }

    public CustomGraphControl()
    {
        InitializeComponent();
    }

    public void GenerateGraph(int min, int max, double average, int intervalNumber, ILocalizer? loc = null)
    {
        // An explicit localizer takes precedence; otherwise one is resolved from the service
        // locator.
        loc ??= Locator.GetRequiredService<ILocalizer>();

        // Calculate the possible y values for each row of the graph, starting above "max", 
        // in increments that grow until the range also covers "min".
        var scale = 1;

        do
        {
            // Rows run from max + scale down to max - 7 * scale, so the first row sits one step
            // above max. With max 40 and min 10, scale 1 gives 41..33, scale 2 gives 42..26, and
            // scale 4 gives 44..12, which is the first range covering 10.
            CurrentIntervalRange = Enumerable.Range(-1, 9)
                .Select(x => max - x * scale)
                .ToList();
            // Incremented after each build, so the final scale is one above the step the rows use,
            // and delta below is read from the rows instead.
            scale++;
        }
        while (min < CurrentIntervalRange.Min() || min > CurrentIntervalRange.Max());

        HeaderTextBlock.Text = intervalNumber == 1
            ? loc.GetString(LocalizationKey.VfrLightboard_TimingReport_GraphSingleFrameInterval_Text)
            : loc.GetString(LocalizationKey.VfrLightboard_TimingReport_GraphFrameIntervals_Text, intervalNumber);

        // Calculate the y value of the max point on the graph and place the max point there.
        var bottomOfFirstRow = PositionPlottedPoint(MaxPoint, max);

        // The height of each row, in pixels, as determined by RowHeight, is divided by the difference between rows
        // to create a scale to plot the min, max, and avg points.
        var delta = CurrentIntervalRange[0] - CurrentIntervalRange[1];

        // Using this scale, calculate to where the min and average points are plotted vertically on the graph
        var minimumPointY = (max - min) / (double)delta * RowHeight + bottomOfFirstRow;
        var averagePointY = (max - average) / delta * RowHeight + bottomOfFirstRow;

        // If both the min and average dots' y values equal the max dot's y value, all three points coincide.
        var displaySingleAverage = Math.Abs(bottomOfFirstRow - minimumPointY) < double.Epsilon &&
            Math.Abs(bottomOfFirstRow - averagePointY) < double.Epsilon;

        // Resize the vertical line that spans from the max point to the min point
        PlottedLine.Height = Math.Abs(minimumPointY - bottomOfFirstRow);

        // Move the vertical line to start at the max point
        PlottedLine.Margin = new Thickness(
            0,
            bottomOfFirstRow,
            0,
            0);

        if (displaySingleAverage)
        {
            // Move the min point
            MinPoint.Margin = new Thickness(0, minimumPointY, 25, 0);

            // Move the average point
            AveragePoint.Margin = new Thickness(0, averagePointY, 50, 0);
        }
        else
        {
            // The min and max labels are set only when the points differ. When all three coincide,
            // only the average label gets text.
            MinPointLabel.Text = loc.GetString(
                LocalizationKey.VfrLightboard_TimingReport_Milliseconds_Text,
                min.ToString(CultureInfo.InvariantCulture));
            MaxPointLabel.Text = loc.GetString(
                LocalizationKey.VfrLightboard_TimingReport_Milliseconds_Text,
                max.ToString(CultureInfo.InvariantCulture));
            MinPoint.Margin = new Thickness(0, minimumPointY, 0, 0);
            AveragePoint.Margin = new Thickness(0, averagePointY, 0, 0);
        }

        MaxPointLabel.Margin = new Thickness(
            4,
            bottomOfFirstRow - 3,
            0,
            0
        );

        MinPointLabel.Margin = new Thickness(
            4,
            minimumPointY - 3,
            0,
            0
        );

        AveragePointLabel.Text = loc.GetString(
            LocalizationKey.VfrLightboard_TimingReport_Milliseconds_Text,
            average.ToString(CultureInfo.InvariantCulture));

        AveragePointLabel.Margin = new Thickness(
            4,
            averagePointY,
            0,
            0
        );
    }

    private double PositionPlottedPoint(Ellipse ellipse, int value)
    {
        double topOfPlot;

        if (CurrentIntervalRange is not { } range)
        {
            // -1 means no rows have been set yet, so every offset derived from it is meaningless.
            return -1;
        }

        // Max is always in the list at index 1, since the range is built from it; any other value
        // has to land exactly on a row.
        var index = range.IndexOf(value);

        if (index == -1)
        {
            throw new InvalidOperationException($"Failed to calculate the y-value of point {value}.");
        }

        // Adding 0.5 puts the point at the vertical middle of its 20-pixel row, where the grid
        // line is drawn.
        topOfPlot = (index + 0.5) * RowHeight;

        ellipse.Margin = new Thickness(0, topOfPlot, 0, 0);

        return topOfPlot;
    }
}
