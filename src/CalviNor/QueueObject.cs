/*
 * Base for queued work: subclasses set the protected status, and runners poll Status until it
 * reads Completed.
 */
using UnityEngine;

namespace CalviNor
{
    public abstract class QueueObject : MonoBehaviour
    {
        protected QueueStatus status = QueueStatus.Waiting;

        public QueueStatus Status
        {
            get { return status; }
        }
        public abstract void QueueStart();
        public abstract void QueueCompleted();
    }
}
