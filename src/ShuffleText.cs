/*
 * Shows _char uppercased, then invokes _cb once, on the first frame the text's RectTransform has a
 * non-zero width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShuffleText : MonoBehaviour {
    
    public Text character;
    public string _char;
    public delegate void  callback();
    public callback _cb;

    // Use this for initialization
    void Start () {
        character.text = _char;
        character.text = character.text.ToUpper();
    }

    bool firstRun = false;
    // Update is called once per frame
    void Update () {
        if (!firstRun){
            // The check repeats every frame until the width is non-zero, and firstRun then blocks
            // further calls.
            if (character.gameObject.GetComponent<RectTransform>().rect.width != 0){
                print("=>>>>>>>><<<<<<<<<=");
                if (_cb != null){
                    _cb.Invoke();
                }
                firstRun = true;
            }
        }
    }
}
