using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GetTText lives in the global namespace, so files reach it with or without
/// "using TExtensionMethods".
/// </summary>
namespace TExtensionMethods
{
}

public static class TExtensions
{
	/// <summary>
	/// The Text at path under the component's transform.
	/// </summary>
	public static Text GetTText(this Component c, string path)
	{
		return c.transform.Find(path).GetComponent<Text>();
	}
}
