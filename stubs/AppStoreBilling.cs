// Stand-in for the app store's billing: a purchase or a restore answers unpaid. Only a test's own call
// (paid, internal to the tests) makes it answer paid; no key, setting or start does.
using System;

public static class AppStoreBilling {
	internal static bool paid;

	public static void Purchase (string productId, Action<bool> onAnswer) {
		onAnswer (paid);
	}

	public static void Restore (string productId, Action<bool> onAnswer) {
		onAnswer (paid);
	}
}
