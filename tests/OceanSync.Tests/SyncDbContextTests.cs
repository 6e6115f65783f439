/*
 * Checks that the migrated SyncDbContext schema can store one row in each of its entity sets and
 * read every one back unchanged. One context adds all the rows and saves them in one call. A
 * second, fresh context then reads them, so the values come from the SQLite file and not from
 * entities the first context still tracks.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;

namespace OceanSync.Tests;

public class SyncDbContextTests
{
	[Fact]
	public void Migrate_ThenEveryKindRoundTrips()
	{
		// fails with PendingModelChangesWarning if the model differs from the snapshot
		using var testDb = new TestSyncDb();
		// commandId links the queue, response, completed and waveform rows, and messageId is used
		// in two different tables, so neither id clashes with itself.
		var commandId = Guid.NewGuid();
		var messageId = Guid.NewGuid();
		using (var db = testDb.Create())
		{
			// DateTime.UnixEpoch is a fixed value that can be compared exactly once it is read
			// back from the database.
			db.QueueItem.Add(new OceanQueueItem { Command = "ECHO", CommandId = commandId, Data = "{}", QueuePriority = 2, FirstFailed = DateTime.UnixEpoch });
			db.ResponseItem.Add(new OceanResponseItem { Command = CommandType.GETNEWS, CommandId = commandId, ReturnCode = "OK" });
			db.CompletedItem.Add(new OceanCompletedItem { Command = CommandType.LOGIN, CommandId = commandId, CommandResponseDto = "{}" });
			db.TelemetricsData.Add(new TelemetricData { Key = "k", Value = "v", ValueDataType = DataType.System_Int });
			db.TelemetricItem.Add(new OceanSyncTelemetricItem { ExceptionJson = "{}" });
			db.CacheMessages.Add(new CloudMessage { Id = messageId, Category = CloudMessageCategory.CloudMessage });
			db.CacheNews.Add(new CloudNews { Id = 7, Subject = "news" });
			db.CacheCloudSyncNotifications.Add(new CloudSyncNotification { Id = messageId, Code = SyncNotificationCode.MyBoxReset });
			db.CacheManifest.Add(new CacheManifest { CommandType = CommandType.GETNEWS, LastSync = DateTime.UnixEpoch });
			db.WaveformQueue.Add(new Waveform { ExposureId = commandId, WaveformPNG = new byte[] { 1 } });
			db.SaveChanges();
		}
		// A new context has an empty change tracker, so each query below has to hit the database
		// file.
		using (var db = testDb.Create())
		{
			// Single() throws if the table holds more or fewer than one row, so each of these
			// reads also checks the row count.
			var queued = db.QueueItem.Single();
			Assert.Equal(("ECHO", commandId, 2, DateTime.UnixEpoch), (queued.Command, queued.CommandId, queued.QueuePriority, queued.FirstFailed));
			Assert.Equal(CommandType.GETNEWS, db.ResponseItem.Single(x => x.CommandId == commandId).Command);
			Assert.Equal(CommandType.LOGIN, db.CompletedItem.Single(x => x.CommandId == commandId).Command);
			Assert.Equal(DataType.System_Int, db.TelemetricsData.Single().ValueDataType);
			Assert.Equal("{}", db.TelemetricItem.Single().ExceptionJson);
			Assert.Equal(CloudMessageCategory.CloudMessage, db.CacheMessages.Single(x => x.Id == messageId).Category);
			Assert.Equal("news", db.CacheNews.Single(x => x.Id == 7).Subject);
			Assert.Equal(SyncNotificationCode.MyBoxReset, db.CacheCloudSyncNotifications.Single(x => x.Id == messageId).Code);
			Assert.Equal(DateTime.UnixEpoch, db.CacheManifest.Single(x => x.CommandType == CommandType.GETNEWS).LastSync);
			// xUnit compares the two arrays element by element, not by reference.
			Assert.Equal(new byte[] { 1 }, db.WaveformQueue.Single(x => x.ExposureId == commandId).WaveformPNG);
		}
	}
}
