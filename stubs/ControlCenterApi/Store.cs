// A stand-in for the control-centre server: the in-memory state of the stub API, its seed and its tamper chains.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using ControlCenter.Domain.Entities;

namespace ControlCenterApi;

public record CommunityComment(int Id, string AuthorDisplayName, string Content, DateTime CreatedAt);
public record CommunityPost(int Id, string AuthorDisplayName, string Title, string Content, DateTime CreatedAt, List<CommunityComment> Comments);
public record SupportInquiry(int Id, string Name, string? Contact, string Message, DateTime SubmittedAt);
public record ChainVerifyResult(bool IsValid, int RecordCount);

// 추가 전용 해시 체인: 새 기록의 CurrentHash = SHA-256(PreviousHash | 자기 필드).
public class Chain<T>(Func<T, object?[]> fields, Func<T, (string Previous, string Current)> hashes, Action<T, string, string> setHashes)
{
    public List<T> Records { get; } = [];

    public T Append(T record)
    {
        var previous = Records.Count == 0 ? string.Empty : hashes(Records[^1]).Current;
        setHashes(record, previous, Hash(previous, fields(record)));
        Records.Add(record);
        return record;
    }

    // 처음부터 링크와 해시를 다시 계산한다.
    public ChainVerifyResult Verify()
    {
        var previous = string.Empty;
        foreach (var record in Records)
        {
            var (linked, current) = hashes(record);
            if (linked != previous || current != Hash(previous, fields(record)))
                return new ChainVerifyResult(false, Records.Count);
            previous = current;
        }
        return new ChainVerifyResult(true, Records.Count);
    }

    private static string Hash(string previous, object?[] fields) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("|",
            fields.Select(f => f is DateTime d ? d.ToString("O") : Convert.ToString(f, CultureInfo.InvariantCulture)).Prepend(previous)))));
}

public class Store
{
    public const string TermsVersion = "2026-01";

    public List<Organization> Organizations { get; } = [];
    public List<OrganizationSignupRequest> SignupRequests { get; } = [];
    public List<User> Users { get; } = [];
    public Dictionary<string, int> Tokens { get; } = [];
    public List<Facility> Facilities { get; } = [];
    public List<Zone> Zones { get; } = [];
    public List<Worker> Workers { get; } = [];
    public List<DispenseRecord> DispenseRecords { get; } = [];
    public List<SensorReading> SensorReadings { get; } = [];
    public List<Visitor> Visitors { get; } = [];
    public List<CommunityPost> Posts { get; } = [];
    public List<SupportInquiry> Inquiries { get; } = [];

    public Chain<AccessRecord> AccessRecords { get; } = new(
        a => [a.Id, a.ZoneId, a.OccupantName, a.OccupantType, a.CheckInAt, a.CheckOutAt],
        a => (a.PreviousHash, a.CurrentHash), (a, p, c) => (a.PreviousHash, a.CurrentHash) = (p, c));

    public Chain<WorkLog> WorkLogs { get; } = new(
        w => [w.Id, w.WorkerId, w.ZoneId, w.OccurredAt, w.WorkType, w.Description, w.CreatedBy, w.CreatedAt],
        w => (w.PreviousHash, w.CurrentHash), (w, p, c) => (w.PreviousHash, w.CurrentHash) = (p, c));

    // 승인·증빙은 체인 필드가 아니다.
    public Chain<DisposalRecord> Disposals { get; } = new(
        d => [d.Id, d.ZoneId, d.CreatorId, d.Description, d.Quantity, d.Unit, d.Source, d.CreatedAt],
        d => (d.PreviousHash, d.CurrentHash), (d, p, c) => (d.PreviousHash, d.CurrentHash) = (p, c));

    public Store()
    {
        var now = DateTime.UtcNow;
        // 체험 기간이 이미 끝난 테넌트 — 구독 확인을 통과하지 못한다.
        Organizations.Add(new Organization { Id = 1, Name = "그린팜", Code = "GRN001", TrialEndsAt = now.AddDays(-1) });
        Users.Add(new User { Id = 1, OrganizationId = 1, Username = "admin", PasswordHash = HashPassword("admin1234"), Email = "admin@greenfarm.example", Role = "Admin", IsApproved = true });
        Users.Add(new User { Id = 2, OrganizationId = 1, Username = "lee", PasswordHash = HashPassword("lee12345"), Email = "lee@greenfarm.example", IsApproved = true });
        Facilities.Add(new Facility { Id = 1, Name = "제1재배동", Code = "F01", FacilityType = "헴프재배시설", CultivationEnvironment = "실내" });
        Zones.Add(new Zone { Id = 1, FacilityId = 1, FacilityCode = "F01", Name = "재배실 A", Code = "Z01", ZoneType = "작업" });
        Zones.Add(new Zone { Id = 2, FacilityId = 1, FacilityCode = "F01", Name = "보관실", Code = "Z02", ZoneType = "보관" });
        Workers.Add(new Worker { Id = 1, UserId = 1, EmployeeNumber = "GRN001-EMP-0001", Name = "김재배", Role = "재배" });
        Workers.Add(new Worker { Id = 2, UserId = 2, EmployeeNumber = "GRN001-EMP-0002", Name = "이관리", Role = "관리" });

        // 출입 체크인은 다른 클라이언트(QR)가 남긴다 — 같은 체인으로 넣는다.
        AddAccessRecord(1, "김재배", now.AddHours(-3), now.AddHours(-1));
        AddAccessRecord(1, "이관리", now.AddMinutes(-30), null);
        AddAccessRecord(2, "김재배", now.AddMinutes(-20), null);
    }

    private void AddAccessRecord(int zoneId, string occupantName, DateTime checkInAt, DateTime? checkOutAt) =>
        AccessRecords.Append(new AccessRecord
        {
            Id = AccessRecords.Records.Count + 1, ZoneId = zoneId, Zone = Zones.First(z => z.Id == zoneId),
            OccupantName = occupantName, OccupantType = "직원", CheckInAt = checkInAt, CheckOutAt = checkOutAt
        });

    public static string HashPassword(string password) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));

    public string IssueToken(User user)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        Tokens[token] = user.Id;
        return token;
    }

    public Organization? FindOrganization(string? code) =>
        Organizations.FirstOrDefault(o => o.Code == OrganizationCodePolicy.Normalize(code!));

    public Organization OrganizationOf(User user) => Organizations.First(o => o.Id == user.OrganizationId);

    // 회사 코드와 이메일로 계정을 찾는다(계정 복구).
    public User? FindByEmail(string? organizationCode, string? email) =>
        FindOrganization(organizationCode) is { } org
            ? Users.FirstOrDefault(u => u.OrganizationId == org.Id && u.Email is not null
                && u.Email.Equals(email?.Trim(), StringComparison.OrdinalIgnoreCase))
            : null;
}
