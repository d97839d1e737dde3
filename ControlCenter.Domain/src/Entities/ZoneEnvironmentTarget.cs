namespace ControlCenter.Domain.Entities;

/// <summary>
/// 구역별 목표 환경값 — 현재값 대비 목표/경고값 분석의 기준이다.
/// 구역×측정항목 1행으로 두고, 같은 값은 덮어쓴다.
/// </summary>
public class ZoneEnvironmentTarget
{
    public int Id { get; set; }
    public int ZoneId { get; set; }
    public Zone Zone { get; set; } = null!;

    // Temperature/Humidity/Co2/Ph/Ec/SoilMoisture/LightPpfd — 검증 테이블은 서비스가 맡는다.
    public string Metric { get; set; } = string.Empty;
    // 경고 밴드 하한(목표 범위 미만=LOW).
    public double? MinValue { get; set; }
    // 경고 밴드 상한(목표 범위 초과=HIGH).
    public double? MaxValue { get; set; }
    public string? Note { get; set; }
    // 갱신 시각·갱신자의 정본은 서버다.
    public DateTime UpdatedAt { get; set; } = DateTime.UtcNow;
    public string UpdatedBy { get; set; } = string.Empty;
}
