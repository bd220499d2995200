using System;

namespace peldador.Analytics
{
    /// <summary>
    /// Marks a public property of an event as one of the parameters it reports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EventParameterAttribute : Attribute
    {
    }
}
