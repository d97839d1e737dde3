/*
 * Loads the subscription status from the server and shows it, and lets the user activate or renew
 * with a payment reference and save billing details. RefreshAsync fetches the status and hands it
 * to Render, on each Loaded event and again after a successful activation. Errors are shown as
 * text rather than thrown: ResultText for loading and activation, BillingResultText for billing
 * saves.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ControlCenter.App.Views;

public partial class SubscriptionView : UserControl
{
    public SubscriptionView()
    {
        InitializeComponent();
        // Loaded can fire again when the control re-enters the visual tree, so the status is
        // re-fetched each time.
        Loaded += async (_, _) => await RefreshAsync();
    }

    private async Task RefreshAsync()
    {
        try
        {
            var status = await App.Api.GetAsync<SubscriptionStatusResponse>("/api/subscription");
            if (status is null)
            {
                return;
            }
            Render(status);
        }
        catch (Exception ex)
        {
            ResultText.Text = $"구독 상태를 불러오지 못했습니다: {ex.Message}";
        }
    }

    private void Render(SubscriptionStatusResponse status)
    {
        // When IsUsable is false the badge reads subscription-required whatever the status is, and
        // unknown status strings fall to the same text.
        StatusBadgeText.Text = status.IsUsable
            ? status.SubscriptionStatus switch
            {
                "Active" => "✅ 구독 활성화됨",
                "Trial" => "🕐 무료 체험 중",
                _ => "⛔ 구독 필요",
            }
            : "⛔ 구독 필요";

        // This ignores IsUsable, so Trial with a TrialEndsAt date shows the end date even beside a
        // subscription-required badge, while Trial without a date gets the payment message.
        DetailText.Text = status.SubscriptionStatus switch
        {
            "Trial" when status.TrialEndsAt is { } trial => $"체험 종료일: {trial:yyyy-MM-dd} (KST 기준 서버시간)",
            "Active" when status.SubscriptionRenewsAt is { } renews => $"다음 갱신일: {renews:yyyy-MM-dd}",
            _ => "결제 확인 후 활성화가 필요합니다.",
        };

        // The total is the server's value, not computed here; N0 adds group separators, e.g. 3
        // seats at 10000 with a total of 30000 shows as 3 × 10,000 = 30,000.
        PriceText.Text = $"현재 계정 {status.SeatCount}개 × {status.PricePerSeatKrw:N0}원 = 월 {status.TotalMonthlyPriceKrw:N0}원";

        BusinessRegistrationNumberBox.Text = status.BusinessRegistrationNumber ?? string.Empty;
        BillingEmailBox.Text = status.BillingEmail ?? string.Empty;
    }

    private async void ActivateButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var response = await App.Api.PostAsync("/api/subscription/activate", new { PaymentReference = PaymentReferenceBox.Text.Trim() });
            if (!response.IsSuccessStatusCode)
            {
                ResultText.Text = $"처리 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }
            ResultText.Text = "구독이 활성화(갱신)되었습니다.";
            PaymentReferenceBox.Clear();
            // Reloading lets Render show the new status and renewal date.
            await RefreshAsync();
        }
        catch (Exception ex)
        {
            ResultText.Text = $"처리 실패: {ex.Message}";
        }
    }

    private async void SaveBillingInfoButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var response = await App.Api.PatchAsync(
                "/api/subscription/billing-info",
                new { BusinessRegistrationNumber = BusinessRegistrationNumberBox.Text.Trim(), BillingEmail = BillingEmailBox.Text.Trim() });
            if (!response.IsSuccessStatusCode)
            {
                BillingResultText.Text = $"저장 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }
            BillingResultText.Text = "청구 정보가 저장되었습니다.";
        }
        catch (Exception ex)
        {
            BillingResultText.Text = $"저장 실패: {ex.Message}";
        }
    }
}
