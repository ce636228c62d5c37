/*
 * Stops the first HurtEffect found in the scene when this button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestBtn : MonoBehaviour {

	void Start () {
        transform.GetComponent<Button>().onClick.AddListener(()=> {
            FindObjectOfType<HurtEffect>().Stop();
        });
	}
	
}
