/*
 * Handles a simpler form of the phonics question. DataToPhonic lays out one tile per letter from
 * dtP and spells word. In mode 2, ActivePhonics slides dropSlot to x 0, and SetDotween then
 * scatters the tiles once to random spots in random colours and rebuilds one empty slot per
 * letter. CheckAnswer compares word with the assembled answer, saves the score and, when the
 * answer is right, replays the question audio. ResetData clears the previous question first,
 * because the lists and word are appended to.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class DataToPhonics2 : MonoBehaviour
{
    public ControlExerciseMove ControlEx;

    public int id;

    public Transform dropSlot;
    public Transform dropEmpty;

    public GameObject slotPrefab;
    public GameObject phonicPrefab;
    public Text displayNumberQuestion;

    public List<string> chars;
    public List<string> sounds;
    public List<GameObject> objectsTween;

    public string word;

    //exercise
    public int total;
    /// <summary>
    /// One-based question number, shown as stt/total and used to read scoreManager[stt - 1].
    /// </summary>
    public int stt;
    public AudioSource audioEx;
    public bool isFirstTime;
    private AudioClip questAudio;
    public string answer;
    public int countAns;
    public int typePhonics;
    private Color _color;

    void Start()
    {
    }

    void Update()
    {
    }

    //==========================================================
    //============================Excercise================
    //===================================================
    public void ResetData()
    {
        ClearData();
        DataToPhonic();

    }

    public void DataToPhonic()
    {
        ControlEx = GameObject.FindGameObjectWithTag("ControlExercise").GetComponent<ControlExerciseMove>();
        displayNumberQuestion.text = stt + "/" + total;
        isFirstTime = ControlEx.scoreManager[stt - 1].isFirst;

        for (int j = 0; j < ControlEx.dtP.Length; j++)
        {
            ControlExerciseMove.DataPhonic dp = ControlEx.dtP[j];
            // Each entry overwrites questAudio, so PlayAudio plays the last entry's soundKey.
            LoadAudio(questAudio, dp.soundKey);

            for (int i = 0; i < dp.chars.Length; i++)
            {
                string _c = dp.chars[i];
                string _s = dp.sounds[i];

                chars.Add(_c);
                sounds.Add(_s);
                word += _c;
                CreateChar(_c, _s);
                Debug.Log("Word: " + word);
            }
        }

        // Letters summed over all entries.
        countAns = chars.Count;
    }

    /// <summary>
    /// Creates the tile under dropSlot with its letter and sound and queues it for SetDotween.
    /// </summary>
    public void CreateChar(string _c, string _s)
    {
        GameObject _word = Instantiate(phonicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _word.GetComponent<PhonicText>()._char = _c;
        _word.GetComponent<PhonicText>()._audio = _s;
        _word.transform.SetParent(dropSlot, false);
        objectsTween.Add(_word);
    }

    public void CreateEmptySlot()
    {
        for (int i = 0; i < chars.Count; i++)
        {
            GameObject emptyText = Instantiate(slotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            emptyText.transform.SetParent(dropEmpty, false);
        }
    }

    public void SetDotween()
    {
        // The layout must be off first, or it would pull the moved tiles back into a row.
        dropSlot.gameObject.GetComponent<ContentSizeFitter>().enabled = false;
        dropSlot.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = false;

        for (int i = 0; i < objectsTween.Count; i++)
        {
            objectsTween[i].transform.SetParent(dropSlot, false);
            // The float range is truncated toward zero, so x spans -300 to 900 and y -400 to 250;
            // for example, -12.7 becomes -12.
            int _x = (int)Random.Range(-300f, 900f);
            int _y = (int)Random.Range(-400f, 250f);
            ActionTextSub();
            Text _t = objectsTween[i].transform.GetChild(0).GetComponent<Text>();
            _t.color = _color;
            // A single two-second move that does not repeat, so each tile stays where it lands.
            objectsTween[i].transform.DOLocalMove(new Vector3(_x, _y, 0), 2f, false);


        }

        // Both branches end in CreateEmptySlot; the old slots are removed at the end of the frame.
        if (dropEmpty.childCount == 0)
        {
            CreateEmptySlot();
        }
        else
        {
            foreach (Transform child in dropEmpty)
            {
                Destroy(child.gameObject);
            }
            CreateEmptySlot();
        }
    }

    public void ActionTextSub()
    {
        // The int overload gives 1 to 9, and each value has a case; blue and grey each have two
        // cases, so they are twice as likely as the other colours.
        int rd = Random.Range(1, 10);

        switch (rd)
        {
            case 1:
                _color = Color.red;
                break;
            case 2:
                _color = Color.green;
                break;
            case 3:
                _color = Color.blue;
                break;
            case 4:
                _color = Color.blue;
                break;
            case 5:
                _color = Color.yellow;
                break;
            case 6:
                _color = Color.magenta;
                break;
            case 7:
                _color = Color.grey;
                break;
            case 8:
                _color = Color.gray;
                break;
            case 9:
                _color = Color.cyan;
                break;

        }
    }

    //Check Answer
    public void CheckAnswer()
    {
        string ans = this.gameObject.GetComponent<TotalWordPhonics>().ans;

        // Ignores case when comparing with the answer that TotalWordPhonics assembles.
        if (word.ToUpper() == ans.ToUpper())
        {
            Debug.Log("TRA LOI DUNG ROI!!!!!!!");
            // A right answer keeps the first-try flag; a wrong one saves false for both flags.
            ControlEx.SaveScore(stt, ControlEx.scoreManager[stt - 1].isFirst, true);

            this.GetComponent<AnimationWithSmoke>().PlayAnimation1();
            // Replays the question audio as the response to a correct answer.
            PlayAudio();

        }
        else
        {
            Debug.Log("TRA LOI SAI!");
            ControlEx.SaveScore(stt, false, false);

            this.GetComponent<AnimationWithSmoke>().PlayAnimation2();
        }
    }

    public void LoadAudio(AudioClip _audio, string path)
    {
        // Only questAudio keeps the loaded clip, and it is null when nothing lies at audio/path.
        _audio = Resources.Load<AudioClip>("audio/" + path);
        questAudio = _audio;
        Debug.Log(questAudio + "=======================================]]]]]]]]]]");
    }

    public void ActivePhonics()
    {
        if (typePhonics == 2)
        {
            // Only mode 2 does anything here.
            dropSlot.transform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate ()
            {
                SetDotween();

            });
        }
        else
        {
        }
    }

    public void PlayAudio()
    {
        audioEx.clip = questAudio;
        audioEx.Play();
    }

    public void ClearData()
    {
        // Restores the layout that SetDotween disables. Destroy is deferred, so deleting children
        // while iterating them works.
        dropSlot.gameObject.GetComponent<ContentSizeFitter>().enabled = true;
        dropSlot.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = true;

        foreach (Transform child in dropSlot)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in dropEmpty)
        {
            Destroy(child.gameObject);
        }

        word = string.Empty;
        objectsTween.Clear();
        chars.Clear();
        sounds.Clear();
        this.gameObject.GetComponent<TotalWordPhonics>().totalText.text = string.Empty;
    }
}
