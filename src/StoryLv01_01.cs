/*
 * Each nextStory tap shows the next of four texts; the fourth also turns Next into a close button.
 */
using UnityEngine;

public class StoryLv01_01 : Story {
	
	void Start () {

	}

	public void nextStory () {
		iTapNo++;
		switch (iTapNo) {
		case 1:
			uilText.text = "text01";
			break;
		case 2:
			uilText.text = "text02";
			break;
		case 3:
			uilText.text = "text03";
			break;
		case 4:
			uilText.text = "text04";
			changeCloseBtn();
			break;
		}
	}
}
