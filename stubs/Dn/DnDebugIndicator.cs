// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnDebugIndicator: the on-screen debug indicator (frame rate, memory); `show` turns it on.
public class DnDebugIndicator : DnSingletonDnMonoBehaviour<DnDebugIndicator>
{
	public bool show;
}
