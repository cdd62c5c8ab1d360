using System.Collections.Generic;
using VK.VKApi;

/// <summary>
/// The name of a VK user field as the API writes it, cached: the same job that
/// Game.Social.Data.SocialMessages.ToStringGetFast does for SocialMsg.
/// </summary>
public static class Util
{
	static readonly Dictionary<UsrFields, string> fieldNames = new Dictionary<UsrFields, string>();

	public static string ToStringGetFast(this UsrFields field)
	{
		string text;
		if (!fieldNames.TryGetValue(field, out text))
			fieldNames.Add(field, text = field.ToString());
		return text;
	}
}
