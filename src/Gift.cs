/*
 * Animates a gift button that starts hidden with its layout position saved. When StartInit is
 * called it slides in vertically from far above or below, becomes clickable on arrival and then
 * bobs forever. ResetGift returns it to the hidden starting state so it can be shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Gift : MonoBehaviour {

	Vector3 startPosition;

	public enum _direction
	{
		None, Up, Down, Left, Right
	};

	void Awake(){
		startPosition = this.transform.localPosition;
		// Zero-duration tweens act as instant moves, parking the gift 3000 units up at the saved
		// x.
		this.transform.DOLocalMoveY(3000f,0f);
		this.transform.DOLocalMoveX(startPosition.x,0f);
		
		gameObject.SetActive(false);

        
    }
	// Use this for initialization
	void Start ()
    {
		gameObject.GetComponent<Button>().interactable = false;
    }

	// Reset animation 
    public void ResetGift()
    {
        // Kills the endless idle loop and any slide still running before resetting.
        this.transform.DOKill();
        gameObject.SetActive(false);
        this.transform.DOLocalMoveY(3000f, 0f);
        this.transform.DOLocalMoveX(startPosition.x, 0f);
        this.transform.DOScale(1f, 0f);

        this.GetComponent<Image>().DOFade(1, 0f);

        gameObject.GetComponent<Button>().interactable = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

	public void StartInit(_direction direction)
	{
		Debug.Log("INIT START/");
        switch (direction)
		{
		case _direction.Up:
			this.transform.DOLocalMoveY(3000f,0f);
			gameObject.SetActive(true);
			Debug.Log("UP");
			this.transform.DOLocalMoveY(startPosition.y, 1f).SetEase(Ease.OutQuart).OnComplete(()=> { CompleteInit(); });
			break;
		case _direction.Down:
			this.transform.DOLocalMoveY(-3000f,0f);
			gameObject.SetActive(true);
			Debug.Log("DOWN: " + startPosition.y);
			this.transform.DOLocalMoveY(startPosition.y, 1f).SetEase(Ease.OutQuart).OnComplete(()=> { CompleteInit(); });
			break;
		case _direction.Left:
			break;
		case _direction.Right:
			break;
		}
	}

	public void StartIdleEffect()
	{
		// Moves to an absolute local y of 20 to 29 and back, looping without end; the integer
		// Range excludes 30.
		this.transform.DOLocalMoveY(Random.Range(20,30), .5f).SetLoops(-1, LoopType.Yoyo);
	}

	public void CompleteInit()
	{
		Debug.Log("complete init");
	
		gameObject.GetComponent<Button>().interactable = true;
		StartIdleEffect();
	
	}

}
