namespace ControlCenter.Domain.Entities;

// 폐기 기록. 작성 후 승인자가 승인하고, 증빙 파일(사진·영상)을 붙인다.
public class DisposalRecord
{
    public int Id { get; set; }

    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // 작성자
    public int CreatorId { get; set; }
    public Worker? Creator { get; set; }

    // 승인자 — 승인 전이면 NULL.
    public int? ApproverId { get; set; }
    public Worker? Approver { get; set; }

    public string Description { get; set; } = string.Empty;
    public double Quantity { get; set; }
    public string Unit { get; set; } = string.Empty;

    // 작성한 클라이언트(예: ControlCenter.App)
    public string? Source { get; set; }

    public string Status { get; set; } = "Pending"; // Pending / Approved
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    // 증빙 파일 이름
    public List<string> EvidenceFileNames { get; set; } = [];

    // 변조 방지 체인. 승인·증빙은 체인 값을 바꾸지 않는다.
    public string PreviousHash { get; set; } = string.Empty;
    public string CurrentHash { get; set; } = string.Empty;
}
