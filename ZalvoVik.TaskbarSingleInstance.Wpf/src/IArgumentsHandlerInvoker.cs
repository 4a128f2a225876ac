/*
 * Implementations run a string-array handler with the given arguments.
 */
using System;

namespace ZalvoVik.TaskbarSingleInstance.Wpf
{
    public interface IArgumentsHandlerInvoker
    {
        void Invoke(Action<string[]> handlerToInvoke, string[] args);
    }
}
