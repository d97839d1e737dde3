using System.Text.RegularExpressions;

namespace ControlCenter.Domain.Entities;

/// <summary>
/// 테넌트 회사 코드 정책의 정본(서버 검증 기준)이다. 화면의 만족/불만족 목록은 편의일 뿐,
/// 회원가입·관리자 추가 양쪽이 이 규격으로 다시 검증한다(서버가 MUST).
/// </summary>
public static class OrganizationCodePolicy
{
    // 영문 대문자 3자리 + 숫자 3자리. 이 코드가 직원 계정 사번 회사부(예: NCB001-EMP-0001)다.
    public const string FormatDescription = "회사 코드는 영문 대문자 3자리 + 숫자 3자리 형식이어야 합니다(예: NCB001).";

    /// <summary>
    /// A null becomes an empty string, and surrounding spaces and lowercase are dropped: " ncb001 "
    /// becomes "NCB001".
    /// </summary>
    public static string Normalize(string code) => (code ?? "").Trim().ToUpperInvariant();

    /// <summary>
    /// Validation runs on the normalized form, so store Normalize(code), not the raw input, or
    /// stored codes may not match.
    /// </summary>
    public static bool IsValid(string code) => Pattern.IsMatch(Normalize(code));

    /// <summary>
    /// Anchored so only exactly six characters pass; "NCB0012" fails.
    /// </summary>
    private static readonly Regex Pattern = new(@"^[A-Z]{3}[0-9]{3}$", RegexOptions.Compiled);
}
