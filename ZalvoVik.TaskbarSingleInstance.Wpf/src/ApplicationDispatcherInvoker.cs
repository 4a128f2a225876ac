/*
 * Queues the handler with its arguments onto the current WPF application's dispatcher thread at
 * normal priority, and does nothing when no application exists.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace ZalvoVik.TaskbarSingleInstance.Wpf
{
    public class ApplicationDispatcherInvoker : IArgumentsHandlerInvoker
    {
        public void Invoke(Action<string[]> handlerToInvoke, string[] args)
        {
            var app = Application.Current;
            if (app == null)
            {
                return;
            }

            DispatcherOperationCallback dispatch = delegate(object argsAsObj)
            {
                handlerToInvoke((string[])argsAsObj);

                return null;
            };

            // BeginInvoke does not wait, so Invoke can return before the handler has run.
            app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, dispatch, args);
        }
    }
}
