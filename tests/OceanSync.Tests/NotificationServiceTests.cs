/*
 * Checks NotificationService's bookkeeping: which alert AlertChanged reports as notifications come
 * and go, which events Add, Refresh and Remove raise, and how AddNotification treats duplicates,
 * close-on-next items and window requests. xUnit builds a new instance per test, so each test
 * starts with an empty service.
 */
using Microsoft.Extensions.Logging.Abstractions;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.Tests;

public class NotificationServiceTests
{
	private readonly NotificationService _service = new(NullLogger<NotificationService>.Instance);

	[Fact]
	public void Alert_FollowsLastAlertItem_AndChangesOnlyWhenItChanges()
	{
		var alerts = new List<(bool, string)>();
		_service.AlertChanged += (_, e) => alerts.Add((e.IsAlert, e.Tooltip));

		var a = _service.AddNotification("A", "a", "icon", isAlert: true);
		var info = _service.AddNotification("Info", "i", "icon");
		var b = _service.AddNotification("B", "b", "icon", isAlert: true);
		// Refreshing B, still the newest alert, raises no AlertChanged; removing B falls back to
		// A, removing A clears the alert, and removing the info item changes nothing.
		_service.RefreshNotification(b);
		_service.RemoveNotification(b);
		_service.RemoveNotification(a);
		_service.RemoveNotification(info);

		Assert.Equal(new[] { (true, "A"), (true, "B"), (true, "A"), (false, (string)null) }, alerts);
	}

	[Fact]
	public void Alert_FollowsNewestAlert_AfterARemoval()
	{
		var alerts = new List<string>();
		_service.AlertChanged += (_, e) => alerts.Add(e.Tooltip);

		var a = _service.AddNotification("A", "a", "icon", isAlert: true);
		_service.AddNotification("B", "b", "icon", isAlert: true);
		// Removing A while B is newest raises nothing, so only three tooltips are recorded.
		_service.RemoveNotification(a);
		_service.AddNotification("C", "c", "icon", isAlert: true);

		Assert.Equal(new[] { "A", "B", "C" }, alerts);
	}

	[Fact]
	public void RemoveAndRefresh_RaiseTheirEvents_ForKnownItemsOnly()
	{
		var events = new List<(string, NotificationItem)>();
		_service.InfoAdded += (_, e) => events.Add(("added", e.NotificationItem));
		_service.InfoUpdated += (_, e) => events.Add(("updated", e.NotificationItem));
		_service.InfoRemoved += (_, e) => events.Add(("removed", e.NotificationItem));
		var item = new NotificationItem("T", "d", "icon");

		// An unknown item is not removed and raises no event; refreshing it adds it, and
		// refreshing it again counts as an update.
		Assert.Null(_service.RemoveNotification(item));
		_service.RefreshNotification(item);
		_service.RefreshNotification(item);
		Assert.Same(item, _service.RemoveNotification(item));

		Assert.Equal(new[] { ("added", item), ("updated", item), ("removed", item) }, events);
		Assert.Empty(_service.GetAllNotificationItems());
	}

	[Fact]
	public void AddNotification_SkipsDuplicates_ClosesOnNextMessage_AndAsksForTheWindow()
	{
		var removed = new List<NotificationItem>();
		var windowRequests = 0;
		_service.InfoRemoved += (_, e) => removed.Add(e.NotificationItem);
		_service.ShowWindowRequested += (_, _) => windowRequests++;

		var first = _service.AddNotification("T", "d", "icon");
		// The same title and description return the first item even with another icon and isAlert
		// set; forceAdd makes a second one.
		Assert.Same(first, _service.AddNotification("T", "d", "other icon", isAlert: true));
		var forced = _service.AddNotification("T", "d", "icon", forceAdd: true);
		Assert.NotEqual(first.Id, forced.Id);
		Assert.Equal(0, windowRequests);

		var progress = _service.AddNotification("Syncing", "d", "icon", closeOnNextMessage: true);
		Assert.Empty(removed);
		// Adding this notification removes the closeOnNextMessage item and raises
		// ShowWindowRequested once.
		var shown = _service.AddNotification("Signed out", "d", "icon", showWindow: true);

		Assert.Equal(new[] { progress }, removed);
		Assert.Equal(1, windowRequests);
		Assert.True(new[] { first, forced, shown }.ToHashSet().SetEquals(_service.GetAllNotificationItems()));
	}
}
