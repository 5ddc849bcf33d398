/*
 * Each coin takes the next number from a shared static counter in Start.
 */
using UnityEngine;

public class CollectableCoin:MonoBehaviour
{
    public int ID = 0;
    private static int CoinID = 0;
    void Start () {
	   ID = CoinID++;
	}
    void OnTriggerEnter(Collider c) {
      
    }

}
