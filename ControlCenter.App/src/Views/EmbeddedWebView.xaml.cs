/*
 * Hosts a WebView2 browser that may only visit a set of hosts. On its first Loaded event it reads
 * StartUrl, AllowedHost and the comma-separated AdditionalAllowedHosts, creates a WebView2
 * environment in a per-user data folder, publishes it as SharedEnvironment, hooks the navigation
 * and new-window handlers, and navigates. Both handlers test URLs through WebViewHostFilter
 * against _allowedHosts, and allowed new windows open in a PopupWebViewWindow that gets the same
 * list. When the owning window closes, TearDown unhooks the handlers and disposes the browser
 * once. The properties are read only at that first load, so they must be set before it.
 */
using Microsoft.Web.WebView2.Core;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Wpf;

namespace ControlCenter.App.Views;

public partial class EmbeddedWebView : UserControl
{
    /// <summary>
    /// Keeps InitializeAsync to one run even if Loaded fires again, for example when the control is
    /// re-added to the tree.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Makes TearDown idempotent.
    /// </summary>
    private bool _tornDown;
    public string DisplayName { get; set; } = "외부 화면";
    public string? AllowedHost { get; set; }
    public string? AdditionalAllowedHosts { get; set; }
    public string? StartUrl { get; set; }
    private string[] _allowedHosts = Array.Empty<string>();
    // 팝업 창이 같은 환경(프로필)으로 만들어지도록 공유한다.
    internal static CoreWebView2Environment? SharedEnvironment { get; private set; }

    public EmbeddedWebView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            if (_initialized)
            {
                return;
            }
            // Set before the await, so a second Loaded arriving during initialisation returns at
            // once.
            _initialized = true;
            await InitializeAsync();

            // 창이 닫힐 때 WebView2를 명시적으로 해제한다.
            var window = Window.GetWindow(this);
            // If no window is found at load time, no close hook is registered and TearDown never
            // runs.
            if (window is not null)
            {
                window.Closed += (_, _) => TearDown();
            }
        };
    }

    private async Task InitializeAsync()
    {
        // Only the success path below makes WebView visible, so here only the message shows.
        if (string.IsNullOrWhiteSpace(StartUrl) || string.IsNullOrWhiteSpace(AllowedHost))
        {
            MessageText.Text = $"{DisplayName} URL이 아직 설정되지 않았습니다.\nappsettings.json의 WebViews 항목에 실제 주소를 입력하면 여기에 표시됩니다.";
            return;
        }

        // AdditionalAllowedHosts도 함께 허용한다. 쉼표로 구분해 여러 개 지정 가능.
        _allowedHosts = [AllowedHost, .. (AdditionalAllowedHosts ?? string.Empty)
            .Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)];

        try
        {
            var userData = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "MeltaRex", "ControlCenter.App", "WebView2");
            Directory.CreateDirectory(userData);

            var environment = await CoreWebView2Environment.CreateAsync(userDataFolder: userData);
            // Every control that initialises overwrites this, so the last one to do so wins.
            SharedEnvironment = environment;
            await WebView.EnsureCoreWebView2Async(environment);

            // A missing or unparsable setting yields false; only a value parsing as true enables
            // DevTools.
            var devToolsEnabled = bool.TryParse(App.Configuration["WebViews:EnableDevTools"], out var enabled) && enabled;
            WebView.CoreWebView2.Settings.AreDevToolsEnabled = devToolsEnabled;
            WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            // The handlers are hooked before Navigate, so the start URL itself goes through the
            // filter and is cancelled if its host is not allowed.
            WebView.CoreWebView2.NavigationStarting += OnNavigationStarting;
            WebView.CoreWebView2.NewWindowRequested += OnNewWindowRequested;
            WebView.CoreWebView2.Navigate(StartUrl);
            WebView.Visibility = Visibility.Visible;
            MessageText.Text = string.Empty;
        }
        catch (Exception ex)
        {
            MessageText.Text = $"{DisplayName}을(를) 불러오지 못했습니다: {ex.Message}\nWebView2 Runtime이 설치되어 있는지 확인하세요.";
        }
    }

    private void OnNavigationStarting(object? sender, CoreWebView2NavigationStartingEventArgs e)
    {
        // 허용된 호스트 안에서만 이동하도록 제한(그 외 주소는 차단).
        if (!IsAllowedHost(e.Uri))
        {
            // Cancelling stops only this navigation; the current page stays.
            e.Cancel = true;
        }
    }

    private void OnNewWindowRequested(object? sender, CoreWebView2NewWindowRequestedEventArgs e)
    {
        if (!IsAllowedHost(e.Uri))
        {
            // Handled without a NewWindow suppresses the popup entirely.
            e.Handled = true;
            return;
        }
        // 허용된 주소는 같은 허용 목록을 쓰는 팝업 창에서 연다.
        var deferral = e.GetDeferral();
        var popup = new PopupWebViewWindow(_allowedHosts, Window.GetWindow(this));
        popup.Show();
        // The continuation runs on the UI synchronization context because it touches the event
        // args and the popup window.
        popup.InitializeAsync().ContinueWith(task =>
        {
            // If popup initialization failed, no window opens and the empty popup closes.
            if (task.IsCompletedSuccessfully)
            {
                e.NewWindow = task.Result;
            }
            else
            {
                e.Handled = true;
                popup.Close();
            }
            // Completed on both branches; an uncompleted deferral would leave the request pending.
            deferral.Complete();
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private bool IsAllowedHost(string uriString)
    {
        return WebViewHostFilter.IsAllowed(_allowedHosts, uriString);
    }

    private void TearDown()
    {
        if (_tornDown)
        {
            return;
        }
        _tornDown = true;
        try
        {
            // CoreWebView2 is null when initialisation returned early or failed, so there are no
            // handlers to remove.
            if (WebView.CoreWebView2 is not null)
            {
                WebView.CoreWebView2.NavigationStarting -= OnNavigationStarting;
                WebView.CoreWebView2.NewWindowRequested -= OnNewWindowRequested;
            }
            WebView.Dispose();
        }
        catch (ObjectDisposedException)
        {
            // 이미 정리된 상태 — 무시한다.
        }
    }
}
