// Stand-in for the vendor framework WelmeLio.Core.MVVM (not available): relay command and the
// routed-command to view-model command map.
using System;
using System.Windows.Input;

namespace WelmeLio.Core.MVVM.Helper
{
    /// <summary>An ICommand that calls the given delegates.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null) { }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }

    /// <summary>
    /// Hands a routed command on to a view-model command (or a handler). The routed command's own
    /// parameter wins over the fixed parameter given with the binding.
    /// </summary>
    public static class CommandMap
    {
        public static void Exceute(object sender, ExecutedRoutedEventArgs args, ICommand command, object parameter = null)
        {
            if (command == null)
                return;
            object value = args?.Parameter ?? parameter;
            if (command.CanExecute(value))
                command.Execute(value);
            if (args != null)
                args.Handled = true;
        }

        public static void CanExceute(object sender, CanExecuteRoutedEventArgs args, ICommand command, object parameter = null)
        {
            if (args == null)
                return;
            args.CanExecute = command != null && command.CanExecute(args.Parameter ?? parameter);
            args.Handled = true;
        }

        public static void Exceute(object sender, ExecutedRoutedEventArgs args, Action<object, ExecutedRoutedEventArgs, object> action, object parameter = null)
        {
            if (action == null)
                return;
            action(sender, args, parameter);
            if (args != null)
                args.Handled = true;
        }

        public static void CanExceute(object sender, CanExecuteRoutedEventArgs args, Func<object, CanExecuteRoutedEventArgs, object, bool> canExecute, object parameter = null)
        {
            if (args == null)
                return;
            args.CanExecute = canExecute != null && canExecute(sender, args, parameter);
            args.Handled = true;
        }
    }
}

namespace WelmeLio.Core.MVVM.Extensions
{
    public static class ParameterExtensions
    {
        /// <summary>The command parameter as <typeparamref name="T"/>, or the fallback when it is null or of another type.</summary>
        public static T GetParameter<T>(this object parameter, T fallback)
        {
            if (parameter is T value)
                return value;
            if (parameter is string text && typeof(T).IsEnum && Enum.IsDefined(typeof(T), text))
                return (T)Enum.Parse(typeof(T), text);
            return fallback;
        }
    }
}
