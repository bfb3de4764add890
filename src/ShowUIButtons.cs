/*
 * Toggles a column of RRTweenPosition elements between this element's position and positions
 * stacked beside it, each tween taking 0.3 s and fading alpha.
 */
using UnityEngine;
using DraraTra;

public class ShowUIButtons : MonoBehaviour {

	private RectTransform rectT;
	
	//insert any object you want to slide using rr tween
	public RRTweenPosition[] tweensPosition;

	private bool isShowing = false;

	// Use this for initialization
	void Start () {
		rectT = this.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnProva(){
        Debug.Log("prova tasto");
    }

	public void OnButtonShowButtons(){
        isShowing = !isShowing;

        for (int i = 0; i < tweensPosition.Length; i++){
            
            Vector2 targetPosition;

            float distanceBetweenSubSettings = rectT.rect.width;
            float firstOffsetY = 0f;
            float heightOfButton = rectT.rect.height;
            if (isShowing){
                // When shown, element i sits one width to the left and i heights up. For example,
                // with width 100, height 50 and this element at (0,0), element 2 goes to
                // (-100,100).
                targetPosition = new Vector2(rectT.anchoredPosition.x - distanceBetweenSubSettings, rectT.anchoredPosition.y + firstOffsetY + heightOfButton * i);
            }

            else{
                targetPosition = new Vector2(rectT.anchoredPosition.x , rectT.anchoredPosition.y);
            }

            // iOS-only tagged elements are skipped on Android.
            if (tweensPosition[i].gameObject.tag.CompareTo(RRKeys.TAG_IOS_ONLY) == 0 && Application.platform == RuntimePlatform.Android){
                continue;
            }

            // activeAtEnd follows isShowing, so the elements become clickable and opaque only when
            // shown.
            tweensPosition[i].CallTweenPosition(targetPosition, 0.3f, isShowing, true);
        }

	}
}
