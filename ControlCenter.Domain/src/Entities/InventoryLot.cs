namespace ControlCenter.Domain.Entities;

public class InventoryLot
{
    public int Id { get; set; }

    // 조직별 격리: 모든 API는 JWT의 조직으로만 조회한다.
    public int OrganizationId { get; set; }
    public Organization Organization { get; set; } = null!;

    public string LotCode { get; set; } = string.Empty;
    public string ItemName { get; set; } = string.Empty;

    // 품목 구분(종자·묘·모주·생산주·생체·건조물·가공품). 산업별 필드는 두지 않고
    // ItemName으로 식별하는 범용 재고 접근(ADR-0003)이다.
    public string Form { get; set; } = InventoryLotForms.Seed;

    // 이 로트가 "현재" 어느 재배 단계에 있는지(한 로트는 단계마다 새 로트로 전환한다,
    // ADR-0005). 재고 변동(InventoryTransaction)과 단계 이력(lot_stage_history)은 함께 쌓인다.
    public string Stage { get; set; } = CultivationStages.Received;

    // 로트별 단위 — 샌드박스 중량(g) 전제를 제거한다. 파종 가능 수량 = 종자 로트의 개수.
    public string Unit { get; set; } = "주";

    // 배입 보관 구역(런타임 배치/라우팅은 Plant.ZoneId, ADR-0003). NULL = 미연결.
    public int? ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // 인증자료. 있으면 번호 필수(입고 API 검증).
    public bool HasCoa { get; set; }
    public string? CoaNumber { get; set; }

    public string? Source { get; set; }        // 종묘사
    public int? ParentLotId { get; set; }      // 분할·전환된 로트의 상위 로트(1단계)
    public InventoryLot? ParentLot { get; set; }

    // 소진됨(출하/폐기 또는 종료). 소진 로트에는 일지 기록 불가.
    public bool IsClosed { get; set; }

    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    public ICollection<InventoryTransaction> Transactions { get; set; } = new List<InventoryTransaction>();
}

/// <summary>자유 문자열이 아닌 검증 테이블(ADR-0003). 추가는 마이그레이션으로.</summary>
public static class InventoryLotForms
{
    public const string Seed = "종자";
    public const string Seedling = "묘";
    public const string MotherPlant = "모주";                    // 삽목·조직배양
    public const string Plant = "생산주";
    public const string HarvestedWet = "생체(수확)";
    public const string Dried = "건조물";
    public const string Processed = "가공품";

    /// <summary>
    /// The order of this array is the order these forms are offered in; adding a form here also
    /// needs a matching DefaultUnit rule.
    /// </summary>
    public static readonly string[] All =
        [Seed, Seedling, MotherPlant, Plant, HarvestedWet, Dried, Processed];

    /// <summary>
    /// Returns false for null rather than throwing, so callers can pass unchecked input straight
    /// in.
    /// </summary>
    public static bool IsValid(string form) => form is not null && All.Contains(form);

    // 종자·묘·모주·생산주는 개수(주), 생체·건조물·가공품은 중량(g) 관행을 따른다.
    public static string DefaultUnit(string form) =>
        form is Seed or Seedling or MotherPlant or Plant ? "주" : "g";
}

public static class CultivationStages
{
    public const string Received = "입고";
    public const string Sowing = "파종·육종";
    public const string Vegetative = "영양생장";
    public const string Generative = "생식생장";
    public const string Flowering = "개화";
    public const string Harvest = "수확";
    public const string Drying = "건조";
    public const string Storage = "보관";
    public const string Processing = "작업";
    public const string Shipped = "출하";
    public const string Disposed = "폐기";

    /// <summary>
    /// Listed in cultivation order from receipt to the two terminal stages.
    /// </summary>
    public static readonly string[] All =
        [Received, Sowing, Vegetative, Generative, Flowering,
         Harvest, Drying, Storage, Processing, Shipped, Disposed];

    /// <summary>
    /// Membership is exact and case-sensitive; a stage string with extra spaces is rejected.
    /// </summary>
    public static bool IsValid(string stage) => stage is not null && All.Contains(stage);

    // 출하·폐기는 되돌릴 수 없는 종착 단계로 본다.
    public static bool IsTerminal(string stage) => stage == Shipped || stage == Disposed;
}
