/*
 * Lists the two wall kinds for floor plans and checks a given kind against them.
 */
namespace ControlCenter.Domain.Entities;

// 도면 벽 종류
public static class FloorPlanWallKinds
{
    public const string Partition = "격벽";
    public const string Door = "출입문";

    public static readonly string[] All = [Partition, Door];

    public static bool IsValid(string? kind) => kind is not null && All.Contains(kind);
}
