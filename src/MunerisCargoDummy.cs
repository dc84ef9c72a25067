using UnityEngine;



// Dummy script to enforce compile issue inside muneris cargo
public class MunerisCargoDummy : MonoBehaviour {}
