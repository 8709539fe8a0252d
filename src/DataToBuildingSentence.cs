/*
 * Runs a sentence-ordering exercise. DataToSentence takes the ControlExerciseMove dtBS entry whose
 * 1-based position equals id and loads its sounds from Resources. It then creates one empty drop
 * slot per word, plus a dashed drag slot holding each word in shuffled order with that word's own
 * sound. Each word's ShuffleText callback moves its slot into the current line object, and a new
 * line starts when the running width passes a limit. CheckAnswer compares the concatenated words
 * with the Inventory's text, saves the score and plays feedback; ResetData clears everything and
 * rebuilds, because DataToSentence only appends to the lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataToBuildingSentence : MonoBehaviour {

    public ControlExerciseMove ControlEx;
    public Sprite slotNormal;
    public Sprite slotDash;
    /// <summary>
    /// 1-based position of this exercise's entry in ControlEx.dtBS.
    /// </summary>
    public int id;
    public Text questTxt;
    public Transform dropSlot;
    public Transform dragSlot;
    public GameObject slotPrefab;
    public GameObject wordPrefab;
    public GameObject linePrefab;
    private GameObject currentLine;
    /// <summary>
    /// Running width of the words on the current line, each counted with a 30-unit gap; it restarts
    /// when a new line is opened.
    /// </summary>
    private float _widthLine = 0;

    public int countAns;

    public Text displayNumberQuestion;

    public List<string> ansSentence;

    /// <summary>
    /// Correct words joined with no separator in their original order, e.g. "I" and "run" give
    /// "Irun".
    /// </summary>
    public string answer;
    public int total;
    public int stt;
    public AudioSource audioEx;
    public AudioSource audioEffect;
    public bool isFirstTime;
    private AudioClip questAudio;
    private AudioClip ansAudio;
    private AudioClip[] audioCorrectEx = new AudioClip[2];
    private AudioClip[] audioWrongEx = new AudioClip[2];
    public AudioClip _correct;
    public AudioClip _wrong;
    public List<AudioClip> audioWord;
    /// <summary>
    /// Set to 0 or 1 on a correct answer to pick one of the two feedback clips.
    /// </summary>
    private int randomNumber;


    /// <summary>
    /// Original word index for each shuffled position, kept in step with ansSentence.
    /// </summary>
    private List<int> shuffleList = new List<int>();
    public delegate void callback();
    public callback _cbCorrect;
    /// <summary>
    /// Line width limit; stays -1 until the first drag slot is created.
    /// </summary>
    private float _wDropSlot = -1;

    private static Dictionary<string, int> gq;

    void Start()
    {
        // A line must exist before any word callback tries to parent a slot into currentLine.
        createNewLine();
    }

    // Update is called once per frame
    void Update () {

    }

    public void ResetData()
    {
        _widthLine = 0;
        ClearData();
        createNewLine();
        DataToSentence();
    }

    public void DataToSentence()
    {
        ControlEx = GameObject.FindGameObjectWithTag("ControlExercise").GetComponent<ControlExerciseMove>();

        // stt is 1-based, so the score entry for this question is at index stt - 1.
        displayNumberQuestion.text = stt + "/" + total;       
        isFirstTime = ControlEx.scoreManager[stt - 1].isFirst;

        // Only the entry at index id - 1 is used; if id matches no entry, nothing is loaded and no
        // slots are made.
        for (int i = 0; i < ControlEx.dtBS.Length; i++)
        {
                ControlExerciseMove.DataBuildingSentence ins = ControlEx.dtBS[i];

                if (i + 1 == id)
                {
                    // This sets capacity only; each "wordsAudio" LoadAudio call appends in word
                    // order, so audioWord[j] belongs to word j.
                    audioWord = new List<AudioClip>(ins.wordsSound.Length);

                    LoadAudio("questAudio", ins.question);
                    LoadAudio("correctSound", ins.answerSound);
                    LoadAudio("ExCorrectSound1", ins.correctSound[0]);
                    LoadAudio("ExCorrectSound2", ins.correctSound[1]);
                    LoadAudio("ExWrongSound1", ins.wrongSound[0]);
                    LoadAudio("ExWrongSound2", ins.wrongSound[1]);
                    
                    questTxt.text = ins.questionText;
                    for (int j = 0; j < ins.words.Length; j++)
                    {
                        LoadAudio("wordsAudio", ins.wordsSound[j]);

                        CreateDropSlot();

                        string txt = ins.words[j];
                        ansSentence.Add(txt);
                        // answer is built before the shuffle, so it keeps the correct order.
                        answer += ansSentence[j];
                        shuffleList.Add(j);
                        Debug.Log("Answer: " + answer);
                    }
                }

        }
        
        //Shuffle sentence 
        for (int i = 0; i < ansSentence.Count; i++)
        {
            // Fisher–Yates shuffle: position i swaps with a random position from i to Count - 1,
            // because the int Random.Range excludes its maximum. shuffleList gets the same swap,
            // so with words A,B,C and rand 2 at i = 0 the order becomes C,B,A and shuffleList
            // becomes 2,1,0.
            string temp = ansSentence[i];
            int rand = Random.Range(i, ansSentence.Count);
            ansSentence[i] = ansSentence[rand];
            ansSentence[rand] = temp;

            int tempShuffle = shuffleList[i];
            shuffleList[i] = shuffleList[rand];
            shuffleList[rand] = tempShuffle;
        }

        for (int i = 0; i < ansSentence.Count; i++)
        {
            // shuffleList maps the shuffled position back to the original index, so each piece gets
            // its own word's sound.
            CreateDragSlot(ansSentence[i], audioWord[shuffleList[i]]);
            Debug.Log(ansSentence[i]);

        }

        countAns = ansSentence.Count;
    }

    void CreateDropSlot()
    {
        GameObject newGO = Instantiate(slotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        newGO.transform.SetParent(dropSlot.gameObject.transform, false);
    }

    void CreateDragSlot(string ans, AudioClip aud)
    {
        GameObject newSlotGO = Instantiate(slotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        newSlotGO.transform.SetParent(dragSlot.transform, false);
        // The drag slot is taken out of layout sizing and shown with the dashed sprite so it looks
        // different from the drop slots.
        newSlotGO.GetComponent<LayoutElement>().enabled = false;
        newSlotGO.GetComponent<Image>().sprite = slotDash;
        // The limit is recomputed from this object's current rect width each time a drag slot is
        // created.
        _wDropSlot = (gameObject.GetComponent<RectTransform>().rect.width-100)*3;
        GameObject _word = Instantiate(wordPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _word.transform.SetParent(newSlotGO.transform, false);

        _word.GetComponent<ShuffleText>()._char = ans;
        _word.GetComponent<DragHandeler>().btnSound = aud;
        // When ShuffleText calls back, the word's width plus 30 is added to the running width. If
        // the total passes the limit, a new line is opened and the width restarts at the word's
        // width alone; with limit 600, running 550 and a word 80 wide, 630 > 600 starts a new line
        // at 80. The word's slot then moves into currentLine.
        _word.GetComponent<ShuffleText>()._cb = () =>
        {
            _widthLine += (_word.GetComponent<RectTransform>().rect.width) + 30f;
            if (_widthLine > _wDropSlot)
            {
                createNewLine();
                _widthLine = _word.GetComponent<RectTransform>().rect.width;

            }
            if (_word != null&&_word.transform.parent != null && currentLine != null)
            {
                _word.transform.parent.SetParent(currentLine.transform, false);
            }
        };
    }

    public void CheckAnswer()
    {
        string _answer = gameObject.GetComponent<Inventory>().ans;
        // Both strings are upper-cased, so letter case is ignored and every other character must
        // match exactly.
        if (answer.ToUpper() == _answer.ToUpper())
        {
            Debug.Log("TRA LOI DUNG ROI!!!!!!!");
            // A correct answer keeps the stored first-try flag, while a wrong one saves false for
            // both values.
            ControlEx.SaveScore(stt, ControlEx.scoreManager[stt - 1].isFirst, true);

            GetComponent<AnimationWithSmoke>().PlayAnimation1();
            randomNumber = Random.Range(0, 2);
            PlayEffectSound(_correct);
            // _cbCorrect fires only after the praise clip and then the answer clip have finished,
            // inside PlayAnswerSound.
            StartCoroutine(PlayAnswerSound(audioCorrectEx[randomNumber], ansAudio));

        }
        else
        {
            Debug.Log("TRA LOI SAI!");
            ControlEx.SaveScore(stt, false, false);

            GetComponent<AnimationWithSmoke>().PlayAnimation2();
            PlayEffectSound(_wrong);
            PlayWrongSound(audioWrongEx[randomNumber]);
        }
    }

    public void createNewLine()
    {
        // The new line becomes the target for later words; earlier lines stay under dragSlot.
        GameObject newGO = Instantiate(linePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        newGO.transform.SetParent(dragSlot.transform, false);
        currentLine = newGO;
    }

    public void LoadAudio(string nameAudio, string path)
    {
        // Clips are read from the Resources "audio" folder, and a missing clip is stored as null.
        AudioClip aud = Resources.Load<AudioClip>("audio/" + path);
        switch (nameAudio)
        {
            case "questAudio": questAudio = aud; break;
            case "correctSound": ansAudio = aud; break;
            case "ExCorrectSound1": audioCorrectEx[0] = aud; break;
            case "ExCorrectSound2": audioCorrectEx[1] = aud; break;
            case "ExWrongSound1": audioWrongEx[0] = aud; break;
            case "ExWrongSound2": audioWrongEx[1] = aud; break;
            case "wordsAudio": Debug.Log(path); Debug.Log(aud); audioWord.Add(aud); break;
        }
    }

    /// <summary>
    /// Plays _audio1, waits for its length, then plays _audio2 and waits again; a null clip skips
    /// its wait.
    /// </summary>
    IEnumerator PlayAnswerSound(AudioClip _audio1, AudioClip _audio2)
    {
        audioEx.Stop();
        audioEx.clip = _audio1;
        audioEx.Play();
        if (audioEx.clip != null)
        {
            yield return new WaitForSeconds(audioEx.clip.length);
        }
        audioEx.clip = _audio2;
        audioEx.Play();
        if (audioEx.clip != null)
            yield return new WaitForSeconds(audioEx.clip.length);
        Debug.Log("Chuyen Sentence vao day!!!!!!!");
        _cbCorrect();
    }

    private void PlayWrongSound(AudioClip _audio)
    {
        audioEx.clip = _audio;
        audioEx.Play();
    }

    private void PlayEffectSound(AudioClip _audio)
    {
        audioEffect.clip = _audio;
        audioEffect.Play();
    }

    public void PlayAudio()
    {
        // Replays the question clip loaded by DataToSentence.
        audioEx.clip = questAudio;
        audioEx.Play();
    }

    public void ClearData()
    {
        // Unity's Destroy takes effect at the end of the frame, so the old children still exist
        // for the rest of this frame.
        foreach (Transform child in dropSlot)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in dragSlot)
        {
            Destroy(child.gameObject);
        }

        ansSentence.Clear();
        answer = string.Empty;
        shuffleList.Clear();
        audioWord.Clear();

        // Empties the text the Inventory shows for the sentence being built.
        gameObject.GetComponent<Inventory>().totalText.text = (string.Empty);
    }
}
