/*
 * Wraps PriorityQueue behind a single lock so that many threads can share it. Each element serves
 * as its own priority, so the order comes entirely from the comparer passed to the constructor.
 */
namespace OceanSync.Core.Model;

public class ConcurrentPriorityQueue<TElement>
{
    private readonly object _queueLock = new();
    private readonly PriorityQueue<TElement, TElement> _priorityQueue;

    public ConcurrentPriorityQueue(IComparer<TElement> comparer)
    {
        _priorityQueue = new PriorityQueue<TElement, TElement>(comparer);
    }

    public void Enqueue(TElement element)
    {
        lock (_queueLock)
        {
            _priorityQueue.Enqueue(element, element);
        }
    }

    /// <summary>
    /// PriorityQueue.Dequeue throws InvalidOperationException when the queue is empty. Any and
    /// Dequeue take the lock separately, so another thread can empty the queue between the two
    /// calls.
    /// </summary>
    public TElement Dequeue()
    {
        lock (_queueLock)
        {
            return _priorityQueue.Dequeue();
        }
    }

    /// <summary>
    /// The whole batch is added under one lock, so a concurrent Dequeue never sees a partly added
    /// range.
    /// </summary>
    public void EnqueueRange(IEnumerable<TElement> items)
    {
        lock (_queueLock)
        {
            foreach (var item in items)
                _priorityQueue.Enqueue(item, item);
        }
    }

    public void Clear()
    {
        lock (_queueLock)
        {
            _priorityQueue.Clear();
        }
    }

    public int Count
    {
        get
        {
            lock (_queueLock)
            {
                return _priorityQueue.Count;
            }
        }
    }

    public bool Any()
    {
        lock (_queueLock)
        {
            return _priorityQueue.Count > 0;
        }
    }
}
