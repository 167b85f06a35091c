// Stand-in for NGUI, the UI package the scripts use: widgets, tweens, the sprite animation and the
// typewriter hold the values the scripts set; nothing is drawn and no tween moves anything.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color (1f, 1f, 1f, 1f);
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float delay;

	public void ResetToBeginning () {
	}

	public void Play () {
		enabled = true;
	}

	public void PlayForward () {
		Play ();
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
}

public class UISpriteAnimation : MonoBehaviour {
	public int framesPerSecond = 30;
}

public class TypewriterEffect : MonoBehaviour {
	public bool mActive;

	public void ResetToBeginning () {
		mActive = true;
	}
}
