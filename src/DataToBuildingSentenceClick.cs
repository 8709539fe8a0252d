/*
 * Builds a click-to-hear sentence. DataToSentenceClick clears earlier content and takes the
 * ControlExerciseMove dtW entry at position id. It plays that entry's full-sentence sound, shows
 * its full image when a path is given, and creates one WordClick per word in original order with
 * its text, sound path and image path. Each word's callback moves it into the current line,
 * opening a new line when the running width passes the limit. The rest replays audio or passes
 * show, hide and click on to the optional DisplayAnimal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataToBuildingSentenceClick : MonoBehaviour {

    public ControlExerciseMove ControlEx;
    /// <summary>
    /// 1-based position of this exercise's entry in ControlEx.dtW.
    /// </summary>
    public int id;
    public Transform dropSlot;
    public GameObject wordClickPrefab;
    public GameObject linePrefab;
    private GameObject currentLine;
    private float _widthLine = 0;
    public int countAns;
    public List<string> ansSentence;
    public List<string> clickImg;
    public List<string> clickAudio;
    public string answer;
    public DisplayAnimal Animal;
    public int total;
    public int stt;
    public Image FullImage;
    public AudioSource audioEx;
    public AudioSource audioEffect;
    private AudioClip audioSentence;
    private float _wDropSlot = -1;
    public delegate void callback();
    public callback _cbCorrect;

    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public void DataToSentenceClick()
    {
        // Words, lists and line width from an earlier showing are cleared before a fresh line.
        foreach (Transform child in dropSlot) Destroy(child.gameObject);
        ansSentence.Clear(); clickAudio.Clear(); clickImg.Clear(); answer = string.Empty; _widthLine = 0;
        createNewLine();
        ControlEx = GameObject.FindGameObjectWithTag("ControlExercise").GetComponent<ControlExerciseMove>();
        for (int i = 0; i < ControlEx.dtW.Length; i++)
        {
            ControlExerciseMove.DataWordClick ins = ControlEx.dtW[i];

            if (i + 1 == id)
            {
                // The sentence clip is loaded into audioEx and starts playing right away.
                LoadAudio(audioSentence, ins.soundFull);
                // An empty imgFull path leaves FullImage unchanged.
                if (ins.imgFull != string.Empty)
                {
                    LoadImage(FullImage, ins.imgFull);
                }

                for (int j = 0; j < ins.words.Length; j++)
                {
                    string txt = ins.words[j];
                    if (txt != ".")
                    {
                        txt = " " + txt;
                    }
                    // sounds and images are read at the same index j as words, so these arrays
                    // need at least as many items as words.
                    string aud = ins.sounds[j];
                    string img = ins.images[j];
                    ansSentence.Add(txt);
                    clickAudio.Add(aud);
                    clickImg.Add(img);
                    answer += ansSentence[j];
                    Debug.Log("Answer: " + answer);
                }
            }
        }

        // Words are not shuffled here; the three lists share an index.
        for (int i = 0; i < ansSentence.Count; i++)
        {
            CreateDragSlot(ansSentence[i], clickAudio[i], clickImg[i]);
            Debug.Log(ansSentence[i] + ":" + clickAudio[i] + ":" + clickImg[i]);

        }
        countAns = ansSentence.Count;
    }

    void CreateDragSlot(string word, string audio, string img)
    {

        // The limit is this object's width minus 100, recomputed for each word.
        _wDropSlot = (gameObject.GetComponent<RectTransform>().rect.width-100);
        GameObject _word = Instantiate(wordClickPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _word.transform.SetParent(dropSlot.transform, false);

        _word.GetComponent<WordClick>()._char = word;
        _word.GetComponent<WordClick>()._subText = word;
        _word.GetComponent<WordClick>()._audio = audio;
        _word.GetComponent<WordClick>()._subImage = img;
        // The callback measures the WordClick's character object, not the whole word. It adds that
        // width plus 30; past the limit it opens a new line and restarts the count at the
        // character width alone.
        _word.GetComponent<WordClick>()._cb = () =>
        {
            _widthLine += ((_word.GetComponent<WordClick>().character.gameObject.GetComponent<RectTransform>().rect.width) + 30f);
            if (_widthLine > _wDropSlot)
            {
                createNewLine();
                _widthLine = _word.GetComponent<WordClick>().character.gameObject.GetComponent<RectTransform>().rect.width;

            }

            _word.transform.SetParent(currentLine.transform, false);


        };

    }

    public void createNewLine()
    {
        GameObject newGO = Instantiate(linePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // Words on a line sit with no spacing, since every word except "." carries its own leading
        // space.
        newGO.GetComponent<HorizontalLayoutGroup>().spacing = 0;
        newGO.transform.SetParent(dropSlot.transform, false);
        currentLine = newGO;
    }

    public void LoadAudio(AudioClip _audio, string path)
    {
        _audio = Resources.Load<AudioClip>("audio/" + path);
        audioEx.clip = _audio;
        audioEx.Play();
    }

    public void LoadImage(Image img, string path)
    {
        // Images are also read from the Resources "audio" folder; a missing texture leaves the
        // image as it was.
        Texture2D texture = Resources.Load<Texture2D>("audio/" + path);
        if (texture != null)
        {
            // The sprite covers the whole texture with a centred pivot, and overrideSprite
            // replaces what is shown without changing the Image's own sprite.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            img.overrideSprite = sprite;
        }
    }

    public void PlayAudio()
    {
        // Replays whatever clip audioEx holds, which after DataToSentenceClick is the sentence
        // clip.
        audioEx.Play();
    }

    public void ClickAnimalAudio()
    {
        // Animal is optional, so each of these calls does nothing when it is unassigned.
        if(Animal != null)
        {
            Animal.ClickAnimal();
        }
    }

    public void ShowAnimal()
    {
        if (Animal != null)
        {
            Animal.Show();
        }
    }

    public void HideAnimal()
    {
        if (Animal != null)
        {
            Animal.Hide();
        }
    }
}
