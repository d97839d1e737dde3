/*
 * Runs the sign-in dialog and its side forms: login, user signup, organization signup, and
 * username lookup or password reset. The panel-switch handlers show one panel at a time, and every
 * route returns through LoginPanel. Each submit handler trims its inputs, checks the required
 * fields, posts to an endpoint through App.Api, and writes the outcome into that panel's status
 * text. Only a successful LoginAsync fills the LoggedIn properties and sets DialogResult to true,
 * so whoever opened the dialog should read those values only after it returns true.
 */
using System.Net.Http.Json;
using System.Windows;
using System.Windows.Input;
using ControlCenter.App.Models;

namespace ControlCenter.App;

public partial class LoginWindow : Window
{
    /// <summary>
    /// The LoggedIn properties stay null or false unless LoginAsync succeeds, for example when the
    /// user closes the window or every login attempt fails.
    /// </summary>
    public string? LoggedInUsername { get; private set; }
    public string? LoggedInRole { get; private set; }
    public string? LoggedInToken { get; private set; }
    public string? LoggedInOrganizationName { get; private set; }
    public string? LoggedInIndustryProfile { get; private set; }
    /// <summary>
    /// Copied straight from the login result; nothing in this window acts on it.
    /// </summary>
    public bool LoggedInMustChangePassword { get; private set; }

    public LoginWindow()
    {
        InitializeComponent();
    }

    private void ShowTerms_Click(object sender, RoutedEventArgs e)
    {
        // Setting Owner to this keeps the terms dialog above this window, and ShowDialog blocks
        // until the terms dialog closes.
        new TermsWindow { Owner = this }.ShowDialog();
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        // Closes without setting DialogResult, so ShowDialog returns false and no login data is
        // set.
        Close();
    }

    private void ShowSignupButton_Click(object sender, RoutedEventArgs e)
    {
        LoginPanel.Visibility = Visibility.Collapsed;
        SignupPanel.Visibility = Visibility.Visible;
    }

    private void BackToLoginButton_Click(object sender, RoutedEventArgs e)
    {
        SignupPanel.Visibility = Visibility.Collapsed;
        LoginPanel.Visibility = Visibility.Visible;
    }

    private void ShowOrgSignupButton_Click(object sender, RoutedEventArgs e)
    {
        LoginPanel.Visibility = Visibility.Collapsed;
        OrgSignupPanel.Visibility = Visibility.Visible;
    }

    private void BackToLoginFromOrgButton_Click(object sender, RoutedEventArgs e)
    {
        OrgSignupPanel.Visibility = Visibility.Collapsed;
        LoginPanel.Visibility = Visibility.Visible;
    }

    private void ShowFindAccountLink_Click(object sender, RoutedEventArgs e)
    {
        LoginPanel.Visibility = Visibility.Collapsed;
        FindAccountPanel.Visibility = Visibility.Visible;
    }

    private void BackToLoginFromFindButton_Click(object sender, RoutedEventArgs e)
    {
        FindAccountPanel.Visibility = Visibility.Collapsed;
        LoginPanel.Visibility = Visibility.Visible;
        // Clears the message so an earlier lookup result does not show the next time the panel
        // opens.
        FindAccountStatusText.Text = string.Empty;
    }

    private void FindUsernameTabButton_Click(object sender, RoutedEventArgs e)
    {
        FindUsernameSection.Visibility = Visibility.Visible;
        ResetPasswordSection.Visibility = Visibility.Collapsed;
        // Both sections share FindAccountStatusText, so switching tabs clears it to keep one
        // section's result from showing under the other.
        FindAccountStatusText.Text = string.Empty;
    }

    private void ResetPasswordTabButton_Click(object sender, RoutedEventArgs e)
    {
        FindUsernameSection.Visibility = Visibility.Collapsed;
        ResetPasswordSection.Visibility = Visibility.Visible;
        FindAccountStatusText.Text = string.Empty;
    }

    /// <summary>
    /// An exception escaping an async void handler would be raised on the UI dispatcher, so every
    /// failure from the request is caught below and shown as text.
    /// </summary>
    private async void FindUsernameSubmitButton_Click(object sender, RoutedEventArgs e)
    {
        var orgCode = FindUsernameOrgCodeBox.Text.Trim();
        var email = FindUsernameEmailBox.Text.Trim();

        if (string.IsNullOrWhiteSpace(orgCode) || string.IsNullOrWhiteSpace(email))
        {
            FindAccountStatusText.Text = "회사 코드와 이메일을 모두 입력하세요.";
            return;
        }

        try
        {
            var result = await App.Api.PostAsync<object, FindUsernameResult>(
                "/api/auth/find-username",
                new { organizationCode = orgCode, email });

            // There are three outcomes: success shows the masked username, a failure shows the
            // server's message, and a null result or a missing message falls back to the fixed
            // not-found text.
            FindAccountStatusText.Text = result is not null && result.Success
                ? $"회원님의 아이디: {result.MaskedUsername}"
                : (result?.Message ?? "아이디를 찾을 수 없습니다.");
        }
        catch (Exception ex)
        {
            // Covers transport and deserialization errors, shown with the exception's own message.
            FindAccountStatusText.Text = $"아이디 찾기 실패: {ex.Message}";
        }
    }

    private async void ResetPasswordSubmitButton_Click(object sender, RoutedEventArgs e)
    {
        var orgCode = ResetPasswordOrgCodeBox.Text.Trim();
        var username = ResetPasswordUsernameBox.Text.Trim();
        var email = ResetPasswordEmailBox.Text.Trim();

        if (string.IsNullOrWhiteSpace(orgCode) || string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(email))
        {
            FindAccountStatusText.Text = "회사 코드·아이디·이메일을 모두 입력하세요.";
            return;
        }

        try
        {
            var result = await App.Api.PostAsync<object, ResetPasswordResult>(
                "/api/auth/reset-password",
                new { organizationCode = orgCode, username, email });

            // On success the temporary password is displayed in the status text. The message tells
            // the user to change it after logging in.
            FindAccountStatusText.Text = result is not null && result.Success
                ? $"임시 비밀번호: {result.TemporaryPassword}\n로그인 후 반드시 비밀번호를 바꾸세요."
                : (result?.Message ?? "비밀번호를 재설정할 수 없습니다.");
        }
        catch (Exception ex)
        {
            FindAccountStatusText.Text = $"비밀번호 찾기 실패: {ex.Message}";
        }
    }

    /// <summary>
    /// Only the Enter key starts a login, through the same LoginAsync path as the button; other
    /// keys are ignored.
    /// </summary>
    private async void LoginPasswordBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            await LoginAsync();
        }
    }

    private async void LoginButton_Click(object sender, RoutedEventArgs e)
    {
        await LoginAsync();
    }

    private async Task LoginAsync()
    {
        var orgCode = LoginOrgCodeBox.Text.Trim();
        var username = LoginUsernameBox.Text.Trim();
        // Unlike the text fields, the password is not trimmed, so leading or trailing spaces are
        // sent as part of it.
        var password = LoginPasswordBox.Password;

        if (string.IsNullOrWhiteSpace(orgCode) || string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
        {
            LoginStatusText.Text = "회사 코드·아이디·비밀번호를 모두 입력하세요.";
            return;
        }

        try
        {
            var result = await App.Api.PostAsync<object, LoginResult>(
                "/api/auth/login",
                new { organizationCode = orgCode, username, password });

            // A null result, such as an empty response body, counts as a failed login.
            if (result is null || !result.Success)
            {
                LoginStatusText.Text = result?.Message ?? "로그인에 실패했습니다.";
                return;
            }

            // The username kept is the trimmed text the user typed, not a value returned by the
            // server.
            LoggedInUsername = username;
            LoggedInRole = result.Role;
            LoggedInToken = result.Token;
            LoggedInOrganizationName = result.OrganizationName;
            LoggedInIndustryProfile = result.IndustryProfile;
            LoggedInMustChangePassword = result.MustChangePassword;

            // Setting DialogResult to true makes ShowDialog return true. This works only when the
            // window was opened with ShowDialog.
            DialogResult = true;
            Close();
        }
        catch (Exception ex)
        {
            LoginStatusText.Text = $"로그인 실패: {ex.Message}";
        }
    }

    private async void SignupButton_Click(object sender, RoutedEventArgs e)
    {
        var orgCode = SignupOrgCodeBox.Text.Trim();
        var username = SignupUsernameBox.Text.Trim();
        var password = SignupPasswordBox.Password;
        var passwordConfirm = SignupPasswordConfirmBox.Password;
        // Email is optional. When it is blank it is sent as null instead of an empty string.
        var email = SignupEmailBox.Text.Trim();

        if (string.IsNullOrWhiteSpace(orgCode) || string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
        {
            SignupStatusText.Text = "회사 코드·아이디·비밀번호를 모두 입력하세요.";
            return;
        }

        // The checks run in order: required fields, then an exact password match, then terms
        // acceptance. The first one that fails sets the message and stops the handler.
        if (password != passwordConfirm)
        {
            SignupStatusText.Text = "비밀번호가 일치하지 않습니다.";
            return;
        }

        // IsChecked is a nullable bool, so a null (indeterminate) state also counts as not
        // accepted.
        if (SignupTermsCheckBox.IsChecked != true)
        {
            SignupStatusText.Text = "이용약관 및 개인정보처리방침에 동의해야 가입할 수 있습니다.";
            return;
        }

        try
        {
            // This non-generic PostAsync returns the raw response, so success is judged by the
            // HTTP status code rather than by a parsed result object.
            var response = await App.Api.PostAsync(
                "/api/auth/signup",
                new
                {
                    organizationCode = orgCode,
                    username,
                    password,
                    email = string.IsNullOrWhiteSpace(email) ? null : email,
                    acceptedTerms = true
                });

            if (!response.IsSuccessStatusCode)
            {
                // The raw response body is shown as-is after the failure prefix.
                var body = await response.Content.ReadAsStringAsync();
                SignupStatusText.Text = $"가입 신청 실패: {body}";
                return;
            }

            SignupStatusText.Text = "가입 신청되었습니다. 관리자 승인 후 로그인할 수 있습니다.";
            // On success only the user-specific boxes are cleared. The organization code stays
            // filled, and the terms checkbox stays checked.
            SignupUsernameBox.Clear();
            SignupPasswordBox.Clear();
            SignupPasswordConfirmBox.Clear();
            SignupEmailBox.Clear();
        }
        catch (Exception ex)
        {
            SignupStatusText.Text = $"가입 신청 실패: {ex.Message}";
        }
    }

    private async void OrgSignupButton_Click(object sender, RoutedEventArgs e)
    {
        var organizationName = OrgNameBox.Text.Trim();
        var preferredCode = OrgCodeBox.Text.Trim();
        var contactPersonName = OrgContactNameBox.Text.Trim();
        var adminEmail = OrgAdminEmailBox.Text.Trim();
        // Contact phone is the only optional field here and is sent as null when blank.
        var contactPhone = OrgContactPhoneBox.Text.Trim();
        var preferredAdminUsername = OrgAdminUsernameBox.Text.Trim();

        if (string.IsNullOrWhiteSpace(organizationName)
            || string.IsNullOrWhiteSpace(preferredCode)
            || string.IsNullOrWhiteSpace(contactPersonName)
            || string.IsNullOrWhiteSpace(adminEmail)
            || string.IsNullOrWhiteSpace(preferredAdminUsername))
        {
            OrgSignupStatusText.Text = "회사명·희망 코드·담당자명·이메일·희망 아이디는 필수입니다.";
            return;
        }

        if (OrgSignupTermsCheckBox.IsChecked != true)
        {
            OrgSignupStatusText.Text = "이용약관 및 개인정보처리방침에 동의해야 신청할 수 있습니다.";
            return;
        }

        try
        {
            // When the combo box text is blank, the industry profile falls back to "Cannabis".
            // Otherwise the combo's displayed or typed text is sent unchanged.
            var industryProfile = string.IsNullOrWhiteSpace(OrgIndustryProfileComboBox.Text)
                ? "Cannabis"
                : OrgIndustryProfileComboBox.Text;

            var response = await App.Api.PostAsync(
                "/api/organization-signup-requests",
                new
                {
                    organizationName,
                    preferredCode,
                    contactPersonName,
                    adminEmail,
                    contactPhone = string.IsNullOrWhiteSpace(contactPhone) ? null : contactPhone,
                    preferredAdminUsername,
                    industryProfile,
                    acceptedTerms = true
                });

            if (!response.IsSuccessStatusCode)
            {
                var body = await response.Content.ReadAsStringAsync();
                OrgSignupStatusText.Text = $"가입 신청 실패: {body}";
                return;
            }

            // All six text boxes are cleared after the request is accepted. The industry combo box
            // and the terms checkbox keep their values.
            OrgSignupStatusText.Text = "가입 신청이 접수되었습니다. 운영사 검토 후 이메일로 안내드립니다.";
            OrgNameBox.Clear();
            OrgCodeBox.Clear();
            OrgContactNameBox.Clear();
            OrgAdminEmailBox.Clear();
            OrgContactPhoneBox.Clear();
            OrgAdminUsernameBox.Clear();
        }
        catch (Exception ex)
        {
            OrgSignupStatusText.Text = $"가입 신청 실패: {ex.Message}";
        }
    }
}
