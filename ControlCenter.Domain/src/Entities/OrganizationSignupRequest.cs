namespace ControlCenter.Domain.Entities;

/// <summary>
/// 회사 가입 신청(승인 게이트). 슈퍼관리자가 승인해야 조직·관리자 계정이 만들어지고,
/// 반려하면 로그인할 수 없다. 약관 동의 시각과 버전을 남긴다(증빙 확보).
/// </summary>
public class OrganizationSignupRequest
{
    public int Id { get; set; }

    // 회사
    public string OrganizationName { get; set; } = string.Empty;
    public string DesiredCode { get; set; } = string.Empty;
    public string IndustryProfile { get; set; } = "Cannabis";

    // 담당자
    public string ContactName { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public string? Phone { get; set; }

    // 승인 시 생성될 초기 관리자 계정
    public string AdminUsername { get; set; } = string.Empty;

    // 증빙
    public DateTime AgreedToTermsAt { get; set; }
    public string TermsVersion { get; set; } = string.Empty;

    // 검토
    public string Status { get; set; } = "Pending"; // Pending / Approved / Rejected
    public DateTime SubmittedAt { get; set; } = DateTime.UtcNow;
    public DateTime? ReviewedAt { get; set; }
    public int? ReviewedByUserId { get; set; }       // 검토한 슈퍼관리자
    public string? RejectionReason { get; set; }
    public int? CreatedOrganizationId { get; set; }  // 승인 시 생성된 조직
}
