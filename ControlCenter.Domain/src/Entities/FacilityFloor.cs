namespace ControlCenter.Domain.Entities;

// 시설의 층. 층 도면의 구역과 벽이 가리킨다.
public class FacilityFloor
{
    public int Id { get; set; }

    public int FacilityId { get; set; }
}
