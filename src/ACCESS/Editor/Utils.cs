using System;
using System.Reflection;
using UnityEngine;

namespace ACCESS.Editor
{
	/// <summary>
	/// Utils class who helps you to deal with GUi
	/// </summary>
	public static class Utils
	{
		//   default binding flags
		private const BindingFlags FullBinding = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// Is the method overrided by the type.
		/// </summary>
		/// <returns>
		/// True if the method is override.
		/// </returns>
		/// <param name='type'>
		/// Type of your class.
		/// </param>
		/// <param name='methodName'>
		/// Method that must be override.
		/// </param>
		public static bool IsMethodOverriden( this Type type , string methodName )
		{
			return IsOverride( type.GetMethod( methodName , FullBinding ) );
		}

		/// <summary>
		/// Is the method is override?
		/// </summary>
		/// <returns>
		/// True if methodInfo is override , false  if not.
		/// </returns>
		/// <param name='methodInfo'>
		/// Meta info of the method.
		/// </param>
		public static bool IsOverride( this MethodInfo methodInfo )
		{
			return methodInfo.GetBaseDefinition().DeclaringType != methodInfo.DeclaringType;
		}

		/// <summary>
		/// Does the string is only a number ?
		/// </summary>
		/// <returns>
		/// True if it's a number , false if not.
		/// </returns>
		/// <param name='s'>
		/// The string to test;
		/// </param>
		public static bool StringIsOnlyNumeric( this string s )
		{
			int test;
			if( int.TryParse(s , out test) )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Default value for a type.
		/// </summary>
		/// <returns>The of.</returns>
		/// <param name="typeOf">Type off.</param>
		public static object Default( this Type typeOf )
		{
			object var = null;
			//Value types must be created
			if( typeOf.IsValueType )
			{
				var = Activator.CreateInstance( typeOf );
			}
			//Get a one character instance of a string
			else if( typeOf == typeof( string ) )
			{
				var = Activator.CreateInstance( typeOf , new object[] { new char[1] } );
			}
			return var;
		}

		/// <summary>
		/// Copies the rotated texture.
		/// </summary>
		/// <returns>The rotated texture.</returns>
		/// <param name="src">Src.</param>
		/// <param name="angle">Angle.</param>
		public static Texture2D CopyRotatedTexture(this Texture2D src, float angle)
		{
			int h = src.width;
			int w = src.height;
			//create result texture with original height and width
			Texture2D result = new Texture2D(h, w);

			//go through each pixel in source
			int i;
			int j;
			float top_corner_x = rot_x(angle, -h / 2f, -w / 2f) + h / 2f;
			float top_corner_y = rot_y(angle, -h / 2f, -w / 2f) + w / 2f;
			float delta_x_x = rot_x(angle, 1f, 0f);
			float delta_x_y = rot_y(angle, 1f, 0f);
			float delta_y_x = rot_x(angle, 0f, 1f);
			float delta_y_y = rot_y(angle, 0f, 1f);

			float source_x = top_corner_x;
			float source_y = top_corner_y;
			for (i=0;i<h;i++)
			{
				float x1 = source_x;
				float y1 = source_y;
				for (j=0;j<w;j++)
				{
					//extract and paint rotated doordinates
					result.SetPixel((int)Mathf.Floor(i), (int)Mathf.Floor(j), getPixel(src, x1, y1));
					x1 += delta_y_x;
					y1 += delta_y_y;
				}
				source_x += delta_x_x;
				source_y += delta_x_y;
			}
			result.Apply();
			return result;
		}

		/// <summary>
		/// Gets the pixel.
		/// </summary>
		/// <returns>The pixel.</returns>
		/// <param name="tex">Tex.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public static Color getPixel(Texture2D tex, float x, float y)
		{
			int new_x = (int)Mathf.Floor(x);
			int new_y = (int)Mathf.Floor(y);
			if (new_x >= tex.width || new_x<0 || new_y >= tex.height|| new_y < 0)
			{
				return Color.clear;
			}
			else
			{
				return tex.GetPixel(new_x, new_y);
			}
		}

		/// <summary>
		/// Rotatation calculation in the x axis
		/// </summary>
		/// <returns>The x.</returns>
		/// <param name="angle">Angle.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public static float rot_x(float angle, float x, float y)
		{
			float cos = Mathf.Cos(angle / 180.0f * Mathf.PI);
			float sin = Mathf.Sin(angle / 180.0f * Mathf.PI);
			return (x * cos + y * (-sin));
		}

		/// <summary>
		/// Rotatation calculation in the y axis
		/// </summary>
		/// <returns>The y.</returns>
		/// <param name="angle">Angle.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public static float rot_y(float angle, float x, float y)
		{
			float cos = Mathf.Cos(angle / 180.0f * Mathf.PI);
			float sin = Mathf.Sin(angle / 180.0f * Mathf.PI);
			return (x * sin + y * cos);
		}

		/// <summary>
		/// Get the scene path of game object
		/// </summary>
		/// <returns>The scene path of the game object</returns>
		/// <param name="go">Game Object</param>
		public static string GetScenePath( GameObject go)
		{
			string path = string.Empty;
			if (go != null)
			{
				path = go.name;
				Transform trans = go.transform;
				while (trans.parent != null)
				{
					trans = trans.parent;
					path = trans.gameObject.name + "/" + path;
				}
			}
			return path;
		}
	}
}
