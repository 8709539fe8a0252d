/*
 * Builds and runs one phonics question from the exercise controller's data. DataToPhonic reads dtP
 * and lays out one letter tile per character while spelling word. In mode 2, ActivePhonics then
 * colours the vowels, sets the tiles drifting at random and adds empty drop slots, and CheckAnswer
 * compares word with the assembled answer and plays a feedback clip. DataToPhonic2 reads dtP2 into
 * a single animated tile beside the key word, with staged callbacks that swap its letter, sound
 * and picture and finally advance the exercise. ResetData clears the previous question before
 * loading, and the lists, word and fin carry the state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class DataToPhonics : MonoBehaviour
{
    /// <summary>
    /// Looked up again by tag at the start of each load, so an inspector value is replaced before
    /// it is read.
    /// </summary>
    public ControlExerciseMove ControlEx;
    public int id;

    public Transform dropSlot;
    public Transform dropEmpty;

    public GameObject slotPrefab;
    public GameObject phonicPrefab;
    public Text displayNumberQuestion;

    public List<string> chars;
    public List<string> sounds;
    public List<string> vowels;
    public List<string> vowelsound;
    public List<string> charpos;
    public List<string> images;
    public List<GameObject> objectsTween;
    public string word;
    public string key;

    //exercise
    public int total;
    /// <summary>
    /// One-based question number: the counter shows stt/total and the score entry read is
    /// scoreManager[stt - 1], so stt 3 of 10 shows "3/10" and reads index 2.
    /// </summary>
    public int stt;
    public AudioSource audioEx;
    public AudioClip dragtobox;
    public bool isFirstTime;
    private AudioClip questAudio;
    public string answer;
    /// <summary>
    /// Number of letters loaded for the question, summed over every data entry.
    /// </summary>
    public int countAns;
    /// <summary>
    /// Selects the mode: 2 builds coloured drifting tiles and loads the answer clips, 3 runs the
    /// single animated tile with gifts; ActivePhonics does nothing for any other value.
    /// </summary>
    public int typePhonics;
    private Color _color;

    /// <summary>
    /// Text colours used by ActivePhonics: red marks vowel tiles, green every other tile.
    /// </summary>
    private Color32 green = new Color32(45, 91, 44, 255);
    private Color32 red = new Color32(180, 31, 36, 255);

    public Image img;
    /// <summary>
    /// Assigned by DataToPhonic2 according to each letter's charpos; each matching letter replaces
    /// the earlier delegate, so the last one decides which pivot is set.
    /// </summary>
    protected callback SetPivot;

    public delegate void callback();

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
        // ClearData must run first, because DataToPhonic appends to the lists and to word rather
        // than replacing them.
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
            // Each entry overwrites questAudio, so with several entries PlayAudio plays the
            // soundKey of the last one.
            LoadAudio(questAudio, dp.soundKey);

            for (int i = 0; i < dp.chars.Length; i++)
            {
                string _c = dp.chars[i];
                string _s = dp.sounds[i];

                chars.Add(_c);
                sounds.Add(_s);
                // A letter with no vowel entry, or a null one, keeps a null flag: a consonant.
                string _vowel = null;
                // Only flags that are present get appended, so vowels can be shorter than chars
                // and its indices need not match: chars c, a, t with flags [null, "1"] leave
                // vowels as ["1"].
                if (i < dp.vowels.Length && dp.vowels[i] != null)
                {
                    _vowel = dp.vowels[i];
                    vowels.Add(_vowel);
                }

                // word joins the letters of all entries in order, and CheckAnswer compares against
                // it.
                word += _c;
                CreateChar(_c, _s, _vowel);
                Debug.Log("Word: " + word + " - vowel: " + _vowel);
            }
        }

        countAns = chars.Count;

        // The two pairs of feedback clips that CheckAnswer picks from are loaded only in mode 2.
        if (typePhonics == 2)
        {
            SetAnswerSounds();
        }
    }

    //-------------------------
    public void DataToPhonic2()
    {
        ControlEx = GameObject.FindGameObjectWithTag("ControlExercise").GetComponent<ControlExerciseMove>();
        displayNumberQuestion.text = stt + "/" + total;
        isFirstTime = ControlEx.scoreManager[stt - 1].isFirst;

        for (int j = 0; j < ControlEx.dtP2.Length; j++)
        {
            ControlExerciseMove.DataPhonic2 dp = ControlEx.dtP2[j];
            // The first sound of each entry becomes the question audio; soundKey goes to the tile
            // as _charAudio instead.
            LoadAudio(questAudio, dp.sounds[0]);

            for (int i = 0; i < dp.chars.Length; i++)
            {
                string _wd = dp.key;
                Debug.LogWarning(i);
                string _c = dp.chars[i];
                string _s = dp.sounds[i];
                string _p = dp.charpos[i];
                string _imgs = dp.images[i];
                chars.Add(_c);
                sounds.Add(_s);
                charpos.Add(_p);
                images.Add(_imgs);

                // Only the first letter (i == 0) creates tiles, and the order of the two calls
                // sets their order under dropSlot's horizontal layout. For "after" the key word
                // comes first and the animated tile follows; otherwise the animated tile comes
                // first. Later letters only attach stage callbacks to the existing tile.
                if (_p == "after")
                {
                    CreateChar2(_wd, dp.sounds[i], i);
                    CreatePhonics2(_c, _s, _p, _imgs, true, i, dp.soundKey);
                    if (i == 1)
                    {
                        SetPivot = delegate
                        {
                            ChangePivot(dropSlot.GetComponent<RectTransform>(), new Vector2(0, 1));
                        };
                    }
                }
                else
                {
                    CreatePhonics2(_c, _s, _p, _imgs, true, i, dp.soundKey);
                    CreateChar2(_wd, dp.sounds[i], i);
                    if (i != 0)
                    {
                        SetPivot = delegate
                        {
                            ChangePivot(dropSlot.GetComponent<RectTransform>(), new Vector2(1, 0));
                        };
                    }
                }

                Debug.Log("_imgs: " + _imgs + " - _p: " + _p + " - _s: " + _s + " - _c:" + _c);
            }
        }

        countAns = chars.Count;
    }

    /// <summary>
    /// Moves the pivot and shifts localPosition by the pivot change in pixels. For a 200 by 100
    /// rect going from (0.5, 0.5) to (0, 1), deltaPivot is (0.5, -0.5) and deltaPosition (100,
    /// -50), so localPosition moves by (-100, 50), the offset from the centre to the top-left
    /// corner. A null rect is ignored.
    /// </summary>
    public void ChangePivot(RectTransform rectTransform, Vector2 pivot)
    {
        if (rectTransform == null)
        {
            return;
        }

        Vector2 size = rectTransform.rect.size;
        Vector2 deltaPivot = rectTransform.pivot - pivot;
        Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
        rectTransform.pivot = pivot;
        rectTransform.localPosition -= deltaPosition;
    }

    /// <summary>
    /// Creates a tile for the letter and its sound under dropSlot and queues it in objectsTween for
    /// ActivePhonics and SetDotween; this overload leaves the prefab's vowel flag unchanged.
    /// </summary>
    public void CreateChar(string _c, string _s)
    {
        GameObject _word = Instantiate(phonicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _word.GetComponent<PhonicText>()._char = _c;
        _word.GetComponent<PhonicText>()._audio = _s;
        _word.GetComponent<PhonicText>().isphonic1 = true;
        _word.transform.SetParent(dropSlot, false);
        objectsTween.Add(_word);
    }

    public void CreateChar(string _c, string _s, string _vowel)
    {
        GameObject _word = Instantiate(phonicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _word.GetComponent<PhonicText>()._char = _c;
        _word.GetComponent<PhonicText>()._audio = _s;
        _word.GetComponent<PhonicText>().isphonic1 = true;

        // Only the exact flag "1" marks a vowel; null or any other value gives a consonant tile.
        if (_vowel == "1")
        {
            _word.GetComponent<PhonicText>().isVowel = true;
        }
        else
        {
            _word.GetComponent<PhonicText>().isVowel = false;
        }

        _word.transform.SetParent(dropSlot, false);
        objectsTween.Add(_word);
    }

    //----------
    public void CreateChar2(string _c, string _s, int j)
    {
        // Only the first letter creates the key-word tile. It is not added to objectsTween, so
        // ActivePhonics and SetDotween leave it untouched.
        if (j == 0)
        {
            GameObject _word2 = Instantiate(phonicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _word2.GetComponent<PhonicText>()._char = _c;
            _word2.GetComponent<PhonicText>()._audio = _s;
            _word2.transform.SetParent(dropSlot, false);
        }
    }

    /// <summary>
    /// The single animated tile of DataToPhonic2, created at j == 0 and reused for the later
    /// stages.
    /// </summary>
    private GameObject _wordP2;
    /// <summary>
    /// Set when the last stage completes; it stops _showComplete from running again until ClearData
    /// resets it.
    /// </summary>
    public bool fin;

    public void CreatePhonics2(string _c, string _s, string _pos, string _image, bool isAnim, int j, string _ca)
    {
        // The j == 0 call must come first, because later calls fetch PhonicText from _wordP2 and
        // only attach callbacks to it.
        if (j == 0)
        {
            _wordP2 = Instantiate(phonicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            PhonicText pt = _wordP2.GetComponent<PhonicText>();
            // The letter data is applied only when PhonicText invokes this stage callback, not at
            // creation; the lambda captures this call's arguments.
            pt.completeCallback0 = delegate
            {
                pt._char = _c;
                pt._audio = _s;
                pt._charpos = _pos;
                pt._img = _image;
            };
            _wordP2.GetComponent<PhonicText>()._isAnim = isAnim;
            _wordP2.GetComponent<PhonicText>()._charAudio = _ca;
            _wordP2.transform.SetParent(dropSlot, false);
            Debug.Log("_c: " + _c + "<================");
            // Hides the picture at once; _showComplete scales it back up.
            img.transform.DOScale(0, 0f);

            // Runs each time a stage finishes showing. It shrinks dropSlot to half size and drops
            // it 200 units over one second, loads the stage's picture, grows the picture to full
            // size and then plays the tile's sound. After 3.5 seconds it puts the slot back at y
            // 0, hides it, collapses the picture, increments count and restarts the gift round.
            // The lambda reads the field _wordP2 when it runs, so it acts on the most recently
            // created tile.
            _wordP2.GetComponent<PhonicText>()._showComplete = delegate ()
            {
                if (fin == true) return;

                dropSlot.DOScale(0.5f, 1f);
                dropSlot.DOLocalMoveY(-200f, 1f);

                img.gameObject.SetActive(true);

                LoadImagePhonic(_wordP2.GetComponent<PhonicText>()._img);

                img.transform.DOScale(1, 1).OnComplete(() =>
                {
                    _wordP2.GetComponent<PhonicText>().PlayAudio();
                });


                StartCoroutine(waitShowComplete(delegate ()
                   {
                       dropSlot.DOLocalMoveY(0f, 0f);
                       dropSlot.gameObject.SetActive(false);
                       img.transform.DOScale(0, 0f);

                       _wordP2.GetComponent<PhonicText>().count++;

                       //Start gift
                       GetComponent<SelectGifts>().RestartGift2();
                   }));
            };
            // The last stage ends the question and moves on. ClearData resets fin.
            _wordP2.GetComponent<PhonicText>().completeCallback3 = delegate
            {
                Debug.Log("END");
                fin = true;
                ControlEx.Next();
            };

        }
        else
        {
            PhonicText pt = _wordP2.GetComponent<PhonicText>();


            // The second letter fills stage 1, and every later letter fills stage 2, each
            // overwriting the previous one; with four letters, stage 2 shows the fourth. Both
            // stages also replace questAudio, so PlayAudio then plays that stage's sound.
            if (j == 1)
            {
                pt.completeCallback1 = delegate
                {
                    pt._char = _c;
                    pt._audio = _s;
                    pt._charpos = _pos;
                    pt._img = _image;
                    questAudio = LoadAudioClip(_s);
                };
            }
            else
            {
                pt.completeCallback2 = delegate
                {
                    pt._char = _c;
                    pt._audio = _s;
                    pt._charpos = _pos;
                    pt._img = _image;
                    questAudio = LoadAudioClip(_s);
                };
            }
        }
    }

    /// <summary>
    /// Resources.Load returns null when no clip lies at audio/path, and the stage's questAudio is
    /// then null.
    /// </summary>
    private AudioClip LoadAudioClip(string path)
    {
        return Resources.Load<AudioClip>("audio/" + path);
    }

    /// <summary>
    /// Does the same reset as the end of _showComplete and sets count on every animated tile. The
    /// true argument includes inactive children, which is needed because dropSlot has just been
    /// deactivated.
    /// </summary>
    public void SetCountText(int count)
    {
        dropSlot.DOLocalMoveY(0f, 0f);
        dropSlot.gameObject.SetActive(false);
        img.transform.DOScale(0, 0f);

        foreach (PhonicText pt in dropSlot.GetComponentsInChildren<PhonicText>(true))
        {
            if (pt._isAnim == true)
            {
                pt.count = count;
            }
        }
    }

    /// <summary>
    /// dropSlot is activated before the search because this GetComponentsInChildren overload skips
    /// inactive objects. The scale snaps back from the 0.5 that _showComplete left.
    /// </summary>
    public void StartPhonic2()
    {
        dropSlot.gameObject.SetActive(true);
        dropSlot.DOScale(1f, 0);
        foreach (PhonicText pt in dropSlot.GetComponentsInChildren<PhonicText>())
        {
            pt.StartPhonic2();
        }
    }

    /// <summary>
    /// Uses the overload that skips inactive children, so it reaches the tiles only while dropSlot
    /// is active; ActivePhonics calls it before hiding the slot.
    /// </summary>
    public void RestartPhonic2()
    {
        foreach (PhonicText pt in dropSlot.GetComponentsInChildren<PhonicText>())
        {
            pt.count = 0;
        }
    }

    /// <summary>
    /// Invokes the callback once, 3.5 seconds of scaled game time after the coroutine starts.
    /// </summary>
    public IEnumerator waitShowComplete(callback _cb)
    {
        yield return new WaitForSeconds(3.5f);
        _cb();
    }

    /// <summary>
    /// Textures are looked up under the same audio/ resource folder as the clips; the sprite spans
    /// the whole texture with a centred pivot.
    /// </summary>
    public void LoadImagePhonic(string path)
    {
        Texture2D texture = Resources.Load<Texture2D>("audio/" + path);
        Debug.LogWarning(texture);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));

        img.sprite = sprite;
    }

    /// <summary>
    /// Adds one empty drop slot per loaded letter; mode 2 adds 20 units of left and right padding
    /// to each.
    /// </summary>
    public void CreateEmptySlot()
    {
        for (int i = 0; i < chars.Count; i++)
        {
            GameObject emptyText = Instantiate(slotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            emptyText.transform.SetParent(dropEmpty, false);


            if (typePhonics == 2)
            {
                emptyText.GetComponent<HorizontalLayoutGroup>().padding = new RectOffset(20, 20, 0, 0);
            }
        }
    }

    /// <summary>
    /// Wraps each tile in a fresh slot instance with its layout turned off and centres the tile's
    /// Text children inside it. The wrapper, not the tile, gets the endless drift. The empty slots
    /// are then rebuilt and the drag instruction is queued.
    /// </summary>
    public void SetDotween()
    {
        for (int i = 0; i < objectsTween.Count; i++)
        {
            GameObject dropLetter = Instantiate(slotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            dropLetter.GetComponent<HorizontalLayoutGroup>().enabled = false;
            dropLetter.transform.localPosition = Vector3.zero;
            dropLetter.transform.SetParent(dropSlot.transform, false);
            objectsTween[i].transform.SetParent(dropLetter.transform, false);

            foreach (Text _t in objectsTween[i].GetComponentsInChildren<Text>())
            {
                _t.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                _t.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                _t.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }

            tween4ever(dropLetter.transform);
        }

        // Both branches end in CreateEmptySlot. Destroy takes effect at the end of the frame, so
        // the old slots vanish after the new ones have been added.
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

        StartCoroutine(PlayDragToBox());
    }

    /// <summary>
    /// If a clip is playing, the coroutine waits that clip's full length, not only the time left,
    /// before playing dragtobox.
    /// </summary>
    IEnumerator PlayDragToBox()
    {
        if (audioEx.isPlaying)
        {
            yield return new WaitForSeconds(audioEx.clip.length);
            audioEx.clip = dragtobox;
            audioEx.Play();
        }
        else
        {
            audioEx.clip = dragtobox;
            audioEx.Play();
        }
    }

    /// <summary>
    /// The int Random.Range excludes its maximum, so the target is x from -750 to 299 and y from
    /// -200 to 499. The wrapper moves there linearly over two seconds and starts again on
    /// completion, looping until its tween is killed, as ResetAllTween does.
    /// </summary>
    public void tween4ever(Transform t)
    {
        int randomX = Random.Range(-750, 300);
        int randomY = Random.Range(-200, 500);

        t.DOLocalMove(new Vector3(randomX, randomY, 0), 2f, false).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            tween4ever(t);

        });
    }

    public void ActionTextSub()
    {
        // The int overload returns 1 to 9, so every value has a case. Blue has two cases, and grey
        // and gray are the same colour, so each of these is twice as likely as the others.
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

        // The comparison ignores case: word "Cat" matches "CAT".
        if (word.ToUpper() == ans.ToUpper())
        {
            Debug.Log("TRA LOI DUNG ROI!!!!!!!");
            // A correct answer keeps the stored first-try flag; a wrong one saves false for both
            // flags.
            ControlEx.SaveScore(stt, ControlEx.scoreManager[stt - 1].isFirst, true);

            this.GetComponent<AnimationWithSmoke>().PlayAnimation1();

            // Random.Range(0, 2) returns 0 or 1, indexing one of the two clips that
            // SetAnswerSounds loads, which DataToPhonic calls only in mode 2.
            int rd = Random.Range(0, 2);
            StartCoroutine(PlayAnswerSound(correctSounds[rd]));
        }
        else
        {
            Debug.Log("TRA LOI SAI!");
            ControlEx.SaveScore(stt, false, false);

            this.GetComponent<AnimationWithSmoke>().PlayAnimation2();


            int rd = Random.Range(0, 2);
            StartCoroutine(PlayWrongSound(wrongSounds[rd]));
        }
    }

    /// <summary>
    /// Invoked by PlayAnswerSound once the correct-answer clip has played; the wrong-answer path
    /// calls nothing.
    /// </summary>
    public callback _cbCorrect;

    private IEnumerator PlayAnswerSound(AudioClip _audio1)
    {
        audioEx.Stop();
        audioEx.clip = _audio1;
        audioEx.Play();
        print(_audio1);
        // A clip that failed to load is null, so the wait is skipped and _cbCorrect runs straight
        // away.
        if (audioEx.clip != null)
            yield return new WaitForSeconds(audioEx.clip.length);

        Debug.Log("Chuyen Exercise vao day!!!!!!!");
        _cbCorrect();
    }

    private IEnumerator PlayWrongSound(AudioClip _audio1)
    {
        audioEx.Stop();
        audioEx.clip = _audio1;
        audioEx.Play();
        print(_audio1);
        if (audioEx.clip != null)
            yield return new WaitForSeconds(audioEx.clip.length);
    }

    List<AudioClip> correctSounds;
    List<AudioClip> wrongSounds;

    void SetAnswerSounds()
    {
        correctSounds = new List<AudioClip>();
        wrongSounds = new List<AudioClip>();
        correctSounds.Add(LoadAudio("truefalse/goodjob"));
        correctSounds.Add(LoadAudio("truefalse/welldone"));

        wrongSounds.Add(LoadAudio("truefalse/tryagain"));
        wrongSounds.Add(LoadAudio("truefalse/wa_youcandoit"));
    }

    /// <summary>
    /// Loads audio/path into questAudio; the assignment to _audio stays inside the method, so only
    /// questAudio carries the clip out.
    /// </summary>
    public void LoadAudio(AudioClip _audio, string path)
    {
        _audio = Resources.Load<AudioClip>("audio/" + path);
        questAudio = _audio;
        Debug.Log(questAudio + "=======================================]]]]]]]]]]");
    }

    AudioClip LoadAudio(string path)
    {
        return Resources.Load<AudioClip>("audio/" + path);
    }

    public void ActivePhonics()
    {
        // Mode 2 turns off the row layout so the tiles can be moved, disables their buttons,
        // colours vowels red and the rest green and centres each letter's text. It then slides
        // dropSlot to the origin in half a second before SetDotween scatters the tiles.
        if (typePhonics == 2)
        {
            dropSlot.gameObject.GetComponent<ContentSizeFitter>().enabled = false;
            dropSlot.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = false;

            for (int i = 0; i < objectsTween.Count; i++)
            {
                objectsTween[i].GetComponent<ButtonEffect>().enabled = false;
                objectsTween[i].GetComponent<Button>().enabled = false;

                // The tile's first child is taken as its Text.
                Text _t = objectsTween[i].transform.GetChild(0).GetComponent<Text>();

                if (objectsTween[i].GetComponent<PhonicText>().isVowel == true)
                {
                    _t.color = red;
                }
                else
                {
                    _t.color = green;
                }

                _t.transform.localPosition = Vector3.zero;

                Debug.Log(_t.GetComponent<RectTransform>().anchoredPosition.x + " :<==========================>:" + _t.GetComponent<RectTransform>().anchoredPosition.y);
            }

            dropSlot.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate ()
            {
                SetDotween();
            });
        }
        else if (typePhonics == 3)
        {
            // Mode 3 restarts the gifts and clears every tile's count while dropSlot is still
            // active, then hides the slot.
            GetComponent<SelectGifts>().RestartGift();



            RestartPhonic2();
            dropSlot.gameObject.SetActive(false);
        }

    }

    public void ResetAllTween()
    {
        // The lookup finds dropSlot's own transform when it is active. Iterating a Transform
        // yields its direct children, here the wrappers that SetDotween made, and DOKill stops
        // their endless tweens.
        foreach (Transform c in dropSlot.GetComponentInChildren<Transform>())
        {
            c.DOKill();
        }
    }

    public void PlayAudio()
    {
        // Plays whatever questAudio last received, from DataToPhonic or from a stage callback.
        audioEx.clip = questAudio;
        audioEx.Play();
    }

    /// <summary>
    /// charpos and images keep growing across questions; the tiles and the finished flag of an
    /// earlier showing are cleared.
    /// </summary>
    public void ClearData()
    {
        // Re-enables the layout components that ActivePhonics switches off, so the next tiles line
        // up in a row again.
        dropSlot.gameObject.GetComponent<ContentSizeFitter>().enabled = true;
        dropSlot.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = true;

        // Destroying while iterating works because Destroy is deferred to the end of the frame.
        foreach (Transform child in dropSlot)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in dropEmpty)
        {
            Destroy(child.gameObject);
        }

        word = string.Empty;
        objectsTween.Clear(); fin = false;
        chars.Clear();
        sounds.Clear();
        vowels.Clear();
        this.gameObject.GetComponent<TotalWordPhonics>().totalText.text = string.Empty;
    }
}
