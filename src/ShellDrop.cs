/*
 * On every collision, plays a random clip from Sounds and spawns ParticleHit, which is removed
 * after 3 seconds. The pitch follows the time scale.
 */
using System;
using UnityEngine;


[RequireComponent (typeof (AudioSource))]
public class ShellDrop : MonoBehaviour {
	private AudioSource audiosource;
	public GameObject ParticleHit;
	public AudioClip[] Sounds;
	
	void Start(){
		if(audio != null && Sounds !=null && Sounds.Length > 0){
			audiosource = audio;	
		}
	}
	
	void Update(){
		if(audiosource != null && Sounds !=null && Sounds.Length > 0){
			audiosource.pitch = Time.timeScale;
			// The 0.5 floor keeps slow motion from pulling the pitch below half.
			if(audiosource.pitch < 0.5f){
				audiosource.pitch = 0.5f;	
			}
		}
	}
	
	void OnCollisionEnter(Collision collision){
		if(audiosource != null && Sounds !=null && Sounds.Length > 0){
			audiosource.PlayOneShot(Sounds[UnityEngine.Random.Range(0,Sounds.Length)]);		
		}
		if(ParticleHit)
		{
			GameObject newParticle = (GameObject)Instantiate(ParticleHit, transform.position, transform.rotation);
			Destroy(newParticle,3);
		}
	}
}
