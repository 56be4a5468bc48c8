using UnityEngine;

public class Portazo : MonoBehaviour {

	Animator anim;
	AudioSource audio;
	int playerEntry = 1;

	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource>();
	}

	void Awake () {
		anim = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider other) {
		// playerEntry starts at 1 and rises on the first player entry, so the slam, vibration and
		// sound happen only once.
		if (other.gameObject.tag == "Player" && playerEntry == 1) {
			anim.SetTrigger("Player");
			Handheld.Vibrate();
			audio.Play();
			playerEntry = playerEntry + 1;
			GetComponent<Rigidbody>().isKinematic = false;
		}
	}
}
