/// <summary>
/// Character and string helpers. RemoveTrailingDigits cuts off the run of final digits, so
/// "tower12" becomes "tower", while an all-digit string such as "42" comes back unchanged.
/// </summary>
public static class AccessStringUtil
{
	public static bool IsDigit(char c)
	{
		return '0' <= c && c <= '9';
	}
	
	public static string RemoveTrailingDigits(string s)
	{
		int indexToCut = -1;
		for(int i = s.Length-1; i >= 0; --i)
		{
			if(IsDigit(s[i]))
			{
				indexToCut = i;
			}
			else
			{
				break;
			}
		}
		
		if(indexToCut > 0)
		{
			return s.Substring(0, indexToCut);
		}
		
		return s;
	}
}
