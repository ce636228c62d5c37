/*
 * Starts the start-scene background music by broadcasting its audio event on Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class StartScene : MonoBehaviour {
	private void Start()
	{
		EventCenter.Broadcast(EventType.AUDIO_CHANGE_TO_START_BGM);
	}
}
