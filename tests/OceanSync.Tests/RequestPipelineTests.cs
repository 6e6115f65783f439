/*
 * Starts the local command server over HTTPS with the startup's request pipeline and sends signed
 * requests to it. The tests check which requests are answered, which are stopped and what a
 * failure returns, and a third test checks the date format of the JSON replies. StartAsync is the
 * shared entry point: each test gets its own host and client and disposes both.
 */
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Controllers;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.Tests;

public class RequestPipelineTests
{
#pragma warning disable ASPDEPR004, ASPDEPR008 // WebHostBuilder, as SyncHttpServer uses it
	// The command server as SyncHttpServer.StartListener builds it (on a free port), with HttpServerStartup's pipeline.
	private static async Task<(IWebHost Host, HttpClient Client)> StartAsync(TestSyncDb db, IAuthService auth = null)
	{
		// The host presents this certificate, and the tests sign query strings with the same one.
		var cert = CertificateHandler.GetCert();
		// its constructor reads ConfigHelper.Config and its ConfigureServices the registry: neither runs here
		var startup = (HttpServerStartup)RuntimeHelpers.GetUninitializedObject(typeof(HttpServerStartup));
		// Only the _logger field is set; every other field of the startup keeps its default.
		typeof(HttpServerStartup).GetField("_logger", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(startup, NullLogger<HttpServerStartup>.Instance);
		// Port 0 lets the system pick a free loopback port, read back from IServerAddressesFeature
		// after start, and only TLS 1.2 is offered.
		var host = new WebHostBuilder()
			.UseKestrel(o => o.Listen(IPAddress.Loopback, 0, l => l.UseHttps(cert, h => h.SslProtocols = SslProtocols.Tls12)))
			.ConfigureServices(services =>
			{
				// the program's assembly holds WPF types that do not load here, so its one controller is the application part
				CommandIntakeServices.Add(services, db, auth ?? Fake<IAuthService>.Create().Object).AddControllers().ConfigureApplicationPartManager(m => { m.ApplicationParts.Clear(); m.ApplicationParts.Add(new ControllerPart()); }).AddNewtonsoftJson(options =>
				{
					// DefaultContractResolver keeps property names as declared, and dates are
					// written in UTC with milliseconds and a Z suffix.
					options.SerializerSettings.ContractResolver = new DefaultContractResolver();
					options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
					options.SerializerSettings.Converters = new List<JsonConverter> { new IsoDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", DateTimeStyles = DateTimeStyles.AdjustToUniversal, Culture = CultureInfo.InvariantCulture } };
				});
				// it reads the program assembly's attributes, one of which is WPF's; the controller has no [ApiController]
				services.Remove(services.Single(d => d.ImplementationType?.Name == "ApiBehaviorApplicationModelProvider"));
			})
			.Configure(app => startup.Configure(app))
			.Build();
		await host.StartAsync();
		// The client accepts only a server certificate with the same thumbprint as the host's.
		var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, c, _, _) => c?.Thumbprint == cert.Thumbprint };
		return (host, new HttpClient(handler) { BaseAddress = new Uri(host.ServerFeatures.Get<IServerAddressesFeature>()!.Addresses.Single()) });
	}
#pragma warning restore ASPDEPR004, ASPDEPR008

	/// <summary>
	/// Offers OceanSyncControllerV1 as the only controller type, under the program assembly's name.
	/// </summary>
	private class ControllerPart : ApplicationPart, IApplicationPartTypeProvider
	{
		public override string Name => "OceanSync.DesktopApp";
		public IEnumerable<TypeInfo> Types => new[] { typeof(OceanSyncControllerV1).GetTypeInfo() };
	}

	[Fact]
	public async Task SignedEcho_ReachesTheController_OtherRequestsAreStopped()
	{
		TestFolders.Use();
		var cert = CertificateHandler.GetCert();
		using var db = new TestSyncDb();
		var (host, client) = await StartAsync(db);
		using var _ = host;
		using var __ = client;

		Task<HttpResponseMessage> Echo(string query, string signedText = null)
		{
			var request = new HttpRequestMessage(HttpMethod.Get, "echo" + query);
			// the middleware checks the raw query string, leading '?' included
			request.Headers.Add("x-signature", DtoDataValidator.SignStringData(cert, signedText ?? query));
			return client.SendAsync(request);
		}
		const string sent = "DateTime=2024-01-02T03:04:05Z";
		var id = Guid.NewGuid();

		// A signed echo with both CommandId and DateTime is answered 200 with an OK CommandAck
		// carrying the same id.
		var response = await Echo($"?CommandId={id}&{sent}");
		Assert.Equal(HttpStatusCode.OK, response.StatusCode);
		var ack = JsonConvert.DeserializeObject<CommandAck>(await response.Content.ReadAsStringAsync());
		Assert.Equal(("OK", id), (ack.AckStatus, ack.CommandId));

		// A signature over a different query than the one sent gets status 418.
		Assert.Equal((HttpStatusCode)418, (await Echo($"?CommandId={Guid.NewGuid()}&{sent}", $"?CommandId={Guid.NewGuid()}&{sent}")).StatusCode);
		// A missing CommandId, a missing DateTime or an extra parameter each get 412 even though
		// the signature matches.
		Assert.Equal(HttpStatusCode.PreconditionFailed, (await Echo($"?{sent}")).StatusCode);
		Assert.Equal(HttpStatusCode.PreconditionFailed, (await Echo($"?CommandId={Guid.NewGuid()}")).StatusCode);
		Assert.Equal(HttpStatusCode.PreconditionFailed, (await Echo($"?CommandId={Guid.NewGuid()}&{sent}&Extra=1")).StatusCode);
		using var check = db.Create();
		// Only the accepted echo was queued: the table holds exactly one item, with its CommandId.
		Assert.Equal(id, Assert.Single(check.QueueItem).CommandId);
	}

	[Fact]
	public async Task FailingRequest_Answers500_WithoutExceptionDetails()
	{
		TestFolders.Use();
		using var db = new TestSyncDb();
		// signed in without a local user: the getuserid action throws
		var (host, client) = await StartAsync(db, Fake<IAuthService>.Create().Returns(nameof(IAuthService.IsLoggedIn), _ => true).Object);
		using var _ = host;
		using var __ = client;
		var query = $"?CommandId={Guid.NewGuid()}&DateTime=2024-01-02T03:04:05Z";
		var request = new HttpRequestMessage(HttpMethod.Get, "getuserid" + query);
		request.Headers.Add("x-signature", DtoDataValidator.SignStringData(CertificateHandler.GetCert(), query));

		var response = await client.SendAsync(request);

		// The 500 reply has an empty body, so nothing of the exception reaches the caller.
		Assert.Equal((HttpStatusCode.InternalServerError, ""), (response.StatusCode, await response.Content.ReadAsStringAsync()));
	}

	[Fact]
	public void ResponseDates_AreWrittenAsUtc()
	{
		var startup = (HttpServerStartup)RuntimeHelpers.GetUninitializedObject(typeof(HttpServerStartup));
		var services = new ServiceCollection();
		// the JSON settings are registered first; here it then stops at the registry read
		try { startup.ConfigureServices(services); } catch (Exception) { }
		using var provider = services.BuildServiceProvider();
		var settings = provider.GetRequiredService<IOptions<MvcNewtonsoftJsonOptions>>().Value.SerializerSettings;
		// Both values are the instant 03:04:05.678 UTC; the settings must turn each into the same
		// Z-suffixed text.
		var utc = new DateTime(2024, 1, 2, 3, 4, 5, 678, DateTimeKind.Utc);

		// a local time, and the same instant at +02:00 (this machine's zone may be UTC)
		Assert.Equal("[\"2024-01-02T03:04:05.678Z\",\"2024-01-02T03:04:05.678Z\"]",
			JsonConvert.SerializeObject(new object[] { utc.ToLocalTime(), new DateTimeOffset(utc).ToOffset(TimeSpan.FromHours(2)) }, settings));
	}
}
