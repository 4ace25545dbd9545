/*
 * Content page that loads its XAML, then binds it to the view model passed in.
 */
using bLockPro_TELLENOR.ViewModels;

namespace bLockPro_TELLENOR.Views;

public partial class LoginPage : ContentPage
{
	public LoginPage(LoginPageViewModel loginPageViewModel)
	{
		InitializeComponent();

		BindingContext = loginPageViewModel;
	}
}
