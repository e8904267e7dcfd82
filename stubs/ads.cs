// Stand-in for the ad network: it shows no ad, it only says where one would show.
using UnityEngine;

public class ads : MonoBehaviour {
	
	void distribute_ads(){
		print("ad shown");
	}
}
