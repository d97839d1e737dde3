namespace ControlCenter.Domain.Entities;

// 환경 판정 공용 로직 — 재배실 간 비교와 벗어난 센서 알림이 같은 기준을 쓰도록 한 곳에 둔다.
public static class EnvironmentJudgement
{
    public const string Normal = "정상";
    public const string High = "높음";
    public const string Low = "낮음";

    // 재배실 목표 밴드가 둘 다 없으면 산출값 판정 불가
    public const string NoTarget = "목표없음";

    // 수집된 값이 없음
    public const string NoValue = "값없음";

    // 산출값을 밴드에 대비해 판정. 값이 없으면 '값없음',
    // 밴드가 둘 다 없으면 '목표없음'. 밴드는 있는 쪽만 적용한다.
    public static string Evaluate(double? value, double? minValue, double? maxValue)
    {
        // The missing-value check comes first, so a reading with no value and no band reports 'no
        // value', not 'no target'.
        if (value is null) return NoValue;
        if (minValue is null && maxValue is null) return NoTarget;
        // Comparisons are strict, so a value equal to a bound is Normal. With min 20 and no max,
        // 25 is Normal and 19 is Low.
        if (minValue is not null && value < minValue) return Low;
        if (maxValue is not null && value > maxValue) return High;
        return Normal;
    }

    /// <summary>
    /// Only High and Low count as out of range; 'no target' and 'no value' never raise an alert.
    /// </summary>
    public static bool IsOutOfRange(string status) => status is High or Low;
}
