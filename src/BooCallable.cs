/*
 * Wraps a parameterless Action or Func as a Boo ICallable, so C# lambdas can be passed wherever an
 * ICallable callback is expected.
 */
using System;
using Boo.Lang;
public class BooCallable : ICallable {
    readonly Action action;
    readonly Func<object> function;
    public BooCallable(Action action) {
        this.action = action;
    }
    public BooCallable(Func<object> function) {
        this.function = function;
    }
    public object Call(object[] args) {
        // If a function was given, its result is returned. An action-only instance runs the action
        // and returns null.
        if (function != null) {
            return function();
        }
        if (action != null) {
            action();
        }
        return null;
    }
}
