namespace ControlCenter.Domain.Entities;

/// <summary>
/// 추가 전용 재고 구조와 단계 구조를 합친다(ADR-0001/0003).
/// 상태는 모든 변동(재고·단계·배치)을 시간순으로 합친 것으로 계산한다.
/// 배치 변동(이동)은 해시 체인에 연결하되 재고에는 영향을 주지 않는다.
/// </summary>
public class InventoryTransaction
{
    public long Id { get; set; }
    public int LotId { get; set; }
    public InventoryLot Lot { get; set; } = null!;

    public string TransactionType { get; set; } = string.Empty;
    public double QuantityChange { get; set; }
    public string Unit { get; set; } = string.Empty;

    // 자유 문자열 방지용 검증 어휘는 아래 InventoryTransactionTypes.All.

    // 변동이 일어난 구역(런타임 배치, ADR-0003 — 로트 필드가 아니다).
    // NULL = 구역 미지정의 내부 작업(보관·작업·조정 등). '이동'은 목적지, '폐기'는 사유 구역.
    public int? ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // '이동'의 출발 구역.
    public int? FromZoneId { get; set; }

    // 변동이 일어난 시각(실제 작업이 이뤄진 때).
    public DateTime OccurredAt { get; set; } = DateTime.UtcNow;
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    public int WorkerId { get; set; }
    public Worker Worker { get; set; } = null!;
    public string DeviceId { get; set; } = string.Empty;

    // '분할·전환'의 파생 로트를 가리킨다.
    public int? RelatedLotId { get; set; }

    public string? Note { get; set; }

    // 폐기 신청을 역참조한다. 그 외 변동에서는 NULL.
    public int? RelatedDisposalId { get; set; }

    // 변조 방지 체인.
    public string PreviousHash { get; set; } = string.Empty;
    public string CurrentHash { get; set; } = string.Empty;
}

// 거래 유형이 자유 문자열이면 오타가 조용히 누적되어 검증 쿼리가 그것을 놓친다.
// 이 정적 목록으로 서비스가 잘못된 값을 미리 검증한다.
public static class InventoryTransactionTypes
{
    /// <summary>
    /// Receive and Stage.Received share the same string but belong to different vocabularies, so do
    /// not compare them across lists.
    /// </summary>
    public const string Receive = "입고";      // 적층(+), 로트 생성
    public const string Sow = "파종";          // 적층(−)
    public const string Split = "분할";        // 로트 생성(+), 상위는 '감량'과 짝
    public const string Convert = "전환";      // 로트 생성(+), 상위는 '감량'과 짝
    public const string Move = "이동";         // 재고 영향 0, 구역만 변경
    public const string Harvest = "수확";      // 적층(+)
    public const string Loss = "감량";         // 적층(−)
    public const string Ship = "출하";         // 적층(−)
    public const string Dispose = "폐기";      // 적층(−)
    public const string Adjust = "조정";       // 적층(±)

    public static readonly string[] All =
        [Receive, Sow, Split, Convert, Move, Harvest, Loss, Ship, Dispose, Adjust];

    /// <summary>
    /// Returns false for null, so a missing type is rejected instead of throwing.
    /// </summary>
    public static bool IsValid(string type) => type is not null && All.Contains(type);

    // 부호 규칙: 파종·감량·출하·폐기 < 0, 입고·수확 > 0, 이동 = 0.
    public static bool MustBeNegative(string type) =>
        type is Sow or Loss or Ship or Dispose;

    public static bool MustBePositive(string type) =>
        type is Receive or Harvest;

    /// <summary>
    /// Move must carry a zero quantity: it changes only the zone, and a nonzero value would shift
    /// stock.
    /// </summary>
    public static bool MustBeZero(string type) => type == Move;
}
