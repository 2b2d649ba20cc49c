using System.ComponentModel;
using System.Diagnostics;
using GARTENO.Model.Utils;

using Debug = System.Diagnostics.Debug;
using Visibility = System.Windows.Visibility;


namespace GARTENO.UI.Helpers
{
    /// <summary>
    /// Helper class for debugging and design mode functionality.
    /// </summary>
    internal class DebugHelper : BindableBase
    {
        #region Singleton

        /// <summary>
        /// An instance of <see cref="DebugHelper" />.
        /// </summary>
        private static DebugHelper _debugHelper;

        /// <summary>
        /// Should only be used for unit tests.
        /// </summary>
        internal static void SetTestingInstance(DebugHelper newInstance)
        {
            _debugHelper = newInstance;
        }

        /// <summary>
        /// Get the instance of <see cref="DebugHelper" />.
        /// </summary>
        public static DebugHelper Instance
        {
            get
            {
                // Not thread safe; the first caller builds the instance, and SetTestingInstance
                // can replace it at any time.
                if (_debugHelper == null)
                {
                    _debugHelper = new DebugHelper();
                }
                return _debugHelper;
            }
        }

        /// <summary>
        /// Protected Ctor
        /// </summary>
        protected DebugHelper()
        {
            // An attached debugger also counts as design mode, so DesignMode is true both in the
            // designer and under a debugger; DebugMode is never set here and stays false until
            // assigned.
            bool designMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            bool debugging = Debugger.IsAttached;
            // Assigning through the property, not the field, also switches DesignModeVisibility to
            // Visible when either check is true.
            DesignMode = designMode || debugging;
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Flag indicating if currently in debug mode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _debugMode;

        /// <summary>
        /// Starts Collapsed to match the default false of the flag it mirrors.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Visibility _debugModeVisibility = Visibility.Collapsed;

        /// <summary>
        /// Flag indicating if currently in design mode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _designMode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Visibility _designModeVisibility = Visibility.Collapsed;

        #endregion

        #region Properties

        /// <summary>
        /// Flag indicating if the application is running in debug mode.
        /// </summary>
        public bool DebugMode
        {
            get => _debugMode;
            internal set
            {
                if (_debugMode == value)
                {
                    return;
                }

                // The early return above already filters equal values, so SetProperty here always
                // stores and notifies.
                SetProperty(ref _debugMode, value, nameof(DebugMode));
                // DebugModeVisibility follows DebugMode only when DebugMode changes; setting
                // DebugModeVisibility directly can leave the two out of step.
                DebugModeVisibility = _debugMode ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Visibility for debug related controls.
        /// This is a convenience property as technically this information could be 
        /// conveyed using a bool to visibility converter. However as the debug mode
        /// checks are done in so many different locations across the app it also saves
        /// time to just directly bind to this rather then using a converter elsewhere.
        /// </summary>
        public Visibility DebugModeVisibility
        {
            get => _debugModeVisibility;
            internal set
            {
                if (_debugModeVisibility == value)
                {
                    return;
                }

                SetProperty(ref _debugModeVisibility, value, nameof(DebugModeVisibility));
            }
        }

        /// <summary>
        /// Flag indicating if the app is running in design mode.
        /// </summary>
        public bool DesignMode
        {
            get => _designMode;
            internal set
            {
                if (_designMode == value)
                {
                    return;
                }

                SetProperty(ref _designMode, value, nameof(DesignMode));
                // Same pairing as DebugMode: Visible when true, Collapsed when false, updated only
                // on a change.
                DesignModeVisibility = _designMode ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Visibility for design related controls.
        /// This is a convenience property as technically this information could be 
        /// conveyed using a bool to visibility converter. However as the design mode
        /// checks are done in so many different locations across the app it also saves
        /// time to just directly bind to this rather then using a converter elsewhere.
        /// </summary>
        public Visibility DesignModeVisibility
        {
            get => _designModeVisibility;
            internal set
            {
                if (_designModeVisibility == value)
                {
                    return;
                }

                SetProperty(ref _designModeVisibility, value, nameof(DesignModeVisibility));
            }
        }

        #endregion
    }
}
