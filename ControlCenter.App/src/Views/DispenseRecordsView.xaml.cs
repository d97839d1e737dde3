/*
 * Records dispensing and prescription entries. On load it fills the zone and worker pickers and
 * the record list, the submit button validates the form and posts a record, and a checkbox
 * switches the list to records expiring within 30 days. RefreshListAsync throws on failure and
 * leaves catching to its callers, which report errors in StatusText.
 */
using System.Windows;
using System.Windows.Controls;
using ControlCenter.Domain.Entities;

namespace ControlCenter.App.Views;

public partial class DispenseRecordsView : UserControl
{
    public DispenseRecordsView()
    {
        InitializeComponent();
        // A failed request here is shown in the status text.
        Loaded += async (_, _) =>
        {
            try
            {
                // The calls run one after another; if the zones request fails, workers and the
                // list are not loaded either.
                ZoneComboBox.ItemsSource = await App.Api.GetAsync<List<Zone>>("/api/zones");
                WorkerComboBox.ItemsSource = await App.Api.GetAsync<List<Worker>>("/api/workers");
                await RefreshListAsync();
            }
            catch (Exception ex)
            {
                StatusText.Text = "조회 실패: " + ex.Message;
            }
        };
    }

    private async void SubmitButton_Click(object sender, RoutedEventArgs e)
    {
        // Required fields are checked before quantity, so an incomplete form gets the
        // required-fields message even when the quantity is also bad.
        if (ZoneComboBox.SelectedItem is not Zone zone ||
            WorkerComboBox.SelectedItem is not Worker worker ||
            string.IsNullOrWhiteSpace(ItemNameBox.Text) ||
            string.IsNullOrWhiteSpace(PrescriptionReferenceBox.Text) ||
            ExpiryDatePicker.SelectedDate is null)
        {
            StatusText.Text = "구역·조제자·의약품명·처방전 참조번호·유효기간을 모두 입력하세요.";
            return;
        }

        // Invariant culture with NumberStyles.Any: "1.5" gives 1.5 and "1,000.5" gives 1000.5,
        // while an empty box fails and shows the number message.
        if (!double.TryParse(QuantityBox.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double quantity))
        {
            StatusText.Text = "수량은 숫자여야 합니다.";
            return;
        }

        try
        {
            var response = await App.Api.PostAsync("/api/dispenserecords", new
            {
                ZoneId = zone.Id,
                WorkerId = worker.Id,
                ItemName = ItemNameBox.Text,
                Quantity = quantity,
                Unit = UnitBox.Text,
                PrescriptionReference = PrescriptionReferenceBox.Text,
                ExpiryDate = ExpiryDatePicker.SelectedDate.Value
            });

            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = "기록 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }

            StatusText.Text = "조제·처방 기록이 저장되었습니다.";
            // Unit and the zone and worker choices stay set, so several entries in a row can reuse
            // them.
            ItemNameBox.Clear();
            QuantityBox.Clear();
            PrescriptionReferenceBox.Clear();
            ExpiryDatePicker.SelectedDate = null;
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = "기록 실패: " + ex.Message;
        }
    }

    private async void ExpiringSoonCheckBox_Changed(object sender, RoutedEventArgs e)
    {
        try
        {
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = "조회 실패: " + ex.Message;
        }
    }

    private async Task RefreshListAsync()
    {
        // IsChecked is a nullable bool, and only true applies the 30-day filter.
        string url = ExpiringSoonCheckBox.IsChecked == true
            ? "/api/dispenserecords?expiringWithinDays=30"
            : "/api/dispenserecords";
        RecordsListView.ItemsSource = await App.Api.GetAsync<List<DispenseRecord>>(url);
    }
}
