/*
 * The same coin bar as CoinsBarNm, under a global-namespace class name.
 */
using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;

using CCoinManager = Pirates.Tool.GameToolsFactory;

public class CoinsBar : Pirates.Purchase.CoinsBarNm
{

}
