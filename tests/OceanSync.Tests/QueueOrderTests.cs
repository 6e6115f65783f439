/*
 * Checks the order in which ConcurrentPriorityQueue with OceanQueueItemComparer hands out queue
 * items.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Model;

namespace OceanSync.Tests;

public class QueueOrderTests
{
	private static readonly DateTime T0 = new(2024, 1, 1, 10, 0, 0);

	[Fact]
	public void Queue_TakesLowerPriority_ThenEarlierTime_ThenLowerId()
	{
		// as AdvancedSyncEngine.SyncQueueItems: the table's rows as one range, later rows added while it runs
		var queue = new ConcurrentPriorityQueue<OceanQueueItem>(new OceanQueueItemComparer());
		queue.EnqueueRange(new[]
		{
			new OceanQueueItem { Id = 1, QueuePriority = 2, DateTime = T0 },
			new OceanQueueItem { Id = 5, QueuePriority = 1, DateTime = T0.AddSeconds(1) },
			new OceanQueueItem { Id = 7, QueuePriority = 1, DateTime = T0 },
			new OceanQueueItem { Id = 3, QueuePriority = 1, DateTime = T0 },
		});
		// Among priority 1, items 7 and 3 share the earliest time, so the lower id 3 wins.
		Assert.Equal(3, queue.Dequeue().Id);

		queue.EnqueueRange(new[] { new OceanQueueItem { Id = 9, QueuePriority = 0, DateTime = T0.AddHours(1) } });
		var order = new List<int>();
		while (queue.Any())
			order.Add(queue.Dequeue().Id);

		// Item 9 comes first despite its later time because priority 0 outranks the rest; then 7,
		// 5 and 1 follow.
		Assert.Equal(new[] { 9, 7, 5, 1 }, order);
		Assert.Equal(0, queue.Count);
		// Dequeue on an empty queue throws instead of returning an item.
		Assert.Throws<InvalidOperationException>(() => queue.Dequeue());
	}
}
