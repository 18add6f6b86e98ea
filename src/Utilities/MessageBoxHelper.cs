/*
 * Static wrappers around MessageBox.Show that title every dialog with the application-name
 * resource and fix the icon to match the kind of message. Only ShowQuestion lets the caller choose
 * the buttons and returns the one pressed. The other three methods show a single OK button and
 * return nothing.
 */
using System.Windows;

namespace dorroTix.Utilities
{
  using dorroTix.Properties;

  public class MessageBoxHelper
  {
    #region Methods

    public static void ShowError(string description)
    {
      MessageBox.Show(description, Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static void ShowWarning(string description)
    {
      MessageBox.Show(description, Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    public static MessageBoxResult ShowQuestion(string description, MessageBoxButton buttons)
    {
      return MessageBox.Show(description, Resources.ApplicationName, buttons, MessageBoxImage.Question);
    }

    public static void ShowInformation(string description)
    {
      MessageBox.Show(description, Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    #endregion
  }
}
