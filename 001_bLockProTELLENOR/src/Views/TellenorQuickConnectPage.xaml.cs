using bLockShared.ViewModels;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core.Extensions;
using System.ComponentModel;

namespace bLockPro_TELLENOR.Views;

/// <summary>
/// Quick connect view.
/// </summary>
public partial class TellenorQuickConnectPage : ContentPage
{
    /// <inheritdoc/>
    public TellenorQuickConnectPage(QuickConnectPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Each lock in range is shown as a tile, which finds the view model's OpenCommand.
        QuickView.ItemTemplate = new DataTemplate(() => new TellenorLockTile(viewModel));
        this.ApplySafeAreaEdgeToScrollables();
    }

    /// <summary>
    /// Navigates to the selected lock-details.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Event arguments.</param>
    private async void QuickView_ItemSelected(object? sender, SelectionChangedEventArgs e)
    {
        // The selected item is passed to ShowDetailsCommand as is, including null when the
        // selection is cleared; it is cleared once the details are shown, so the tile can be selected again.
        if (sender is CollectionView collectionView && collectionView.BindingContext is QuickConnectPageViewModel viewModel)
        {
            await viewModel.ShowDetailsCommand.ExecuteAsync(collectionView.SelectedItem);
            collectionView.SelectedItem = null;
        }
    }

    private void QuickViewRefresh_Refreshing(object sender, EventArgs e)
    {
        // Runs only while the view is still refreshing and its binding context is the page's view
        // model; it passes the page itself as the command parameter.
        if (sender is RefreshView view && view is { IsRefreshing: true, BindingContext: QuickConnectPageViewModel viewModel })
            viewModel.RefreshCommand.Execute(this);
    }

    /// <summary>Internal.</summary>
    private void OnQuickViewRefreshingChanged(object sender, PropertyChangedEventArgs e)
    {
        // Reacts only when IsRefreshing turns false and writes false back, so the refresh spinner
        // ends up stopped.
        if (e.PropertyName == "IsRefreshing" && sender is RefreshView { IsRefreshing: false } quickViewRefresh)
        {
            quickViewRefresh.IsRefreshing = false;
        }
    }
}
