/*
 * Holds one checklist entry for a zone on a given day, plus who completed it and when.
 */
namespace ControlCenter.Domain.Entities;

public class ChecklistItem
{
    public int Id { get; set; }

    public int ZoneId { get; set; }
    public Zone? Zone { get; set; }

    /// <summary>
    /// DateOnly stores only the calendar day, with no time of day.
    /// </summary>
    public DateOnly ForDate { get; set; }

    // 체크리스트 성격 — 'Task' | 'Routine'. 기본 Routine.
    public string Source { get; set; } = "Routine";

    public string Title { get; set; } = string.Empty;

    // 왜 이 체크항목이 만들어졌는지
    public string? TriggerReason { get; set; }

    public bool IsCompleted { get; set; }
    /// <summary>
    /// The completer's id, its navigation and CompletedAt are nullable, so an item that is still
    /// open has no value in them.
    /// </summary>
    public int? CompletedByWorkerId { get; set; }
    public Worker? CompletedByWorker { get; set; }
    public DateTime? CompletedAt { get; set; }

    public DateTime CreatedAt { get; set; }
}
