// Stand-in for Microsoft.Ccr.Core, Microsoft's Concurrency and Coordination Runtime, which no
// package registry serves. It holds only what PolyClass calls, written from its callers: a
// dispatcher whose worker threads run the tasks of its queues, and ports whose posted items become
// tasks for the handler of the receiver activated on them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Ccr.Core
{
    public delegate void Handler<T>(T parameter);

    public interface ITask
    {
        void Execute();
    }

    public class Task<T> : ITask
    {
        readonly T item;
        readonly Handler<T> handler;

        public Task(T item, Handler<T> handler)
        {
            this.item = item;
            this.handler = handler;
        }

        public void Execute()
        {
            handler(item);
        }
    }

    public enum DispatcherOptions
    {
        None,
        UseHighAccuracyTimerLogic
    }

    public class Dispatcher : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly CancellationTokenSource stop = new CancellationTokenSource();
        readonly List<Thread> workers = new List<Thread>();

        public DispatcherOptions Options { get; set; }
        public int WorkerThreadCount { get; set; }

        // The workers start with the first task, so a dispatcher that never gets work starts none.
        internal void Run(Action action)
        {
            lock (workers)
            {
                if (stop.IsCancellationRequested)
                    return;
                while (workers.Count < WorkerThreadCount)
                {
                    Thread worker = new Thread(Work) { IsBackground = true };
                    workers.Add(worker);
                    worker.Start();
                }
                work.Add(action);
            }
        }

        void Work()
        {
            try
            {
                foreach (Action action in work.GetConsumingEnumerable(stop.Token))
                    action();
            }
            catch (OperationCanceledException)
            {
            }
        }

        // Tasks still waiting are dropped; a task already running finishes.
        public void Dispose()
        {
            lock (workers)
                stop.Cancel();
        }
    }

    public class DispatcherQueue : IDisposable
    {
        readonly Dispatcher dispatcher;
        int count;
        volatile bool disposed;

        public DispatcherQueue(string name, Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        // Tasks queued or still running: a task counts until its handler has returned, so what
        // that handler posts is counted before the task itself stops counting.
        public int Count
        {
            get { return Volatile.Read(ref count); }
        }

        public void Enqueue(ITask task)
        {
            if (disposed)
                return;
            Interlocked.Increment(ref count);
            dispatcher.Run(() =>
            {
                task.Execute();
                Interlocked.Decrement(ref count);
            });
        }

        public void Dispose()
        {
            disposed = true;
        }
    }

    public class Port<T>
    {
        DispatcherQueue queue;
        Handler<T> handler;
        bool persist;

        internal void Attach(DispatcherQueue queue, Handler<T> handler, bool persist)
        {
            lock (this)
            {
                this.queue = queue;
                this.handler = handler;
                this.persist = persist;
            }
        }

        public void Post(T item)
        {
            DispatcherQueue target;
            Handler<T> run;
            lock (this)
            {
                target = queue;
                run = handler;
                if (!persist)
                    queue = null;
            }
            if (target != null)
                target.Enqueue(new Task<T>(item, run));
        }
    }

    public class Receiver
    {
        readonly Action<DispatcherQueue> attach;

        internal Receiver(Action<DispatcherQueue> attach)
        {
            this.attach = attach;
        }

        internal void Activate(DispatcherQueue queue)
        {
            attach(queue);
        }
    }

    public static class Arbiter
    {
        public static Receiver Receive<T>(bool persist, Port<T> port, Handler<T> handler)
        {
            return new Receiver(queue => port.Attach(queue, handler, persist));
        }

        public static void Activate(DispatcherQueue queue, params Receiver[] receivers)
        {
            foreach (Receiver receiver in receivers)
                receiver.Activate(queue);
        }
    }
}
