/*
 * Rebuilds the answer from the slot contents whenever a slot reports a change, and asks
 * DataToPhonics to check it once the filled count equals countAns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;



public class TotalWordPhonics : MonoBehaviour, IHasChanged
{

	[SerializeField]private Transform slots;
	[SerializeField]public Text totalText;
	public DataToPhonics dbs;
    public string ans;
    public int count;


    // Use this for initialization
    void Start () {
	}
    
    public void HasChanged(){
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		int _count = 0;
		// Direct children are visited in order and empty slots are skipped, so slots holding C,
		// empty, T give "CT" with count 2.
		foreach(Transform slotTransform in slots){
			
			GameObject item = slotTransform.GetComponent<Slot>().item;
			if(item){
				_count ++ ;
				sb.Append(item.GetComponent<PhonicText>().character.text); 
			}
		}


		
        count = _count;
		totalText.text = sb.ToString ();
        ans = totalText.text;
        if (count == dbs.countAns){
            dbs.CheckAnswer();
        }        
    }
}
