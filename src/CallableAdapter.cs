/*
 * Adapts an Action taking an object array to ICallable; Call runs it and returns null.
 */
using System;

using Boo.Lang;

public class CallableAdapter : ICallable
{
    private readonly Action<object[]> action;

    public CallableAdapter(Action<object[]> action)
    {
        this.action = action;
    }

    public object Call(object[] args)
    {
        action(args);
        return null;
    }
}
