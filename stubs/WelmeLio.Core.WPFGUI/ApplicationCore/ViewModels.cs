// Stand-in for the vendor framework WelmeLio.ApplicationCore.WPF (not available): view-model bases,
// the view manager that opens a window for a view-model type, and the async messenger.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;

namespace WelmeLio.Core.MVVM.EntityRelationship.Interface
{
    /// <summary>A view model that knows the view model it was opened from.</summary>
    public interface IViewModel
    {
        IViewModel ParentViewModel { get; }
    }
}

namespace WelmeLio.Core.MVVM.EntityRelationship.Helper
{
    public static class ViewModelExtensions
    {
        /// <summary>The nearest view model up the parent chain (starting with the parent) that is a <typeparamref name="T"/> and passes the test; null when none.</summary>
        public static T FindParent<T>(this IViewModel viewModel, Func<T, bool> match = null) where T : class
        {
            for (IViewModel look = viewModel?.ParentViewModel; look != null; look = look.ParentViewModel)
            {
                if (look is T found && (match == null || match(found)))
                    return found;
            }
            return null;
        }
    }
}

namespace WelmeLio.Core.MVVM.Helper
{
    /// <summary>
    /// Opens the window registered for a view-model type as a dialog. The host registers each
    /// view-model type with its window type. A window view model hears when its window is activated.
    /// </summary>
    public class ViewManager
    {
        private static readonly Dictionary<Type, Func<Window>> s_views = new Dictionary<Type, Func<Window>>();

        public static ViewManager Current { get; } = new ViewManager();

        public static void Register<TViewModel, TWindow>() where TWindow : Window, new()
        {
            s_views[typeof(TViewModel)] = () => new TWindow();
        }

        /// <summary>
        /// Makes the view model, lets the caller set it up, and shows its window modally. Returns
        /// the dialog result, or null when no window is registered for the type.
        /// </summary>
        public bool? ShowViewInline<TViewModel>(object owner, Action<TViewModel> initialise) where TViewModel : class, new()
        {
            var viewModel = new TViewModel();
            if (viewModel is BaseComponentViewModelCore core)
                core.ParentViewModel = owner as IViewModel;
            initialise?.Invoke(viewModel);
            if (!s_views.TryGetValue(typeof(TViewModel), out Func<Window> create))
                return null;
            Window window = create();
            window.DataContext = viewModel;
            if (viewModel is WelmeLio.ApplicationCore.WPF.ViewModel.BaseWindowViewModel windowModel)
                window.Activated += (sender, args) => windowModel.ViewActivated();
            Window ownerWindow = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (ownerWindow != null && ownerWindow != window)
                window.Owner = ownerWindow;
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                (viewModel as IDisposable)?.Dispose();
            }
        }
    }

    /// <summary>Starts background actions for a view model.</summary>
    public class Messenger
    {
        public ITracker<TResult> Start<TAction, TParams, TResult>(TParams parameter, Action<ITracker<TResult>> callback)
            where TAction : IAsynAction<TParams, TResult>, new()
            => ActionRunner.Start<TAction, TParams, TResult>(parameter, callback);
    }

    /// <summary>Base of the application view models: parent link, notification and disposal.</summary>
    public abstract class BaseComponentViewModelCore : NotificationObject, IViewModel, IDisposable
    {
        private bool _disposed;

        public IViewModel ParentViewModel { get; set; }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            DisposeObject();
        }

        protected virtual void DisposeObject() { }
    }
}

namespace WelmeLio.ApplicationCore.WPF.ViewModel
{
    /// <summary>A view model shown as a panel inside another view.</summary>
    public interface IEditorPanel : IDisposable
    {
    }

    public class BaseComponentViewModel : BaseComponentViewModelCore
    {
        public ViewManager ViewManager => ViewManager.Current;

        /// <summary>The application's environment (user data folder), as the host registered it.</summary>
        public IAppEnvironmentService AppEnvironment => ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
    }

    /// <summary>Base of the view models of windows: view settings, the messenger and the app's facilities.</summary>
    public class BaseWindowViewModel : BaseComponentViewModel
    {
        private Setting _viewSettings;
        private Messenger _messenger;

        /// <summary>Settings of this view, under the view-model type's name in the user settings.</summary>
        public Setting ViewSettings => _viewSettings ?? (_viewSettings =
            (AppFacilities?.UserSettings ?? new Setting()).AddPath("Views/" + GetType().Name));

        public Messenger Messenger => _messenger ?? (_messenger = new Messenger());

        public IAppFacilitiesService AppFacilities => ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

        /// <summary>Called by the view when its window becomes active.</summary>
        protected virtual void OnViewActivated() { }

        public void ViewActivated() => OnViewActivated();
    }
}

namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>Plain view-model base: parent link, notification and disposal.</summary>
    public class BaseViewModel : BaseComponentViewModelCore
    {
    }
}

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>Facilities of the application: user settings and remembered folders.</summary>
    public interface IAppFacilitiesService
    {
        Setting UserSettings { get; }

        string GetLastLocation(string key, Environment.SpecialFolder fallback);

        void UpdateLastLocation(string key, string fileName);
    }
}
