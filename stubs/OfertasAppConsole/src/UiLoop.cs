// Device stand-in: the phone's main (UI) thread. One thread runs every posted piece of work in
// turn, and is the SynchronizationContext of the app's awaits, as on a phone. After it has been
// idle for a moment it calls Idle, which the console uses to redraw the screen.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace OfertasAppConsole
{
    public sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public Thread Thread { get; }
        public event Action Idle;
        public event Action<Exception> Crashed;

        public UiLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "device main thread" };
            Thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            if (!work.IsAddingCompleted) work.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        /// <summary>Runs f on the main thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> f)
        {
            if (Thread.CurrentThread == Thread) return f();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
                done.Wait();
            }
            if (error != null) throw new InvalidOperationException(error.Message, error);
            return result;
        }

        public void Invoke(Action a) => Invoke<object>(() => { a(); return null; });

        public void Stop() => work.CompleteAdding();

        void Run()
        {
            SetSynchronizationContext(this);
            bool ranSinceIdle = true;
            while (!work.IsCompleted)
            {
                if (work.TryTake(out var next, 60))
                {
                    try { next(); }
                    catch (Exception e) { Crashed?.Invoke(e); }
                    ranSinceIdle = true;
                }
                else if (ranSinceIdle)
                {
                    ranSinceIdle = false;
                    try { Idle?.Invoke(); } catch (Exception e) { Crashed?.Invoke(e); }
                }
            }
        }
    }
}
