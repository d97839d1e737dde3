using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace ControlCenter.App.Services;

/// <summary>
/// 관제 서버 HTTP API 클라이언트. 본문은 System.Net.Http.Json 기본값(camelCase)의 JSON이다.
/// </summary>
public class ApiClient
{
    private readonly HttpClient _http;

    public ApiClient(string baseUrl)
    {
        _http = new HttpClient { BaseAddress = new Uri(baseUrl) };
    }

    // 이후 모든 호출에 붙는 Bearer 토큰. null이나 빈 값이면 뗀다.
    public void SetAuthToken(string? token)
    {
        _http.DefaultRequestHeaders.Authorization =
            string.IsNullOrWhiteSpace(token) ? null : new AuthenticationHeaderValue("Bearer", token);
    }

    // 실패 상태면 서버가 보낸 본문을 메시지로 예외를 던진다.
    public async Task<T?> GetAsync<T>(string path)
    {
        using var response = await _http.GetAsync(path);
        if (!response.IsSuccessStatusCode)
        {
            var body = await response.Content.ReadAsStringAsync();
            throw new HttpRequestException(
                string.IsNullOrWhiteSpace(body) ? $"{(int)response.StatusCode} {response.ReasonPhrase}" : body,
                null, response.StatusCode);
        }
        return await response.Content.ReadFromJsonAsync<T>();
    }

    // 실패 상태여도 응답 본문을 읽어 돌려준다(로그인 실패 메시지 등).
    public async Task<TRes?> PostAsync<TReq, TRes>(string path, TReq body)
    {
        using var response = await _http.PostAsJsonAsync(path, body);
        return await response.Content.ReadFromJsonAsync<TRes>();
    }

    public Task<HttpResponseMessage> PostAsync(string path, object body)
        => _http.PostAsJsonAsync(path, body);

    public Task<HttpResponseMessage> PatchAsync(string path, object? body = null)
        => _http.PatchAsync(path, body is null ? null : JsonContent.Create(body));

    // 파일을 multipart/form-data의 "file" 항목으로 올린다.
    public async Task<HttpResponseMessage> UploadFileAsync(string path, string filePath)
    {
        await using var stream = File.OpenRead(filePath);
        using var content = new MultipartFormDataContent
        {
            { new StreamContent(stream), "file", Path.GetFileName(filePath) }
        };
        return await _http.PostAsync(path, content);
    }
}
