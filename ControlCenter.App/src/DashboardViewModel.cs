/*
 * Positional records carry dashboard data (floor plan regions, facility summaries, alerts, work
 * logs, disposals); each is immutable once constructed and compares by value.
 */
using System;

namespace ControlCenter.App;

public record FloorPlanRegionResponse(
    int Id,
    int ZoneId,
    string ZoneName,
    double X,
    double Y,
    double Width,
    double Height);
public record FacilitySummary(
    int Id,
    string Name,
    string Code,
    int ZoneCount,
    int CurrentOccupancy,
    string FacilityCategory,
    string CultivationEnvironment);
public record AlertItem(string Type, string Severity, string ZoneName, string Message, DateTime OccurredAt);
public record WorkLogSummary(long Id, string ZoneName, string WorkerName, string WorkType, string Description, DateTime CreatedAt);
/// <summary>
/// Quantity is a plain double kept beside a free-text Unit, so the record does no unit conversion
/// or validation.
/// </summary>
public record DisposalSummary(int Id, string ZoneName, string WorkerName, string ApproverName, string Description, double Quantity, string Unit, string Status, DateTime CreatedAt);
