/*
 * Runs device operations described by tokens and reports their outcome through DeviceFeedback
 * messages tagged with a reference id. Execute picks where each token runs: task tokens on a new
 * task, background tokens on a queue drained by a single worker thread, and all others inline on
 * the caller's thread. Every dispatched token ends in InnerExecuteAction, which matches its type
 * and hands it to a fresh strategy object. The shared Modbus interface is created lazily and
 * replaced on disconnect. The worker thread and its queue are created on connect and stopped on
 * disconnect.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.ReferenceIds;
using GARTENO.Device.SD2GARTENO24.Strategies;
using GARTENO.Device.SD2GARTENO24.Threads;
using GARTENO.Device.SD2GARTENO24.Tokens;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace GARTENO.Device.SD2GARTENO24
{
    internal class Device : IDevice, IDeviceInternal
    {
        private readonly IThreadWrapper BackgroundThread = new ThreadWrapper();
        
        public IModbusInterface Modbus 
        { 
            get 
            {
                return _modbus.Value;
            }
        }
        /// <summary>
        /// The Lazy wrapper means the ModbusInterface is built on the first read of Modbus.
        /// ResetModbusInterface swaps in a new Lazy, so the next read builds a new instance.
        /// </summary>
        private Lazy<IModbusInterface> _modbus = new Lazy<IModbusInterface>(() => 
        { 
            return new ModbusInterface(); 
        }    
        );


        /// <summary>
        /// Background tokens wait here until the single worker takes them one at a time, so queued
        /// reads and writes run in order, one after another.
        /// </summary>
        ConcurrentQueue<ActionContainer<IActionToken>> _backgroundQueue = new ConcurrentQueue<ActionContainer<IActionToken>>();


        public void ResetModbusInterface()
        {
            _modbus = new Lazy<IModbusInterface>(() => 
            {
                return new ModbusInterface();
            });
        }

        /// <summary>
        /// One pass of the worker loop runs at most one queued action. It returns true only when
        /// the queue was empty, which makes ThreadWrapper sleep before the next pass instead of
        /// spinning.
        /// </summary>
        bool BackgroundThreadMain(object startingObject)
        {
            var queue = startingObject as ConcurrentQueue<ActionContainer<IActionToken>>;

            if (queue.IsEmpty) return true;

            ActionContainer<IActionToken> action;

            if (queue.TryDequeue(out action))
            {
                InnerExecuteAction(action);
            }

            return false;
        }

        public void StartBackgroundThread()
        {
            // Each start gets a new queue, and the field is switched to it so that Execute
            // enqueues into the queue the new thread reads.
            _backgroundQueue = new ConcurrentQueue<ActionContainer<IActionToken>>();

            BackgroundThread.Start(BackgroundThreadMain, _backgroundQueue);
        }

        public void StopBackgroundThread()
        {
            BackgroundThread.RequireTermination();
            // WaitForStop joins for at most the wrapper's JoinTimeout, so a long queued action can
            // still be running when this returns.
            BackgroundThread.WaitForStop();
        }

        /// <summary>
        /// Returns as soon as the token is dispatched. For task and queued tokens the work finishes
        /// later, and its messages carry the returned reference id.
        /// </summary>
        public int Execute(IActionToken token)
        {
            if (token == null)
            {
                Messages.DeviceFeedback.From(KnownReferenceIds.NotExecuted).Send.ErrorMsg();
                return KnownReferenceIds.NotExecuted; //Action could not be Executed
            }

            int referenceId = ReferenceIdFactory.GetReferenceIdFor(token);

            ActionContainer<IActionToken> container = new ActionContainer<IActionToken>(token, referenceId, ActionFeedback.All);

            // The checks run in order: a token implementing both marker interfaces would go to a
            // new task. A token with neither, such as ConnectToken or DisconnectToken, blocks the
            // caller until its strategy finishes.
            if (token is IAsyncTaskActionToken)
                ExecuteAsNewTask(container);
            else if (token is IBackgroundActionToken)
                _backgroundQueue.Enqueue(container);
            else
                InnerExecuteAction(container);

            return referenceId;
        }


        internal void ExecuteAsNewTask(ActionContainer<IActionToken> container)
        {
            var task_factory = new System.Threading.Tasks.TaskFactory();

            task_factory.StartNew(() =>
            {
                InnerExecuteAction(container);
            });
        }

        /// <summary>
        /// Type checks run in order and the first match returns. A token that matches none only
        /// gets an error message.
        /// </summary>
        private void InnerExecuteAction(ActionContainer<IActionToken> container)
        {
            // =======================================================================
            // Process Connection Actions (Blocking: not earlier than on main thread)
            // =======================================================================
            if (container.Action is ConnectToken)
            {
                ExecConnection(container.CastActionTo<ConnectToken>()); return;
            }

            if (container.Action is DisconnectToken)
            {
                ExecDisconnection(container.CastActionTo<DisconnectToken>()); return;
            }

            // ====================================================
            // Process Ports AutoScan Actions (Non-Blocking Actions)
            // ====================================================

            if (container.Action is GetAutoScanPortsToken)
            {
                ExecGetAutoScanPorts(container.CastActionTo<GetAutoScanPortsToken>()); return;
            }

            if (container.Action is AutoScanToken)
            {
                ExecAutoScan(container.CastActionTo<AutoScanToken>()); return;
            }

            // =================================================
            // Process Modbus Register Actions (Non-Blocking)
            // =================================================

            if (container.Action is UpdateFirmwareToken)
            {
                ExecUpdateFirmware(container.CastActionTo<UpdateFirmwareToken>()); return;
            }


            // This check must stay above the WriteModbusToken check, because
            // DownloadConfigurationToken derives from WriteModbusToken and would otherwise be
            // handled as a plain write. The same inheritance is why the cast to WriteModbusToken
            // works.
            if (container.Action is DownloadConfigurationToken)
            {
                ExecDownloadConfiguraton(container.CastActionTo<WriteModbusToken>()); return;
            }

            if (container.Action is WriteModbusToken)
            {
                ExecWriteModbus(container.CastActionTo<WriteModbusToken>()); return;
            }

            if (container.Action is ReadModbusToken)
            {
                ExecReadModbus(container.CastActionTo<ReadModbusToken>()); return;
            }

            Messages.DeviceFeedback.From(container.ReferenceId).Send.ErrorMsg();
        }

        private void ExecConnection(ActionContainer<ConnectToken> container)
        {
            new ConnectStrategy(this).Execute(container);
        }

        private void ExecDisconnection(ActionContainer<DisconnectToken> container)
        {
            new DisconnectStrategy(this).Execute(container);
        }

        private void ExecGetAutoScanPorts(ActionContainer<GetAutoScanPortsToken> container)
        {
            new GetAutoScanPortsStrategy(this).Execute(container);
        }

        /// <summary>
        /// Unlike the other strategies, AutoScanStrategy gets neither the device nor its Modbus
        /// interface and opens its own connections while probing.
        /// </summary>
        private void ExecAutoScan(ActionContainer<AutoScanToken> container)
        {
            new AutoScanStrategy().Execute(container);
        }

        private void ExecUpdateFirmware(ActionContainer<UpdateFirmwareToken> container)
        {
            new UpdateFirmwareStrategy(this).Execute(container);
        }

        private void ExecDownloadConfiguraton(ActionContainer<WriteModbusToken> container)
        {
            new DownloadConfigurationStrategy(Modbus).Execute(container);
        }

        private void ExecWriteModbus(ActionContainer<WriteModbusToken> container)
        {
            new WriteModbusStrategy(Modbus).Execute(container);
        }

        private void ExecReadModbus(ActionContainer<ReadModbusToken> container)
        {
            new ReadModbusStrategy(Modbus).Execute(container);
        }

    }




}
