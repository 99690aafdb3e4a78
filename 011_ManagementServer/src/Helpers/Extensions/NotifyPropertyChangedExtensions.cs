using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ManagementServer.Helpers.Extensions
{
    /// <summary>
    /// Provides extension methods for INotifyPropertyChanged
    /// </summary>
    public static class NotifyPropertyChangedExtensions
    {
        /// <summary>
        /// Raises a PropertyChange notification on behalf of the source object
        /// </summary>
        /// <typeparam name="T">The type of the return value from the property expression</typeparam>
        /// <param name="handler">The Event Handler that consumers are listening to</param>
        /// <param name="propertyExpression">The expression representing the property to raise notifications for</param>        
        public static void Raise<T>(this PropertyChangedEventHandler handler,
            Expression<Func<T>> propertyExpression)
        {
            // Only the form () => this.Property fits. Its body is a member access on the constant
            // this, and that object becomes the sender. Nothing is raised when no one listens.
            if (handler != null)
            {
                var memberExpression = propertyExpression.Body as MemberExpression;
                var constExpression = memberExpression.Expression as ConstantExpression;
                handler(constExpression.Value,
                    new PropertyChangedEventArgs(memberExpression.Member.Name));
            }
        }

        /// <summary>
        /// Raises multiple PropertyChange notifications on behalf of the source object
        /// </summary>
        /// <typeparam name="T">The type of the return value from the property expressions</typeparam>
        /// <param name="handler">The Event Handler that consumers are listening to</param>
        /// <param name="propertyExpressions">The expressions representing the properties to raise notifications for</param>        
        public static void Raise<T>(this PropertyChangedEventHandler handler,
            params Expression<Func<T>>[] propertyExpressions)
        {
            // Raises once per expression, in the order given. All expressions share the one type
            // T.
            foreach (var propertyExpression in propertyExpressions)
            {
                handler.Raise(propertyExpression);
            }
        }
    }
}
