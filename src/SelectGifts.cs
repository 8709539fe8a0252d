/*
 * Runs a three-gift selection screen: the gifts are initialised, the player clicks one, and the
 * chosen gift is animated before DataToPhonics.StartPhonic2 runs. The count field pages through
 * next/back steps. At 0 all three gifts show, RestartGift2 then shows gifts 1 and 3 (count 1), and
 * then gift 2 alone (count 2). A further next goes straight to the phonic step. Next, back and
 * gift-button listeners are cleared and re-added at each step, so only the current step's handlers
 * fire. DOTween drives the moves and fades, and coroutines delay button activation and the phonic
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectGifts : MonoBehaviour {

    public GameObject gift1 ,gift2, gift3; 
    public Button next,back;
    public Sprite nextSprite, finishSprite;
    public AudioSource aud, aud2;
    public AudioClip fly,click,appear, sayafterme;
    /// <summary>
    /// Paging step: 0 means three gifts, 1 means gifts 1 and 3, 2 means gift 2 alone. The next/back
    /// closures read it when clicked, not when they are added.
    /// </summary>
    int count;
    /// <summary>
    /// Local position that SelectGift1 and SelectGift3 move the chosen gift to.
    /// </summary>
    Vector3 centerPos = Vector3.zero;

    public GameObject BtnSound;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void StartGifts (){
        // Listeners are cleared first so repeated calls don't stack handlers on next and back.
        next.onClick.RemoveAllListeners ();
        back.onClick.RemoveAllListeners ();
        // The buttons reappear only after the one-second wait in _setButton.
        SetActiveButton ();
        next.image.sprite = nextSprite;
        // Resets count to 0 so RestartGift2 takes its first branch and shows gifts 1 and 3.
        next.onClick.AddListener(()=>{
            count = 0;
            GetComponent<DataToPhonics>().SetCountText(1);
            RestartGift2 ();
        });
        // Back from the three-gift page resets count and leaves through DataToPhonics'
        // ControlEx.Preview.
        back.onClick.AddListener (() => {
            Debug.Log ("BACK");
            GetComponent<DataToPhonics>().SetCountText(0);
            count = 0;
            GetComponent<DataToPhonics> ().ControlEx.Preview ();
        });
        gift1.GetComponent<Gift> ().StartInit (Gift._direction.Down);
        gift2.GetComponent<Gift> ().StartInit (Gift._direction.Down);
        gift3.GetComponent<Gift> ().StartInit (Gift._direction.Down);
        gift1.GetComponent<Button> ().onClick.AddListener (SelectGift1);
        gift2.GetComponent<Button> ().onClick.AddListener (SelectGift2);
        gift3.GetComponent<Button> ().onClick.AddListener (SelectGift3);
    }

    /// <summary>
    /// Unlike StartGifts, this leaves the next/back listeners and gift 2 alone; RestartGift2
    /// rewires those itself.
    /// </summary>
    public void StartGifts2 (){
        SetActiveButton ();
        gift1.GetComponent<Gift> ().StartInit (Gift._direction.Down);
        gift3.GetComponent<Gift> ().StartInit (Gift._direction.Down);
        gift1.GetComponent<Button> ().onClick.AddListener (SelectGift1);
        gift3.GetComponent<Button> ().onClick.AddListener (SelectGift3);
    }

    // Restart GameObject ให้เอง
    public void RestartGift(){
        Debug.Log("RestartGift");
        aud.clip = fly;
        aud.PlayDelayed(0.3f);
        count = 0;

        // Hides the sound button, which the Select methods show again once a gift is chosen.
        BtnSound.SetActive(false);
        RemoveAllListentGifts();
        // The gifts are reset and rewired by StartGifts one frame later, inside ResetAndStartGifts().
        StartCoroutine(ResetAndStartGifts());
    }

    IEnumerator ResetAndStartGifts(){
        yield return new WaitForEndOfFrame();
        gift1.GetComponent<Gift> ().ResetGift ();
        gift2.GetComponent<Gift> ().ResetGift ();
        gift3.GetComponent<Gift> ().ResetGift ();
        StartGifts ();
    }

    private void OnDisable()
    {
        gift1.SetActive(false);
        gift2.SetActive(false);
        gift3.SetActive(false);
    }

    public void RestartGift2(){
        
        BtnSound.SetActive(false);
        // Branches on the step being left, and each branch increments count before the next/back
        // buttons below are rewired.
        if (count == 0) {
            next.image.sprite = nextSprite;
            aud.clip = fly;
            aud.PlayDelayed(0.3f);
            count++;
            gift2.SetActive (false);
            gift1.GetComponent<Gift> ().ResetGift ();
            gift3.GetComponent<Gift> ().ResetGift ();
            RemoveAllListentGifts ();
            StartGifts2 ();
        } else if (count == 1) { // ถ้ากด next แล้วครั้งที่ 2  =>  เลือกน้อง
            SetActiveButton ();
            next.image.sprite = finishSprite;
            aud.clip = fly;
            aud.PlayDelayed(0.3f);
            count++;
            gift2.GetComponent<Gift> ().ResetGift ();
            gift1.SetActive (false);
            gift3.SetActive (false);
            RemoveAllListentGifts ();
            gift2.GetComponent<Gift> ().StartInit (Gift._direction.Down);
            gift2.GetComponent<Button> ().onClick.AddListener (SelectGift2);
        } else {
            // Any count above 1 goes straight to the phonic step, and the return skips the
            // rewiring below.
            StartCoroutine(waitStartPhonic2());
            return;
        }

        // Old next/back handlers are removed so only the closures for the new count remain.
        next.onClick.RemoveAllListeners();
        back.onClick.RemoveAllListeners();

        // Reads count at click time: at 2 it starts the phonic step, at 1 it advances to gift 2
        // alone, and at 0 it does nothing.
        next.onClick.AddListener(()=>{
            Debug.Log("count gift next:"+count+" -- count phonic:"+GetComponent<DataToPhonics>().countAns);
            if(count == 2 ){
                GetComponent<DataToPhonics>().SetCountText(3);
                StartCoroutine(waitStartPhonic2());
            }    
            else if(count == 1){
                GetComponent<DataToPhonics>().SetCountText(2);
                RestartGift2();
            }
        });

        // Back from step 1 rebuilds the full three-gift page through RestartGift. Back from step 2
        // sets count to 0, so RestartGift2 shows gifts 1 and 3 again and count returns to 1.
        back.onClick.AddListener(()=>{
            Debug.Log("count gift back:"+count+" -- count phonic:"+GetComponent<DataToPhonics>().countAns);
            if(count == 1){
                count = 0;
                GetComponent<DataToPhonics>().SetCountText(0);
                RestartGift();
            }else if(count == 2){
                count = 0;
                GetComponent<DataToPhonics>().SetCountText(1);
                RestartGift2();
            }
        });
    }

    //เมื่อเลือกน้อง ฟังก์ชั่นนี้จะทำงาน
    public void SelectGift1(){
        // Hides navigation and moves gift 1 to the centre over 0.5 s, starting the phonic sequence
        // when the move ends, while gifts 2 and 3 fade out and are reset.
        BtnSound.SetActive(true);
        next.gameObject.SetActive(false);
        back.gameObject.SetActive (false);
        aud.clip = click;
        aud.Play();
        gift1.transform.DOLocalMove (centerPos, 0.5f).OnComplete(()=>{
            StartPhonic2(gift1);
        });
        gift2.GetComponent<Image> ().DOFade (0f, 0.5f).OnComplete (() => {   
            gift2.GetComponent<Gift>().ResetGift();
        });        
        gift3.GetComponent<Image> ().DOFade (0f, 0.5f).OnComplete (() => {
            gift3.GetComponent<Gift>().ResetGift();
        });  
        // With its listeners removed, gift 1 ignores further clicks while the tween runs.
        gift1.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    //เมื่อเลือกน้อง ฟังก์ชั่นนี้จะทำงาน
    public void SelectGift2(){
        // Gift 2 is not moved; StartPhonic2 begins at once while gifts 1 and 3 fade.
        BtnSound.SetActive(true);
        next.gameObject.SetActive (false);
        back.gameObject.SetActive(false);
        aud.clip = click;
        aud.Play();
        gift1.GetComponent<Image> ().DOFade (0f, 0.5f).OnComplete (() => {        
            gift1.GetComponent<Gift>().ResetGift();     
        });
        gift3.GetComponent<Image> ().DOFade (0f, 0.5f).OnComplete (() => {
            gift3.GetComponent<Gift>().ResetGift();
        });  

        gift2.GetComponent<Button>().onClick.RemoveAllListeners();
        
        StartPhonic2(gift2);   
  
    }

    //เมื่อเลือกน้อง ฟังก์ชั่นนี้จะทำงาน
    public void SelectGift3(){
        // Mirrors SelectGift1 for gift 3, with gifts 1 and 2 fading out.
        BtnSound.SetActive(true);
        next.gameObject.SetActive(false);
        back.gameObject.SetActive(false);
        aud.clip = click;
        aud.Play();       
        gift3.transform.DOLocalMove (centerPos, 0.5f).OnComplete(()=>{
            StartPhonic2(gift3);
        });
        
        gift2.GetComponent<Image> ().DOFade (0f, 0.5f).OnComplete (() => {   
            gift2.GetComponent<Gift>().ResetGift();
        });        
        gift1.GetComponent<Image> ().DOFade (0f, 0.5f).OnComplete (() => {        
            gift1.GetComponent<Gift>().ResetGift();
        }); 
        gift3.GetComponent<Button>().onClick.RemoveAllListeners();
    }
    
    //เอา Event ใน Button  ออกทั้งหมด
    void RemoveAllListentGifts(){
        gift1.GetComponent<Button>().onClick.RemoveAllListeners();
        gift2.GetComponent<Button>().onClick.RemoveAllListeners();
        gift3.GetComponent<Button>().onClick.RemoveAllListeners();
    }


    //start Phonic ในหมวด ตัว2
    void StartPhonic2(GameObject _gift){
                // Needs a scene object tagged stareffect that carries a StarEffect component.
                GameObject.FindGameObjectWithTag("stareffect").GetComponent<StarEffect>().Play();
                // After a 1 s delay the gift scales to 4x and fades out over 1.5 s. When the fade
                // ends, about 2.5 s after this call, the gift is deactivated and
                // DataToPhonics.StartPhonic2 runs.
                _gift.transform.DOScale (4f, 1.5f).SetDelay(1f);
                aud.clip = appear;
                aud.PlayDelayed(0.3f);
                aud2.clip = sayafterme;
                aud2.PlayDelayed(0.3f);
                _gift.GetComponent<Image> ().DOFade(0, 1.5f).SetDelay(1f).OnComplete(() =>
                {
                    _gift.SetActive(false);
                    GetComponent<DataToPhonics>().StartPhonic2();                    
                });
    }

    /// <summary>
    /// Used by the next-button path, where no gift animation comes before the phonic step.
    /// </summary>
    IEnumerator waitStartPhonic2(){
        yield return new WaitForEndOfFrame();
        GetComponent<DataToPhonics>().StartPhonic2(); 
    }
    
    //เปิดปุ่ม next , back true หลังจาก gift บินมา false
    void SetActiveButton(){
        StartCoroutine(_setButton(true));
    }

    //ปิด ปุ่ม next , back ก่อน gift บินไป
    void SetDeactiveButton(){        
        StartCoroutine(_setButton(false));
    }

    IEnumerator _setButton(bool _active){
        yield return new WaitForSeconds(1f);
        if(_active){
            next.gameObject.SetActive(true);
            back.gameObject.SetActive(true);        
        }
        else{
            next.gameObject.SetActive(false);
            back.gameObject.SetActive(false);
        }
       
    }
}
