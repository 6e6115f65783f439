/*
 * Orders queue items by ascending QueuePriority, then by the earlier DateTime, then by the lower
 * Id.
 */
using OceanSync.Core.Data.Entities;

namespace OceanSync.Core.Model;

public class OceanQueueItemComparer : IComparer<OceanQueueItem>
{
    public int Compare(OceanQueueItem? x, OceanQueueItem? y)
    {
        // A null on either side counts as equal.
        if (x == null || y == null)
            return 0;

        if (x.QueuePriority == y.QueuePriority)
        {
            if (DateTime.Compare(x.DateTime, y.DateTime) == 0)
                return x.Id.CompareTo(y.Id);

            return DateTime.Compare(x.DateTime, y.DateTime);
        }
        
        // A lower QueuePriority value sorts first; for example, 1 against 3 gives -2.
        return x.QueuePriority - y.QueuePriority;
    }
}
