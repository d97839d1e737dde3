/*
 * Records for the plant summary: total active plants, counts per stage, and 30-day planted and
 * harvested counts.
 */
namespace ControlCenter.App;

public record PlantStageCount(string Stage, int Count);

public record PlantsSummaryResponse(
    int TotalActive,
    List<PlantStageCount> ByStage,
    int PlantedLast30Days,
    int HarvestedLast30Days
);
