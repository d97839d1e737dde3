namespace ControlCenter.Domain;

// 도면 축척 공용 로직 — 도면에 구간을 그어 축척을 보정한다.
public static class FloorPlanScale
{
    // 칸 길이(mm)가 이보다 작으면 축척이 이상한 값이다.
    public const int MinimumPlausibleMm = 1000;

    // 입력값을 mm로 환산한다. 알 수 없는 단위는 mm로 본다.
    public static double ToMillimeters(double value, string unit) => unit switch
    {
        "m" => value * 1000,
        "cm" => value * 10,
        _ => value,
    };

    // 그은 구간 길이로 도면 크기(mm)를 잰다 — 다른 축은 도면의 종횡비로 맞춘다.
    public static CalibrationResult FromDraggedSegment(double dx, double dy, double segmentLengthMm, double aspect)
    {
        // Both length and aspect are checked before dividing by them, so a zero never reaches the
        // arithmetic.
        if (segmentLengthMm <= 0)
            return CalibrationResult.Fail("그은 구간의 실제 길이를 입력하세요.");
        if (aspect <= 0)
            return CalibrationResult.Fail("도면 크기를 읽지 못했습니다 — 새로고침 후 다시 시도해주세요.");

        // The longer of the two dragged fractions sets the scale. On a tie the segment counts as
        // horizontal.
        var horizontal = dx >= dy;
        var fraction = horizontal ? dx : dy;
        // dx and dy are fractions of the plan size. A segment under 2% of the plan is rejected,
        // because a small drag error would scale up into a large size error.
        if (fraction < 0.02)
            return CalibrationResult.Fail("그은 구간이 너무 짧습니다 — 도면에서 되도록 긴 구간을 그어주세요(짧으면 오차가 큽니다).");

        int width, height;
        if (horizontal)
        {
            // Example: dx 0.5 and 5000 mm give a width of 10000 mm. With aspect 0.6
            // (height/width), the height is 6000 mm.
            width = (int)Math.Round(segmentLengthMm / fraction);
            height = (int)Math.Round(width * aspect);
        }
        else
        {
            height = (int)Math.Round(segmentLengthMm / fraction);
            // The aspect is height over width, so the vertical case divides by it.
            width = (int)Math.Round(height / aspect);
        }

        // Rounding can still give 0 for a very short length, for example 0.01 mm / 0.5.
        if (width <= 0 || height <= 0)
            return CalibrationResult.Fail("축척을 계산하지 못했습니다 — 길이와 단위를 확인해주세요.");

        return CalibrationResult.Ok(width, height, horizontal, fraction);
    }

    // 가로·세로 중 하나라도 확정값이 1m 미만이면 거부한다.
    public static bool IsPlausible(int? widthMm, int? heightMm)
        => (widthMm is null or <= 0 || widthMm >= MinimumPlausibleMm)
            && (heightMm is null or <= 0 || heightMm >= MinimumPlausibleMm);
}

public record CalibrationResult(bool Success, int WidthMm, int HeightMm, bool Horizontal, double Fraction, string? Error)
{
    public static CalibrationResult Ok(int widthMm, int heightMm, bool horizontal, double fraction)
        => new(true, widthMm, heightMm, horizontal, fraction, null);

    /// <summary>
    /// A failed result has zero sizes and must be read through Success.
    /// </summary>
    public static CalibrationResult Fail(string error)
        => new(false, 0, 0, false, 0, error);
}
