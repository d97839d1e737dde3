/*
 * Checks two pieces of app-side logic without a server: the manual search behind the help chatbot,
 * and the host filter that decides which URLs the web view may open.
 */
using ControlCenter.App.Help;
using ControlCenter.App.Views;

namespace ControlCenter.Tests;

public class ManualServiceTests
{
    private readonly ManualService _manual = new();

    [Theory]
    [InlineData("폐기 어떻게 해요?", "폐기 기록과 승인, 증빙, 검증")]
    [InlineData("회사 코드가 뭔가요?", "회사 코드와 로그인")]
    public void ChatbotExamples_FindTheirSections(string question, string title)
    {
        Assert.Equal(title, _manual.Search(question).First().Title);
    }

    [Fact]
    public void QueryWithoutATwoCharacterToken_FindsNothing()
    {
        // Every token here is shorter than two characters, so nothing can match and the result is
        // empty.
        Assert.Empty(_manual.Search("a b ? 폐"));
    }

    [Fact]
    public void TopN_CapsTheAnswer()
    {
        Assert.Single(_manual.Search("회사 코드 비밀번호", 1));
        Assert.Equal(3, _manual.Search("회사 코드 비밀번호", 3).Count);
    }
}

public class WebViewHostFilterTests
{
    private static readonly string[] Hosts = ["example.com"];

    [Theory]
    [InlineData("https://example.com/page", true)]
    [InlineData("http://EXAMPLE.com", true)]
    [InlineData("https://app.example.com/", true)]
    [InlineData("https://notexample.com/", false)]
    [InlineData("file://example.com/c$/secret.txt", false)]
    [InlineData("/relative/path", false)]
    public void OnlyHttpUrlsOnAnAllowedHostOrSubdomainPass(string url, bool expected)
    {
        // Hosts match regardless of case and include subdomains, but only for http and https. A
        // look-alike suffix, a file URL and a relative path are all refused.
        Assert.Equal(expected, WebViewHostFilter.IsAllowed(Hosts, url));
    }

    [Fact]
    public void EmptyHostListAllowsNothing()
    {
        Assert.False(WebViewHostFilter.IsAllowed([], "https://example.com/"));
    }
}
