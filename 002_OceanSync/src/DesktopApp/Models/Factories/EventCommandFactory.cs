using Microsoft.Extensions.Logging;

namespace OceanSync.DesktopApp.Models.Factories
{
    /// <summary>
    /// Only holds a logger; it builds no commands yet.
    /// </summary>
    public class EventCommandFactory
    {
        private readonly ILogger<EventCommandFactory> _logger;

        public EventCommandFactory(ILogger<EventCommandFactory> logger)
        {
            _logger = logger;
        }
    }
}
