/*
 * Holds one static flag that stays false until other code sets it.
 */
using UnityEngine;

public class GameConstant : MonoBehaviour
{
	public static bool soomlaInit = false ;
}
