namespace ControlCenter.Domain;

// 수증기압차(VPD) 산식: 포화수증기압 0.6108·exp(17.27·T/(T+237.3)),
// VPD = es·(1−RH/100), [°C]·[%] → [kPa]. 예: 온도 26 °C, RH 50 %이면 약 1.68 kPa.
// 입력이 허용 범위를 벗어나거나 유효하지 않으면 산출할 수 없음(null).
public static class VaporPressureDeficit
{
    private const double MinTemperatureCelsius = -50;
    private const double MaxTemperatureCelsius = 80;

    public static double? FromAir(double temperatureCelsius, double relativeHumidityPercent)
    {
        // NaN would pass the range checks, because comparisons with it are false, so it is
        // rejected first.
        if (double.IsNaN(temperatureCelsius) || double.IsNaN(relativeHumidityPercent)) return null;
        if (temperatureCelsius is < MinTemperatureCelsius or > MaxTemperatureCelsius) return null;
        // Humidity outside 0–100 is null and not clamped, so bad sensor data yields no VPD.
        if (relativeHumidityPercent is < 0 or > 100) return null;

        var vpd = SaturationVaporPressureKpa(temperatureCelsius) * (1 - relativeHumidityPercent / 100);
        // This guards the result against a negative value, so the output is never below 0.
        if (vpd < 0) vpd = 0;
        // The result is rounded to 2 places, matching the VPD display decimals. For example, 26 °C
        // at 50% gives 3.36 × 0.5 ≈ 1.68.
        return Math.Round(vpd, 2);
    }

    // 포화수증기압 [kPa]: 0.6108·exp(17.27·T/(T+237.3)).
    public static double SaturationVaporPressureKpa(double temperatureCelsius)
        => 0.6108 * Math.Exp(17.27 * temperatureCelsius / (temperatureCelsius + 237.3));
}
