/*
 * Renames or deletes a video category, genre or participant through the management service on a
 * background worker, and reports the end of the run through OnComplete. Each public StartEdit or
 * StartDelete method goes through Start, which renews the proxy and queues an immutable Parameters
 * object. DoWork chooses the service call from the operation and target and then closes or aborts
 * the proxy. RunWorkerCompleted forwards only the cancelled flag and any error, and each agent
 * runs one operation at a time.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using EltaTo.Media.Video;
using EltaTo.Media.Generic;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.Video.Editor {
	/// <summary>
	/// Operations are carried out in a separate thread in order to prevent the calling thread from hanging.
	/// 
	/// Member name format:
	/// - methods: StartOPERATIONNAME[Target]
	/// </summary>
	public class EditVideoCGPAgent : EditVAgent {

		/// <summary>
		/// Unlike the list agents, the callback gets no sender and no result, only whether the run
		/// was cancelled and any error.
		/// </summary>
		public delegate void CompleteDelegate(bool cancelled, Exception error);
		protected CompleteDelegate _onComplete = null;
		public event CompleteDelegate OnComplete {
			add { lock (_eventLocker) { _onComplete += value; } }
			remove {
				lock (_eventLocker) {
					if (value == null) _onComplete = null;
					else _onComplete -= value;
				}
			}
		}
		/// <summary>
		/// Copies the delegate under the lock and invokes it outside the lock, so a concurrent
		/// removal cannot null it between the check and the call.
		/// </summary>
		protected virtual void NotifyOnComplete(bool cancelled, Exception error) {
			CompleteDelegate _handler;
			lock (_eventLocker) { _handler = _onComplete; }
			if (_handler != null) _handler(cancelled, error);
		}

		/// <summary>
		/// Progress reporting is not enabled, since each run makes at most one service call.
		/// </summary>
		public EditVideoCGPAgent(AMSServerAddress serverAddress)
			: base(serverAddress) {
			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
			_worker.WorkerSupportsCancellation = true;
		}

		public enum Operation { Edit, Delete }
		public enum Target { Category, Genre, Participant }

		protected class Parameters {
			private Operation _operation;
			public Operation Operation {
				get { return _operation; }
				private set { _operation = value; }
			}
			private Target _target;
			public Target Target {
				get { return _target; }
				private set { _target = value; }
			}
			private string _oldName;
			public string OldName {
				get { return _oldName; }
				// Null or empty input is ignored, which leaves the name null; any other value is
				// trimmed. A whitespace-only name therefore becomes empty, and DoWork skips the
				// call.
				private set { if (string.IsNullOrEmpty(value)) return; _oldName = value.Trim(); }
			}
			private string _newName;
			public string NewName {
				get { return _newName; }
				private set { if (string.IsNullOrEmpty(value)) return; _newName = value.Trim(); }
			}

			public Parameters(Operation operation, Target target, string oldName, string newName) {
				Operation = operation;
				Target = target;
				OldName = oldName;
				NewName = newName;
			}
		}

		/// <summary>
		/// Refuses to start while the shared worker is busy. RenewProxy runs first because DoWork
		/// closes the proxy at the end of every run.
		/// </summary>
		protected void Start(Operation operation, Target target, string oldName, string newName) {
			if (_worker.IsBusy) throw new Exception("Already working!");
			RenewProxy();
			_worker.RunWorkerAsync(new Parameters(operation, target, oldName, newName));
		}

		public void StartEditCategory(string oldName, string newName) { Start(Operation.Edit, Target.Category, oldName, newName); }
		/// <summary>
		/// A delete needs only the old name, so NewName stays null.
		/// </summary>
		public void StartDeleteCategory(string name) { Start(Operation.Delete, Target.Category, name, null); }
		public void StartEditGenre(string oldName, string newName) { Start(Operation.Edit, Target.Genre, oldName, newName); }
		public void StartDeleteGenre(string name) { Start(Operation.Delete, Target.Genre, name, null); }
		public void StartEditParticipant(string oldName, string newName) { Start(Operation.Edit, Target.Participant, oldName, newName); }
		public void StartDeleteParticipant(string name) { Start(Operation.Delete, Target.Participant, name, null); }

		private void _worker_DoWork(object sender, DoWorkEventArgs e) {
			Parameters args = (Parameters)e.Argument;
			try {
				e.Result = null;

				switch (args.Operation) {
					#region Operation.Edit
					case Operation.Edit: {
						// A missing name ends the work without any service call. The finally block
						// still closes the proxy, and completion reports neither cancellation nor
						// error.
						if (string.IsNullOrEmpty(args.OldName)) return;
						if (string.IsNullOrEmpty(args.NewName)) return;
						switch (args.Target) {
							case Target.Category: _proxy.EditVCategory(args.OldName, args.NewName); break;
							case Target.Genre: _proxy.EditVGenre(args.OldName, args.NewName); break;
							case Target.Participant: _proxy.EditVParticipant(args.OldName, args.NewName); break;
						}
						break;
					}
					#endregion
					#region Operation.Delete
					case Operation.Delete: {
						if (string.IsNullOrEmpty(args.OldName)) return;
						switch (args.Target) {
							case Target.Category: _proxy.DeleteVCategory(args.OldName); break;
							case Target.Genre: _proxy.DeleteVGenre(args.OldName); break;
							case Target.Participant: _proxy.DeleteVParticipant(args.OldName); break;
						}
						break;
					}
					#endregion
				}
				// Cancellation is only noticed after the service call returns, so the change may
				// already have been applied.
				if (_worker.CancellationPending) e.Cancel = true;
            } catch (Exception error) {
                // An aborted channel counts as a cancellation. Other errors are rethrown and reach
                // OnComplete as the error through BackgroundWorker.
                if (error is CommunicationObjectAbortedException) {
					e.Cancel = true;
                } else {
					throw error;
                }
            } finally {
                // A faulted channel is aborted and a healthy one is closed; either way the proxy
                // is not reused after this run.
                if (_proxy.State == CommunicationState.Faulted) {
                    _proxy.Abort();
                } else {
                    _proxy.Close();
                }
            }
		}

		void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			NotifyOnComplete(e.Cancelled, e.Error);
		}
	}
}
