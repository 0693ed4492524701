// Stand-in for the Facebook SDK for Unity: the result type and the Facebook namespace's delegates and enum.
namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST,
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>
	/// The game only imports this namespace; a namespace needs a type to exist.
	/// </summary>
	internal static class Placeholder
	{
	}
}

/// <summary>
/// What a call answers: the JSON text (the stand-in has no errors: Error stays null).
/// </summary>
public class FBResult
{
	public FBResult(string text)
	{
		Text = text;
	}

	public string Text { get; }

	public string Error { get; }
}
