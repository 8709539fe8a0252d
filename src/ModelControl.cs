/*
 * Plays a randomly chosen animation of the model on each click or pointer press, choosing from the
 * state names collected at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ModelControl : MonoBehaviour,IPointerDownHandler
{
    public GameObject model;
    public List<string> states;
    public Animation anim;

    // Use this for initialization
    void Start () {
        anim = model.GetComponent<Animation>();
        foreach (AnimationState state in anim)
        {
            Debug.Log(state.name);
            // Appends, so any names already in the serialized list are kept alongside the
            // collected ones.
            states.Add(state.name);
            
        }
        Debug.Log(states.Count);
    }

    int RandomInt()
    {
        // The integer Range excludes its upper bound, giving a valid index from 0 to Count - 1.
        return Random.Range(0, states.Count);
    }

    public void OnClickModel()
    {
        anim.Play(states[RandomInt()]);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        anim.Play(states[RandomInt()]);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
