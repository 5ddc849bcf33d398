/*
 * GameEvent is a class with no members.
 */
using UnityEngine;
public class GameEvent
{
   
}
