/*
 * Gives an object cancellable edits through IEditableObject: BeginEdit snapshots Target in a
 * Memento, CancelEdit restores and drops it, and EndEdit just drops it.
 */
using System.ComponentModel;

namespace ManagementServer.Web.Razor.DesignPatterns
{
    public class Caretaker<T> : IEditableObject
    {
        private Memento<T> memento;

        public Caretaker(T target)
        {
            Target = target;
        }

        public T Target { get; protected set; }

        public void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, and CancelEdit needs one to exist.
            if (memento == null)
            {
                memento = new Memento<T>(Target);
            }
        }

        public void CancelEdit()
        {
            memento.Restore(Target);
            memento = null;
        }

        public void EndEdit()
        {
            memento = null;
        }
    }
}
