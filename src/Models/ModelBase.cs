/*
 * Supplies change notification to the models, whose setters call OnPropertyChanged to raise
 * PropertyChanged.
 */
using System.ComponentModel;

namespace dorroTix.Models
{
  public class ModelBase : INotifyPropertyChanged
  {

    #region INotifyPropertyChanged Interface

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
      // Copying the event to a local first stops a handler removed between the check and the call
      // from causing a null reference.
      var propertyChanged = PropertyChanged;
      if (propertyChanged != null)
        propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
