using UnityEngine;

/// <summary>
/// Reports the outcome of the scene's integration checks to the log: a pass as a message, a fail
/// as an error naming both sides.
/// </summary>
public static class IntegrationTestEx
{
	/// <summary>
	/// Passes when a equals b (Equals of a's class, so two strings compare by text).
	/// </summary>
	public static void PassIfEqual(object a, object b)
	{
		ReportIfPasses(a, b, Equals(a, b));
	}

	public static void ReportIfPasses(object a, object b, bool passes)
	{
		if (passes)
		{
			Debug.Log("Integration test passed");
		}
		else
		{
			Debug.LogErrorFormat("Integration test failed: {0} does not match {1}", a, b);
		}
	}
}
