/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GeneralGlow : MonoBehaviour
{
   

}
