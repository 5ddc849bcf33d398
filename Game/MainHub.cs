/*
 * An empty component with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class MainHub : MonoBehaviour {


}
