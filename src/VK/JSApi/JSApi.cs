/*
 * Static wrappers for VK page dialogs and window calls. Most map one call to JSCore.CallMethod
 * with a method name and argument text, joining numeric pairs with a comma. ShowMerchantPaymentBox
 * instead builds and evaluates JavaScript that parses semicolon-separated key:value params into an
 * object before calling VK.showMerchantPaymentBox.
 */
using VK.Core;

namespace VK.JSApi
{
	public static class JSApi
	{
		public static void ShowInstallBox()
		{
			JSCore.CallMethod("showInstallBox", string.Empty);
		}
		
		public static void ShowSettingsBox(SBSettings settings)
		{
			// The enum is sent as its integer value in text form.
			JSCore.CallMethod("showSettingsBox", ((int)settings).ToString());
		}
		
		public static void ShowInviteBox()
		{
			JSCore.CallMethod("showInviteBox", string.Empty);
		}

		public static void ShowPaymentBox(int votes)
		{
			JSCore.CallMethod("showPaymentBox", votes.ToString());
		}
		
		public static void ShowMerchantPaymentBox(string Params)
		{
			//the Javascript object does not parse to Unity Javascript properly
			//so it has to be made within their functions by string and evaluated

			string escapedParams = (Params ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'")
				.Replace("\r", "\\r").Replace("\n", "\\n");
			
			// Because backslashes are escaped first, then quotes and line breaks, the value stays
			// a valid single-quoted JavaScript literal. "item:5;price:10" becomes {item:'5',
			// price:'10'}, and "a:b:c" keeps only 'b' for a. The ObjToXml source is appended and
			// evaluated in the same call.
			string KeyValuePairs = @"function VKSMPB(Params)
                                     {
                                       var Pars = new Object();
                                       var KVPairs = new Array();
                                       KVPairs = Params.split(';');
                                       for (var i = 0; i < KVPairs.length; i++)
                                       {
                                         var KVArr = new Array();
                                         KVArr = KVPairs[i].split(':');
                                         Pars[KVArr[0]] = KVArr[1];
                                       }
                                       VK.showMerchantPaymentBox(Pars);
                                     }
                                   " + "VKSMPB(Params);".Replace("Params", "'" + escapedParams + "'") + JSCore.ObjToXml();

			UnityEngine.Application.ExternalEval(KeyValuePairs);
		}
		
		public static void ShowProfilePhotoBox(string hash)
		{
			JSCore.CallMethod("showProfilePhotoBox", hash);
		}
		
		public static void SaveWallPost(string hash)
		{
			JSCore.CallMethod("saveWallPost", hash);
		}
		
		public static void ResizeWindow(int width, int height)
		{
			// For example, 800 and 600 are sent as "800,600".
			JSCore.CallMethod("resizeWindow", width + "," + height);
		}
		
		public static void ScrollWindow(int top, int speed)
		{
			JSCore.CallMethod("scrollWindow", top + "," + speed);
		}
		
		public static void SetTitle(string title)
		{
			JSCore.CallMethod("setTitle", title);
		}
		public static void SetLocation(string location)
		{
			JSCore.CallMethod("setLocation", location);
		}
		
		public static void ScrollTop()
		{
			JSCore.CallMethod("scrollTop", string.Empty);
		}
	}
}
