// Stand-in for Prism (Prism.Mvvm): the members this project calls, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // Any member access is accepted here, so an expression naming a field passes; Prism's
            // own check also throws when the member is a field or a static property.
            var body = propertyExpression.Body as MemberExpression
                ?? throw new ArgumentException("The expression does not name a property.", nameof(propertyExpression));
            OnPropertyChanged(body.Member.Name);
        }
    }

    /// <summary>Takes the view model resolvers the application sets; no view here asks for them.</summary>
    public static class ViewModelLocationProvider
    {
        public static void SetDefaultViewTypeToViewModelTypeResolver(Func<Type, Type> resolver)
        {
        }

        public static void SetDefaultViewModelFactory(Func<Type, object> factory)
        {
        }
    }
}
