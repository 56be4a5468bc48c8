/*
 * Drives an Animator from touch count and from trigger collisions, firing a named trigger for most
 * tags entered. Some tags also set the public flags, which other code can read.
 */
using UnityEngine;
using UnityEngine.UI;

public class MANO : MonoBehaviour {
	Animator anim;
	/// <summary>
	/// Set true by a "knife" or "worldBreath" contact and cleared by an "enemy" contact.
	/// </summary>
	public bool enemySI;
	public bool fincontacto = true;
	int aa;
	Touch touch;

	void Start () {

	}

	/// <summary>
	/// Caching the Animator in Awake makes it ready before any Update or trigger callback uses it.
	/// </summary>
	void Awake () {
		anim = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {
		// Exactly four touches fire "tutorial" again on each frame they stay down.
		if (Input.touches.Length == 4) {
			anim.SetTrigger("tutorial");}
		if (Input.touches.Length == 2 && enemySI) {
		}
	}

	/// <summary>
	/// A collider has a single tag, so at most one branch below runs per contact.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "mueble") {
			anim.SetTrigger ("mueble");
		}

		if (other.gameObject.tag == "tutorial") {
			anim.SetTrigger ("tutorial");
		}

		if (other.gameObject.tag == "pared") {
			anim.SetTrigger ("pared");
		}

		if (other.gameObject.tag == "knife") {
			anim.SetTrigger ("knife");
			enemySI = true;}

		if (other.gameObject.tag == "pesado") {
			anim.SetTrigger ("pesado");
		}

		if (other.gameObject.tag == "luz") {
			anim.SetTrigger ("luz");
		}

		if (other.gameObject.tag == "worldBreath") {
			anim.SetTrigger ("worldBreath");
			enemySI = true;}

		if (other.gameObject.tag == "enemy") {
			anim.SetTrigger ("enemy");enemySI = false;
		}

		if (other.gameObject.tag == "puerta") {
		}

		if (other.gameObject.tag == "fincontacto") {
			fincontacto = true;
		}

		if (other.gameObject.tag == "star1") {
			anim.SetTrigger("star1");
		}

		if (other.gameObject.tag == "star2") {
			anim.SetTrigger("star1");
		}

		if (other.gameObject.tag == "star3") {
			anim.SetTrigger("star1");
		}

		if (other.gameObject.tag == "narracion") {
			anim.SetTrigger ("narracion");
		}

		if (other.gameObject.tag == "miedo") {
			anim.SetTrigger ("miedo");
		}
	}
}
