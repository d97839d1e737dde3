/*
 * Stores one demand-survey inquiry with contact details, the plan of interest, the message, when
 * it was submitted, and its follow-up status and contact times.
 */
namespace ControlCenter.Domain.Entities;

// 수요조사 문의.
public class DemandLead
{
    public int Id { get; set; }

    public string ContactName { get; set; } = string.Empty;

    /// <summary>
    /// The property is declared nullable but starts as an empty string rather than null.
    /// </summary>
    public string? OrganizationName { get; set; } = string.Empty;

    public string Industry { get; set; } = "기타";

    public string? Phone { get; set; }

    public string Email { get; set; } = string.Empty;

    public string? InterestedPlan { get; set; }

    public string? Message { get; set; }

    public DateTime SubmittedAt { get; set; }

    /// <summary>
    /// The default is the same string as DemandLeadStatuses.New, and DemandLeadStatuses.IsValid
    /// accepts it.
    /// </summary>
    public string Status { get; set; } = "신규";

    public bool Contacted { get; set; }

    public DateTime? ContactedAt { get; set; }

    public string? Note { get; set; }

    public DateTime? LastContactedAt { get; set; }
}
