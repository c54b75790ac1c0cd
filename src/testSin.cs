/*
 * Declares testSin on _Singleton<testSin>, with Start and Update left empty.
 */
using UnityEngine;
using DG.Tweening;
using LogicEngine.Common;

public class testSin : _Singleton<testSin>
{
    void Start ()
    {
    }
	
	void Update ()
    {
    }
}
