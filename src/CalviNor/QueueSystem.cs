using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalviNor
{
    /// <summary>
    /// Runs queued steps one at a time, in order; only the most recently awakened instance is used
    /// by the static API.
    /// </summary>
    public class QueueSystem : MonoBehaviour
    {
        private const float retryPeriod = 0.1f;
        /// <summary>
        /// A step that takes longer than this is checked: if its object is gone or inactive, the
        /// rest of the queue is dropped.
        /// </summary>
        private const float timeOut = 2.5f;

        private List<QueueObject> queues = new List<QueueObject>();
        private IEnumerator queueListener;
        private QueueObject currentQueue;
        private QueueStatus queueSystemStatus = QueueStatus.Waiting;
        private static QueueSystem instance;
        private float waitingTime = 0f;
        private bool isListening;
        private bool isTimeOut;

        private void Awake()
        {
            instance = this;
        }
        public static void ExecuteQueues()
        {
            // These static entry points throw if no QueueSystem has run Awake yet.
            instance.StartExecuteQueues();
        }
        public static void AddWaitingQueue(QueueObject queue)
        {
            instance.AddQueue(queue);
        }
        public static void AddQueueAtFirst(QueueObject queue)
        {
            instance.AddQueueAtTop(queue);
        }
        public static void AddQueueWithExecution(QueueObject queue)
        {
            instance.AddQueueAndExecute(queue);
        }
        private void StartExecuteQueues()
        {
            // With nothing queued the system stays Waiting, so later adds are still taken and started.
            if (queueSystemStatus == QueueStatus.Executing || queues.Count == 0)
            {
                return;
            }
            queueSystemStatus = QueueStatus.Executing;
            NextQueue();
        }
        private void AddQueue(QueueObject queue)
        {
            // Plain adds and front inserts are refused while the queue runs; use
            // AddQueueWithExecution to append during execution.
            if (queueSystemStatus == QueueStatus.Waiting)
            {
                queues.Add(queue);
            }
            else
            {
                Debug.LogWarning("ATTENTION: AddQueue - Only valid for queue system waiting");
            }
        }
        private void AddQueueAndExecute(QueueObject queue)
        {
            if (queueSystemStatus == QueueStatus.Executing)
            {
                queues.Add(queue);
                return;
            }
            queues.Add(queue);
            StartExecuteQueues();
        }
        private void AddQueueAtTop(QueueObject queue)
        {
            if (queueSystemStatus == QueueStatus.Waiting)
            {
                queues.Insert(0, queue);
            }
            else
            {
                Debug.LogWarning("ATTENTION: AddQueueAtFirst - Only valid for queue system waiting");
            }
        }
        private void ClearQueue()
        {
            queues.Clear();
        }
        private void NextQueue()
        {
            if (queues.Count > 0)
            {
                currentQueue = queues[0];
                // The step is removed before it starts, so a failed or skipped step is never
                // retried.
                queues.RemoveAt(0);
                // A SimpleQueue is made with new, so Unity reads it as null; it still runs.
                if (currentQueue != null || currentQueue is SimpleQueue)
                {
                    try
                    {
                        currentQueue.QueueStart();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        // If QueueStart throws, the step is marked complete so the queue does not
                        // stall.
                        currentQueue.QueueCompleted();
                    }
                    queueListener = QueueListener();
                    isListening = true;
                    StartCoroutine(queueListener);
                }
                else
                {
                    // A null entry is skipped at once and the next step starts.
                    OnQueueCompleted();
                }
            }
        }

        IEnumerator QueueListener()
        {
            waitingTime = 0;
            isTimeOut = false;
            // Polls every retryPeriod, not every frame.
            while (currentQueue.Status != QueueStatus.Completed)
            {
                yield return new WaitForSeconds(retryPeriod);
                waitingTime += retryPeriod;
                if (waitingTime >= timeOut)
                {
                    //The timeIsUp flag is for case like when the screen is not active, the while loop will stop due to some unity's reason. 
                    //Therefore, when the screen resume, the timed out the queue will be clear.
                    //for safe, i reset timeOut in the loop to insure that when require compulsory end queue will not force end any queue when start a new scene
                    isTimeOut = true;
                    //if current queue is not belong to any scene, destroy queues immediately
                    if (currentQueue == null || !currentQueue.gameObject.activeSelf)
                    {
                        isTimeOut = false;
                        queues.Clear();
                        break;
                    }
                    // While the object is still active, the wait just restarts; a step that never
                    // completes blocks the queue until CompulsoryEndQueue is called.
                    waitingTime = 0;
                }
            }
            isTimeOut = false;
            OnQueueCompleted();
        }

        /// <summary>
        /// This api will compulsory end current queue, only use when require swap scene. 
        /// </summary>
        public static void CompulsoryEndQueue()
        {
            // Only acts after a step has passed its timeout at least once, so a step still within
            // its timeout is never cut short.
            if (instance.isTimeOut)
            {
                instance.OnQueueCompleted();
                instance.isTimeOut = false;
            }
        }

        private void OnQueueCompleted()
        {
            Debug.Log("Single queue completed");
            // The coroutine is stopped by its own handle; calling this from inside the running
            // listener ends it after the next step has been started.
            if (isListening)
            {
                StopCoroutine(queueListener);
            }
            isListening = false;
            if (queues.Count > 0)
            {
                NextQueue();
            }
            else
            {
                queueSystemStatus = QueueStatus.Waiting;
                Debug.Log("Queues all completed");
            }
        }
    }
    public class SimpleQueue : QueueObject
    {
        private event MethodVoid executeActions;
        public SimpleQueue(MethodVoid action)
        {
            executeActions += action;
        }
        public override void QueueStart()
        {
            status = QueueStatus.Executing;
            if (executeActions != null)
            {
                executeActions();
            }
            QueueCompleted();
        }
        public override void QueueCompleted()
        {
            status = QueueStatus.Completed;
        }
    }
}
