/*
 * Wraps a single value of any type as EventArgs, read through data_.
 */
using System;

namespace ImagePickerLibrary
{
    public class GenericEventArgs<T> : EventArgs
    {
        public T data_;

        public GenericEventArgs(T data)
        {
            data_ = data;
        }
    }
}
