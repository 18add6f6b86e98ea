using System;
using System.ComponentModel;

namespace dorroTix.ViewModels
{
    /// <summary>
    /// Base class for all ViewModel classes in the application.
    /// It provides support for property change notifications
    /// and has a DisplayName property.  This class is abstract.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Debugging Aides

        /// <summary>
        /// Returns the user-friendly name of this object.
        /// Child classes can set this property to a new value,
        /// or override it to determine the value on-demand.
        /// </summary>
        public virtual string DisplayName { get; set; }

        /// <summary>
        /// Returns whether an invalid property name should cause an exception.
        /// Child classes can override this property.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName
        {
            get { return false; }
        }

        #endregion // Debugging Aides

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Because the delegate is copied to a local first, a handler removed after the null
            // check cannot cause a null reference.
            var handler = this.PropertyChanged;  // do it this way for thread safe practices
            if (handler != null)
            {
                // The name must match a public property for bindings to refresh. A null or empty
                // name tells WPF that all properties changed.
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region IDisposable Members

        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        public virtual void Dispose()
        {
            // Passing true marks a call from Dispose rather than from a finalizer. The base
            // declares no finalizer, so SuppressFinalize only matters for subclasses that add one.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Child classes can override this method to perform 
        /// clean-up logic, such as removing event handlers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion // IDisposable Members
    }
}
