/*
 * Lets a command grey itself out while another blocking command runs, or while the device is not
 * in a required connection state. A subclass calls one or more Mark methods. Each one subscribes
 * to a singleton through the weak event manager, passes the watched property name to the base
 * class and appends a check to a shared list. CanExecute then requires every appended check to
 * pass, so a command that never calls a Mark method is always executable.
 */
using GARTENO.UI.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using GARTENO.Model.GartenoDevice;

namespace GARTENO.UI.Base
{
    /// <summary>
    /// Helper abstract class used to disable (grey out) buttons and menus when checkable conditions are not met:
    /// - When executing any blocking command, all other blocking commands are disabled.
    /// - Commands may also depend on the device being connected or disconnected.
    /// </summary>
    internal abstract class BaseMarkableCommand : BaseCommand
    {
        private Func<bool> NoBlockingCommandsRunning = new Func<bool>(() => { return !BlockingCommandTracker.Instance.HasSomeCommandRunning; });

        private Func<bool> DeviceIsConnected = new Func<bool>(() => { return DeviceHelper.Instance.ConnectionStatus == GartenoConnectionStatus.Connected; });

        private Func<bool> DeviceIsDisconnected = new Func<bool>(() => { return DeviceHelper.Instance.ConnectionStatus == GartenoConnectionStatus.Disconnected; });
        
        /// <summary>
        /// Checks are combined with AND. A command marked as both device connected and device
        /// disconnected can never execute, because the status cannot equal both values.
        /// </summary>
        private List<Func<bool>> CanExecuteConditions = new List<Func<bool>>();
        
        public BaseMarkableCommand( INotifyPropertyChanged viewModel, Dispatcher dispatcher = null ) : base ( viewModel, dispatcher )
        {
        }

        protected void MarkAsBlockingCommand()
        {
            // PropertyChangedEventManager keeps the long-lived singleton from holding a strong
            // reference to this command. The empty name subscribes to every property change.
            PropertyChangedEventManager.AddHandler( BlockingCommandTracker.Instance, OnViewModelPropertyChanged, string.Empty );
            AddLinkedPropertyNames( new[] { nameof( BlockingCommandTracker.HasSomeCommandRunning ) } );

            CanExecuteConditions.Add( NoBlockingCommandsRunning );
        }

        protected void MarkAsDeviceConnectedCommand()
        {
            PropertyChangedEventManager.AddHandler( DeviceHelper.Instance, OnViewModelPropertyChanged, string.Empty );
            AddLinkedPropertyNames(new[] { nameof( DeviceHelper.ConnectionStatus ) } );

            CanExecuteConditions.Add(DeviceIsConnected);
        }

        protected void MarkAsDeviceDisconnectedCommand()
        {
            PropertyChangedEventManager.AddHandler( DeviceHelper.Instance, OnViewModelPropertyChanged, string.Empty );
            AddLinkedPropertyNames(new[] { nameof( DeviceHelper.ConnectionStatus ) } );

            CanExecuteConditions.Add(DeviceIsDisconnected);
        }

        /// <summary>
        /// All returns true for an empty list and stops at the first failing check, taking checks
        /// in the order the Mark methods were called.
        /// </summary>
        protected bool CanExecuteConditionsOk => CanExecuteConditions.All( x => x() );

        public override bool CanExecute( object parameter )
        {
            return CanExecuteConditionsOk;
        }
    }
}
