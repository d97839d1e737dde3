/*
 * Defines the fixed set of demand-lead status strings and a check that a value belongs to that
 * set.
 */
namespace ControlCenter.Domain.Entities;

// 수요조사 상태 값 — 저장·수정 검증과 화면이 같은 목록을 쓴다.
public static class DemandLeadStatuses
{
    public const string New = "신규";
    public const string Contacting = "연락중";
    public const string Demo = "데모";
    public const string OnHold = "보류";
    public const string Lost = "실주";
    public const string Converted = "전환";
    public const string Test = "테스트";

    public static readonly string[] All =
        [New, Contacting, Demo, OnHold, Lost, Converted, Test];

    /// <summary>
    /// The match is exact and ordinal, so a different spelling or a null value returns false.
    /// </summary>
    public static bool IsValid(string status) => All.Contains(status);
}
