/*
 * Sets up the ASP.NET Core host for the desktop app. It registers controllers that serialize JSON
 * with Newtonsoft in a UTC ISO format, three SQLite contexts, and the command, factory and storage
 * services. It then builds the request pipeline, where two custom middlewares run between
 * authentication and endpoint execution. The first rejects query keys that match no property of
 * the action's first parameter type. The second checks the x-signature header against the POST
 * body or the query string, and requires a non-empty CommandId and DateTime. Both report a
 * rejection through Response.StatusCode, and a request goes on only while that status is still
 * 200.
 */
using System.Globalization;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Helper;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Repositories;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Models.SyncCommands;
using OceanSync.Models.Helpers;
using OceanSync.Models.Interfaces;
using OceanSync.Models.Services;

namespace OceanSync.DesktopApp.Models;

/// <summary>
///     Configures the HTTP server for the OceanSync desktop application.
/// </summary>
public class HttpServerStartup
{
    /// <summary>
    /// Taken from ConfigHelper.Config rather than injected; it supplies the database file names and
    /// is also registered as a singleton for other services.
    /// </summary>
    private readonly IConfiguration _config;
    private readonly ILogger<HttpServerStartup> _logger;

    /// <summary>
    ///     Initializes a new instance of the <see cref="HttpServerStartup" /> class.
    /// </summary>
    /// <param name="logger">The logger instance.</param>
    public HttpServerStartup(ILogger<HttpServerStartup> logger)
    {
        _logger = logger;
        _config = ConfigHelper.Config;
    }

    /// <summary>
    ///     Configures the services for the application.
    /// </summary>
    /// <param name="services">The collection of services to configure.</param>
    public void ConfigureServices(IServiceCollection services)
    {
        // The null naming policy and DefaultContractResolver both keep property names exactly as
        // declared, so clients must match the C# casing.
        services.AddControllers()
            .AddJsonOptions(o => { o.JsonSerializerOptions.PropertyNamingPolicy = null; }).AddNewtonsoftJson(options =>
            {
                options.SerializerSettings.ContractResolver = new DefaultContractResolver();
                // Writes dates with three fractional digits and a literal Z, and AdjustToUniversal
                // converts parsed values to UTC, matching the Utc zone handling below.
                var dateTimeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", DateTimeStyles = DateTimeStyles.AdjustToUniversal, Culture = CultureInfo.InvariantCulture };
                options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
                // Assigning a new list replaces any default converters, so this date converter is
                // the only one active.
                options.SerializerSettings.Converters = new List<JsonConverter> { dateTimeConverter };
            });
        services.AddDbContext<SyncDbContext>(options =>
        {
            // Sync database file is the OceanSync app-data folder joined with
            // DBNames:OceanSyncDbName from configuration.
            options.UseSqlite("Data Source = " + Path.Join(AppDataFolderHelper.GetOceanSyncFolder(),
                                  _config.GetSection("DBNames").GetValue<string>("OceanSyncDbName")));
        }
        , ServiceLifetime.Scoped);
        // A registry value overrides the default OceanNext database location; a null or empty
        // value falls back to the app-data folder plus DBNames:OceanNextDbName. It is read once
        // here, so a later registry change needs a restart.
        var oceanDatabase = RegistryHelper.ReadStringFromOceanSyncRegistry("OceanDatabase");
        if (string.IsNullOrEmpty(oceanDatabase))
            oceanDatabase = Path.Join(AppDataFolderHelper.GetOceanNextDbFolder(),
                _config.GetSection("DBNames").GetValue<string>("OceanNextDbName"));
        services.AddDbContext<OceanNextDbContext>(options =>
        {
            options.UseSqlite($"Data Source = {oceanDatabase}");
        }, ServiceLifetime.Scoped);
        // Queue database sits in the same folder as the sync database, named by
        // DBNames:OceanNextQueueDbName.
        services.AddDbContext<OceanNextQueueDbContext>(options =>
            {
                options.UseSqlite("Data Source = " + Path.Join(AppDataFolderHelper.GetOceanSyncFolder(),
                                      _config.GetSection("DBNames").GetValue<string>("OceanNextQueueDbName")));
            }
            , ServiceLifetime.Scoped);
        services.AddSingleton(_config);
        services.AddTransient<CommandParser>();
        services.AddSingleton<SyncCommandHelper>();
        services.AddSingleton<SyncCommandFactory>();
        services.AddSingleton<OceanCommandFactory>();
        services.AddSingleton<OceanQueueItemFactory>();
        services.AddTransient<IOceanNextCommunicationHandler, OceanNextCommunicationBase64Handler>();
        services.AddTransient<IRepository, Repository>();
        services.AddTransient<IStorage, LocalStorage>();
        services.AddTransient<IEntityStorage, OceanNextEntityStorage>();
        services.AddSingleton<MutexService>();
        // Each command class is transient, so every resolution gets a new instance with no state
        // carried over between requests.
        services.AddTransient<LoginCommand>();
        services.AddTransient<LogoutCommand>();
        services.AddTransient<EchoCommand>();
        services.AddTransient<GetNewsCommand>();
        services.AddTransient<GetMessagesCommand>();
        services.AddTransient<MeterInfoCommand>();
        services.AddTransient<ExposureLogsCommand>();
        services.AddTransient<GuiDevicesCommand>();
        services.AddTransient<SupportFilesCommand>();
        services.AddTransient<EnableDebugCommand>();
        services.AddTransient<OpenDebugCommand>();
        services.AddTransient<CapabilitiesHelper>();
        services.AddTransient<CommandRequest>();
        services.AddTransient<CommandAck>();
        services.AddTransient<CommandHandler>();
        services.AddTransient<OceanQueueItem>();
        // Port used as the redirect target by UseHttpsRedirection in Configure.
        services.AddHttpsRedirection(o => { o.HttpsPort = 5512; });

    }

    /// <summary>
    ///     Configures the application's request pipeline.
    /// </summary>
    /// <param name="app">The application builder.</param>
    public void Configure(IApplicationBuilder app)
    {
        // Must precede the custom middlewares so that GetEndpoint returns the matched controller
        // action inside them.
        app.UseRouting();
        if (app.ApplicationServices.GetRequiredService<IWebHostEnvironment>().IsDevelopment())
            app.UseDeveloperExceptionPage();
        app.UseHttpsRedirection();
        app.UseAuthentication();
        // Runs before the signature check, and because it calls next only on status 200, a
        // rejected query never reaches signature validation.
        app.Use(CheckForExtraQueryParamsMiddleware());
        app.Use(CheckRequiredParametersMiddleware());
        app.UseEndpoints(endpoints => { endpoints.MapControllers(); });
    }

    /// <summary>
    ///     Middleware to check for required parameters in the HTTP request.
    /// </summary>
    /// <returns>A middleware function that checks for required parameters.</returns>
    private Func<RequestDelegate, RequestDelegate> CheckRequiredParametersMiddleware()
    {
        return next => async c =>
        {
            var errorMsg = string.Empty;
            var commandIdFound = false;
            var datetimeFound = false;
            // Captured before validation; a request with no matched endpoint is passed on at the
            // end regardless of the checks.
            var endpoint = c.Request?.HttpContext?.GetEndpoint();
            await Task.Run(() =>
            {
                if(c.Request.Method == "POST")
                {
                    // For POST, both fields count as present up front; missing JSON fields
                    // deserialize to Guid.Empty or DateTime.MinValue and are caught by the value
                    // checks below.
                    commandIdFound = true;
                    datetimeFound = true;
                    var httpRequest = c.Request;

                    try
                    {
                        // Buffering lets the body be read here and again by model binding, which
                        // is why the finally block rewinds Position to 0.
                        httpRequest.EnableBuffering();
                        var body = new StreamReader(httpRequest.Body).ReadToEndAsync().Result;
                        _logger.LogInformation("HttpServerMiddleware:" + c.GetEndpoint()?.DisplayName + "\n" + body);
                        // The signature covers the raw body text exactly as received; a mismatch
                        // sets 418, which later writes only the error text.
                        if(DtoDataValidator.ValidateStringSignature(CertificateHandler.GetCert(), body,
                               httpRequest.Headers["x-signature"]) == false)
                        {
                            errorMsg += "Could not validate: " + body + "\n";
                            c.Response.StatusCode = 418;
                        }
                        else
                        {
                            // A body that deserializes to null makes the property access throw,
                            // which the catch turns into status 500.
                            var baseSync = JsonConvert.DeserializeObject<BaseSyncDataTransferObject>(body);
                            if(baseSync.CommandId == Guid.Empty)
                            {
                                errorMsg += "Invalid CommandId: " + baseSync.CommandId + "\n";
                                c.Response.StatusCode = 412;
                            }

                            if(baseSync.DateTime == DateTime.MinValue)
                            {
                                errorMsg += "Invalid DateTime: " + baseSync.DateTime + "\n";
                                c.Response.StatusCode = 412;
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // Any failure while reading, verifying or parsing ends as 500; since both
                        // flags are already true, the final else branch writes just this message.
                        c.Response.StatusCode = 500;
                        errorMsg += ex.Message + "\n";
                    }
                    finally
                    {
                        httpRequest.Body.Position = 0;
                    }

                    // Leaves only the lambda, skipping the query-string checks meant for other
                    // methods.
                    return;
                }

                _logger.LogInformation($"HttpServerMiddleware:{c.GetEndpoint()?.DisplayName}\n{c.Request.QueryString}");
                // QueryString.ToString() includes the leading '?' when parameters exist, so the
                // signature must be computed over that exact string.
                if(DtoDataValidator.ValidateStringSignature(CertificateHandler.GetCert(),
                       c.Request.QueryString.ToString(), c.Request.Headers["x-signature"]) == false)
                {
                    errorMsg += "Could not validate: " + c.Request.QueryString + "\n";
                    c.Response.StatusCode = 418;
                    return;
                }

                // Keys are compared case-sensitively here, while the extra-parameter check ignores
                // case. For example, commandid=... passes that check but still ends as 412 with
                // "CommandId parameter missing".
                foreach(var query in c.Request.Query)
                {
                    if(query.Key == "CommandId")
                    {
                        commandIdFound = true;
                        // An unparsable value leaves guid at Guid.Empty, so it is rejected the
                        // same way as an explicit empty Guid.
                        Guid.TryParse(query.Value, out var guid);
                        if(guid == Guid.Empty)
                        {
                            errorMsg += "Invalid CommandId: " + guid + "\n";
                            c.Response.StatusCode = 412;
                        }
                    }

                    if(query.Key == "DateTime")
                    {
                        datetimeFound = true;
                        // Parses with the current culture; a value that fails to parse stays at
                        // DateTime.MinValue and yields 412.
                        DateTime.TryParse(query.Value, out var dt);
                        if(dt == DateTime.MinValue)
                        {
                            errorMsg += "Invalid DateTime: " + dt + "\n";
                            c.Response.StatusCode = 412;
                        }
                    }
                }
            });
            // For example, a GET with a valid signature and only CommandId keeps status 200 but
            // datetimeFound is false, so the else branch adds "DateTime parameter missing" and
            // returns 412.
            if(endpoint == null || (c.Response.StatusCode == 200) & datetimeFound & commandIdFound)
                await next(c);
            else if(c.Response.StatusCode == 418)
                await c.Response.WriteAsync(errorMsg);
            else
            {
                if(!datetimeFound)
                {
                    errorMsg += datetimeFound == false ? "DateTime parameter missing\n" : "";
                    c.Response.StatusCode = 412;
                }

                if(!commandIdFound)
                {
                    errorMsg += commandIdFound == false ? "CommandId parameter missing\n" : "";
                    c.Response.StatusCode = 412;
                }

                await c.Response.WriteAsync(errorMsg);
            }
        };
    }

    /// <summary>
    ///     Checks for extra query parameters not defined in action methods.
    /// </summary>
    /// <returns>A middleware function that rejects unexpected query parameters.</returns>
    private static Func<RequestDelegate, RequestDelegate> CheckForExtraQueryParamsMiddleware()
    {
        return next => async c =>
        {
            await Task.Run(async () =>
            {
                // Without a matched endpoint nothing is checked, the status stays 200 and the
                // request continues.
                var endpoint = c.Request?.HttpContext?.GetEndpoint();
                if(endpoint == null)
                    return;

                var controllerActionDescriptor =
                    endpoint.Metadata.GetMetadata<Microsoft.AspNetCore.Mvc.Controllers.ControllerActionDescriptor>();
                // Only the first action parameter's type is inspected. An action with no
                // parameters, or an endpoint without a controller descriptor, yields null, and
                // every query key is then allowed.
                var parameterProperties = controllerActionDescriptor?.Parameters!
                    .Select(p => p.ParameterType.GetProperties())
                    .FirstOrDefault();
                if (parameterProperties == null)
                    return;
                var parameterNames = new List<string?>();
                foreach (var property in parameterProperties)
                {
                    parameterNames.Add(property.Name);
                }
                // Matching ignores case, so datetime and DateTime both bind to a DateTime
                // property.
                var allowedParameterNames = new HashSet<string?>(parameterNames, StringComparer.OrdinalIgnoreCase);
                var invalidParameters = new Dictionary<string, string[]>();

                // Check each query parameter against the allowed names from the action method
                foreach (var queryParameter in c.Request.Query)
                {
                    if (!allowedParameterNames.Contains(queryParameter.Key))
                    {
                        // Repeated query keys arrive as one collection entry, so each key is added
                        // to the dictionary only once.
                        invalidParameters.Add(queryParameter.Key, new[] { $"'{queryParameter.Key}' does not bind to any parameter." });
                    }
                }
                // If there are invalid parameters, return an error
                if (invalidParameters.Any())
                {
                    // Setting 412 here is what stops the outer delegate from calling next.
                    c.Response.StatusCode = 412;
                    await c.Response.WriteAsync("Found unexpected parameters in query:\n" + JsonConvert.SerializeObject(invalidParameters));
                }
            });
            // Any non-200 status left by an earlier component also stops the chain at this point.
            if (c.Response.StatusCode == 200)
                await next(c);
        };
    }
}
