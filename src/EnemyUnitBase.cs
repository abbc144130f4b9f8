/*
 * Enemy unit base whose click only logs its name and the world click position.
 */
using UnityEngine;

public class EnemyUnitBase : UnitBase
{

    void OnMouseDown()
    {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Debug.Log($"Care Process {name} clicked at {mousePosition}");

    }
}
