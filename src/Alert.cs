/*
 * Bundles a callback with the message, text colour and position used to show one alert.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class Alert
{
    public ICallable alertFunction;

    public string message;

    public Color textColor;

    public Vector3 pos;

    public Alert(ICallable alertFn, string msg, Color tColor, Vector3 p)
    {
        alertFunction = alertFn;
        message = msg;
        textColor = tColor;
        pos = p;
    }
}
