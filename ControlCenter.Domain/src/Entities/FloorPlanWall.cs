namespace ControlCenter.Domain.Entities;

// 층 도면 위의 사용자 입력 벽: 원본 픽셀 좌표를 저장한다.
public class FloorPlanWall
{
    public int Id { get; set; }

    public int FacilityId { get; set; }
    public Facility? Facility { get; set; }

    // null: 시설 단위 도면 / 값: 층 도면
    public int? FacilityFloorId { get; set; }
    public FacilityFloor? FacilityFloor { get; set; }

    // 원본 픽셀 좌표 — 도면 비율이 바뀌어도 같은 벽을 같은 곳에 그린다
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }

    /// <summary>
    /// The default is a partition. FloorPlanWallKinds.IsValid is the accepted list.
    /// </summary>
    public string Kind { get; set; } = FloorPlanWallKinds.Partition;

    public string? Note { get; set; }

    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
}
