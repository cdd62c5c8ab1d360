/*
 * Extension methods for Unity Rect values that give the center, test for overlap and containment,
 * compute the overlap rectangle and scale a rect uniformly.
 */
using UnityEngine;

namespace Obvobex.AGUI
{ 
	public static class Extender
	{
		/// <summary>
		/// Calculates Rect center position.
		/// </summary>
		/// <param name="rect">Rect for perform operation </param>
		/// <returns>Normalized by the z Center of Rect. </returns>
		public static Vector3 GetCenter(this Rect rect)
		{
			// The z component is always 0; for example, Rect(10, 20, 40, 60) gives (30, 50, 0).
			return new Vector3(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f, 0);
		}

		/// <summary>
		/// Compares Rects, determines do they overlapped? 
		/// </summary>
		/// <param name="rect">Rect for perform operation </param>
		/// <param name="otherRect">Rect for perform operation </param>
		/// <returns>True if Rects overlapped otherwise false. </returns>
		public static bool Intersect(this Rect rect, Rect otherRect)
		{
			// Checks for a gap on each axis; the comparisons are strict, so rects that only share
			// an edge count as intersecting.
			if (rect.yMax < otherRect.yMin)
			{
				return false;
			}

			if (rect.yMin > otherRect.yMax)
			{
				return false;
			}

			if (rect.xMax < otherRect.xMin)
			{
				return false;
			}

			if (rect.xMin > otherRect.xMax)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Compares Rects, determines is Rect shadows another rect. 
		/// </summary>
		/// <param name="rect">Rect for perform operation </param>
		/// <param name="otherRect">Rect for perform operation </param>
		/// <returns>True if Rect shadows otherRect otherwise false. </returns>
		public static bool Contains(this Rect rect, Rect otherRect)
		{
			// Edges may coincide, so every rect contains itself.
			if (rect.yMax >= otherRect.yMax && rect.yMin <= otherRect.yMin && rect.xMax >= otherRect.xMax && rect.xMin <= otherRect.xMin)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Calculates overlap area of rectangles. 
		/// </summary>
		/// <param name="rect">Rect for perform operation </param>
		/// <param name="other">Rect for perform operation </param>
		/// <returns>Rect which is area of overlap. </returns>
		public static Rect OverlapArea(this Rect rect, Rect other)
		{
			if (Intersect(rect, other))
			{
				// The overlap runs from the larger minimums to the smaller maximums;
				// Rect(0,0,10,10) with Rect(5,5,10,10) gives min (5,5) and max (10,10), a 5 by 5
				// rect.
				return Rect.MinMaxRect(
				Mathf.Max(rect.xMin, other.xMin),
				Mathf.Max(rect.yMin, other.yMin),
				Mathf.Min(rect.xMax, other.xMax),
				Mathf.Min(rect.yMax, other.yMax)
				);
			}

			// Rects that do not overlap yield a zero-sized rect at the origin.
			return new Rect(0, 0, 0, 0);
		}

		/// <summary>
		/// Multiplies Rect on multiplicator. 
		/// </summary>
		/// <param name="rect">Rect value. </param>
		/// <param name="multiplicator"> </param>
		/// <returns>Multiplicated Rect value. </returns>
		public static Rect Multiply(this Rect rect, float multiplicator)
		{
			// Position is scaled along with size, so the rect scales about the origin, not its own
			// center; a factor of 2 turns (1,1,2,2) into (2,2,4,4).
			return new Rect(rect.x * multiplicator,rect.y	* multiplicator, rect.width * multiplicator, rect.height * multiplicator);
		}
	}
}
