/*
 * Deletes one series, program or medium on the server by GUID on a background worker, and reports
 * the outcome through OnComplete. The type argument T picks which remote delete call is made.
 * Start renews the inherited proxy and starts the worker. DoWork makes the call and closes or
 * aborts the proxy on every path. RunWorkerCompleted passes the cancelled flag and any error to
 * subscribers, whose list is guarded by the shared _eventLocker.
 */
using System;
using System.ComponentModel;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;

namespace EltaTo.AMS.ClientTools.Agent.Video.Editor
{
    /// <summary>
    /// The true argument makes any reference to this type a compile-time error, not just a warning.
    /// </summary>
    [Obsolete("Use EditVideoAgent instead",true)]
    public class DeleteVideoAgent<T> : EditVAgent where T : MediaItem
    {
        public delegate void CompleteDelegate(bool cancelled, Exception error);

        /// <summary>
        /// Backing delegate for OnComplete; it is only read or written while holding _eventLocker.
        /// </summary>
        protected CompleteDelegate _onComplete;
        public event CompleteDelegate OnComplete
        {
            add
            {
                lock (_eventLocker)
                {
                    _onComplete += value;
                }
            }
            remove
            {
                lock (_eventLocker)
                {
                    // Removing null clears every subscriber at once rather than doing nothing.
                    if (value != null)
                    {
                        _onComplete -= value;
                    }
                    else
                    {
                        _onComplete = null;
                    }
                }
            }
        }
        protected virtual void NotifyOnComplete(bool cancelled, Exception error)
        {
            CompleteDelegate completeDel;
            // The delegate is copied under the lock and invoked outside it, so handlers run
            // without holding _eventLocker and a concurrent remove cannot change the copy being
            // called.
            lock (_eventLocker)
            {
                completeDel = _onComplete;
            }

            if (completeDel != null)
            {
                completeDel(cancelled, error);
            }
        }


        public DeleteVideoAgent(AMSServerAddress serverAddress)
            : base(serverAddress)
        {
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            _worker.WorkerSupportsCancellation = true;
        }

        public void Start(Guid guid)
        {
            // A BackgroundWorker cannot run twice at once, so a second Start while busy throws
            // instead of queuing.
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }

            // The previous run closed or aborted the proxy in its finally block, so each run needs
            // a fresh one.
            RenewProxy();
            _worker.RunWorkerAsync(guid);
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Guid guid		= (Guid)e.Argument;

            try
            {
                e.Result = null;
                // If T is none of the three types, no call is made and the run completes without
                // error.
                if (typeof(T) == typeof(VSeries))
                {
                    _proxy.DeleteVSeries(guid);
                }
                else if (typeof(T) == typeof(VProgram))
                {
                    _proxy.DeleteVProgram(guid);
                }
                else if (typeof(T) == typeof(VMedium))
                {
                    _proxy.DeleteVMedium(guid);
                }

                // A cancel that arrives after the call returns still reports cancelled, although
                // the delete already happened.
                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception error)
            {
                // Cancel aborts the proxy, which surfaces here as this exception; it is reported
                // as a cancellation rather than an error.
                if (error is System.ServiceModel.CommunicationObjectAbortedException)
                {
                    e.Cancel = true;
                }
                else
                {
                    throw error;
                }
            }
            finally
            {
                // A faulted channel cannot be closed normally, so it is aborted instead.
                if (_proxy.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    _proxy.Abort();
                }
                else
                {
                    _proxy.Close();
                }
            }
        }

        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            NotifyOnComplete(e.Cancelled, e.Error);
        }

    }
}
