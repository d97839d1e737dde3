namespace ControlCenter.Domain.Entities;

// 작업 일지 한 건. 추가 전용이다.
public class WorkLog
{
    public long Id { get; set; }

    public int WorkerId { get; set; }
    public Worker? Worker { get; set; }

    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // 작업이 일어난 시각(UTC)
    public DateTime OccurredAt { get; set; } = DateTime.UtcNow;

    public string WorkType { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;

    // 작성한 클라이언트(예: ControlCenter.App)
    public string CreatedBy { get; set; } = string.Empty;
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    // 변조 방지 체인.
    public string PreviousHash { get; set; } = string.Empty;
    public string CurrentHash { get; set; } = string.Empty;
}
