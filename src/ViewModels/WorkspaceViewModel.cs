using System;
using System.Windows.Input;
using dorroTix.Commands;

namespace dorroTix.ViewModels
{
    /// <summary>
    /// This ViewModel has its own controls and data.
    /// </summary>
    public abstract class WorkspaceViewModel : ViewModelBase
    {
        /// <summary>
        /// The command is created on the first read of CloseCommand and then reused, so every
        /// binding shares one instance.
        /// </summary>
        RelayCommand m_closeCommand;

        #region Close Command

        /// <summary>
        /// Returns the command that, when invoked, attempts
        /// to remove this ViewModel workspace from the user interface.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (m_closeCommand == null)
                    m_closeCommand = new RelayCommand(
                        param => this.OnRequestClose(),
                        param => this.CanClose()
                        );

                return m_closeCommand;
            }
        }

        /// <summary>
        /// Called when CloseCommand is executed to determine if the window can close
        /// </summary>
        protected virtual bool CanClose()
        {
            // m_canClose is private and never reassigned, so this always returns true here.
            // Subclasses override CanClose to block closing.
            return m_canClose;
        }

        bool m_canClose = true;
        #endregion

        /// <summary>
        /// Occurs when this workspace window should be closed in the user interface.
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Override to respond to requests by the user to close this workspace.  
        /// </summary>
        protected virtual void OnRequestClose()
        {
            // The handler is copied to a local for the same reason as in OnPropertyChanged. With
            // no subscribers, the close request does nothing.
            EventHandler handler = this.RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
