/*
 * Thin wrappers that call functions on a page-side VKCore JavaScript object through
 * Application.ExternalCall. They pass GameObjName so the page can reply to that Unity object by
 * callback method name. ObjToXml returns JavaScript source that adds toXml serializers to the
 * Object and String prototypes.
 */
using UnityEngine;

namespace VK.Core
{
	public static class JSCore
	{
		/// <summary>
		/// Must equal the name of the object that receives callbacks; VKCommunicator sets it to its
		/// own name in Awake.
		/// </summary>
		public static string GameObjName = "Communicator";

		public static void Init(string callback)
		{
			Application.ExternalCall("VKCore.init", GameObjName, callback);
		}

		/// <summary>
		/// Unlike the other calls, this one passes no object name or callback, so nothing is sent
		/// back to Unity.
		/// </summary>
		public static void CallMethod(string methodName, string Params)
		{
			Application.ExternalCall("VKCore.callMethod", methodName, Params);
		}

		public static void AddCallback(string eventName, string callback)
		{
			Application.ExternalCall("VKCore.addCallback", GameObjName, eventName, callback);
		}

		public static void RemoveCallback(string eventName, string callback)
		{
			Application.ExternalCall("VKCore.removeCallback", GameObjName, eventName, callback);
		}

		public static void Api(string methodName, string Params, string callback)
		{
			Application.ExternalCall("VKCore.api", GameObjName, methodName, Params, callback);
		}

		public static void GetParams(string callback)
		{
			Application.ExternalCall("VKCore.getParams", GameObjName, callback);
		}

		// Return a string containing JS function
		public static string ObjToXml()
		{
			// Object toXml writes an object's own primitive properties whose names do not start
			// with an underscore as attributes; when nesting is true, it writes non-null object
			// properties as child elements. String toXml escapes ampersands, angle brackets,
			// apostrophes and double quotes.
			return 
@"Object.prototype.toXml = function(t, nesting)             {                                                         var sa = new Array(''), se = new Array('');           if (!t)                                               t = this._tagName || 'object';                    for (var i in this)                                   {                                                     if (this.hasOwnProperty(i) && i.charAt(0) != '_') {                                                 var v = this[i];                              switch (typeof v)                             {                                             case 'undefined':                         case 'function':                          case 'unknown': break;                    case 'object': if (v != null && nesting) { se.push(v.toXml(i, true)); } break;case 'string': v = v.toXml();             default: sa.push(' ' + i + '=""' + v + '""');}                                             }                                                 }                                                     var s = se.join('\r\n');                              return '<' + t + sa.join('') + ((s != '') ? '>' + s + '\r\n' + '</' + t + '>' : '/>');};                                                        String.prototype.toXml = function()                       {                                                         return this.replace(/&/g, '&amp;').                    replace(/</g, '&lt;').replace(/>/g, '&gt;').          replace(/\'/g, '&apos;').replace(/""/g, '&quot;');   };";
		}
	}
}
