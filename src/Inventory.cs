/*
 * Builds the current answer by reading slots in hierarchy order and joining the character of each
 * slot's item, skipping empty slots. For example, slots holding C, empty and A give "CA" with
 * count 2. When the count reaches dbs.countAns, the answer is handed to dbs.CheckAnswer.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Inventory : MonoBehaviour, IHasChanged {
	[SerializeField] Transform slots;
	[SerializeField] public Text totalText;
    public DataToBuildingSentence dbs;
    public string ans;
    public int count;

    // Use this for initialization
    void Start () {
		HasChanged ();
		
	}

	public void HasChanged ()
	{
		StringBuilder stringBuilder = new StringBuilder ();


		int dem = 0;
		foreach(Transform slotTransform in slots) 
		{
			GameObject item = slotTransform.GetComponent<Slot>().item;
			
			if(item) {
                dem++;
                stringBuilder.Append (item.GetComponent<ShuffleText>().character.text);
                
                
                
            }
            
			
			
		}
        count = dem;
        totalText.text = stringBuilder.ToString ();
        ans = totalText.text;
        if (count == dbs.countAns)
        {
            dbs.CheckAnswer();
        }

    }
}
