using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Helper;

namespace OceanSync.Tests;

// Keeps the program's app-data folders in one temporary folder and puts there the certificate that
// CertificateHandler loads, as the program's first start would have made it.
public static class TestFolders
{
	private static readonly object Gate = new();
	private static bool _ready;

	public static string Root { get; } = Path.Combine(Path.GetTempPath(), $"oceansync-tests-{Environment.ProcessId}");

	public static void Use()
	{
		lock (Gate)
		{
			if (_ready)
				return;
			AppDataFolderHelper.FolderHelper = new TempFolderHelper();
			using var rsa = RSA.Create(2048);
			var request = new CertificateRequest("CN=oceansynccert", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
			File.WriteAllBytes(Path.Combine(AppDataFolderHelper.GetOceanSharedFolder(), "oceansynccert.pfx"), cert.Export(X509ContentType.Pfx, "<certificate-password>"));
			_ready = true;
		}
	}

	private class TempFolderHelper : IAppDataFolderHelper
	{
		public string GetAppDataFolderPath(string path)
		{
			var folder = Path.Combine(Root, path.Replace('\\', Path.DirectorySeparatorChar));
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}

// A context on a new SQLite file: migrated, or (for the companion's database, which has no
// migrations) created from the model.
public class TestDb<TContext> : IDisposable where TContext : DbContext
{
	private readonly string _path = Path.Combine(Path.GetTempPath(), $"{typeof(TContext).Name}-{Guid.NewGuid():N}.db");

	public TestDb(bool migrate = true)
	{
		Options = new DbContextOptionsBuilder<TContext>().UseSqlite($"Data Source={_path}").Options;
		using var db = Create();
		if (migrate)
			db.Database.Migrate();
		else
			db.Database.EnsureCreated();
	}

	public DbContextOptions<TContext> Options { get; }

	public TContext Create() => (TContext)Activator.CreateInstance(typeof(TContext), Options);

	public void Dispose()
	{
		SqliteConnection.ClearAllPools();
		File.Delete(_path);
	}
}

// A migrated SyncDbContext on a new SQLite file.
public sealed class TestSyncDb : TestDb<SyncDbContext>
{
	public ICustomDbContextFactory<SyncDbContext> Factory => new SyncDbContextFactory(Options);
}

// Stands in for an interface of the program: each call is recorded, and answers the result set
// for its method name or the default of its return type.
public class Fake<T> : DispatchProxy where T : class
{
	public List<(string Method, object[] Args)> Calls { get; } = new();
	public Dictionary<string, Func<object[], object>> Results { get; } = new();

	public T Object => (T)(object)this;

	public static Fake<T> Create() => (Fake<T>)(object)DispatchProxy.Create<T, Fake<T>>();

	public Fake<T> Returns(string method, Func<object[], object> result)
	{
		Results[method] = result;
		return this;
	}

	protected override object Invoke(MethodInfo targetMethod, object[] args)
	{
		lock (Calls)
			Calls.Add((targetMethod.Name, args));
		var returnType = targetMethod.ReturnType;
		var result = Results.TryGetValue(targetMethod.Name, out var answer) ? answer(args) : null;
		if (returnType == typeof(Task))
			return Task.CompletedTask;
		if (returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
		{
			var value = result ?? Default(returnType.GetGenericArguments()[0]);
			return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(returnType.GetGenericArguments()[0]).Invoke(null, new[] { value });
		}
		return result ?? Default(returnType);
	}

	private static object Default(Type type) => type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
}
