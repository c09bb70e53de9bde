/*
 * Keeps a static registry of bounded message queues. GetQueue returns the registered queue for a
 * type, creating and registering it on first request, except for Server, which gets none. Enqueue
 * broadcasts each message to every registered queue and drops the oldest entry once a queue holds
 * more than its type's length. Consumers read with Count and Dequeue, and CloseQueue unregisters
 * every queue of a type so it stops receiving messages.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CANcreate
{
    class MessageQueue
    {
        #region Fields

        public QueueType type;
        public Queue<TCLightMsg> queue;
        public int length;

        #endregion

        #region Constructors
        public MessageQueue(QueueType type)
        {
            this.type = type;
            this.length = GetQueueLength(type);
            // length is only the initial capacity of the Queue. The bound itself is enforced in
            // Enqueue.
            queue = new Queue<TCLightMsg>(length);
        }

        #endregion

        #region Public Methods

        public int Count { get { return queue.Count; } }

        public TCLightMsg Dequeue()
        {
            // Queue<T>.Dequeue throws InvalidOperationException when the queue is empty, so check
            // Count first.
            return queue.Dequeue();
        }

        public void Flush() { queue.Clear(); }
        #endregion

        #region Static Methods

        public static void Clear() { queueList.Clear(); }

        public static MessageQueue GetQueue(QueueType type)
        {
            // Callers must handle null for Server.
            if (type == QueueType.Server) return null;
            foreach (MessageQueue mQueue in queueList)
                if (mQueue.type == type) return mQueue;

            MessageQueue queue = new MessageQueue(type);
            queueList.Add(queue);
            return queue;
        }

        public static void Enqueue(TCLightMsg msg)
        {
            foreach (MessageQueue queue in queueList)
            {
                queue.queue.Enqueue(msg);
                // After adding, the count is at most length + 1. For example, the 33rd message on
                // a default 32-entry queue evicts the oldest.
                if (queue.queue.Count > queue.length) queue.queue.Dequeue();
            }
        }

        public static int GetQueueLength(QueueType type)
        {
            switch (type)
            {
                case QueueType.ProgramForm:
                    return 512;
                case QueueType.FileTransfer:
                    return 2048;
                default:
                    return 32;
            }
        }

        public static void CloseQueue(QueueType type)
        {
            for (int i = 0; i < queueList.Count; ++i)
            {
                if (queueList[i].type == type)
                {
                    queueList.RemoveAt(i);
                    // Steps back because RemoveAt shifts later entries down, so adjacent matches
                    // are not skipped.
                    i--;
                }
            }
        }
        #endregion

        public  static List<MessageQueue> queueList = new List<MessageQueue>();
    }
}
