// Stand-in for the Facebook SDK for Unity (FBResult): the answer a request calls back with.
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; set; }
}
