/*
 * A stack backed by a list whose last element is the top. Pop and Peek on an empty stack return
 * the value given to the constructor, and Count stays 0.
 */
using System;
using System.Collections.Generic;

namespace CodeScript
{
    // A stack whose Pop and Peek give the empty value instead of throwing when it is empty.
    class SafeStack<T>
    {
        private List<T> list = new List<T>();
        private T emptyValue;

        public SafeStack(T emptyValue)
        {
            this.emptyValue = emptyValue;
        }

        public SafeStack(SafeStack<T> copy)
        {
            // The new list holds the same elements, so later pushes and pops on either stack leave
            // the other unchanged. Reference-type items are shared, not cloned.
            list = new List<T>(copy.list);
            emptyValue = copy.emptyValue;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public void Push(T item)
        {
            list.Add(item);
        }

        public T Pop()
        {
            if (list.Count == 0)
                return emptyValue;
            T item = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return item;
        }

        public T Peek()
        {
            if (list.Count == 0)
                return emptyValue;
            return list[list.Count - 1];
        }
    }
}
