/*
 * Static fan-out point between loggers and subscribers: each pushed log is handed to every
 * registered observer in the order they subscribed. A semaphore with a single slot guards the
 * observer list, so Subscribe and Unsubscribe cannot change it during a push, and pushes
 * themselves run one at a time.
 */
using Microsoft.Extensions.Logging;
using OceanSync.DesktopApp.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;

namespace OceanSync.DesktopApp.Models.LogProviders
{
    public static class OceanSyncDebugObserver
    {
        private static readonly List<IOceanSyncDebugObservable> _observers = new List<IOceanSyncDebugObservable>();
        private static readonly Semaphore Semaphore = new Semaphore(1, 1);

        public static void PushLog<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            Semaphore.WaitOne();
            foreach (IOceanSyncDebugObservable observer in _observers)
            {
                observer.PushDebugLog(logLevel, eventId, state, exception, formatter);
            }
            Semaphore.Release();
        }

        public static void Subscribe(IOceanSyncDebugObservable observer)
        {
            Semaphore.WaitOne();
            _observers.Add(observer);
            Semaphore.Release();
        }

        public static void Unsubscribe(IOceanSyncDebugObservable observer)
        {
            Semaphore.WaitOne();
            // List.Remove drops only the first matching reference; an observer that was never
            // added is ignored.
            _observers.Remove(observer);
            Semaphore.Release();
        }
    }
}
