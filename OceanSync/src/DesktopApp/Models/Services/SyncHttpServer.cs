/*
 * Hosts a local HTTPS endpoint with Kestrel on the loopback address, port 5512, and uses
 * HttpServerStartup to configure request handling. Before the host is built, this object and
 * several services taken from the app's own service provider are registered in the host's
 * container. Code running inside the host therefore works with the same instances as the rest of
 * the app. Because the host resolves this instance as ISyncServer, code inside it can call
 * OnQueueItemAdded, which raises QueueItemAdded for subscribers outside the host.
 */
using System;
using System.Net;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OceanSync.Core;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services
{
    public class SyncHttpServer : ISyncServer
    {
        private readonly IServiceProvider _serviceProvider;
        public event QueueItemEventHandler QueueItemAdded;

        public SyncHttpServer(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void InitConnection(CancellationToken cancellationToken)
        {
            // The host blocks this thread until cancellation, so the caller runs this on its own
            // task; a failure to start the host reaches the caller through that task.
            StartListener(cancellationToken);
        }

        public void StartListener(CancellationToken cancellationToken)
        {
            var cert = CertificateHandler.GetOrCreateCert();
            new WebHostBuilder().UseKestrel(o => { o.Listen(IPAddress.Loopback, 5512,
                        options =>
                        {
                            options.UseHttps(cert, c =>
                            {
                                // Only TLS 1.2 is offered, so a client that cannot use it fails
                                // the handshake.
                                c.SslProtocols = SslProtocols.Tls12;
                            });
                        });
                    })
                .ConfigureLogging(logging =>
                {
                    logging.AddConsole();
                    logging.AddDebug();
                }).UseStartup<HttpServerStartup>().ConfigureServices(service =>
            {
                // The cast registers this exact instance, so anything the host resolves as
                // ISyncServer reaches the object whose QueueItemAdded event the app subscribes to.
                service.AddSingleton((ISyncServer) this);
                service.AddSingleton(_serviceProvider.GetService<IHttpService>());
                service.AddSingleton(_serviceProvider.GetService<IAuthService>());
                service.AddSingleton(_serviceProvider.GetService<ILoggerFactory>());
                service.AddSingleton(_serviceProvider.GetService<IMyBoxService>());
                service.AddSingleton(_serviceProvider.GetService<INotificationService>());
            }).Build().RunAsync(cancellationToken).Wait();
        }

        public void OnQueueItemAdded(OceanQueueItem oceanQueueItem)
        {
            // Nothing happens when no handler is subscribed.
            QueueItemAdded?.Invoke(this, new QueueItemEventArgs(oceanQueueItem));
        }

        public delegate void QueueItemEventHandler(object sender, QueueItemEventArgs args);
    }
}
