/*
 * Asset whose sprites set how many care process targets spawn, one each, in order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Scriptable")]
public class ScriptableCareProcesses : ScriptableObject
{
    [SerializeField] private Sprite[] _sprites;
    public Sprite[] Sprites { get { return _sprites; } set { _sprites = value; } }
}
