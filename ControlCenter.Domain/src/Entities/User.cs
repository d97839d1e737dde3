namespace ControlCenter.Domain.Entities;

// 로그인 계정. 직원(Worker)은 계정 하나에 묶인다.
public class User
{
    public int Id { get; set; }

    public int OrganizationId { get; set; }

    // 아이디는 회사 안에서만 유일하다.
    public string Username { get; set; } = string.Empty;

    // 비밀번호 해시(원문 저장 금지).
    public string PasswordHash { get; set; } = string.Empty;

    // 계정 복구(아이디 찾기·임시 비밀번호)에 쓴다.
    public string? Email { get; set; }

    public string Role { get; set; } = "Member"; // Admin / Member

    // 가입 신청은 관리자 승인 전까지 로그인할 수 없다.
    public bool IsApproved { get; set; }

    // 첫 로그인·임시 비밀번호면 변경 후 진행
    public bool MustChangePassword { get; set; }
}
