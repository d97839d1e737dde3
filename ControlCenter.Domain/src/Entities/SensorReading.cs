namespace ControlCenter.Domain.Entities;

// 구역 센서 측정값 한 건.
public class SensorReading
{
    public int Id { get; set; }

    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // 센서 종류(예: Temperature, Humidity)
    public string SensorType { get; set; } = string.Empty;

    public double Value { get; set; }
    public string Unit { get; set; } = string.Empty;

    // 측정 시각(UTC)
    public DateTime RecordedAt { get; set; } = DateTime.UtcNow;
}
