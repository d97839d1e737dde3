namespace ControlCenter.App.Models;

/// <summary>대시보드 "로그인 인원 현황" 그리드 한 행.</summary>
public class AccessSession
{
    public string OccupantName { get; set; } = string.Empty;
    public string OccupantType { get; set; } = string.Empty;
    public string ZoneName { get; set; } = string.Empty;
    public string StatusText { get; set; } = string.Empty;

    public DateTime? CheckInAt { get; set; }
    public DateTime? CheckOutAt { get; set; }

    /// <summary>체크인/체크아웃 시각을 KST 표시용 문자열로 변환한다 (없으면 "-").</summary>
    public string CheckInDisplay => CheckInAt.HasValue ? ToKst(CheckInAt.Value) : "-";
    public string CheckOutDisplay => CheckOutAt.HasValue ? ToKst(CheckOutAt.Value) : "-";

    /// <summary>정렬 기준 — 체크아웃 > 체크인 순.</summary>
    public DateTime SortKey => CheckOutAt ?? CheckInAt ?? DateTime.MinValue;

    /// <summary>
    /// Treats Utc and Unspecified values as UTC and converts Local ones first, then adds a fixed 9
    /// hours, so 2024-01-01 15:00 UTC shows as 2024-01-02 00:00:00.
    /// </summary>
    private static string ToKst(DateTime utc)
    {
        var dt = utc.Kind == DateTimeKind.Local ? utc.ToUniversalTime() : DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        return dt.AddHours(9).ToString("yyyy-MM-dd HH:mm:ss");
    }
}
