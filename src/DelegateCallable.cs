/*
 * Adapts an Action delegate to ICallable; Call forwards its arguments and returns null.
 */
using System;
using Boo.Lang;

public class DelegateCallable : ICallable {

    private Action<object[]> handler;

    public DelegateCallable(Action<object[]> handler)
    {
        this.handler = handler;
    }

    public object Call(object[] args)
    {
        handler(args);
        return null;
    }
}
