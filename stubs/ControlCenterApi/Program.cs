// A stand-in for the control-centre server: an ASP.NET Core minimal API that keeps the domain entities in
// memory and serves the calls that the desktop app makes. Bad input gets a 4xx status with a plain-text message.
using System.Security.Cryptography;
using ControlCenter.Domain.Entities;
using ControlCenterApi;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<Store>();
var app = builder.Build();
var store = app.Services.GetRequiredService<Store>();

// 저장소는 메모리 목록이므로 요청을 하나씩 처리한다.
var gate = new SemaphoreSlim(1);
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try { await next(); }
    finally { gate.Release(); }
});

// 로그인·가입·계정 복구 외에는 Bearer 토큰이 필요하다.
string[] openPaths = ["/api/auth/login", "/api/auth/signup", "/api/organization-signup-requests",
    "/api/auth/find-username", "/api/auth/reset-password"];
app.Use(async (context, next) =>
{
    if (!openPaths.Contains(context.Request.Path.Value))
    {
        var header = context.Request.Headers.Authorization.ToString();
        var token = header.StartsWith("Bearer ") ? header["Bearer ".Length..] : string.Empty;
        if (!store.Tokens.TryGetValue(token, out var userId))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            await context.Response.WriteAsync("로그인이 필요합니다.");
            return;
        }
        context.Items["token"] = token;
        context.Items["user"] = store.Users.First(u => u.Id == userId);
    }
    await next();
});

// --- 인증 ---
app.MapPost("/api/auth/login", (LoginRequest request) =>
{
    var org = store.FindOrganization(request.OrganizationCode);
    var user = store.Users.FirstOrDefault(u => u.OrganizationId == org?.Id && u.Username == request.Username);
    if (user is null || user.PasswordHash != Store.HashPassword(request.Password ?? string.Empty))
        return Fail("회사 코드, 아이디 또는 비밀번호가 올바르지 않습니다.", StatusCodes.Status401Unauthorized);
    if (!user.IsApproved)
        return Fail("관리자 승인 대기 중인 계정입니다.", StatusCodes.Status403Forbidden);
    return Results.Ok(new
    {
        Success = true, Token = store.IssueToken(user), user.Role, OrganizationName = org!.Name,
        org.IndustryProfile, user.MustChangePassword
    });
});

app.MapPost("/api/auth/signup", (SignupRequest request) =>
{
    if (store.FindOrganization(request.OrganizationCode) is not { } org) return Bad("등록되지 않은 회사 코드입니다.");
    if (string.IsNullOrWhiteSpace(request.Username) || string.IsNullOrWhiteSpace(request.Password))
        return Bad("아이디와 비밀번호를 입력하세요.");
    if (request.AcceptedTerms != true) return Bad("이용약관 및 개인정보처리방침에 동의해야 합니다.");
    var username = request.Username.Trim();
    if (store.Users.Any(u => u.OrganizationId == org.Id && u.Username == username))
        return Bad("이미 사용 중인 아이디입니다.", StatusCodes.Status409Conflict);
    // 관리자 승인 전까지는 로그인할 수 없다.
    store.Users.Add(new User
    {
        Id = store.Users.Count + 1, OrganizationId = org.Id, Username = username,
        PasswordHash = Store.HashPassword(request.Password), Email = request.Email
    });
    return Results.Ok();
});

app.MapPost("/api/organization-signup-requests", (OrganizationSignupBody request) =>
{
    if (new[] { request.OrganizationName, request.PreferredCode, request.ContactPersonName, request.AdminEmail,
            request.PreferredAdminUsername }.Any(string.IsNullOrWhiteSpace))
        return Bad("회사명·희망 코드·담당자명·이메일·희망 아이디는 필수입니다.");
    var code = OrganizationCodePolicy.Normalize(request.PreferredCode!);
    if (!OrganizationCodePolicy.IsValid(code)) return Bad(OrganizationCodePolicy.FormatDescription);
    if (store.FindOrganization(code) is not null || store.SignupRequests.Any(r => r.DesiredCode == code && r.Status == "Pending"))
        return Bad("이미 사용 중인 회사 코드입니다.", StatusCodes.Status409Conflict);
    if (request.AcceptedTerms != true) return Bad("이용약관 및 개인정보처리방침에 동의해야 합니다.");
    var signup = new OrganizationSignupRequest
    {
        Id = store.SignupRequests.Count + 1, OrganizationName = request.OrganizationName!.Trim(), DesiredCode = code,
        IndustryProfile = string.IsNullOrWhiteSpace(request.IndustryProfile) ? "Cannabis" : request.IndustryProfile,
        ContactName = request.ContactPersonName!.Trim(), Email = request.AdminEmail!.Trim(), Phone = request.ContactPhone,
        AdminUsername = request.PreferredAdminUsername!.Trim(), AgreedToTermsAt = DateTime.UtcNow, TermsVersion = Store.TermsVersion
    };
    store.SignupRequests.Add(signup);
    return Results.Created($"/api/organization-signup-requests/{signup.Id}", signup);
});

app.MapPost("/api/auth/find-username", (FindUsernameRequest request) =>
{
    if (store.FindByEmail(request.OrganizationCode, request.Email) is not { } user)
        return Fail("회사 코드와 이메일이 일치하는 계정이 없습니다.", StatusCodes.Status404NotFound);
    var shown = Math.Min(2, user.Username.Length / 2);
    return Results.Ok(new { Success = true, MaskedUsername = user.Username[..shown] + new string('*', user.Username.Length - shown) });
});

app.MapPost("/api/auth/reset-password", (ResetPasswordRequest request) =>
{
    if (store.FindByEmail(request.OrganizationCode, request.Email) is not { } user || user.Username != request.Username?.Trim())
        return Fail("회사 코드·아이디·이메일이 일치하는 계정이 없습니다.", StatusCodes.Status404NotFound);
    var temporaryPassword = Convert.ToHexString(RandomNumberGenerator.GetBytes(5)).ToLowerInvariant();
    user.PasswordHash = Store.HashPassword(temporaryPassword);
    user.MustChangePassword = true;
    return Results.Ok(new { Success = true, TemporaryPassword = temporaryPassword });
});

app.MapPost("/api/auth/change-password", (ChangePasswordRequest request, HttpContext context) =>
{
    var user = Caller(context);
    if (user.PasswordHash != Store.HashPassword(request.CurrentPassword ?? string.Empty))
        return Fail("현재 비밀번호가 올바르지 않습니다.", StatusCodes.Status400BadRequest);
    if (string.IsNullOrWhiteSpace(request.NewPassword))
        return Fail("새 비밀번호를 입력하세요.", StatusCodes.Status400BadRequest);
    user.PasswordHash = Store.HashPassword(request.NewPassword);
    user.MustChangePassword = false;
    store.Tokens.Remove((string)context.Items["token"]!);
    return Results.Ok(new { Success = true, Message = "비밀번호가 변경되었습니다.", Token = store.IssueToken(user) });
});

// --- 구독(결제 스텁: 항상 미결제) ---
app.MapGet("/api/subscription", (HttpContext context) =>
{
    var org = store.OrganizationOf(Caller(context));
    var seats = store.Workers.Count(w => w.IsActive);
    return new
    {
        org.SubscriptionStatus,
        IsUsable = org.SubscriptionStatus switch
        {
            "Active" => true,
            "Trial" => org.TrialEndsAt > DateTime.UtcNow,
            _ => false,
        },
        org.TrialEndsAt, org.SubscriptionRenewsAt, org.PricePerSeatKrw, SeatCount = seats,
        TotalMonthlyPriceKrw = seats * org.PricePerSeatKrw, org.BusinessRegistrationNumber, org.BillingEmail
    };
});

// 이 서버는 결제를 확인할 수 없으므로 활성화 요청은 언제나 거절한다.
app.MapPost("/api/subscription/activate", () =>
    Bad("결제를 확인할 수 없어 구독을 활성화하지 못했습니다. 운영사에 문의하세요.", StatusCodes.Status402PaymentRequired));

app.MapPatch("/api/subscription/billing-info", (BillingInfoRequest request, HttpContext context) =>
{
    var org = store.OrganizationOf(Caller(context));
    org.BusinessRegistrationNumber = request.BusinessRegistrationNumber;
    org.BillingEmail = request.BillingEmail;
    return Results.NoContent();
});

// --- 구역·작업자 ---
app.MapGet("/api/zones", () => store.Zones.Where(z => z.IsActive).ToList());
app.MapGet("/api/workers", () => store.Workers.Where(w => w.IsActive).ToList());

// --- 작업 일지 ---
app.MapPost("/api/worklogs", (WorkLog log) =>
{
    if (ActiveWorker(log.WorkerId) is not { } worker || FindZone(log.ZoneId) is not { } zone)
        return Bad("작업자 또는 구역을 찾을 수 없습니다.");
    if (string.IsNullOrWhiteSpace(log.WorkType)) return Bad("작업 종류를 입력하세요.");
    log.Id = store.WorkLogs.Records.Count + 1;
    log.Worker = worker;
    log.Zone = zone;
    log.CreatedAt = DateTime.UtcNow;
    return Results.Created($"/api/worklogs/{log.Id}", store.WorkLogs.Append(log));
});
app.MapGet("/api/worklogs", () => store.WorkLogs.Records);
app.MapGet("/api/worklogs/verify", () => store.WorkLogs.Verify());

// --- 출입 기록 ---
app.MapGet("/api/accessrecords", () => store.AccessRecords.Records);
app.MapGet("/api/accessrecords/verify", () => store.AccessRecords.Verify());

// --- 폐기 ---
app.MapPost("/api/disposals", (DisposalRecord record) =>
{
    if (FindZone(record.ZoneId) is not { } zone || ActiveWorker(record.CreatorId) is not { } creator)
        return Bad("구역 또는 작성자를 찾을 수 없습니다.");
    if (string.IsNullOrWhiteSpace(record.Description)) return Bad("폐기 내용을 입력하세요.");
    record.Id = store.Disposals.Records.Count + 1;
    record.Zone = zone;
    record.Creator = creator;
    record.CreatedAt = DateTime.UtcNow;
    return Results.Created($"/api/disposals/{record.Id}", store.Disposals.Append(record));
});
app.MapGet("/api/disposals", () => store.Disposals.Records);
app.MapGet("/api/disposals/verify", () => store.Disposals.Verify());

app.MapPatch("/api/disposals/{id:int}/approve", (int id, ApproveRequest request) =>
{
    if (store.Disposals.Records.FirstOrDefault(d => d.Id == id) is not { } record)
        return Bad("폐기 기록을 찾을 수 없습니다.", StatusCodes.Status404NotFound);
    if (ActiveWorker(request.ApproverId) is not { } approver) return Bad("승인자를 찾을 수 없습니다.");
    if (record.Status == "Approved") return Bad("이미 승인된 폐기 기록입니다.", StatusCodes.Status409Conflict);
    record.Status = "Approved";
    record.ApproverId = approver.Id;
    record.Approver = approver;
    return Results.Ok(record);
});

app.MapPost("/api/disposals/{id:int}/evidence", async (int id, HttpRequest request) =>
{
    if (store.Disposals.Records.FirstOrDefault(d => d.Id == id) is not { } record)
        return Bad("폐기 기록을 찾을 수 없습니다.", StatusCodes.Status404NotFound);
    var file = request.HasFormContentType ? (await request.ReadFormAsync()).Files["file"] : null;
    if (file is null || file.Length == 0) return Bad("증빙 파일을 첨부하세요.");
    record.EvidenceFileNames.Add(file.FileName);
    return Results.Ok(record);
});

// --- 조제·처방 ---
app.MapPost("/api/dispenserecords", (DispenseRecord record) =>
{
    if (FindZone(record.ZoneId) is not { } zone || ActiveWorker(record.WorkerId) is not { } worker)
        return Bad("구역 또는 조제자를 찾을 수 없습니다.");
    if (string.IsNullOrWhiteSpace(record.ItemName) || string.IsNullOrWhiteSpace(record.PrescriptionReference))
        return Bad("의약품명과 처방전 참조번호를 입력하세요.");
    record.Id = store.DispenseRecords.Count + 1;
    record.Zone = zone;
    record.Worker = worker;
    record.DispensedAt = DateTime.UtcNow;
    store.DispenseRecords.Add(record);
    return Results.Created($"/api/dispenserecords/{record.Id}", record);
});
app.MapGet("/api/dispenserecords", (int? expiringWithinDays) =>
{
    var now = DateTime.UtcNow;
    return store.DispenseRecords
        .Where(r => expiringWithinDays is not { } days || (r.ExpiryDate >= now && r.ExpiryDate <= now.AddDays(days)))
        .ToList();
});

// --- 시설 ---
app.MapPost("/api/facilities", (Facility facility) =>
{
    if (string.IsNullOrWhiteSpace(facility.Name) || string.IsNullOrWhiteSpace(facility.Code))
        return Bad("시설명과 시설코드는 필수입니다.");
    facility.Code = facility.Code.Trim();
    if (store.Facilities.Any(f => f.Code.Equals(facility.Code, StringComparison.OrdinalIgnoreCase)))
        return Bad("이미 등록된 시설코드입니다.", StatusCodes.Status409Conflict);
    facility.Id = store.Facilities.Count + 1;
    store.Facilities.Add(facility);
    return Results.Created($"/api/facilities/{facility.Id}", facility);
});
app.MapGet("/api/facilities/summary", () => store.Facilities.Select(f =>
{
    var zoneIds = store.Zones.Where(z => z.FacilityId == f.Id).Select(z => z.Id).ToList();
    // 현재 인원 = 이 시설 구역의 체크아웃 전 출입 기록
    var occupancy = store.AccessRecords.Records.Count(a => a.CheckOutAt is null && zoneIds.Contains(a.ZoneId));
    return new
    {
        f.Id, f.Name, f.Code, ZoneCount = zoneIds.Count, CurrentOccupancy = occupancy,
        FacilityCategory = f.FacilityType, f.CultivationEnvironment
    };
}).ToList());

// --- 센서 ---
app.MapPost("/api/sensorreadings", (SensorReading reading) =>
{
    if (FindZone(reading.ZoneId) is null) return Bad("구역을 찾을 수 없습니다.");
    if (string.IsNullOrWhiteSpace(reading.SensorType)) return Bad("센서 종류를 입력하세요.");
    reading.Id = store.SensorReadings.Count + 1;
    reading.RecordedAt = DateTime.UtcNow;
    store.SensorReadings.Add(reading);
    return Results.Created($"/api/sensorreadings/{reading.Id}", reading);
});
app.MapGet("/api/sensorreadings/latest", () => store.SensorReadings
    .GroupBy(r => (r.ZoneId, r.SensorType))
    .Select(g => g.Last())
    .Select(r => new { ZoneName = FindZone(r.ZoneId)!.Name, r.SensorType, r.Value, r.Unit, r.RecordedAt })
    .ToList());

// --- 커뮤니티 ---
app.MapGet("/api/communityposts", () => store.Posts
    .Select(p => new { p.Id, p.AuthorDisplayName, p.Title, p.Content, p.CreatedAt, CommentCount = p.Comments.Count })
    .ToList());
app.MapPost("/api/communityposts", (CommunityPost body, HttpContext context) =>
{
    if (string.IsNullOrWhiteSpace(body.Title) || string.IsNullOrWhiteSpace(body.Content)) return Bad("제목과 내용을 입력하세요.");
    var post = new CommunityPost(store.Posts.Count + 1, Caller(context).Username, body.Title.Trim(), body.Content.Trim(), DateTime.UtcNow, []);
    store.Posts.Add(post);
    return Results.Created($"/api/communityposts/{post.Id}", post);
});
app.MapGet("/api/communityposts/{id:int}", (int id) =>
    store.Posts.FirstOrDefault(p => p.Id == id) is { } post ? Results.Ok(post) : Bad("게시글을 찾을 수 없습니다.", StatusCodes.Status404NotFound));
app.MapPost("/api/communityposts/{id:int}/comments", (int id, CommunityComment body, HttpContext context) =>
{
    if (store.Posts.FirstOrDefault(p => p.Id == id) is not { } post)
        return Bad("게시글을 찾을 수 없습니다.", StatusCodes.Status404NotFound);
    if (string.IsNullOrWhiteSpace(body.Content)) return Bad("댓글 내용을 입력하세요.");
    var comment = new CommunityComment(store.Posts.Sum(p => p.Comments.Count) + 1, Caller(context).Username, body.Content.Trim(), DateTime.UtcNow);
    post.Comments.Add(comment);
    return Results.Created($"/api/communityposts/{id}", comment);
});

// --- 고객 지원 ---
app.MapPost("/api/supportinquiries", (SupportInquiry body) =>
{
    if (string.IsNullOrWhiteSpace(body.Name) || string.IsNullOrWhiteSpace(body.Message)) return Bad("이름과 문의 내용을 입력하세요.");
    var inquiry = body with { Id = store.Inquiries.Count + 1, SubmittedAt = DateTime.UtcNow };
    store.Inquiries.Add(inquiry);
    return Results.Created($"/api/supportinquiries/{inquiry.Id}", inquiry);
});

// --- 방문자 ---
app.MapGet("/api/visitors", () => store.Visitors);
app.MapPost("/api/visitors", (Visitor visitor) => AddVisitor(visitor, "Approved"));
app.MapPost("/api/visitors/apply", (Visitor visitor) =>
    string.IsNullOrWhiteSpace(visitor.Contact) ? Bad("연락처를 입력하세요.") : AddVisitor(visitor, "Pending"));
app.MapPatch("/api/visitors/{id:int}/approve", (int id) => DecideApplication(id, "Approved"));
app.MapPatch("/api/visitors/{id:int}/reject", (int id) => DecideApplication(id, "Rejected"));
app.MapPatch("/api/visitors/{id:int}/anonymize", (int id, HttpContext context) =>
{
    if (Caller(context).Role != "Admin") return Bad("관리자만 익명화할 수 있습니다.", StatusCodes.Status403Forbidden);
    if (store.Visitors.FirstOrDefault(v => v.Id == id) is not { } visitor)
        return Bad("방문자를 찾을 수 없습니다.", StatusCodes.Status404NotFound);
    // 개인정보만 지우고 기록은 남긴다.
    visitor.Name = $"익명{visitor.Id}";
    visitor.Contact = null;
    visitor.Gender = null;
    return Results.Ok(visitor);
});

app.Run();

IResult AddVisitor(Visitor visitor, string status)
{
    if (string.IsNullOrWhiteSpace(visitor.Name)) return Bad("이름은 필수입니다.");
    visitor.Id = store.Visitors.Count + 1;
    visitor.Status = status;
    store.Visitors.Add(visitor);
    return Results.Created($"/api/visitors/{visitor.Id}", visitor);
}

// 승인 대기 중인 신청만 승인·반려한다.
IResult DecideApplication(int id, string status)
{
    if (store.Visitors.FirstOrDefault(v => v.Id == id) is not { } visitor)
        return Bad("방문자를 찾을 수 없습니다.", StatusCodes.Status404NotFound);
    if (visitor.Status != "Pending") return Bad("승인 대기 중인 신청이 아닙니다.", StatusCodes.Status409Conflict);
    visitor.Status = status;
    return Results.Ok(visitor);
}

Worker? ActiveWorker(int id) => store.Workers.FirstOrDefault(w => w.Id == id && w.IsActive);
Zone? FindZone(int id) => store.Zones.FirstOrDefault(z => z.Id == id);
static User Caller(HttpContext context) => (User)context.Items["user"]!;
static IResult Bad(string message, int status = StatusCodes.Status400BadRequest) => Results.Text(message, statusCode: status);
static IResult Fail(string message, int status) => Results.Json(new { Success = false, Message = message }, statusCode: status);

record LoginRequest(string? OrganizationCode, string? Username, string? Password);
record SignupRequest(string? OrganizationCode, string? Username, string? Password, string? Email, bool? AcceptedTerms);
record OrganizationSignupBody(string? OrganizationName, string? PreferredCode, string? ContactPersonName, string? AdminEmail,
    string? ContactPhone, string? PreferredAdminUsername, string? IndustryProfile, bool? AcceptedTerms);
record FindUsernameRequest(string? OrganizationCode, string? Email);
record ResetPasswordRequest(string? OrganizationCode, string? Username, string? Email);
record ChangePasswordRequest(string? CurrentPassword, string? NewPassword);
record BillingInfoRequest(string? BusinessRegistrationNumber, string? BillingEmail);
record ApproveRequest(int ApproverId);
