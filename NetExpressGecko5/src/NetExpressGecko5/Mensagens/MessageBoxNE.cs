namespace NetExpressGecko5.Mensagens
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A question with one confirming button: ShowDialog gives true when it is pressed.
    /// </summary>
    class MessageBoxNE : Window
    {
        public MessageBoxNE(string texto, string textoBotao)
        {
            Title = App.Messages.Title;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Button botao = new Button { Content = textoBotao, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right, IsDefault = true };
            botao.Click += (s, e) => DialogResult = true;
            StackPanel painel = new StackPanel { Margin = new Thickness(12) };
            painel.Children.Add(new TextBlock { Text = texto, Margin = new Thickness(8) });
            painel.Children.Add(botao);
            Content = painel;
        }
    }
}
