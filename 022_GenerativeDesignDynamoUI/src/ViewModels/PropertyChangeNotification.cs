/*
 * Base for view models that report property changes through INotifyPropertyChanged, with helpers
 * that raise one or several names and a Set that assigns a backing field only when the value
 * differs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GenerativeDesign.Dynamo.UI.ViewModels
{
    /// <summary>
    /// This class deals with the notification of property changes
    /// </summary>
    public class PropertyChangeNotification : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged(params string[] propertyNames)
        {
            if (PropertyChanged is null) return;

            foreach (var propertyName in propertyNames)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Compares using the default equality comparer for T and returns false without raising
        /// anything when the values are equal; for example, setting a bool that is already true
        /// fires no event.
        /// </summary>
        internal bool Set<T>(ref T property, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(property, value))
                return false;

            property = value;
            RaisePropertyChanged(propertyName);

            return true;
        }
    }
}
