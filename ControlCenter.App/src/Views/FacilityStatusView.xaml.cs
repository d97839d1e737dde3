/*
 * Lets the user pick a zone and a sensor type, post one numeric reading, and see the list of
 * latest readings. Every request goes through App.Api, and failures are written to StatusText
 * rather than thrown.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Windows;
using System.Windows.Controls;

namespace ControlCenter.App.Views;

public partial class FacilityStatusView : UserControl
{
    public FacilityStatusView()
    {
        InitializeComponent();
        // Runs on each Loaded event, so the zone list and the latest readings are fetched again
        // whenever the control is reloaded.
        Loaded += async (_, _) =>
        {
            // A failed zones request is shown in the status text; the latest list still loads.
            try
            {
                ZoneComboBox.ItemsSource = await App.Api.GetAsync<List<ControlCenter.Domain.Entities.Zone>>("/api/zones");
            }
            catch (Exception ex) { StatusText.Text = "조회 실패: " + ex.Message; }
            await RefreshLatestAsync();
        };
    }

    private async void SubmitButton_Click(object sender, RoutedEventArgs e)
    {
        // The sensor type is the string Content of the selected ComboBoxItem. The value is parsed
        // with the invariant culture, so "12.5" gives 12.5 on any system locale.
        if (ZoneComboBox.SelectedItem is not ControlCenter.Domain.Entities.Zone zone ||
            (SensorTypeComboBox.SelectedItem as ComboBoxItem)?.Content is not string sensorType ||
            !double.TryParse(ValueBox.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
        {
            StatusText.Text = "구역·센서 종류를 선택하고 값을 숫자로 입력하세요.";
            return;
        }
        try
        {
            // Sent as JSON with the keys zoneId, sensorType, value and unit; the unit is passed
            // exactly as typed.
            var response = await App.Api.PostAsync("/api/sensorreadings", new { zoneId = zone.Id, sensorType, value, unit = UnitBox.Text });
            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = "입력 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }
            StatusText.Text = "입력되었습니다.";
            // The value is cleared only on success, so rejected input stays for correction.
            ValueBox.Clear();
            await RefreshLatestAsync();
        }
        catch (Exception ex) { StatusText.Text = "입력 실패: " + ex.Message; }
    }

    private async Task RefreshLatestAsync()
    {
        try
        {
            // On failure, the previous ItemsSource stays in place.
            LatestListView.ItemsSource = await App.Api.GetAsync<List<LatestSensorReading>>("/api/sensorreadings/latest");
        }
        catch (Exception ex) { StatusText.Text = "조회 실패: " + ex.Message; }
    }
}
