namespace ControlCenter.App.Models;

/// <summary>로그인 응답 — 실패 시 Message에 서버의 사유가 담긴다.</summary>
public class LoginResult
{
    public bool Success { get; set; }
    public string? Message { get; set; }
    public string? Token { get; set; }
    public string? Role { get; set; }
    public string? OrganizationName { get; set; }
    public string? IndustryProfile { get; set; }
    public bool MustChangePassword { get; set; }
}

/// <summary>계정 복구(FindUsername) 응답 — 서버의 FindUsernameResponse와 동일 형식.</summary>
public class FindUsernameResult
{
    public bool Success { get; set; }
    public string? MaskedUsername { get; set; }
    public string? Message { get; set; }
}

/// <summary>계정 복구(CompleteRecovery) 응답 — 서버의 RecoveryResponse와 동일 형식.</summary>
public class ResetPasswordResult
{
    /// <summary>
    /// Success false means TemporaryPassword carries no usable value.
    /// </summary>
    public bool Success { get; set; }
    /// <summary>복구 성공 시 서버가 발급하는 임시 비밀번호.</summary>
    public string? TemporaryPassword { get; set; }
    public string? Message { get; set; }
}

/// <summary>비밀번호 변경 응답 — 서버의 ChangePasswordResponse와 동일 형식. 성공 시 Token에 새 JWT가 담긴다.</summary>
public class ChangePasswordResult
{
    public bool Success { get; set; }
    public string? Message { get; set; }
    /// <summary>
    /// Token holds the replacement JWT only when Success is true.
    /// </summary>
    public string? Token { get; set; }
}

public class ZoneStatusCardVm
{
    public string Icon { get; set; } = "📦";
    public string Name { get; set; } = string.Empty;
    public string ZoneType { get; set; } = string.Empty;
    /// <summary>
    /// Occupancy is a head count shown on the zone card.
    /// </summary>
    public int Occupancy { get; set; }
    public bool HasAlarm { get; set; }
    public string SensorSummary { get; set; } = string.Empty;

    public bool IsControlled { get; set; }
    /// <summary>
    /// Flags kept separate from HasAlarm so a zone can be controlled without an alarm.
    /// </summary>
    public bool RequiresAccessLog { get; set; }
}
