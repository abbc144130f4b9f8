using UnityEngine;

/// <summary>
/// A base class that all units inherit from
/// </summary>
public class UnitBase : MonoBehaviour
{
   
}
