/*
 * Sets the window title from the organization name and industry subtitle held by App, then fills
 * one tab with an EmbeddedWebView built from configuration.
 */
using System.Windows;
using ControlCenter.App.Views;

namespace ControlCenter.App;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        Title = $"{App.CurrentOrganizationName} {App.IndustrySubtitle}";

        // 웹 화면의 이름·주소·허용 호스트는 appsettings.json의 WebViews 항목에서 읽는다.
        var settings = App.Configuration.GetSection("WebViews");
        var webView = new EmbeddedWebView
        {
            DisplayName = settings["DisplayName"] ?? "외부 화면",
            StartUrl = settings["StartUrl"],
            AllowedHost = settings["AllowedHost"],
            AdditionalAllowedHosts = settings["AdditionalAllowedHosts"]
        };
        // The tab header takes the view's DisplayName, which was set above from configuration or
        // the fallback name.
        WebViewTab.Header = webView.DisplayName;
        WebViewTab.Content = webView;
    }
}
