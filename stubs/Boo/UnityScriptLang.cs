// Stands in for UnityScript's runtime library, written from the game's calls: UnityScript.Lang.Array (a list of
// objects: the three constructors, collection initializers, index, length, Add, Shift) and
// UnityRuntimeServices.GetEnumerator.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array() { }

        public Array(params object[] items) { this.items.AddRange(items); }

        public Array(IEnumerable items) { foreach (object item in items) this.items.Add(item); }

        public object this[int index] { get { return items[index]; } }

        public int length { get { return items.Count; } }

        public void Add(object value) { items.Add(value); }

        public object Shift()
        {
            if (items.Count == 0) return null;
            object first = items[0];
            items.RemoveAt(0);
            return first;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }
    }
}
