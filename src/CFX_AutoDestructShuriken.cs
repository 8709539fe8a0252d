/*
 * Polls the attached particle system every half second after it is enabled, and once the system
 * has no live particles it either deactivates or destroys the game object, then stops polling.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);          
            // Passing true also counts child particle systems.
            if(GetComponent<ParticleSystem>().IsAlive(true) == false)
            {
                if(OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
				else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}
