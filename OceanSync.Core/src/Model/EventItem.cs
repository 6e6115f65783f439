/*
 * Pairs an ICommandEvent instance with an event name string.
 */
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.Model
{
    public class EventItem
    {
        public ICommandEvent CommandEvent { get; set; }
        public string EventName { get; set; }
    }
}
