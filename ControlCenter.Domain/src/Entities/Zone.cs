namespace ControlCenter.Domain.Entities;

public class Zone
{
    public int Id { get; set; }

    public int FacilityId { get; set; }
    public Facility Facility { get; set; } = null!;
    public int? FacilityFloorId { get; set; }
    public FacilityFloor? FacilityFloor { get; set; }

    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;

    // 격리/보관/작업/폐기/기타 — 자유 문자열이 아닌 검증 테이블(ADR-0004).
    public string ZoneType { get; set; } = string.Empty;

    // 접근 기록 대상 여부.
    public bool RequiresAccessLog { get; set; } = true;
    /// <summary>
    /// Only marks the zone; nothing is blocked electronically.
    /// </summary>
    public bool IsControlled { get; set; } = true; // v1은 대조 기록만, 전자 차단 없음(ADR-0002)

    // 구역은 삭제하지 않고, 목록·검증은 IsActive로 구분한다.
    // 비활성화된 구역은 신규 재고 배치(생성·이동 도착)에서만 거부되고, 기존 재고는
    // 다른 구역으로 이동할 수 있다.
    public bool IsActive { get; set; } = true;

    public string FacilityCode { get; set; } = string.Empty;

    // QR 체크인 토큰.
    public string? CheckInToken { get; set; }

    public ICollection<AccessRecord> AccessRecords { get; set; } = new List<AccessRecord>();
    public ICollection<SensorReading> SensorReadings { get; set; } = new List<SensorReading>();

    public ICollection<Plant> Plants { get; set; } = new List<Plant>();
}
