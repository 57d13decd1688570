/*
 * Asks the user to name a security that is not in Source\Security.xml. Each template button copies
 * its own caption into the name box, and OK closes the dialog with DialogResult true.
 */
using System.Windows;

using Ecng.Xaml;

using StockSharp.Algo;
using StockSharp.Algo.Candles;
using StockSharp.Algo.Storages;
using StockSharp.BusinessEntities;
using StockSharp.Messages;
using System.Windows.Controls;

namespace BinDataLoader
{
	/// <summary>
	/// Логика взаимодействия для SecurityNameWindow.xaml
	/// </summary>
	public partial class SecurityNameWindow : Window
	{
		public SecurityNameWindow()
		{
			InitializeComponent();

			WarningGroupBox.Content = "This security is not added to Source\\Security.xml. Set the security name.";
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult to true lets the ShowDialog caller tell OK apart from closing
			// the window another way.
			DialogResult = true;
			Close();
		}

		private void OrdinarySharesTemplateButton_Click(object sender, RoutedEventArgs e)
		{
			// The template text is the button's caption as set in the XAML.
			SecurityNameTextBox.Text = OrdinarySharesTemplateButton.Content.ToString();
		}

		private void PreferredSharesTemplateButton_Click(object sender, RoutedEventArgs e)
		{
			SecurityNameTextBox.Text = PreferredSharesTemplateButton.Content.ToString();
		}

		private void FuturesContractTemplateButton_Click(object sender, RoutedEventArgs e)
		{
			SecurityNameTextBox.Text = FuturesContractTemplateButton.Content.ToString();
		}



	}
}
