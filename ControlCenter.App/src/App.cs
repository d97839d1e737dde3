/*
 * Runs the application's startup sequence. It reads appsettings.json from the executable's folder
 * and builds the shared ApiClient, then shows the login dialog modally and copies its results into
 * static properties that act as app-wide session state. Entry to the main window is gated in
 * order: a forced password change if one is flagged, then a subscription check. Declining any of
 * these dialogs calls Shutdown and returns before MainWindow is created.
 */
using System.Windows;
using Microsoft.Extensions.Configuration;

namespace ControlCenter.App;

using ControlCenter.App.Models;
using ControlCenter.App.Services;
public partial class App : Application
{
    public static ApiClient Api { get; private set; } = null!;
    public static IConfiguration Configuration { get; private set; } = null!;
    public static string CurrentUsername { get; private set; } = string.Empty;
    public static string CurrentRole { get; private set; } = string.Empty;
    public static string CurrentOrganizationName { get; private set; } = string.Empty;
    /// <summary>
    /// The "Cannabis" default matches the first case of IndustrySubtitle, and startup falls back to
    /// the same value when login returns a blank profile.
    /// </summary>
    public static string CurrentIndustryProfile { get; private set; } = "Cannabis";

    /// <summary>
    /// Maps the profile to a Korean subtitle, e.g. "RadioactiveIsotope" gives the radioisotope
    /// compliance label; any unlisted value falls to the generic regulated-substance label.
    /// </summary>
    public static string IndustrySubtitle => CurrentIndustryProfile switch
    {
        "Cannabis" => "통합관제시스템",
        "PrecursorChemical" => "전구물질 컴플라이언스",
        "RadioactiveIsotope" => "방사성동위원소 컴플라이언스",
        "HazardousChemical" => "위험화학물질 컴플라이언스",
        _ => "규제물질 컴플라이언스"
    };

    /// <summary>
    /// This is an async void override, so the awaited subscription call resumes on the UI thread
    /// and every exit path must call Shutdown itself.
    /// </summary>
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        Configuration = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: false)
            .Build();

        // A missing Api:BaseUrl throws here, ending startup before any window opens.
        Api = new ApiClient(Configuration["Api:BaseUrl"]
            ?? throw new InvalidOperationException("appsettings.json에 Api:BaseUrl 설정이 없습니다."));

        var loginWindow = new LoginWindow();
        // ShowDialog returns bool?, so both null and false count as a failed login.
        if (loginWindow.ShowDialog() != true)
        {
            Shutdown();
            return;
        }

        CurrentUsername = loginWindow.LoggedInUsername;
        CurrentRole = loginWindow.LoggedInRole;
        CurrentOrganizationName = loginWindow.LoggedInOrganizationName ?? string.Empty;
        // A null, empty or whitespace profile becomes "Cannabis".
        CurrentIndustryProfile = string.IsNullOrWhiteSpace(loginWindow.LoggedInIndustryProfile) ? "Cannabis" : loginWindow.LoggedInIndustryProfile!;
        // The token is applied before the password-change and subscription requests that follow
        // through Api.
        Api.SetAuthToken(loginWindow.LoggedInToken);

        // 첫 로그인 / 임시 비밀번호 → 반드시 변경 후 진행
        if (loginWindow.LoggedInMustChangePassword)
        {
            var changeWindow = new ChangePasswordRequiredWindow();
            changeWindow.ShowDialog();
            if (!changeWindow.PasswordChanged)
            {
                Shutdown();
                return;
            }
        }

        // 구독/체험 종료 시 구독 화면을 띄운다.
        // 구독 완료되면(SubscriptionActivated) 메인 화면으로 진입, 아니면 종료.
        try
        {
            var sub = await Api.GetAsync<SubscriptionStatusResponse>("/api/subscription");
            // A null response is treated as usable, so the user goes straight on to the main
            // window.
            if (sub is not null && !sub.IsUsable)
            {
                // The admin flag is an exact, case-sensitive match on "Admin".
                var subWindow = new SubscriptionRequiredWindow(sub, isAdmin: CurrentRole == "Admin");
                subWindow.ShowDialog();
                if (!subWindow.SubscriptionActivated)
                {
                    Shutdown();
                    return;
                }
            }
        }
        catch
        {
            // 구독 확인 실패 시 진입 허용
        }

        var mainWindow = new MainWindow();
        // Closing the main window ends the whole application.
        mainWindow.Closed += (_, _) => Shutdown();
        mainWindow.Show();
    }
}
