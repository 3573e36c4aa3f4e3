/*
 * Component holding an integer type; its Connect call only logs a message.
 */
using UnityEngine;

public class Boss_4_5_N_Connection : MonoBehaviour {

    public int type;

	void Start () {
	}
    public void Connect() {
        Debug.Log("Connected");
    }
}
