/*
 * Snapshots an object as JSON and records its public instance properties that have both a getter
 * and a setter. Restore deserializes that JSON into a fresh T and copies those properties back
 * onto the given instance. The JSON is kept, so Restore can run repeatedly against the same
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace ManagementServer.Web.Razor.DesignPatterns
{
    public class Memento<T>
    {
        private string original;
        private readonly List<PropertyInfo> storedProperties = new List<PropertyInfo>();

        public Memento(T originator)
        {
            InitializeMemento(originator);
        }

        public T Originator { get; protected set; }

        public void Restore(T originator)
        {
            var mementoObject = JsonConvert.DeserializeObject<T>(original);
            foreach (var propertyInfo in storedProperties)
            {
                var mementoValue = propertyInfo.GetValue(mementoObject, null);
                propertyInfo.SetValue(originator, mementoValue, null);
            }
        }

        private void InitializeMemento(T originator)
        {
            var copyFrom = originator;
            if (copyFrom == null)
            {
                throw new ArgumentNullException(nameof(originator));
            }

            Originator = copyFrom;
            original = JsonConvert.SerializeObject(originator);

            // Properties come from the runtime type, and read-only or write-only ones are not
            // restored, so they keep their current values.
            var writeableProps = originator.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite);
            foreach (var prop in writeableProps)
            {
                storedProperties.Add(prop);
            }
        }
    }
}
