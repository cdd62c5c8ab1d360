/*
 * Shows help slides one at a time. The help button shows the first MeshRenderer under helpSlides,
 * and each next-screen message advances to the following renderer. After the last renderer it
 * sends HelpOffScreen instead. Switching disables the previous renderer and enables the new one.
 */
using System.Collections.Generic;
using ACCESS.Message;
using ACCESS.Attributes;
using UnityEngine;
using System.Linq;

[Group ("TORREDOR")]
public class HelpWindowHandler : AccessEventHandler
{
	[SerializeField] GameObject helpSlides;

	List<MeshRenderer> listSlides;

	/// <summary>
	/// Collected on first use, so renderers added under helpSlides afterwards are not included.
	/// </summary>
	List<MeshRenderer> TutorialSlides {
		get {
			if (listSlides == null)
			{
				listSlides = helpSlides.GetComponentsInChildren<MeshRenderer> ().ToList ();
			}
			return listSlides;
		}
	}

    MeshRenderer currSlide;
	MeshRenderer CurrSlide {
		get {
			return currSlide;
		}
		set {
            if (currSlide == value)
                return;
            if (currSlide != null)
            {
                currSlide.enabled = false;
            }
			currSlide = value;
			currSlide.enabled = true;
		}
	}

	void Start()
	{
		Manager.MessageRegister (this, MessageName.Click_HelpButton.ConvertToString (), OnHelpButtonHandler);
		Manager.MessageRegister (this, MessageName.NextHelpScreen.ConvertToString (), OnButtonNextScreenHandler);
	}

	void OnHelpButtonHandler ()
	{
		CurrSlide = TutorialSlides [0];
	}

	void OnButtonNextScreenHandler()
	{		
        // If no slide has been shown yet, FindIndex gives -1 and the increment lands on slide 0.
        int index = TutorialSlides.FindIndex (c => c == CurrSlide);
		index++;
		if (index < TutorialSlides.Count) {
			CurrSlide = TutorialSlides [index];
		} else {
			Manager.MessageCall (this, MessageName.HelpOffScreen.ConvertToString ());				
		}
	}




}
