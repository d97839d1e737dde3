namespace ControlCenter.Domain.Entities;

/// <summary>
/// 단일 DB 내 테넌트 격리의 루트(ADR-0009). 모든 업무 테이블은 organization_id를 갖고,
/// API는 JWT의 조직으로만 조회한다.
/// </summary>
public class Organization
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;

    // 회사 코드. 직원별 사번(NCB001-EMP-0001)의 회사부(NCB001)를 이룬다.
    public string Code { get; set; } = string.Empty;
    public string IndustryProfile { get; set; } = "Cannabis";

    // 신규 가입은 Trial로 시작한다.
    public string SubscriptionStatus { get; set; } = "Trial";
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    // 플랜과 좌석당 월액(정본은 ADR-0010). 플랜은 좌석 수 구간으로 가른다:
    // Basic·Pro·Enterprise. 월액은 좌석당 정액이며 테넌트별로 조정 가능하다.
    public string Plan { get; set; } = SubscriptionPlans.Basic;
    /// <summary>
    /// This default matches the Basic price; if PriceFor(Basic) changes, change it here too.
    /// </summary>
    public int PricePerSeatKrw { get; set; } = 9900;

    // 결제 추적. 청구 총액은 '활성 직원 수 × PricePerSeatKrw'로 계산한다.
    public DateTime? TrialEndsAt { get; set; }
    public DateTime? SubscriptionRenewsAt { get; set; }   // 구독 갱신일
    public string? BusinessRegistrationNumber { get; set; }
    public string? BillingEmail { get; set; }

    // 시연용 테스트 데이터 마킹. 실데이터와 구분한다.
    public bool IsTestData { get; set; }
}

/// <summary>플랜별 좌석당 월액(원, VAT 별도, ADR-0010).</summary>
public static class SubscriptionPlans
{
    public const string Basic = "Basic";
    public const string Pro = "Pro";
    public const string Enterprise = "Enterprise";

    private static readonly Dictionary<string, int> PriceBySeatKrw = new()
    {
        [Basic] = 9900,
        [Pro] = 19900,
        [Enterprise] = 29900
    };

    /// <summary>
    /// Keys are case-sensitive, so "basic" is invalid.
    /// </summary>
    public static bool IsValid(string plan) => PriceBySeatKrw.ContainsKey(plan);

    /// <summary>
    /// An unknown plan is priced as Basic instead of throwing; use IsValid to reject it first. For
    /// example, "Gold" is priced at 9900.
    /// </summary>
    public static int PriceFor(string plan) =>
        PriceBySeatKrw.TryGetValue(plan, out var price) ? price : PriceBySeatKrw[Basic];
}
