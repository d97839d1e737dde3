/*
 * Lists facility summaries and adds new facilities. Loaded and the refresh button both call
 * RefreshAsync, which replaces the items with the server's summary list and reports its own
 * errors. Add checks name and code, picks a category and, only for the "헴프재배시설" category, a
 * cultivation environment, then posts them, clears the text boxes and refreshes. The category
 * box's selection handler enables the environment box only for that same category.
 */
using System.Net.Http.Json;
using System.Windows;
using System.Windows.Controls;
using ControlCenter.Domain.Entities;

namespace ControlCenter.App.Views;

public partial class FacilityDashboardView : UserControl
{
    /// <summary>
    /// Body for POST /api/facilities; Address is sent even when empty.
    /// </summary>
    private record CreateRequest(string Name, string Code, string? Address, string? FacilityType, string? CultivationEnvironment);

    public FacilityDashboardView()
    {
        InitializeComponent();
        Loaded += async (_, _) => await RefreshAsync();
    }

    private async void RefreshButton_Click(object sender, RoutedEventArgs e) => await RefreshAsync();

    private void FacilityCategoryComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectionChanged can fire while InitializeComponent is still building the tree, before
        // this field is assigned.
        if (CultivationEnvironmentComboBox is null)
        {
            return;
        }

        // The selected item is compared to a literal, so the category wording in the XAML items must
        // match it exactly. Text still holds the previous selection while this event runs.
        CultivationEnvironmentComboBox.IsEnabled =
            (FacilityCategoryComboBox.SelectedItem as ComboBoxItem)?.Content as string == "헴프재배시설";
    }

    private async void AddButton_Click(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(NameBox.Text) || string.IsNullOrWhiteSpace(CodeBox.Text))
        {
            StatusText.Text = "시설명과 시설코드는 필수입니다.";
            return;
        }
        // A blank category falls back to "헴프재배시설", so with nothing selected the environment is
        // still read from its box.
        var category = string.IsNullOrWhiteSpace(FacilityCategoryComboBox.Text)
            ? "헴프재배시설"
            : FacilityCategoryComboBox.Text;
        // Any other category sends a null environment even if the box still shows a choice; it is
        // also null when nothing is selected.
        var environment = category == "헴프재배시설"
            ? (CultivationEnvironmentComboBox.SelectedItem as ComboBoxItem)?.Content as string
            : null;
        try
        {
            var response = await App.Api.PostAsync("/api/facilities",
                new CreateRequest(NameBox.Text, CodeBox.Text, AddressBox.Text, category, environment));
            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = "추가 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }
            StatusText.Text = "시설이 추가되었습니다.";
            // The category and environment selections are kept for the next entry.
            NameBox.Clear();
            CodeBox.Clear();
            AddressBox.Clear();
            await RefreshAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = "추가 실패: " + ex.Message;
        }
    }

    private async Task RefreshAsync()
    {
        try
        {
            // RefreshAsync catches its own errors, so a failed refresh after an add replaces the
            // success message with the lookup failure.
            FacilitiesItemsControl.ItemsSource = await App.Api.GetAsync<List<FacilitySummary>>("/api/facilities/summary");
        }
        catch (Exception ex)
        {
            StatusText.Text = "조회 실패: " + ex.Message;
        }
    }
}
