// The files outside libjingleCSharp.Source.talk_base that write TalkEventArgs.X name this namespace.
global using TalkEventArgs = libjingleCSharp.Source.talk_base.TalkEventArgs;

using System;

namespace libjingleCSharp.Source.talk_base.TalkEventArgs
{
    /// <summary>
    /// Carries one value of any type to an event handler. TypedEventArgs and GenericEventArgs1
    /// differ only in the field's name: data versus data_.
    /// </summary>
    public class TypedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Public and writable: every handler of one event gets the same args object, so a change
        /// one handler makes is seen by the handlers after it.
        /// </summary>
        public T data;

        /// <summary>
        /// Stores the argument as given. For a reference type, the handler gets the same object the
        /// raiser holds.
        /// </summary>
        public TypedEventArgs(T data)
        {
            this.data = data;
        }
    }

    /// <summary>
    /// The number in each class name counts the values carried, and fields data1_ to dataN_ keep
    /// the constructor's argument order.
    /// </summary>
    public class GenericEventArgs1<T> : EventArgs
    {
        public T data_;

        public GenericEventArgs1(T data)
        {
            data_ = data;
        }
    }

    public class GenericEventArgs2<T1, T2> : EventArgs
    {
        public T1 data1_;
        public T2 data2_;

        /// <summary>
        /// For example, new GenericEventArgs2&lt;int, string&gt;(5, "a") gives data1_ = 5 and
        /// data2_ = "a".
        /// </summary>
        public GenericEventArgs2(T1 data1, T2 data2)
        {
            data1_ = data1;
            data2_ = data2;
        }
    }

    public class GenericEventArgs3<T1, T2, T3> : EventArgs
    {
        public T1 data1_;
        public T2 data2_;
        public T3 data3_;

        public GenericEventArgs3(T1 data1, T2 data2, T3 data3)
        {
            data1_ = data1;
            data2_ = data2;
            data3_ = data3;
        }
    }

    public class GenericEventArgs4<T1, T2, T3, T4> : EventArgs
    {
        public T1 data1_;
        public T2 data2_;
        public T3 data3_;
        public T4 data4_;

        public GenericEventArgs4(T1 data1, T2 data2, T3 data3, T4 data4)
        {
            data1_ = data1;
            data2_ = data2;
            data3_ = data3;
            data4_ = data4;
        }
    }

    public class GenericEventArgs5<T1, T2, T3, T4, T5> : EventArgs
    {
        public T1 data1_;
        public T2 data2_;
        public T3 data3_;
        public T4 data4_;
        public T5 data5_;

        public GenericEventArgs5(T1 data1, T2 data2, T3 data3, T4 data4, T5 data5)
        {
            data1_ = data1;
            data2_ = data2;
            data3_ = data3;
            data4_ = data4;
            data5_ = data5;
        }
    }

    public class GenericEventArgs6<T1, T2, T3, T4, T5, T6> : EventArgs
    {
        public T1 data1_;
        public T2 data2_;
        public T3 data3_;
        public T4 data4_;
        public T5 data5_;
        public T6 data6_;

        public GenericEventArgs6(T1 data1, T2 data2, T3 data3, T4 data4, T5 data5, T6 data6)
        {
            data1_ = data1;
            data2_ = data2;
            data3_ = data3;
            data4_ = data4;
            data5_ = data5;
            data6_ = data6;
        }
    }

    /// <summary>
    /// Seven values is the most any class here carries.
    /// </summary>
    public class GenericEventArgs7<T1, T2, T3, T4, T5, T6, T7> : EventArgs
    {
        public T1 data1_;
        public T2 data2_;
        public T3 data3_;
        public T4 data4_;
        public T5 data5_;
        public T6 data6_;
        public T7 data7_;

        public GenericEventArgs7(T1 data1, T2 data2, T3 data3, T4 data4, T5 data5, T6 data6, T7 data7)
        {
            data1_ = data1;
            data2_ = data2;
            data3_ = data3;
            data4_ = data4;
            data5_ = data5;
            data6_ = data6;
            data7_ = data7;
        }
    }
}
