/*
 * Holds a worker's PIN credential and lock state, plus the PIN rules. Validate returns null when a
 * PIN is acceptable and a user-facing message otherwise.
 */
namespace ControlCenter.Domain.Entities;

public class Worker
{
    public int Id { get; set; }

    // PIN 해시(원문 저장 금지).
    public string PinHash { get; set; } = string.Empty;
    public int SaltVersion { get; set; } = 1;
    public int? FacilityId { get; set; }

    public int UserId { get; set; }
    public User User { get; set; } = null!;

    public string EmployeeNumber { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Role { get; set; } = string.Empty;
    public bool IsActive { get; set; } = true;
    public int FailedAttempts { get; set; }
    public DateTime? LockedUntil { get; set; }
}

/// <summary>PIN 정책. 숫자만, 길이 4, 같은 숫자 반복과 연속 숫자는 금지. 실패 5회에 15분 잠금.</summary>
public static class WorkerPinPolicy
{
    public const int Length = 4;
    public const int MaxFailedAttempts = 5;
    public static readonly TimeSpan LockoutDuration = TimeSpan.FromMinutes(15);

    public static string? Validate(string pin)
    {
        if (string.IsNullOrWhiteSpace(pin)) return "PIN을 입력하세요.";
        // The length test runs first, so "12a4" and "123" both get the length-and-digits message.
        if (pin.Length != Length || !pin.All(char.IsAsciiDigit)) return $"PIN은 숫자 {Length}자리여야 합니다.";
        // "7777" has one distinct character, so it is rejected here before the sequence check.
        if (pin.Distinct().Count() == 1) return "같은 숫자만 쓴 PIN은 사용할 수 없습니다(예: 0000).";
        if (IsSequential(pin)) return "연속된 숫자는 사용할 수 없습니다(예: 1234, 4321).";
        return null;
    }

    private static bool IsSequential(string pin)
    {
        var ascending = true; var descending = true;
        for (var i = 1; i < pin.Length; i++)
        {
            // Subtracting digit chars gives their numeric gap, so "1234" gives 1,1,1 (ascending)
            // and "4321" gives -1,-1,-1; "9012" breaks at -9, so wrap-around is allowed.
            var diff = pin[i] - pin[i - 1];
            if (diff != 1) ascending = false;
            if (diff != -1) descending = false;
        }
        return ascending || descending;
    }
}
