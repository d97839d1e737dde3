using System.Windows;
using ControlCenter.App.Views;
using Microsoft.Web.WebView2.Core;

namespace ControlCenter.App;

// 내장 웹 화면이 연 새 창. 여는 화면과 같은 허용 호스트 목록으로 이동·새 창을 거른다.
public partial class PopupWebViewWindow : Window
{
    private readonly string[] _allowedHosts;

    public PopupWebViewWindow(string[] allowedHosts, Window? owner)
    {
        InitializeComponent();
        _allowedHosts = allowedHosts;
        Owner = owner;
        Closed += (_, _) => WebView.Dispose();
    }

    // NewWindow로 넘길 CoreWebView2 — 여는 화면과 같은 WebView2 환경(프로필)이어야 한다.
    public async Task<CoreWebView2> InitializeAsync()
    {
        await WebView.EnsureCoreWebView2Async(EmbeddedWebView.SharedEnvironment);
        var core = WebView.CoreWebView2;
        core.Settings.AreDefaultContextMenusEnabled = false;
        core.NavigationStarting += (_, e) => e.Cancel = !WebViewHostFilter.IsAllowed(_allowedHosts, e.Uri);
        core.NewWindowRequested += (_, e) =>
        {
            // 팝업 안의 새 창은 허용된 주소만 이 창에서 연다.
            e.Handled = true;
            if (WebViewHostFilter.IsAllowed(_allowedHosts, e.Uri))
            {
                core.Navigate(e.Uri);
            }
        };
        core.DocumentTitleChanged += (_, _) => Title = core.DocumentTitle;
        return core;
    }
}
