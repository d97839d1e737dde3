namespace ControlCenter.Domain.Entities;

// 구역 출입 기록 — 누가 어느 구역에 언제 들어가고 나왔는지. 추가 전용이다.
public class AccessRecord
{
    public int Id { get; set; }

    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // 출입자 이름과 구분(직원·방문자)
    public string OccupantName { get; set; } = string.Empty;
    public string OccupantType { get; set; } = string.Empty;

    // 체크인·체크아웃 시각(UTC). 체크아웃 전이면 NULL.
    public DateTime CheckInAt { get; set; } = DateTime.UtcNow;
    public DateTime? CheckOutAt { get; set; }

    // 변조 방지 체인.
    public string PreviousHash { get; set; } = string.Empty;
    public string CurrentHash { get; set; } = string.Empty;
}
