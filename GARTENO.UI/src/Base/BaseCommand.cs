/*
 * Base for commands whose CanExecute depends on view-model properties: the constructor records the
 * property names to watch and subscribes to the view model's PropertyChanged. When a watched name
 * changes, OnViewModelPropertyChanged raises CanExecuteChanged through InvokeIfRequired, on the
 * dispatcher captured at construction, so the UI re-queries CanExecute on that dispatcher's
 * thread. Subclasses supply CanExecute and Execute and may watch more names later through
 * AddLinkedPropertyNames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace GARTENO.UI.Base
{
    public abstract class BaseCommand : ICommand
    {
        /// <summary>
        /// Duplicate names are kept, but a change still raises only once, because Any stops at the
        /// first match.
        /// </summary>
        protected List<string> _linkedPropertyNames = new();
        private readonly Dispatcher _dispatcher;

        public event EventHandler CanExecuteChanged = (delegate { });
        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

        protected INotifyPropertyChanged BaseViewModel { get; private set; }
        protected Dispatcher Dispatcher => _dispatcher;

        public BaseCommand(INotifyPropertyChanged viewModel, params string[] propertyNames)
            : this(viewModel, null, propertyNames)
        { }

        public BaseCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher, params string[] propertyNames)
        {
            BaseViewModel = viewModel;
            // With no dispatcher passed, the dispatcher of the constructing thread is used, so the
            // command should be built on the UI thread.
            _dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
            AddLinkedPropertyNames(propertyNames);
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        protected void AddLinkedPropertyNames(params string[] propertyNames)
        {
            if (propertyNames != null)
                _linkedPropertyNames.AddRange(propertyNames);
        }

        protected void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are compared ordinally. A null or empty PropertyName, often used to mean that
            // all properties changed, does not match unless such a name was linked.
            if (_linkedPropertyNames.Any(propName => string.Equals(e.PropertyName, propName)))
                InvokeIfRequired(() => OnCanExecuteChanged(new EventArgs()));
        }

        protected void InvokeIfRequired(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            // Invoke is synchronous, so the calling thread waits until the CanExecuteChanged
            // handlers have run on the dispatcher thread.
            if (Dispatcher != null && Dispatcher.Thread != Thread.CurrentThread)
                Dispatcher.Invoke(priority, action);
            else
                action();
        }

        protected void OnCanExecuteChanged(EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, e);    
        }

    }
}
