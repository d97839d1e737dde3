/*
 * Drives the app's ApiClient over real HTTP against the server hosted in-process, covering login,
 * bearer-token authorization, how failures reach the caller, request bodies on POST and PATCH, and
 * file upload. One Server instance is shared by every test in the class through the class fixture,
 * so records created by one test stay visible to the others. Tests that create a disposal
 * therefore read the new id back as the last entry of the listing. Each test builds its own
 * client, either anonymous or signed in through LoggedInAsync.
 */
using System.Net;
using System.Net.Http;
using ControlCenter.App.Models;
using ControlCenter.App.Services;
using ControlCenter.Domain.Entities;
using Microsoft.AspNetCore.Mvc.Testing;

namespace ControlCenter.Tests;

// The app's ApiClient against the server stand-in, started on 127.0.0.1 inside the test run.
public class ApiClientTests(ApiClientTests.Server server) : IClassFixture<ApiClientTests.Server>
{
    /// <summary>
    /// Hosts Program on a real socket instead of the in-memory test server, so ApiClient, which
    /// takes only a base address string, can reach it.
    /// </summary>
    public class Server : WebApplicationFactory<Program>
    {
        public Server()
        {
            // Port 0 lets the operating system pick a free port, and the bound address ends up in
            // ClientOptions.BaseAddress.
            UseKestrel(0);
            // Starting in the constructor binds the address before any test calls NewClient.
            StartServer();
        }

        public ApiClient NewClient() => new(ClientOptions.BaseAddress.ToString());
    }

    /// <summary>
    /// Signs in with the seeded admin account and stores the returned token on the client, so later
    /// calls on that client are authorized.
    /// </summary>
    private async Task<ApiClient> LoggedInAsync()
    {
        var api = server.NewClient();
        var login = await api.PostAsync<object, LoginResult>("/api/auth/login",
            new { organizationCode = "grn001", username = "admin", password = "admin1234" });
        api.SetAuthToken(login!.Token);
        return api;
    }

    [Fact]
    public async Task Login_GivesTokenAndRole_WrongPasswordGivesTheServersMessage()
    {
        var api = server.NewClient();

        // The padded lowercase code and the uppercase one name the same organization, so the
        // server trims and ignores case. A wrong password comes back as a LoginResult with Success
        // false and the server's message, not as an exception.
        var ok = await api.PostAsync<object, LoginResult>("/api/auth/login",
            new { organizationCode = " grn001 ", username = "admin", password = "admin1234" });
        var wrong = await api.PostAsync<object, LoginResult>("/api/auth/login",
            new { organizationCode = "GRN001", username = "admin", password = "nope" });

        Assert.True(ok!.Success);
        Assert.False(string.IsNullOrEmpty(ok.Token));
        Assert.Equal(("Admin", "그린팜"), (ok.Role, ok.OrganizationName));
        Assert.False(wrong!.Success);
        Assert.Equal("회사 코드, 아이디 또는 비밀번호가 올바르지 않습니다.", wrong.Message);
    }

    [Fact]
    public async Task SetAuthToken_AuthorizesLaterCalls()
    {
        var anonymous = server.NewClient();
        var signedIn = await LoggedInAsync();

        // Typed GetAsync throws HttpRequestException carrying the status code when the server
        // refuses the call.
        var denied = await Assert.ThrowsAsync<HttpRequestException>(() => anonymous.GetAsync<List<Zone>>("/api/zones"));
        var zones = await signedIn.GetAsync<List<Zone>>("/api/zones");

        Assert.Equal(HttpStatusCode.Unauthorized, denied.StatusCode);
        Assert.Equal(["재배실 A", "보관실"], zones!.Select(z => z.Name));
    }

    [Fact]
    public async Task FailureStatusesAndMessagesAreHandedBack()
    {
        var api = await LoggedInAsync();

        // The untyped PostAsync and PatchAsync return the raw response without throwing, so the
        // caller reads the status and body itself. Both PatchAsync forms, with and without a body,
        // are checked.
        using var post = await api.PostAsync("/api/facilities", new { Name = "", Code = "F99" });
        using var patch = await api.PatchAsync("/api/visitors/999/approve");
        using var patchWithBody = await api.PatchAsync("/api/disposals/999/approve", new { ApproverId = 1 });
        // The typed GetAsync throws instead, and the exception message is the server's response
        // text.
        var get = await Assert.ThrowsAsync<HttpRequestException>(() => api.GetAsync<object>("/api/communityposts/999"));

        Assert.Equal(HttpStatusCode.BadRequest, post.StatusCode);
        Assert.Equal("시설명과 시설코드는 필수입니다.", await post.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, patch.StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, patchWithBody.StatusCode);
        Assert.Equal("게시글을 찾을 수 없습니다.", get.Message);
    }

    [Fact]
    public async Task PostAndPatchBodiesReachTheServer()
    {
        var api = await LoggedInAsync();

        using var created = await api.PostAsync("/api/disposals",
            new { ZoneId = 1, CreatorId = 1, Description = "불량 개체", Quantity = 2.5, Unit = "g", Source = "ControlCenter.App" });
        // This relies on the listing ending with the record just created.
        var id = (await api.GetAsync<List<DisposalRecord>>("/api/disposals"))!.Last().Id;
        using var approved = await api.PatchAsync($"/api/disposals/{id}/approve", new { ApproverId = 2 });
        var record = (await api.GetAsync<List<DisposalRecord>>("/api/disposals"))!.Single(d => d.Id == id);

        Assert.Equal(HttpStatusCode.Created, created.StatusCode);
        Assert.Equal(HttpStatusCode.OK, approved.StatusCode);
        // The value 2.5 checks that a fractional quantity survives the round trip, and ApproverId
        // 2 checks that the PATCH body was read.
        Assert.Equal(("불량 개체", 2.5, "Approved", 2), (record.Description, record.Quantity, record.Status, record.ApproverId));
    }

    [Fact]
    public async Task UploadFileAsync_DeliversTheFile()
    {
        var api = await LoggedInAsync();
        using var created = await api.PostAsync("/api/disposals",
            new { ZoneId = 2, CreatorId = 1, Description = "증빙 대상", Quantity = 1, Unit = "g" });
        var id = (await api.GetAsync<List<DisposalRecord>>("/api/disposals"))!.Last().Id;
        // A GUID in the name keeps runs from colliding. Three bytes are enough because only the
        // stored file name is compared.
        var path = Path.Combine(Path.GetTempPath(), $"evidence-{Guid.NewGuid():N}.png");
        await File.WriteAllBytesAsync(path, [1, 2, 3]);

        using var response = await api.UploadFileAsync($"/api/disposals/{id}/evidence", path);
        var record = (await api.GetAsync<List<DisposalRecord>>("/api/disposals"))!.Single(d => d.Id == id);
        // The file is removed only after the upload has finished and the record has been read
        // back.
        File.Delete(path);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal([Path.GetFileName(path)], record.EvidenceFileNames);
    }
}
