/*
 * Shows dialogue lines from one of two static GameMng tables in a UILabel, chosen by this object's
 * tag: "LvUpText" uses sTextLvUp, and any other tag uses sText. awakeSerif finds the first row
 * whose column 0 matches a key and shows its column 1. The click handlers then step one row at a
 * time until a row keyed "End" closes the story popup or hides the level-up text. Instance returns
 * the object set in Awake, or searches the scene when that is null.
 */
using UnityEngine;
using MyLibrary_CSVLoad;

public class TextChange : MonoBehaviour
{
    //▼Text表示コード(変数Tagを元にしてXtextとLvUpTextを使い分ける)
    public UILabel uilObj;

    //------------------------------キャッシュ
    BtnMng Bm;
    GameMng gcGm;
    PPMng gcPP;
    GameObject goClose;

	private static TextChange myInstance;
    //------------------------------
    private int iTextIndex = -1;

    public static TextChange Instance
    {
        get
        {
            // Unity's == also treats a destroyed object as null, so a destroyed instance triggers
            // a new scene search.
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(TextChange)) as TextChange;
            }

            return myInstance;
        }
    }

    void Awake()
    {
        // Each Awake overwrites the field, so with several TextChange objects the last one to wake
        // is returned.
        myInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        //------------------------------キャッシュ
        Bm = gameObject.GetComponent<BtnMng>();
        gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
        gcPP = GameObject.FindWithTag("Manager").GetComponent<PPMng>();
        //------------------------------
    }

    //------------------------------
    public void awakeSerif(string targetText)
    {
        // Reset so that an unknown key leaves -1, and ViewSerif then leaves the label text
        // unchanged.
        iTextIndex = -1;
		if (gameObject.tag == "LvUpText") {
			for (int i = 0; i < GameMng.sTextLvUp.GetLength (0); i++) {
				// The first matching row wins. Later rows with the same key are reached only by
				// stepping.
				if (targetText == GameMng.sTextLvUp [i, 0]) {
					iTextIndex = i;
					break;
				}
			}
		}else{
			for (int i = 0; i < GameMng.sText.GetLength (0); i++) {
				if (targetText == GameMng.sText [i, 0]) {
					iTextIndex = i;
					break;
				}
			}
		}
        ViewSerif(iTextIndex);
    }

    void ViewSerif(int TextIndex)
    {
        if (TextIndex != -1)
        {
            // The typewriter effect restarts for each new line when the label has one.
            if (uilObj.GetComponent<TypewriterEffect>())
            {
                uilObj.GetComponent<TypewriterEffect>().ResetToBeginning();
            }

            if (gameObject.tag == "LvUpText")
            {
                uilObj.text = MyCSVLoad._TextReplacement(GameMng.sTextLvUp[TextIndex, 1], '@');
            }
            else
            {
                uilObj.text = MyCSVLoad._TextReplacement(GameMng.sText[TextIndex, 1], '@');
            }
        }

    }

    void clickText()
    {
        // clickText always reads sText, whatever the tag. Example: if row 7 is keyed "End" and the
        // current row is 6, one click shows row 7's text and the next click closes the popup.
        if("End" == GameMng.sText[iTextIndex, 0])
        {
            gcGm.setOneShot("cancel");
            uilObj.text = "End";

			//ギャラリーからきたら
			if(gameObject.name.StartsWith("StoryLv") && gcGm.bGalleryOn){
				Debug.Log("Lasttttttt");
				goClose = gameObject.transform.FindChild("Close").gameObject;
				// The Close button's third argument is passed on only when it is not null.
				string	retGalleryMode = goClose.GetComponent<BtnMng>().strArrArg[2];
				if(retGalleryMode != null){
					gcGm.closeStoryItemPopUp(new string[]{"Story","GalleryStoryClose",retGalleryMode});
				}else{
					gcGm.closeStoryItemPopUp(new string[]{"Story","GalleryStoryClose"});
				}
			}else{
            	gcGm.closeStoryItemPopUp(new string[]{"Story"});
			}
        }else{
            gcGm.setOneShot("book");
            ViewSerif(++iTextIndex);
        }
    }

    void clickTextLvUp()
    {
        // Help state 1 with sub-state 0 takes priority over stepping, whatever the current row.
        if (gcPP.iHelpState == 1 && gcPP.iHelpState2 == 0)
        {
            gcGm.setOneShot("button");
            //赤ずきんがコインを投げる　を言わせるためのコード
            gcGm.goLvUpText.SetActive(false);
            gcGm.screenArrow(1);
			gcGm.goAllNoneActiveHalf.SetActive(true);
        }
        else if ("End" == GameMng.sTextLvUp[iTextIndex, 0])
        {
            gcGm.setOneShot("cancel");

            // The Help popup opens only when help state is 0, and the level-up text is hidden
            // either way.
            if (gcPP.iHelpState == 0)
            {
                gcGm.openPopUp(new string[] { "Help" });
            }
            
            gcGm.goLvUpText.SetActive(false);
        }
        else
        {
            gcGm.setOneShot("button");
            ViewSerif(++iTextIndex);
        }
    }

	public	void finishTextTypeEffect(){
		uilObj.GetComponent<TypewriterEffect>().mActive = false;
	}
}
