/*
 * Base class for models that notify bindings. Setters call RaisePropertyChanged with a lambda or a
 * name, and both paths end in OnPropertyChanged and the PropertyChanged event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

namespace Melvavel.Models
{
    public class BindableModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Copying to a local means the null check and the call use the same delegate, even if
            // a handler unsubscribes in between.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void RaisePropertyChanged<T>(Expression<System.Func<T>> property)
        {
            // The lambda must be a bare member access such as () => this.Name; any other body
            // fails the cast or leaves a null.
            var propertyExpression =  property.Body as MemberExpression ?? ((UnaryExpression)property.Body).Operand as MemberExpression;
            this.RaisePropertyChanged(propertyExpression.Member.Name);
        }

        public void RaisePropertyChanged(string whichProperty)
        {
            this.OnPropertyChanged(whichProperty);
        }
    }
}
