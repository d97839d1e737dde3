namespace ControlCenter.Domain.Entities;

// 재배실(Zone) 단위 재고 실사 기록 — 시스템 재고와 실제 무게를 맞춰 보고 차이의 사유를 남긴다.
public class InventoryCheck
{
    public int Id { get; set; }

    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    public int WorkerId { get; set; }
    public Worker? Worker { get; set; }

    // 품목명 스냅샷 — 품목 이름을 바꿔도 기록은 남는다.
    public string ItemName { get; set; } = string.Empty;

    // 구분 스냅샷
    public string Category { get; set; } = "식물체";

    // 단위 스냅샷
    public string Unit { get; set; } = string.Empty;

    public double ExpectedWeight { get; set; }       // 시스템 재고
    public double ActualWeight { get; set; }         // 실제 무게
    /// <summary>
    /// Computed and not settable. It is negative when the actual weight is below the system stock,
    /// for example 9.5 − 10 = −0.5.
    /// </summary>
    public double Discrepancy => ActualWeight - ExpectedWeight; // 차이

    // 차이가 있을 때 사유를 남긴다
    public string? Note { get; set; }

    public DateTime CheckedAt { get; set; } = DateTime.UtcNow;
}
