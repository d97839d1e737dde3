namespace ControlCenter.App.Models;

/// <summary>대시보드 생육 단계별 집계 카드 한 장 (식물 TAB 전용).</summary>
public class PlantStageCardVm
{
    public string Icon { get; set; } = "🌱";
    public string Stage { get; set; } = string.Empty;
    /// <summary>
    /// Count is the number of plants currently in this stage.
    /// </summary>
    public int Count { get; set; }
}
