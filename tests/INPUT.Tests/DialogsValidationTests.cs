using System.ComponentModel.DataAnnotations;
using System.Globalization;
using INPUT.ComponentModel.Validation;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Settings;

namespace INPUT.Tests;

public class DialogsValidationTests
{
    [Fact]
    public void FrameRateWarning_AcceptsBlankOrPositiveNumbers_RejectsZeroNegativeAndText()
    {
        var attribute = new NonPositiveNumericWarningValidationAttribute();
        // Blank and whitespace-only input raises no warning.
        Assert.All(new object?[] { "", " ", "25", "0.5" }, v => Assert.True(attribute.IsValid(v)));
        // Zero, negatives and text warn; so do null and a non-string value, even the number 25.
        Assert.All(new object?[] { "0", "-1", "-0.5", "abc", null, 25 }, v => Assert.False(attribute.IsValid(v)));
    }

    [Fact]
    public void TextFieldRules_BlankPasses_GarbageFails()
    {
        // Number and date parsing follow the current culture; pinning the invariant culture makes
        // "1,000" and "3.5e2" behave the same on every machine.
        var previous = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            Assert.True(new IntegerValidationAttribute().IsValid("42"));
            // A whole value written with a decimal point is still not an integer.
            Assert.False(new IntegerValidationAttribute().IsValid("3.0"));
            Assert.True(new DoubleValidationAttribute().IsValid("3.5e2"));
            Assert.False(new DoubleValidationAttribute().IsValid("1,000"));
            Assert.True(new TimeSpanValidationAttribute().IsValid("1:30:00"));
            // A mask with nothing typed in counts as blank and passes.
            Assert.True(new TimeSpanValidationAttribute().IsValid("__:__"));
            Assert.False(new TimeSpanValidationAttribute().IsValid("later"));
            Assert.True(new DateTimeValidationAttribute().IsValid(""));
            Assert.False(new DateTimeValidationAttribute().IsValid("not a date"));
        }
        finally
        {
            // Restored in finally so a failed assertion doesn't leave other tests on the invariant
            // culture.
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Fact]
    public void EveryValidationMessage_ResolvesFromTheResources_WithTheFieldName()
    {
        ValidationAttribute[] attributes =
        [
            new DateTimeValidationAttribute(), new DoubleValidationAttribute(), new IntegerValidationAttribute(),
            new NonNumericWarningValidationAttribute(), new NonPositiveNumericWarningValidationAttribute(),
            new TimeSpanValidationAttribute()
        ];
        // Every message must be found in the resources and carry the field name it is given.
        Assert.All(attributes, a => Assert.Contains("Frame rate", a.FormatErrorMessage("Frame rate")));
    }

    [Fact]
    public void DongleOrderNumber_BlankFailsWithMemberError_TextPasses()
    {
        var attribute = new OrderNumberValidatorAttribute();
        // An empty order number fails outright, unlike the blank-passing text rules above.
        Assert.False(attribute.IsValid(string.Empty));
        Assert.True(attribute.IsValid("ORD-1234"));

        var results = new List<ValidationResult>();
        var holder = new OrderHolder();
        Assert.False(Validator.TryValidateObject(holder, new ValidationContext(holder), results, true));
        // Exactly one error, and it names the property rather than the whole object.
        Assert.Equal(nameof(OrderHolder.OrderNumber), Assert.Single(Assert.Single(results).MemberNames));
    }

    [Fact]
    public void NodeSetting_SliderDoubleOnAnIntProperty_IsValidatedNotThrown()
    {
        var node = new PassesHolder();
        var setting = new RangeSetting(typeof(PassesHolder).GetProperty(nameof(PassesHolder.Passes))!, node, new Localizer());

        // A slider hands a double to an int property limited to 0–10; 20.0 must become a
        // validation error, not an exception.
        setting.Value = 20.0;

        Assert.True(setting.HasErrors);
    }

    private sealed class PassesHolder
    {
        [Display(Name = "Passes"), Range(0, 10)]
        public int Passes { get; set; } = 2;
    }

    private sealed class OrderHolder
    {
        [OrderNumberValidator]
        public string OrderNumber { get; set; } = " ";
    }
}
