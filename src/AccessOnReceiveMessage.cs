/*
 * Fires OnEvent whenever any message named in messageName or moreMessageNames arrives. AOnEnable
 * registers OnMessageReceived with Manager under each name's string and AOnDisable unregisters the
 * same names, so the component listens only while enabled. A null moreMessageNames means the
 * single name only.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Attributes;
using ACCESS.Message;

[Group("Messages")]
public class AccessOnReceiveMessage : AccessEventHandler {
	
	public MessageName messageName;
	public MessageName[] moreMessageNames;
	/// <summary>
	/// Determines whether the moreMessageNames foldout inspector is open. ONLY for inspector purposes.
	/// </summary>
	[HideInInspector]
	public bool moreMessageNamesFoldoutOpen;
	public List<Component> sender = null;
	
	internal override void AOnEnable()
	{
		Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(messageName), OnMessageReceived);
		if(moreMessageNames!=null)
		{
			for(int i=0; i<moreMessageNames.Length; ++i) 
				Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(moreMessageNames[i]), OnMessageReceived);
		}
	}
	
	internal override void AOnDisable()
	{
		Manager.MessageUnRegister(this, messageName.ToString(), OnMessageReceived);
		if(moreMessageNames!=null)
		{
			for(int i=0; i<moreMessageNames.Length; ++i) 
				Manager.MessageUnRegister(this, moreMessageNames[i].ToString(), OnMessageReceived);
		}
	}
	
	/// <summary>
	/// Virtual so that subclasses can react to a message in their own way; the base version only
	/// fires OnEvent.
	/// </summary>
	public virtual void OnMessageReceived()
	{
		OnEvent();
	}
}
