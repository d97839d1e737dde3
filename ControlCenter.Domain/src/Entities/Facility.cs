namespace ControlCenter.Domain.Entities;

// 시설(사업장). 구역(Zone)과 도면 벽은 시설에 속한다.
public class Facility
{
    public int Id { get; set; }

    public string Name { get; set; } = string.Empty;

    // 시설 코드 — 구역의 FacilityCode와 같은 값이다.
    public string Code { get; set; } = string.Empty;

    public string? Address { get; set; }

    // 시설 구분(예: 헴프재배시설)
    public string? FacilityType { get; set; }

    // 재배 환경 — 재배시설일 때만 둔다.
    public string? CultivationEnvironment { get; set; }
}
