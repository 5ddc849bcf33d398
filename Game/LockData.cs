/*
 * Serializable holder for a bool array, with a parameterless constructor.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


[System.Serializable]
public class LockData
{
	public bool[] Data;                               
	public LockData(){}
	
}
