/*
 * Records one dispensing of a named item from a zone by a worker, with its quantity, unit, expiry
 * and prescription reference.
 */
namespace ControlCenter.Domain.Entities;

// 조제(불출) 기록.
public class DispenseRecord
{
    public int Id { get; set; }

    // 조제 구역(재배실)
    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    // 조제자
    public int WorkerId { get; set; }
    public Worker? Worker { get; set; }

    // 약제명
    public string ItemName { get; set; } = string.Empty;

    /// <summary>
    /// Quantity is a double, and its meaning comes from the free-text Unit next to it; nothing here
    /// converts between units.
    /// </summary>
    public double Quantity { get; set; }
    public string Unit { get; set; } = string.Empty;

    // 유효기간 만료일
    public DateTime ExpiryDate { get; set; }

    // 처방 ID
    public string PrescriptionReference { get; set; } = string.Empty;

    public string? Notes { get; set; }

    // 불출 일시(UTC)
    public DateTime DispensedAt { get; set; } = DateTime.UtcNow;
}
