/*
 * Base view model with a busy counter exposed as IsBusy and IsIdle, a background runner that marks
 * the model busy while work runs, a validation error count behind IsValid, and ways to raise
 * property changes directly or on the main thread. SetBusy and SetIdle must come in pairs. Both
 * RunAsync overloads call SetBusy before starting the worker and SetIdle when it completes. Each
 * busy change pushes one tick through a subject, and both derived properties then read the counter
 * again.
 */
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;

namespace dalnetix.Client.Presentation.Shared
{
    public abstract class BaseViewModel : ReactiveObject
    {
        public class InitializeErrorInfo
        {
            public InitializeErrorInfo()
            {
                Code = ErrorCode.Ok;
            }

            public ErrorCode Code { get; set; }

            public string Message { get; set; }

            public enum ErrorCode
            {
                Ok,
                Error,
                WrongParameter,
                NoDataFound
            }
        }

        /// <summary>
        /// Counts overlapping busy periods. For example, two RunAsync calls in flight give 2, and
        /// after one finishes it is 1, so IsBusy stays true.
        /// </summary>
        private Int32 _busyCounter = 0;
        private readonly Subject<Boolean> _busyChanged = new Subject<Boolean>();

        private readonly ObservableAsPropertyHelper<Boolean> _isBusy;
        private readonly ObservableAsPropertyHelper<Boolean> _isIdle;

        protected BaseViewModel()
        {
            // The pushed boolean is ignored and only the counter is read. Without an initial
            // value, IsBusy reads false until the first tick.
            _isBusy = _busyChanged
                .Select(_ => _busyCounter > 0)
                .ToProperty(this, vm => vm.IsBusy);

            // Starts true because the counter is zero before any tick arrives.
            _isIdle = _busyChanged
                .Select(_ => _busyCounter == 0)
                .ToProperty(this, vm => vm.IsIdle, initialValue: true);
        }

        /// <summary>
        /// Always false here; it does not consult DesignMode.IsActive.
        /// </summary>
        protected Boolean IsDesignMode => false;

        public virtual InitializeErrorInfo InitializeData(params object[] parameters)
        {
            return new InitializeErrorInfo();
        }

        public virtual void UninitializeData()
        {

        }

        public Boolean IsBusy
        {
            get { return _isBusy.Value; }
        }

        public Boolean IsIdle
        {
            get { return _isIdle.Value; }
        }

        public void SetBusy()
        {
            Interlocked.Increment(ref _busyCounter);
            _busyChanged.OnNext(true);

            IsBusyChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetIdle()
        {
            // A call with no matching SetBusy takes the counter below zero, where both IsBusy and
            // IsIdle read false.
            Interlocked.Decrement(ref _busyCounter);
            _busyChanged.OnNext(false);

            IsBusyChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void RunAsync(Action work, Action uiResult)
        {
            var worker = new System.ComponentModel.BackgroundWorker();

            worker.DoWork += (sender, args) =>
            {
                // Runs on the worker thread, before the work starts.
                IUnitOfWorkScope.Instance.Begin();
                work();
            };

            worker.RunWorkerCompleted += (sender, args) =>
            {
                // Released first, so the busy state ends even when the work threw. An exception
                // arrives as args.Error, goes to ReactiveUI's default exception handler, and
                // uiResult is skipped.
                SetIdle();

                if (args.Error != null)
                {
                    RxApp.DefaultExceptionHandler.OnNext(args.Error);
                    return;
                }

                uiResult();
            };

            SetBusy();
            worker.RunWorkerAsync();
        }

        protected void RunAsync(Func<Task> work, Action uiResult)
        {
            var worker = new System.ComponentModel.BackgroundWorker();

            // The handler waits for the returned task, so RunWorkerCompleted fires only after
            // the work has finished.
            worker.DoWork += (_, _) =>
            {
                IUnitOfWorkScope.Instance.Begin();
                // GetResult blocks the worker thread and rethrows the task's exception unwrapped,
                // so it reaches args.Error.
                work().GetAwaiter().GetResult();
            };

            worker.RunWorkerCompleted += (sender, args) =>
            {
                SetIdle();

                if (args.Error != null)
                {
                    RxApp.DefaultExceptionHandler.OnNext(args.Error);
                    return;
                }

                uiResult();
            };

            SetBusy();
            worker.RunWorkerAsync();
        }

        protected event EventHandler IsBusyChanged;

        private Int32 _errorsNo = 0;

        public void ValidationError(Boolean add)
        {
            if (add)
            {
                _errorsNo++;
            }
            else
            {
                if (_errorsNo > 0)
                    _errorsNo--;
            }

            // Raises only while the count is 0 or 1. Going 0→1 raises, 1→2 and 2→3 do not, 2→1
            // raises with IsValid still false, and 1→0 raises. A removal at 0 stays at 0 and still
            // raises.
            if (_errorsNo < 2)
                RaisePropertyChanged(nameof(IsValid));
        }

        public Boolean IsValid => _errorsNo == 0;

        public Object ReturnObject { get; set; }
        protected void UiRaisePropertyChanged([CallerMemberName] String propertyName = null)
        {
            // Posted to the main thread scheduler, so it is safe to call from a background thread.
            // The notification fires later, not before this call returns.
            RxApp.MainThreadScheduler.Schedule(() =>
            {
                RaisePropertyChanged(propertyName);
            });
        }

        protected void UiRaisePropertyChanged(params String[] propertyNames)
        {
            foreach (var propName in propertyNames)
                UiRaisePropertyChanged(propName);
        }

        protected void RaisePropertyChanged(params String[] propertyNames)
        {
            foreach (var propName in propertyNames)
                RaisePropertyChanged(propName);
        }

        protected void RaisePropertyChanged(String propertyName)
        {
            // Calls the ReactiveUI extension explicitly, which keeps this overload from resolving
            // to itself.
            IReactiveObjectExtensions.RaisePropertyChanged(this, propertyName);
        }
    }
}
