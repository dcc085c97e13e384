/*
 * Immutable pair of an Event_Type and an untyped payload, set only at construction.
 */
using System;
using TeenPatti.UiScripts;


internal class ProcessEvent
{
    internal ProcessEvent(Event_Type type, object value)
    {
        Type = type;
        Value = value;
    }
    internal Event_Type Type
    {
        get;
        private set;
    }
    internal object Value
    {
        get;
        private set;
    }
}
