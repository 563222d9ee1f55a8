using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
public class testtween : MonoBehaviour
{
    public RectTransform test;
    public GameObject testObj;

    Tweener testTween;

    // Use this for initialization
	void Start () {
        // With SetLoops(30), OnComplete hides testObj once, after all 30 loops rather than after
        // each.
        testTween = test.DOAnchorPosY(300, 1, false).SetLoops(30).OnComplete(() => { testObj.SetActive(false); });
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void doTest()
    {
        testTween.Complete();
    }
}
