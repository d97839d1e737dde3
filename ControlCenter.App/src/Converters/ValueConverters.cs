/*
 * WPF value converters that choose a text brush from application resources: one by the size of a
 * numeric difference, one by how close a date is to now. Each looks up its brush by key on
 * Application.Current and falls back to white when the key is missing or is not a Brush. Both work
 * one way only and throw on ConvertBack.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ControlCenter.App.Converters;

/// <summary>차이 값 5.0 이상이면 DangerBrush, 그 외에는 TextPrimaryBrush를 반환한다.</summary>
public class DiscrepancyToBrushConverter : IValueConverter
{
    public const double DiscrepancyThreshold = 5.0;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Input that is not a double counts as zero and the sign is dropped, so -5.0 and 5.0 both
        // reach the threshold while 4.99 does not.
        var diff = value is double d ? Math.Abs(d) : 0.0;
        var key = diff >= DiscrepancyThreshold ? "DangerBrush" : "TextPrimaryBrush";
        return Application.Current.TryFindResource(key) as Brush ?? Brushes.White;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}

/// <summary>유통기한 날짜 기준으로 TextPrimaryBrush / WarnBrush / DangerBrush를 결정한다.</summary>
public class ExpiryToBrushConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not DateTime date)
            return Application.Current.TryFindResource("TextPrimaryBrush") as Brush ?? Brushes.White;

        // The date is compared with UtcNow whatever its Kind. A past date gives DangerBrush, one
        // within 30 days gives WarnBrush (10 days ahead), and 31 days ahead gives
        // TextPrimaryBrush.
        var key = date <= DateTime.UtcNow
            ? "DangerBrush"
            : date <= DateTime.UtcNow.AddDays(30)
                ? "WarnBrush"
                : "TextPrimaryBrush";
        return Application.Current.TryFindResource(key) as Brush ?? Brushes.White;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
