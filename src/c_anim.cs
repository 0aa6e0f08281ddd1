/*
 * On Start, plays an Animator state on each object in ml_players, chosen by the code at the same
 * index in ml_anim. The two lists are paired by index, so ml_anim must be at least as long as
 * ml_players.
 */
using UnityEngine;
using System.Collections.Generic;

public class c_anim : MonoBehaviour {

    public List<GameObject> ml_players = new List<GameObject>();
    public List<int> ml_anim = new List<int>();

	// Use this for initialization
	void Start () {

        f_startAnim();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void f_startAnim()
    {
		print ("asdasd");
        // A code outside 1 to 7 leaves that object's animation untouched. GetComponentInChildren
        // also searches the object itself and must find an Animator for the Play call.
        for(int a_i = ml_players.Count, l_i = 0; l_i < a_i; l_i++)
        {
            if (ml_anim[l_i] == 1)
                ml_players[l_i].GetComponentInChildren<Animator>().Play("idle");

            if (ml_anim[l_i] == 2)
				ml_players [l_i].GetComponentInChildren<Animator> ().Play ("car_idle");

            if (ml_anim[l_i] == 3)
				ml_players [l_i].GetComponentInChildren<Animator> ().Play ("final");

            if (ml_anim[l_i] == 4)
				ml_players [l_i].GetComponentInChildren<Animator> ().Play ("final1");

            if (ml_anim[l_i] == 5)
				ml_players [l_i].GetComponentInChildren<Animator> ().Play ("run");

            if (ml_anim[l_i] == 6)
				ml_players [l_i].GetComponentInChildren<Animator> ().Play ("leaving_the_room");

            if (ml_anim[l_i] == 7)
				ml_players [l_i].GetComponentInChildren<Animator> ().Play ("leaving_the_room 1");
        }
    }
}
