using UnityEngine;

namespace ACCESS
{
	/// <summary>
	/// Extender class for easiest uses of ACCESS.
	/// </summary>
	public static class Extender
	{
		/// <summary>
		/// Gets the center of a rect.
		/// </summary>
		/// <returns>
		/// The center.
		/// </returns>
		/// <param name='rect'>
		/// rect where you want to know the center.
		/// </param>
		public static Vector3 GetCenter( this Rect rect )
		{
			return new Vector3( rect.x + rect.width * 0.5f , rect.y + rect.height * 0.5f , 0f );
		}
		
		/// <summary>
		/// Does the rect intersect an other rect?
		/// </summary>
		/// <returns>
		/// Return true if they are crossed false if not.
		/// </returns>
		/// <param name='rect'>
		/// rect you want to know if it's crossed with an other.
		/// </param>
		/// <param name='otherRect'>
		/// The other rect.
		/// </param>
		public static bool Intersect( this Rect rect , Rect otherRect )
		{
			if( rect.yMax < otherRect.yMin )
			{
				return false;
			}
			
			if( rect.yMin > otherRect.yMax )
			{
				return false;
			}
			
			if( rect.xMax < otherRect.xMin )
			{
				return false;
			}
			
			if( rect.xMin > otherRect.xMax )
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Is the rect within another?
		/// </summary>
		/// <returns>
		/// Return true if it's use with a 4/3 rect is contains in 16/9 rect for exemple.
		/// </returns>
		/// <param name='rect'>
		/// Rect your want to know, if it's contained in an other.
		/// </param>
		/// <param name='otherRect'>
		/// Other rect
		/// </param>
		public static bool Contains( this Rect rect , Rect otherRect )
		{	
			if( rect.yMax >= otherRect.yMax && rect.yMin <= otherRect.yMin &&
			    rect.xMax >= otherRect.xMax && rect.xMin <= otherRect.xMin )
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Gets the overlapping area of an other rect.
		/// </summary>
		/// <returns>
		/// The overlapping area.
		/// </returns>
		/// <param name='rect'>
		/// Rect where you want to know the overlapping area.
		/// </param>
		/// <param name='other'>
		/// Other.
		/// </param>
		public static Rect OverlapArea( this Rect rect , Rect other )
		{
			if( Intersect( rect , other ) )
			{
				return Rect.MinMaxRect( Mathf.Max( rect.xMin , other.xMin ) ,
				                Mathf.Max( rect.yMin , other.yMin ) ,
				                Mathf.Min( rect.xMax , other.xMax ) ,
				                Mathf.Min( rect.yMax , other.yMax ) );
			}
			return new Rect( 0f , 0f , 0f , 0f );
		}
		
		/// <summary>
		/// Multiply the specified rect and multiplicator.
		/// </summary>
		/// <param name='rect'>
		/// Rect.
		/// </param>
		/// <param name='multiplicator'>
		/// Multiplicator.
		/// </param>
		public static Rect Multiply( this Rect rect , float multiplicator )
		{
			return new Rect( rect.x * multiplicator , rect.y * multiplicator , rect.width * multiplicator , rect.height * multiplicator );
		}
	}
}
