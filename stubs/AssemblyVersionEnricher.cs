// Stand-in for the package Serilog.Enrichers.AssemblyName, which no registry here serves: only the
// member this program calls. It adds the entry assembly's version to every log event.
using System.Reflection;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public static class AssemblyVersionEnricherExtensions
    {
        public static LoggerConfiguration WithAssemblyVersion(this LoggerEnrichmentConfiguration enrich)
        {
            var version = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
            return enrich.With(new AssemblyVersionEnricher(version?.ToString()));
        }

        private class AssemblyVersionEnricher : ILogEventEnricher
        {
            private readonly LogEventProperty _property;

            public AssemblyVersionEnricher(string version)
            {
                _property = new LogEventProperty("AssemblyVersion", new ScalarValue(version));
            }

            public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
            {
                logEvent.AddPropertyIfAbsent(_property);
            }
        }
    }
}
