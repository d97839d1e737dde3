/*
 * Shows the subscription status, with the trial end date when the status has one, and lets an
 * admin post a trimmed payment reference to the activation endpoint, while members only see a
 * notice. SubscriptionActivated stays false when the window is closed with the close button.
 */
using System.Windows;

namespace ControlCenter.App;

// 구독·체험이 끝났을 때 메인 화면 대신 뜬다. 서버가 활성화를 받아들일 때만 SubscriptionActivated가 선다.
public partial class SubscriptionRequiredWindow : Window
{
    public bool SubscriptionActivated { get; private set; }

    public SubscriptionRequiredWindow(SubscriptionStatusResponse status, bool isAdmin)
    {
        InitializeComponent();
        ReasonText.Text = status.TrialEndsAt is { } trial
            ? $"구독 상태: {status.SubscriptionStatus} · 체험 종료일: {trial:yyyy-MM-dd}"
            : $"구독 상태: {status.SubscriptionStatus}";
        // 결제 확인은 관리자만 요청할 수 있다.
        AdminPanel.Visibility = isAdmin ? Visibility.Visible : Visibility.Collapsed;
        MemberText.Visibility = isAdmin ? Visibility.Collapsed : Visibility.Visible;
    }

    private async void ActivateButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var response = await App.Api.PostAsync("/api/subscription/activate", new { PaymentReference = PaymentReferenceBox.Text.Trim() });
            // On a non-success status the server's body is shown and the window stays open for
            // another try.
            if (!response.IsSuccessStatusCode)
            {
                ResultText.Text = $"처리 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }
            SubscriptionActivated = true;
            Close();
        }
        catch (Exception ex)
        {
            // Catching here keeps a failed request from escaping the async void handler.
            ResultText.Text = $"처리 실패: {ex.Message}";
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
