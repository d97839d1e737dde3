/*
 * Defines the allowed vocabularies for registering standards and regulations, and the two entities
 * that hold them. Each vocabulary class keeps its values as constants and an All list, and its
 * IsValid accepts a value only if it is in that list. A StandardDocument is the family record, and
 * its Editions list holds the StandardEdition rows that point back to it through
 * StandardDocumentId. An edition can point to an earlier edition it replaces and carries at most
 * one source file.
 */
namespace ControlCenter.Domain.Entities;

/// <summary>표준/규정 문헌 중앙 등록.</summary>
public static class StandardDocumentTypes
{
    public const string Regulation = "규정";
    public const string Guideline = "가이드라인";
    public const string CertificationScheme = "인증제도";
    public const string CompanyStandard = "사내기준";
    public const string EngineeringStandard = "엔지니어링기준";
    public const string Other = "기타";
    /// <summary>
    /// IsValid uses default string equality against this list, so a new constant is rejected until
    /// it is also added here.
    /// </summary>
    public static readonly IReadOnlyList<string> All =
    [
        Regulation, Guideline, CertificationScheme, CompanyStandard, EngineeringStandard, Other
    ];
    public static bool IsValid(string value) => All.Contains(value);
}

public static class StandardAuthorityLevels
{
    public const string Mandatory = "필수";
    public const string Recommended = "권고";
    public const string Informational = "참고";
    public const string InternalOnly = "사내전용";
    public static readonly IReadOnlyList<string> All = [Mandatory, Recommended, Informational, InternalOnly];
    public static bool IsValid(string value) => All.Contains(value);
}

public static class StandardEditionStatuses
{
    public const string Draft = "초안";
    public const string Uploaded = "등록완료";
    public const string Superseded = "폐지";
    public static readonly IReadOnlyList<string> All = [Draft, Uploaded, Superseded];
    public static bool IsValid(string value) => All.Contains(value);
}

/// <summary>
/// 문서군(무엇의 기준인가). OrganizationId가 NULL이면 플랫폼 공유 원본이다.
/// </summary>
public class StandardDocument
{
    public int Id { get; set; }
    public int? OrganizationId { get; set; }
    public Organization? Organization { get; set; }
    public string Title { get; set; } = string.Empty;
    public string? ShortName { get; set; }
    public string PublisherName { get; set; } = string.Empty;
    public string JurisdictionName { get; set; } = string.Empty;
    /// <summary>
    /// New documents start as Guideline and Recommended unless the caller sets other values.
    /// </summary>
    public string DocumentType { get; set; } = StandardDocumentTypes.Guideline;
    public string AuthorityLevel { get; set; } = StandardAuthorityLevels.Recommended;
    public bool IsOfficial { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public string RegisteredBy { get; set; } = string.Empty;
    public List<StandardEdition> Editions { get; set; } = [];
}

// 발표일·발효일은 시각 자료가 아닌 문서의 날짜라서 DateOnly다.
public class StandardEdition
{
    public int Id { get; set; }
    public int StandardDocumentId { get; set; }
    public StandardDocument StandardDocument { get; set; } = null!;
    public string VersionLabel { get; set; } = string.Empty;
    public string? Language { get; set; }
    public DateOnly? PublishedOn { get; set; }
    public DateOnly? EffectiveOn { get; set; }
    public DateOnly? ExpiresOn { get; set; }
    /// <summary>
    /// Self-reference within StandardEdition, null when this edition replaces nothing.
    /// </summary>
    public int? SupersedesEditionId { get; set; }
    public StandardEdition? SupersedesEdition { get; set; }
    /// <summary>
    /// A new edition starts as Draft, and Status should be checked with
    /// StandardEditionStatuses.IsValid.
    /// </summary>
    public string Status { get; set; } = StandardEditionStatuses.Draft;
    public string RegisteredBy { get; set; } = string.Empty;
    public string? LicenseNote { get; set; }
    public string? OriginalUrl { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    /// <summary>
    /// Optional single source file attached to this edition.
    /// </summary>
    public StandardSourceFile? SourceFile { get; set; }
}
