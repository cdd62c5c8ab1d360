/*
 * Wraps paired Unity immediate-mode GUI calls in IDisposable objects: the constructor opens a
 * layout group or changes a GUI state, and Dispose undoes it, so a using block brackets the
 * change. Each Dispose issues the matching End call or restores the saved value once, and a flag
 * makes a second Dispose do nothing. GUILayout groups must nest, so these blocks must be disposed
 * in reverse order of creation within the same OnGUI pass, which nested using statements give.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace ACCESS.Editor
{
	/// <summary>
	/// Gui Layout Helper for editor
	/// </summary>
	public class Layout
	{
		/// <summary>
		/// AlignMode for Layout Align to center method
		/// </summary>
		public enum AlignMode
		{
			/// <summary>
			/// HORIZONTAL and VERTICAL make AlignToCenter open and close its own group. NONE only
			/// adds flexible spaces inside whatever group is already open.
			/// </summary>
			HORIZONTAL=0x00,
			VERTICAL=0x01,
			NONE=0x02
		}
		public const BindingFlags FullBinding = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		#region Styles
		private static GUIStyle _styleHelpBox;
		public static GUIStyle StyleHelpBox
		{
			get
			{
				return GUIStyle.none;
			}
		}
		#endregion Styles

		/// <summary>
		/// Dispose pattern for scroll view
		/// </summary>
		public class Scroll : IDisposable
		{
			bool _disposed = false;
			Vector2 _scroll;

			/// <summary>
			/// Private, so a Scroll can only come from a ScrollView factory, which guarantees
			/// BeginScrollView has run before Dispose calls EndScrollView.
			/// </summary>
			Scroll()
			{}

			/// <summary>
			/// Holds the position BeginScrollView returned. Callers pass it back into the next
			/// ScrollView call to keep the view where the user left it.
			/// </summary>
			public Vector2 position
			{
				get
				{
					return _scroll;
				}
			}

			public static Scroll ScrollView( Vector2 scrollPosition )
			{
				return new Scroll()
				{
					_scroll = GUILayout.BeginScrollView( scrollPosition )
				};
			}

			public static Scroll ScrollView( Vector2 scrollPosition , GUIStyle style )
			{
				return new Scroll()
				{
					_scroll = GUILayout.BeginScrollView( scrollPosition , style )
				};
			}

			public static Scroll ScrollView( Vector2 scrollPosition , params GUILayoutOption[] options )
			{
				return new Scroll()
				{
					 _scroll = GUILayout.BeginScrollView( scrollPosition , options )
				};
			}

			public static Scroll ScrollView( Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options )
			{
				return new Scroll()
				{
					_scroll = GUILayout.BeginScrollView( scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options )
				};
			}

			public static Scroll ScrollView( Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options )
			{
				return new Scroll()
				{
					_scroll = GUILayout.BeginScrollView( scrollPosition ,alwaysShowHorizontal , alwaysShowVertical , horizontalScrollbar , verticalScrollbar , options )
				};
			}

			public static Scroll ScrollView( Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options )
			{
				return new Scroll()
				{
					 _scroll = GUILayout.BeginScrollView( scrollPosition , alwaysShowHorizontal , alwaysShowVertical , horizontalScrollbar , verticalScrollbar , background , options )
				};
			}

			/// <summary>
			/// EndScrollView must run in the same GUI pass as the BeginScrollView of the factory
			/// call that created this object.
			/// </summary>
			public void Dispose()
			{
				if(_disposed)
					return;

				GUILayout.EndScrollView();

				_disposed = true;
			}
		}
		
		/// <summary>
		/// Dispose pattern for GUI.color
		/// </summary>
		public class GUIColor: IDisposable
		{
			bool _disposed = false;
			readonly Color _color;
			
			/// <summary>
			/// Saves the current GUI.color before tinting, so Dispose puts back whatever was
			/// active, including a tint from an enclosing GUIColor.
			/// </summary>
			public GUIColor( Color color )
			{
				_color = GUI.color;
				GUI.color = color;
			}
			
			public void Dispose()
			{
				if(_disposed)
					return;

				GUI.color = _color;
				
				_disposed = true;
			}
		}
		
		/// <summary>
		/// Dispose pattern for GUI.backgroundcolor
		/// </summary>
		public class GUIColorBackground: IDisposable
		{
			bool _disposed = false;
			readonly Color _color;
			
			/// <summary>
			/// Uses the same save-and-restore scheme as GUIColor, applied to GUI.backgroundColor.
			/// </summary>
			public GUIColorBackground( Color color )
			{
				_color = GUI.backgroundColor;
				GUI.backgroundColor = color;
			}
			
			public void Dispose()
			{
				if(_disposed)
					return;

				GUI.backgroundColor = _color;
				
				_disposed = true;
			}
		}
		
		/// <summary>
		/// Dispose pattern for GUI.enable
		/// </summary>
		public class GUIEnabled: IDisposable
		{
			bool _disposed = false;
			readonly bool _enabled;
			
			/// <summary>
			/// Saving the previous value lets blocks nest: an inner GUIEnabled(true) inside an
			/// outer GUIEnabled(false) re-enables controls only until its own Dispose restores
			/// false.
			/// </summary>
			public GUIEnabled( bool enabled )
			{
				_enabled = GUI.enabled;
				GUI.enabled = enabled;
			}
			
			public void Dispose()
			{
				if(_disposed)
					return;

				GUI.enabled = _enabled;
				
				_disposed = true;
			}
		}

		/// <summary>
		/// Dispose pattern for Horizontal Layout
		/// </summary>
		public class Horizontal: IDisposable
		{
			bool _disposed = false;

			public Horizontal()
			{
				GUILayout.BeginHorizontal();
			}
			
			public Horizontal( GUIStyle style )
			{
				GUILayout.BeginHorizontal(style);
			}

			public Horizontal( GUIStyle style , params GUILayoutOption[] options )
			{
				GUILayout.BeginHorizontal(style , options);
			}
			
			public void Dispose()
			{
				if(_disposed)
					return;

				GUILayout.EndHorizontal();
				
				_disposed = true;
			}
		}

		/// <summary>
		/// Dispose pattern for automatic align to center
		/// </summary>
		public class AlignToCenter: IDisposable
		{
			bool _disposed = false;
			AlignMode _mode = AlignMode.NONE;
			
			/// <summary>
			/// With no mode, only a leading flexible space is added, so the content is centered
			/// only inside a group the caller has already begun.
			/// </summary>
			public AlignToCenter()
			{
				GUILayout.FlexibleSpace();
			}
			
			public AlignToCenter( AlignMode mode )
			{
				_mode = mode;
				
				// NONE matches neither case, so no group is begun here and Dispose ends none.
				switch( mode )
				{
					case AlignMode.HORIZONTAL:
						GUILayout.BeginHorizontal();
					break;
					case AlignMode.VERTICAL:
						GUILayout.BeginVertical();
					break;
				}
				
				GUILayout.FlexibleSpace();
			}
			
			public AlignToCenter( AlignMode mode , GUIStyle style )
			{
				_mode = mode;
				
				switch( mode )
				{
					case AlignMode.HORIZONTAL:
						GUILayout.BeginHorizontal(style);
					break;
					case AlignMode.VERTICAL:
						GUILayout.BeginVertical(style);
					break;
				}
				
				GUILayout.FlexibleSpace();
			}
			
			public void Dispose()
			{
				if(_disposed)
					return;

				// This trailing flexible space balances the one added in the constructor, so equal
				// free space sits on both sides of the content.
				GUILayout.FlexibleSpace();
				
				// Ends the group chosen by the saved mode, matching the Begin call made in the
				// constructor.
				switch( _mode )
				{
					case AlignMode.HORIZONTAL:
						GUILayout.EndHorizontal();
					break;
					case AlignMode.VERTICAL:
						GUILayout.EndVertical();
					break;
				}
			
				_disposed = true;
			}
		}
		
		/// <summary>
		/// Dispose pattern for Vertical layout
		/// </summary>
		public class Vertical: IDisposable
		{
			bool _disposed = false;
			
			public Vertical()
			{
				GUILayout.BeginVertical();
			}
			
			public Vertical( GUIStyle style )
			{
				GUILayout.BeginVertical(style);
			}

			public Vertical( GUIStyle style , params GUILayoutOption[] options )
			{
				GUILayout.BeginVertical(style , options);
			}
			
			public void Dispose()
			{
				if(_disposed)
					return;

				GUILayout.EndVertical();
				
				_disposed = true;
			}
		}

		/// <summary>
		/// Dispose pattern for specified area
		/// </summary>
		public class Area: IDisposable
		{
			bool _disposed = false;
			
			/// <summary>
			/// BeginArea places the content in a fixed screen rectangle outside the automatic
			/// layout, and EndArea in Dispose closes it.
			/// </summary>
			public Area( Rect rect )
			{
				GUILayout.BeginArea(rect);
			}

			public Area( Rect rect , GUIStyle style )
			{
				GUILayout.BeginArea(rect , style);
			}

			public void Dispose()
			{
				if(_disposed)
					return;

				GUILayout.EndArea();
				
				_disposed = true;
			}
		}
	}
}
