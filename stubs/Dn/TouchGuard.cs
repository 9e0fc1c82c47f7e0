// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// TouchGuard: while on, taps and UI clicks are blocked (the host and the input readers check
// IsGuarded).
public static class TouchGuard
{
	static bool guarded;

	public static bool IsGuarded
	{
		get { DnFramework.Sync(); return guarded; }
	}

	public static void Guard(bool on)
	{
		if (on) DnFramework.Ensure(); else DnFramework.Sync();
		guarded = on;
	}

	internal static void Clear()
	{
		guarded = false;
	}
}
