/*
 * Gives a UI element DOTween press feedback: it grows while held, snaps back and optionally shakes
 * on release, and shrinks when the pointer leaves; PlayRandom plays one of three effects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using System;
public class ButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    #region Variable
    private bool isEnter = false;
    private bool isCheck = false;
	public bool _shakeEffect = true;
	#endregion

	delegate void RandomMethod();
	/// <summary>
	/// Filled in Start in the order PunchRotate, PunchScale, ShakeScale, so index 1 is PunchScale;
	/// the list stays empty until Start runs.
	/// </summary>
	private List<RandomMethod> funcs = new List<RandomMethod>();

    #region UnityFunction
    // Use this for initialization
    void Start()
    {
		funcs.Add (PunchRotate);
		funcs.Add (PunchScale);
		funcs.Add (ShakeScale);
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion


    public void OnPointerDown(PointerEventData eventData)
    {
        transform.DOKill();
        transform.DOScale(1.5f, .2f);
		isEnter = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isEnter)
        {
            // Finishing running tweens before and after the 0.1 s scale-down leaves the scale at
            // exactly 1 at once, so the shake starts from rest.
            transform.DOComplete();
            transform.DOScale(1f, .1f);
            transform.DOComplete();
		
			if (_shakeEffect) {
				ShakeScale();
			}

           
            isCheck = true;

        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(1f, .2f);
		// Clearing isEnter keeps a release after leaving the element from running the release
		// effect.
		isEnter = false;
    }


	public void PlayRandom() {
		
		if (gameObject.tag == "CardImg") {
			funcs [1] ();
		} else {
			int rand = UnityEngine.Random.Range (0, funcs.Count);
			funcs [rand] ();
		}
	}


	public void PunchScale() {
		transform.DOComplete ();
		
		transform.DOPunchScale (new Vector3 (1.3f, 1.3f, 1.3f), 1f, 10, 1f);

	}

	public void PunchRotate() {
		
		transform.DOComplete ();
		transform.DOPunchRotation (new Vector3 (90f, 90f, 0f), 1f, 3, 1f);
	}



	public void ShakeScale() {
		transform.DOComplete ();
		transform.DOShakeScale (1f, 1f, 10);
	}


}
