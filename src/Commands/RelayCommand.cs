/*
 * Wraps an execute delegate and an optional can-execute predicate as a WPF command. CanExecute is
 * true whenever no predicate was supplied. Re-query notices are not raised by the command itself:
 * subscribers are handed to CommandManager.RequerySuggested. Execute flags IsInProgress around the
 * delegate call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

namespace dorroTix.Commands
{
  public class RelayCommand : INotifyPropertyChanged, ICommand
  {
    #region Fields

    private readonly Predicate<object> m_canExecute;
    private readonly Action<object> m_execute;

    #endregion

    #region Properties

    #region Property: IsInProgress

    public bool IsInProgress { get; private set; }

    #endregion

    #endregion

    #region Constructors

    public RelayCommand(Action<object> execute)
      : this(execute,null)
    {
    }

    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
      // Only execute is required; a null canExecute means the command can always run.
      if (execute == null)
        throw new ArgumentNullException("execute");

      m_execute = execute;
      m_canExecute = canExecute;
    }

    #endregion

    #region Methods

    [DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
      return m_canExecute == null || m_canExecute(parameter);
    }

    public event EventHandler CanExecuteChanged
    {
      // Handlers join the global RequerySuggested event, so WPF re-evaluates CanExecute on its own
      // requery cycle rather than on a call from this class.
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public void Execute(object parameter)
    {
      // IsInProgress is cleared even when the delegate throws; no PropertyChanged is raised for it.
      IsInProgress = true;

      try
      {
        m_execute(parameter);
      }
      finally
      {
        IsInProgress = false;
      }
    }

    #endregion

    #region INotifyPropertyChanged implementation
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
      // Copying the event to a local first means a handler that unsubscribes between the null
      // check and the call cannot cause a null invocation.
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
