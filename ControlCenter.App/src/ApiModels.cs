/*
 * Positional records that carry inventory checks, a combined handling report over a date range,
 * community posts and comments, hash chain check results, latest sensor readings and visitor
 * applications. They hold values only, with no logic; the report bundles three summary lists, and
 * a post detail nests its comments.
 */
using System;
using System.Collections.Generic;

namespace ControlCenter.App;

/// <summary>
/// Discrepancy is stored as its own value and is not computed from the two weights here.
/// </summary>
public record InventorySummary(
    int Id,
    string ZoneName,
    string WorkerName,
    string ItemName,
    double ExpectedWeight,
    double ActualWeight,
    double Discrepancy,
    string Unit,
    DateTime CheckedAt);

// 통합 보고서
public record NarcoticsHandlingReport(
    DateTime From,
    DateTime To,
    List<WorkLogSummary> WorkLogs,
    List<DisposalSummary> Disposals,
    List<InventorySummary> InventoryChecks);

// 커뮤니티 게시판
public record CommunityPostSummary(
    int Id,
    string AuthorDisplayName,
    string Title,
    string Content,
    DateTime CreatedAt,
    int CommentCount);

public record CommunityCommentDto(
    int Id,
    string AuthorDisplayName,
    string Content,
    DateTime CreatedAt);

/// <summary>
/// Unlike CommunityPostSummary, which keeps only CommentCount, the detail carries each comment as a
/// CommunityCommentDto.
/// </summary>
public record CommunityPostDetail(
    int Id,
    string AuthorDisplayName,
    string Title,
    string Content,
    DateTime CreatedAt,
    List<CommunityCommentDto> Comments);

// 해시 체인 검증 결과
public record ChainVerifyResponse(bool IsValid, int RecordCount);

// 구역·센서 종류별 최신 측정값
public record LatestSensorReading(string ZoneName, string SensorType, double Value, string Unit, DateTime RecordedAt);

// 방문자 본인 출입 신청
public record ApplyVisitorRequest(string Name, string Contact, string? Gender, bool IsLocalResident, string? Organization, string? Purpose);
