/*
 * Contract for JSON HTTP calls and connectivity checks; each JSON method takes an optional
 * correlation id, and the cloud-connection check has an overload with a timeout in seconds.
 */
namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IHttpService
    {
        Task<T> GetAsJsonAsync<T>(string url, string? correlationId = null);
        Task<TResponse> PutAsJsonAsync<TResponse>(string url, object data, string? correlationId = null);
        Task<TResponse> PostAsJsonAsync<TResponse>(string url, object data, string? correlationId = null);
        Task<bool> CheckOceanCloudConnection();
        Task<bool> CheckOceanCloudConnection(int timeoutSeconds);
        Task<bool> PingHost(string host, int timeoutSeconds);
        Task<bool> CheckInternetConnection();
    }
}
