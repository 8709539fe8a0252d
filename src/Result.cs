/*
 * Shows the end-of-exercise medal tally. Start counts scores of 2 as gold and 1 as silver, then
 * enlarges the gold panel and counts its number up one step every half second with a ding. When
 * gold finishes, that panel settles and silver counts the same way; when silver finishes, the two
 * buttons grow in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class Result : MonoBehaviour {

	public ControlExerciseMove ControlEx;
	public Text golden;
	public Text silver;

	public int numberGold;
	public int numberSilver;

    public Text txtGold;
    public Text txtSilver;

    public AudioClip congratulations;
    public AudioClip dingding;
    public AudioClip btn;
    public AudioSource finish;
    public AudioSource ding;
    


    public GameObject panelGold;
    public GameObject panelSilver;

    public GameObject btn1;
    public GameObject btn2;
    

    int countGold;
    int countSilver;

	// Use this for initialization
	void Start ()
	{
        // Buttons start shrunk and inactive so EndGame can grow them in.
        btn1.transform.DOScale(Vector3.zero, 0f);
        btn2.transform.DOScale(Vector3.zero, 0f);
        btn1.SetActive(false);
        btn2.SetActive(false);

        finish.clip = congratulations;
		for (int i = 0; i < ControlEx.scoreManager.Length; i++)
		{
			// Any other score counts as neither medal.
			if(ControlEx.scoreManager[i].score == 2) 
			{
				numberGold += 1;
			} else if(ControlEx.scoreManager[i].score == 1)
			{
				numberSilver += 1;
			}

		}

		golden.text = "0";
		silver.text = "0";

        // The label is plural only above one, so zero reads GOLD MEDAL.
        if (numberGold > 1)
        {
            txtGold.text = "GOLD MEDALS";
        }else
        {
            txtGold.text = "GOLD MEDAL";
        }
        if (numberSilver > 1)
        {
            txtSilver.text = "SILVER MEDALS";
        } else
        {
            txtSilver.text = "SILVER MEDAL";
        }




        //Show panel



        finish.Play();

        panelGold.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).OnComplete(()=>
        {
            ShowBtnSound();
            beginGoldCount();
        });
        Debug.Log("START RESULT <<<<<=");

    }

    void CountSound()
    {
        // Both sounds share the ding source, so a new one cuts the previous one off.
        ding.clip = dingding;
        ding.Play();
    }

    void ShowBtnSound()
    {
        ding.clip = btn;
        ding.Play();
    }

    void beginGoldCount()
    {
        golden.text = countGold.ToString();

        // This recurses with GoldCount: with numberGold 2 it shows 0, then 1 and 2 at half-second
        // intervals, then stops. A count of zero goes straight to the silver stage.
        if (numberGold == countGold)
        {
            panelGold.transform.DOScale(Vector3.one, 0.5f).OnComplete(()=>
            {
                // Silver counting begins only after the gold panel is back to normal scale.
                panelSilver.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).OnComplete(beginSilverCount);
                ShowBtnSound();
            });
        }
        else
        {
            StartCoroutine(GoldCount());
        }


    }


	IEnumerator GoldCount()
	{
        yield return new WaitForSeconds(0.5f);
        CountSound();
        countGold+=1;
        beginGoldCount();
    }

    void beginSilverCount()
    {
        silver.text = countSilver.ToString();

        if (numberSilver == countSilver)
        {
            panelSilver.transform.DOScale(Vector3.one, 0.5f).OnComplete(EndGame);
            Debug.Log("END");
        }
        else
        {
            StartCoroutine(SilverCount());

            
            
        }
    }

    IEnumerator SilverCount()
    {
        yield return new WaitForSeconds(0.5f);
        CountSound();
        countSilver += 1;
        beginSilverCount();
    }

    void EndGame()
    {
        
        // Each button gets its own random growth time of 0.7 to 1.7 seconds and is activated only
        // when that ends, so the two appear separately.
        btn1.transform.DOScale(Vector3.one, UnityEngine.Random.Range(0.7f, 1.7f)).OnComplete(()=> {btn1.SetActive(true);
        ShowBtnSound();
        });
        btn2.transform.DOScale(Vector3.one, UnityEngine.Random.Range(0.7f, 1.7f)).OnComplete(() => { btn2.SetActive(true);
        ShowBtnSound();
        });
    }


	// Update is called once per frame
	void Update () {

	}

    
}
