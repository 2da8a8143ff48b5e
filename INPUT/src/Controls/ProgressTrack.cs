/*
 * Holds a total step count and a current step as int dependency properties, both defaulting to 0.
 * Nothing here checks that the current step stays within the total.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

public class ProgressTrack : Control {
    public static readonly DependencyProperty TotalStepsProperty = DependencyProperty.Register(nameof(TotalSteps), typeof(int), typeof(ProgressTrack));
    public static readonly DependencyProperty CurrentStepProperty = DependencyProperty.Register(nameof(CurrentStep), typeof(int), typeof(ProgressTrack));

    public int TotalSteps {
        get => (int)GetValue(TotalStepsProperty);
        set => SetValue(TotalStepsProperty, value);
    }
    public int CurrentStep {
        get => (int)GetValue(CurrentStepProperty);
        set => SetValue(CurrentStepProperty, value);
    }
}
