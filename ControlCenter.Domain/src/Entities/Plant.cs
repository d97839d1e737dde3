namespace ControlCenter.Domain.Entities;

// 개체 식물. 런타임 배치는 ZoneId로 한다(ADR-0003).
public class Plant
{
    public int Id { get; set; }

    public int ZoneId { get; set; }
}
