/*
 * Gathers the six environment metric keys in one place, with a validity check and each key's
 * display label, unit and decimal places, so every caller formats them the same way.
 */
namespace ControlCenter.Domain.Entities;

// 환경 지표 이름·표시명·단위·소수 자릿수를 한 곳에 모아 같은 검증과 표시를 쓰도록 한다.
public static class EnvironmentMetrics
{
    public const string Temperature = "temperature";
    public const string Humidity = "humidity";
    public const string Co2 = "co2";
    public const string Ec = "ec";
    public const string Ph = "ph";
    public const string Vpd = "vpd";

    /// <summary>
    /// The order here differs from the constant declarations above because Vpd comes fourth, before
    /// Ec and Ph.
    /// </summary>
    public static readonly IReadOnlyList<string> All =
        [Temperature, Humidity, Co2, Vpd, Ec, Ph];

    public static bool IsValid(string value) => All.Contains(value);

    /// <summary>
    /// A key that is not known returns the key itself as its label.
    /// </summary>
    public static string Label(string metric) => metric switch
    {
        Temperature => "온도",
        Humidity => "습도",
        Co2 => "CO₂",
        Vpd => "VPD",
        Ec => "EC",
        Ph => "pH",
        _ => metric,
    };

    /// <summary>
    /// pH has no unit, so it returns an empty string, and so does any unknown key.
    /// </summary>
    public static string Unit(string metric) => metric switch
    {
        Temperature => "°C",
        Humidity => "%",
        Co2 => "ppm",
        Vpd => "kPa",
        Ec => "mS/cm",
        Ph => "",
        _ => "",
    };

    /// <summary>
    /// For example, co2 gets 0 decimals, vpd gets 2, and temperature, humidity, ec, ph or any
    /// unknown key gets 1.
    /// </summary>
    public static int Decimals(string metric) => metric switch
    {
        Co2 => 0,
        Vpd => 2,
        _ => 1,
    };
}
