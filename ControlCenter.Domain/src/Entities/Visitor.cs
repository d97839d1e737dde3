namespace ControlCenter.Domain.Entities;

// 방문자. 직원이 등록하거나 방문자가 직접 신청한다(관리자 승인 후 출입기록 대상).
public class Visitor
{
    public int Id { get; set; }

    public string Name { get; set; } = string.Empty;
    public string? Organization { get; set; }
    public string? Purpose { get; set; }
    public string? Contact { get; set; }
    public string? Gender { get; set; }
    public bool IsLocalResident { get; set; }

    public string Status { get; set; } = "Pending"; // Pending / Approved / Rejected
}
