/*
 * Serialises command responses and events to JSON and posts them, signed, through the named
 * "oceannext" HttpClient. Responses go to the given command endpoint, and failures reach the
 * caller. Events go under an "event/" prefix, and a failure there is only logged. A separate check
 * reports whether any local TCP listener uses the port configured under ConnectionPorts.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Interfaces;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Models.Interfaces;
using System.Text;

namespace OceanSync.DesktopApp.Models.Services
{
    public class OceanNextHttpClient(
        IHttpClientFactory httpClientFactory,
        ILogger<IOceanNextConnectionClient> logger,
        IConfiguration configuration)
        : IOceanNextConnectionClient
    {
        /// <summary>
        /// The port is read once, when the client is constructed.
        /// </summary>
        private readonly int _port = configuration.GetSection("ConnectionPorts").GetValue<int>("TcpOceanNextCommandResponsePort");

        public async Task SendResponseItem(ICommandResponse commandResponse, string command)
        {
            await SendToNext(commandResponse, command);
        }

        public async Task SendEventItem(ICommandEvent commandEvent, string command)
        {
            logger.LogDebug("Attempting to send {Event}", command);
            try
            {
                // A failed event send, including a non-success status, is caught and logged at
                // Information level rather than rethrown.
                await SendToNext(commandEvent, "event/" + command);
            }
            catch (Exception e)
            {
                logger.LogInformation(e, "Could not send {Event} to Ocean Next", command);
            }
        }

        private async Task SendToNext(ICommandResponse commandResponse, string endpoint)
        {
            var jsonResponse = JsonConvert.SerializeObject(commandResponse);
            await SendJsonToNext(jsonResponse, endpoint);
        }
        private async Task SendToNext(ICommandEvent commandEvent, string endpoint)
        {
            var jsonResponse = JsonConvert.SerializeObject(commandEvent);
            await SendJsonToNext(jsonResponse, endpoint);
        }

        private async Task SendJsonToNext(string json, string endpoint)
        {
            var client = httpClientFactory.CreateClient("oceannext");
            var cert = CertificateHandler.GetCert();
            // The signature is computed over the exact JSON string that becomes the body, using
            // the certificate from CertificateHandler. It is sent in the x-signature header.
            var signature = DtoDataValidator.SignStringData(cert, json);
            client.DefaultRequestHeaders.Add("x-signature", signature);
            client.Timeout = TimeSpan.FromSeconds(100);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(endpoint, content);
            // A non-success status throws HttpRequestException, which reaches the caller for
            // responses.
            response.EnsureSuccessStatusCode();
        }


        public bool IsOceanNextListening()
        {
            try
            {
                var properties = IPGlobalProperties.GetIPGlobalProperties();

                // Any active TCP listener on the configured port counts, whichever process owns
                // it; an error while enumerating listeners gives false.
                return properties.GetActiveTcpListeners()
                    .Any(tcpi => tcpi.Port == _port);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
