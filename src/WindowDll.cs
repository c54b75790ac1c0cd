/*
 * Declares a class with no members, state or behavior.
 */
using UnityEngine;

public class WindowDll
{
	
}
