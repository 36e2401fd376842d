// Stands in for DevExpress (DevExpress.XtraScheduler.PersistentObjectsEventArgs): the appointments a storage
// change was about.
using System;
using System.Collections;

namespace DevExpress.XtraScheduler
{
    public delegate void PersistentObjectsEventHandler(object sender, PersistentObjectsEventArgs e);

    public class PersistentObjectsEventArgs : EventArgs
    {
        public PersistentObjectsEventArgs(IList objects)
        {
            Objects = objects;
        }

        public IList Objects { get; }
    }
}
